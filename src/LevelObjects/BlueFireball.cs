/*
 * Abstract fire-type fireball that replaces the sprite and colours chosen by the Fireball
 * constructor with a blue set, while subclasses supply the motion.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelObjects
{
    public abstract class BlueFireball : Fireball
    {
        public BlueFireball()
            : base (true)
        {
            fireballTex = WorldSpriteHashtable.GetSprite("fireball3");
            glowColour = new Color(40, 45, 80);

            particleGlowColour = new Color(60, 110, 220);
        }
    }
}
