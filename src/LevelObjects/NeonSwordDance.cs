/*
 * A sword with its blade pointing up that sways ±92 px sideways around a centre, with the frame
 * argument setting the starting phase. Its height follows the cosine of the sway, so the handle
 * sits 20 px above the centre mid-swing and 20 px below it at either end, tracing an arch.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace SpaceTennis.LevelObjects
{
    public class NeonSwordDance: NeonSwordBase
    {
        private int frame;
        private Point centrePt;

        public NeonSwordDance(Point centrePt, int frame)
        {
            this.centrePt = centrePt;
            rotation = -MathHelper.PiOver2;
            this.frame = frame;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            frame++;
            float posOffset = (float)Math.Sin(frame / 14f) * 92;
            float offset = (float)(Math.Cos((posOffset/92) * MathHelper.Pi) * 20);
            handlePt = new Vector2(centrePt.X + posOffset, centrePt.Y - offset);
            base.Update(gameTime, isCollidedWithShip);
        }
    }
}
