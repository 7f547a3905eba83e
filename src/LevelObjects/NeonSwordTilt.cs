/*
 * A sword fixed at its handle that rocks ±π/4 around a base rotation, one full rock taking about
 * 126 frames; frame sets the starting phase.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace SpaceTennis.LevelObjects
{
    public class NeonSwordTilt: NeonSwordBase
    {
        private int frame;
        private float baseRotation;

        public NeonSwordTilt(Point centrePt, float rotation, int frame)
        {
            handlePt = new Vector2(centrePt.X, centrePt.Y);
            baseRotation = rotation;
            this.frame = frame;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            frame++;
            rotation = (float)(Math.Sin(frame / 20f) * MathHelper.PiOver4) + baseRotation;
            base.Update(gameTime, isCollidedWithShip);
        }
    }
}
