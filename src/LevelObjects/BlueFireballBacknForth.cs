/*
 * Back-and-forth fireball of the fire type, so it plays the impact sound on a hit, with the blue
 * sprite and colours replacing those chosen by the base constructors.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelObjects
{
    public class BlueFireballBacknForth : FireballBacknForth
    {
        public BlueFireballBacknForth(int Y, int frameStart)
            : base(true, Y, frameStart)
        {
            fireballTex = WorldSpriteHashtable.GetSprite("fireball3");
            glowColour = new Color(40, 45, 80);

            particleGlowColour = new Color(60, 110, 220);
        }
    }
}
