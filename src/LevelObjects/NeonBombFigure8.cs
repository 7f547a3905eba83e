/*
 * A neon bomb tracing a figure eight around a centre point. The ±220 px horizontal swing runs at
 * half the frequency of the ±100 px vertical one, so one full eight takes about 188 frames. The
 * frame argument sets the starting phase.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace SpaceTennis.LevelObjects
{
    public class NeonBombFigure8: NeonBomb
    {
        private int frame;
        private Point centerRadius;

        public NeonBombFigure8(Point centerRadius, int frame) : base(centerRadius)
        {
            this.frame = frame;
            this.centerRadius = centerRadius;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            frame++;
            float horiz = (float)Math.Sin(frame/30f)*220f;
            float vertical = (float)Math.Sin(frame/15f)*100f;
            topLeftPt = new Point(centerRadius.X + (int)horiz, centerRadius.Y + (int)vertical);
            base.Update(gameTime, isCollidedWithShip);
        }
    }
}
