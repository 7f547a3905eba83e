/*
 * Hazard swinging about centrePoint with an x offset of 220·sin(frame/50), a period of about 314
 * frames. Its first ship collision damages the ship, marks it not intact, adds an orange Explosion
 * to its segment and plays the explosion cue, after which Update and Draw do nothing. Subclasses
 * move it by overriding getOffsetFromCentrePoint, which drawing and collision both use.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;
using SpaceTennis.Misc;
using SpaceTennis.Audio;

namespace SpaceTennis.LevelObjects
{
    public class SpikeBall : SpaceRendererObject
    {
        protected int frame;

        Point centrePoint;

        protected bool isIntact;

        public SpikeBall(Point centrePoint, int startFrameOverride)
            : base()
        {
            this.centrePoint = centrePoint;
            // startFrameOverride sets the phase of the swing.
            frame = startFrameOverride;

            isIntact = true;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            if (!isIntact)
            {
                return;
            }

            frame++;

            if (isCollidedWithShip)
            {
                damageShip();
                // Cleared before anything else happens, so later frames skip both damage and a
                // second explosion.
                isIntact = false;
                Explosion explosion = new Explosion(getDrawPointInSegment(), new Color(200, 120, 20), 70);
                linkedSegment.addObjectToSegment(explosion);
                MusicHandler.playSoundEffect("explosion");
            }
        }

        public override Point getDrawPointInSegment()
        {
            Point pt = getOffsetFromCentrePoint();
            pt.X += centrePoint.X;
            pt.Y += centrePoint.Y;
            return pt;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            Point pt = getDrawPointInSegment();
            // Spans from 28 before the draw point to 26 after it on each axis.
            return new Rectangle(pt.X - 28, pt.Y - 28, 55, 55);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            if (!isIntact)
            {
                return;
            }

            sb.Draw(WorldSpriteHashtable.GetSprite("spikeball2"), new Rectangle(drawPoint.X, drawPoint.Y, 64, 68),
                null, Color.White, 0, new Vector2(32, 34), SpriteEffects.None, 0);
        }

        protected virtual Point getOffsetFromCentrePoint()
        {
            // The cast truncates toward zero, so the offset stays within -220..220.
            int xDisplacement = (int)(Math.Sin(frame / 50f) * 220);
            return new Point(xDisplacement, 0);
        }
    }
}
