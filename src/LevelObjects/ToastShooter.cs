/*
 * Runs a toaster hazard that rests for a set number of frames, then launches a spinning slice of
 * toast upward under constant acceleration until it falls back to its start height, and the cycle
 * repeats. The toast damages the ship only while airborne, and its collision box follows the toast
 * offset. The frame counter times both the rest period and the handle animation in Draw.
 */
using System;
using System.Linq;
using SpaceTennis.FieldOfView;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.Audio;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelObjects
{
    public class ToastShooter : SpaceRendererObject
    {
        private float rotation;
        private Point toastOffsetPt;
        private Point startPoint;
        private PreciseMotionHandler toastMotion;
        private int frame;
        private float Yspeed;
        private bool inToaster;
        private float Yacceleration;
        private float initialYspeed;
        private int period;

        public ToastShooter(Point toasterPoint, float initialYSpeed, float Yacceleration, int period)
        {
            rotation = MathHelper.ToRadians(StaticUtilities.getRNG().Next(360));

            toastMotion = new PreciseMotionHandler();
            startPoint = toasterPoint;
            toastOffsetPt = new Point(0, 0);

            frame = 0;

            // The given speed is negated so a positive value launches upward, because screen Y
            // grows downward.
            Yspeed = initialYspeed = initialYSpeed * -1;
            inToaster = true;

            this.Yacceleration = Yacceleration;

            this.period = period;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            frame++;
            if (inToaster)
            {
                if (frame >= period)
                {
                    MusicHandler.playSoundEffect("toasterswitch");
                    inToaster = false;
                    frame = 0;
                    Yspeed = initialYspeed;
                }
            }
            else
            {
                if (isCollidedWithShip)
                    damageShip();

                rotation += 0.12f;

                toastOffsetPt.Y += toastMotion.addDisplacement(Yspeed);

                Yspeed += Yacceleration;

                // Landing needs downward motion as well as being back at or below the start. With
                // speed 10 and acceleration 0.5, the toast rises for 20 frames and lands after
                // about 40.
                if (toastOffsetPt.Y >= 0 && Yspeed > 0)
                {
                    toastOffsetPt.Y = 0;
                    frame = 0;
                    inToaster = true;
                    toastMotion.reset();
                }
            }
        }

        public override Point getDrawPointInSegment()
        {
            return startPoint;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            // A 54-pixel square centred on the toast, which sits 60 right and 40 down from the
            // toaster point, matching the origin used when drawing it.
            return new Rectangle(startPoint.X + 60 + toastOffsetPt.X - 27, startPoint.Y + 40 + toastOffsetPt.Y - 27, 54, 54);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            Point handleOffset = getToasterHandleOffset();

            sb.Draw(WorldSpriteHashtable.GetSprite("toaster-handle"), new Rectangle(drawPoint.X + handleOffset.X, drawPoint.Y + handleOffset.Y, 133, 80), Color.White);
            
            if (!inToaster)
                sb.Draw(WorldSpriteHashtable.GetSprite("toaster-toast"), new Rectangle(drawPoint.X + 60 + toastOffsetPt.X, drawPoint.Y + 40 + toastOffsetPt.Y, 60, 60), null, Color.White, rotation, new Vector2(30, 30), SpriteEffects.None, 0);
        }

        private Point getToasterHandleOffset()
        {
            // The handle moves 5 pixels per frame: down to 30 while resting, and back up to 0
            // within 6 frames of launch.
            if (inToaster)
                return new Point(0, Math.Min(frame*5, 30));
            else
                return new Point(0, Math.Max(30 - frame*5, 0));
        }
    }
}
