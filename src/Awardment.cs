/*
 * Lists award kinds in order; MAX_AWARDMENTS comes last, so its value, eleven, counts the others.
 */
namespace SpaceTennis
{
    public enum Awardment
    {
        THREEBIE,
        FOUR_SCORE,
        HIGH_FIVE,
        SING_A_SONG_OF_SIX,
        I_WILL_SURVIVE,
        Y_DID_I_DO_THAT,
        STRAIGHT_A,
        NOT_FOREVER_ALONE,
        CHICK_MAGNET,
        MR_POPULAR,
        SUPER_CELEBRITY,
        
        MAX_AWARDMENTS
    };
}
