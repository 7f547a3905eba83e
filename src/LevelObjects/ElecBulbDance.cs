/*
 * Sways an electric bulb side to side in a shallow arc. x is sin(frame / 12) times the span, and y
 * is cos(x / span * π) * 15, so y is +15 at the middle and −15 at either end. The right bulb
 * starts 36 updates ahead, close to half of the ≈75-update cycle.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;
using SpaceTennis.Misc;
using SpaceTennis.Audio;


namespace SpaceTennis.LevelObjects
{
    public class ElecBulbDance : ElecBulb
    {
        Vector2 movementCenter;
        int frame;
        protected float xDistance;
        
        public ElecBulbDance(Vector2 center, bool isLeft)
            : this(center, isLeft, 50f)
        {
        }

        public ElecBulbDance(Vector2 center, bool isLeft, float span)
            : base(center)
        {
            this.movementCenter = center;
            frame = isLeft ? 0 : 36;
            xDistance = span;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            base.Update(gameTime, isCollidedWithShip);
            frame++;
            float xOffset = (float)Math.Sin(frame / 12f) * xDistance;
            float yOffset = (float)Math.Cos(xOffset / xDistance * MathHelper.Pi) * 15;
            centerPt = new Vector2(movementCenter.X + xOffset, movementCenter.Y + yOffset);
        }
    }
}
