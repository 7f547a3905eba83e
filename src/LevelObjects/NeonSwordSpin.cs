/*
 * A sword spinning about its handle, alternating one full turn fast with one full turn slow,
 * clockwise or not, and optionally sliding from side to side.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SpaceTennis.LevelObjects
{
    public class NeonSwordSpin: NeonSwordBase
    {
        private bool isFastSpin;
        private bool isMoving;
        private bool isClockwise;
        private Point centrePt;
        private int frame;

        private float rotationSum;

        public NeonSwordSpin(Point centrePt, bool isMoving, bool isClockwise, int frame)
        {
            this.centrePt = centrePt;
            handlePt = new Vector2(centrePt.X, centrePt.Y);
            this.isMoving = isMoving;
            this.isClockwise = isClockwise;
            rotation = -MathHelper.PiOver2;
            isFastSpin = true;
            rotationSum = 0f;
            this.frame = frame;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            float deltaRot;
            // 0.115 rad per frame makes a full turn in about 55 frames; 0.039 takes about 162.
            if (isFastSpin)
                deltaRot = 0.115f;
            else
                deltaRot = 0.039f;
            if (!isClockwise)
                deltaRot = -deltaRot;
            rotationSum += deltaRot;
            rotation += deltaRot;
            // rotationSum counts only the current turn, so the speed toggles after every 2π.
            if (Math.Abs(rotationSum) > MathHelper.TwoPi)
            {
                rotationSum = 0f;
                isFastSpin = !isFastSpin;
            }
            // frame advances only while moving and sets the phase of a ±200 px sweep lasting about
            // 251 frames.
            if (isMoving)
            {
                frame++;
                float offset = (float)(Math.Sin(frame / 40f) * 200f);
                handlePt.X = centrePt.X + offset;
            }
            base.Update(gameTime, isCollidedWithShip);
        }
    }
}
