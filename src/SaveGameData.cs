using System;
using System.Xml.Serialization;
using EasyStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using SpaceTennis.MainMenu;
using SpaceTennis.Misc;
using SpaceTennis.Audio;

namespace SpaceTennis
{
    /// <summary>
    /// Defines the game data values that must be saved between games.
    /// </summary>
    [Serializable]
    public class SaveGameData
    {

        /// <summary>
        /// Defines the number of unlocked levels.
        /// </summary>
        public int unlockedLevels;

        /// <summary>
        /// Holds the high score achieved on each level.
        /// </summary>
        public int[] hiScores;

        /// <summary>
        /// Defines the number of MasterMind levels that can be selected.
        /// </summary>
        public int mMindUnlockedLevels;

        /// <summary>
        /// Holds the MasterMind high score achieved on each level.
        /// </summary>
        public int[] mMindHiScores;

        /// <summary>
        /// Holds the extra high scores.
        /// </summary>
        public int[] extraHiScores;

        /// <summary>
        /// Tracks which friend tags have been invited at least once.
        /// </summary>
        public string[] invitedTags;

        /// <summary>
        /// Records how many tags are invited.
        /// </summary>
        public int invitedTagsLength;

        /// <summary>
        /// Index of the hyper button code in use.
        /// </summary>
        public int hyperButtonCodeIndex;

        /// <summary>
        /// Tracks which awards have been earned.
        /// </summary>
        public bool[] awardments;

        /// <summary>
        /// Method to set a high score.
        /// </summary>
        /// <param name="masterMindMode">If true, MasterMind mode.</param>
        /// <param name="index">Index of the level.</param>
        /// <param name="score">New score.</param>
        public void setHiScore(bool masterMindMode, int index, int score)
        {
            // Index is not range-checked; it must be within the arrays, which makeBlankGameData
            // sizes to 8.
            if (masterMindMode)
                mMindHiScores[index] = score;
            else
                hiScores[index] = score;
        }

        /// <summary>
        /// Method to get a high score.
        /// </summary>
        /// <param name="masterMindMode">If true, MasterMind mode.</param>
        /// <param name="index">Index of the level.</param>
        /// <returns>High score.</returns>
        public int getHiScore(bool masterMindMode, int index)
        {
            if (masterMindMode)
                return mMindHiScores[index];
            else
                return hiScores[index];
        }

        /// <summary>
        /// Method to set the number of unlocked levels.
        /// </summary>
        /// <param name="masterMindMode">If true, MasterMind mode.</param>
        /// <param name="levels">Unlocked levels.</param>
        public void setUnlockedLevels(bool masterMindMode, int levels)
        {
            if (masterMindMode)
                mMindUnlockedLevels = levels;
            else
                unlockedLevels = levels;
        }

        /// <summary>
        /// Method to get the number of unlocked levels.
        /// </summary>
        /// <param name="masterMindMode">If true, MasterMind mode.</param>
        /// <returns>Number of unlocked levels.</returns>
        public int getUnlockedLevels(bool masterMindMode)
        {
            if (masterMindMode)
                return mMindUnlockedLevels;
            else
                return unlockedLevels;
        }

        /// <summary>
        /// Method to add a tag to the database, if there's space in the database.
        /// </summary>
        /// <param name="tag">Tag to add.</param>
        public void addInvitedTag(string tag)
        {
            // Fills the first empty slot. A tag already present, compared case-insensitively, is
            // skipped. When all slots are full the tag is dropped without any error.
            for (int i = 0; i < invitedTags.Length; i++)
            {
                if (invitedTags[i] == null)
                {
                    invitedTags[i] = tag;
                    // Slots only ever fill in order, so the count is the last index used plus one.
                    invitedTagsLength = i + 1;
                    break;
                }
                else if (invitedTags[i].Equals(tag, StringComparison.OrdinalIgnoreCase))
                    break;
            }
        }
    }
}
