/*
 * A sword with its blade pointing roughly left that repeatedly lunges out from a centre and back,
 * tilting as it goes.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace SpaceTennis.LevelObjects
{
    public class NeonSwordStabbyThing: NeonSwordBase
    {
        private const float sinDivisor = 18f;
        
        private int frame;
        private Point centrePt;

        public NeonSwordStabbyThing(Point centrePt, int frame)
        {
            this.centrePt = centrePt;
            this.frame = frame;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            frame++;
            float offsetRaw = (float)Math.Sin(frame / sinDivisor);
            float offset = offsetRaw * 180 + 90;
            rotation = MathHelper.Pi + 0.15f - (offsetRaw * 0.5f);

            // Resetting once frame passes 18π (about 56.5) replays only the positive half of the
            // sine, so the handle runs about 90 to 270 px right of centre and the rotation from π
            // + 0.15 down to π - 0.35.
            if (frame > MathHelper.Pi * sinDivisor)
                frame = 0;
            handlePt = new Vector2(centrePt.X + offset, centrePt.Y);
            base.Update(gameTime, isCollidedWithShip);
        }
    }
}
