/*
 * A neon bomb that swings back and forth along an arc around a centre. It rotates a fixed offset
 * by an angle oscillating between 0 and 3π/2, with a period of about 377 frames.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace SpaceTennis.LevelObjects
{
    public class NeonBombSpin: NeonBomb
    {
        /// <summary>
        /// 3π/4: the swing is centred on this angle and reaches this far to either side.
        /// </summary>
        private const float halfRadius = (float)(Math.PI/4*3);
        
        private int frame;
        private Vector2 offsetVec;
        private Point centrePt;

        public NeonBombSpin(Point centrePt, Vector2 offset) : base(centrePt)
        {
            // Starting at 130 makes the first angle about 4.3 rad, near the top of the swing.
            frame = 130;
            this.centrePt = centrePt;
            offsetVec = offset;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            frame++;
            float angle = (float)(Math.Sin(frame / 60f) * halfRadius + halfRadius);
            Vector2 newVec = Vector2.Transform(offsetVec, Matrix.CreateRotationZ(angle));
            topLeftPt = new Point(centrePt.X + (int)newVec.X, centrePt.Y + (int)newVec.Y);
            base.Update(gameTime, isCollidedWithShip);
        }
    }
}
