/*
 * A stationary turret spawns a bullet from its muzzle each time its frame counter reaches the shot
 * interval and plays a shot sound. For the last few frames before each shot it draws a growing
 * additive glow at the muzzle. Update and Draw share the isOnscreen flag: once Draw finds the
 * turret below the visible area, both methods stop working for good. The turret also damages the
 * ship on contact while it is active.
 */
using System;
using SpaceTennis.FieldOfView;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SpaceTennis.LevelObjects
{
    public class BulletHellTurret : SpaceRendererObject
    {
        private Point centrePoint;
        private Vector2 bulletTravel;

        private int intervalBetweenShots;
        private int currentInterval;

        private float turretRotation;

        private Color glowColour;

        private bool isOnscreen;

        /// <summary>
        /// Starts the counter at 0, so the first shot comes after a full interval.
        /// </summary>
        public BulletHellTurret(Point centrePoint, Vector2 bulletSpeed, int interval) : this(centrePoint, bulletSpeed, interval, 0) {
        }

        /// <summary>
        /// A non-zero currentInterval lets several turrets with the same interval fire out of step.
        /// </summary>
        public BulletHellTurret(Point centrePoint, Vector2 bulletSpeed, int interval, int currentInterval) : this(centrePoint, bulletSpeed, interval, currentInterval, new Color(230, 50, 210)) {
        }

        public BulletHellTurret(Point centrePoint, Vector2 bulletSpeed, int interval, int currentInterval, Color colour) {
            this.centrePoint = centrePoint;
            this.bulletTravel = bulletSpeed;
            this.intervalBetweenShots = interval;
            this.currentInterval = currentInterval;
            // The sprite faces along the bullet direction, e.g. bulletSpeed (0, 3) gives an angle
            // of pi/2, pointing down.
            turretRotation = (float)Math.Atan2(bulletSpeed.Y, bulletSpeed.X);
            isOnscreen = true;
            glowColour = colour;
        }

        public override void Update(Microsoft.Xna.Framework.GameTime gameTime, bool isCollidedWithShip) {
            if (!isOnscreen) {
                return;
            }

            if (isCollidedWithShip) {
                damageShip();
            }
            // The counter runs 0..interval and fires when it equals the interval, so an interval
            // of 60 fires once every 61 updates.
            if (currentInterval == intervalBetweenShots) {
                Vector2 offset = getOffsetOfTurret();
                // Bullets start at the rotated muzzle offset, with the offset truncated to whole
                // pixels.
                linkedSegment.addObjectToSegment(new BulletHellBullet(new Point(centrePoint.X + (int)(offset.X), centrePoint.Y + (int)(offset.Y)), bulletTravel, glowColour));
                currentInterval = 0;
                SpaceTennis.Audio.MusicHandler.playSoundEffect("bullethellshot");
            }
            else {
                currentInterval++;
            }
        }

        //We need the turret rotation transformation in two different places, so we need a helper method.
        private Vector2 getOffsetOfTurret() {
            // The muzzle sits 30 px along the unrotated x axis, so rotation pi/2 turns it into (0,
            // 30).
            Vector2 handleOffset = new Vector2(30, 0);
            return Vector2.Transform(handleOffset, Matrix.CreateRotationZ(turretRotation));
        }

        public override Point getDrawPointInSegment() {
            return centrePoint;
        }

        public override Rectangle getCollisionRectInSegment() {
            return new Rectangle(centrePoint.X - 20, centrePoint.Y - 20, 40, 40);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint) {
            if (!isOnscreen) {
                return;
            }
            // Clearing the flag also stops Update, so a turret that has passed below y 640 never
            // fires again.
            if (drawPoint.Y > 640) { //Quick optimisation step: we don't need to draw off-screen turrets.
                isOnscreen = false;
                return;
            }
            sb.Draw(WorldSpriteHashtable.GetSprite("gunturret"),
                new Rectangle(drawPoint.X, drawPoint.Y, 50, 40), null, Color.White, turretRotation,
                new Vector2(20, 20), SpriteEffects.None, 0);
            //draw the lil' glow circles that appear just before we fire:
            int remaining = intervalBetweenShots - currentInterval;
            // remaining counts down from 19 to 0, so mag grows from 4 px to 80 px in the frames
            // just before a shot.
            if (remaining < 20) {
                // The current batch is ended and restarted with additive blending so the glow
                // brightens what lies under it.
                sb.End();
                sb.Begin(SpriteSortMode.Immediate, BlendState.Additive);
                int mag = (-4 * remaining) + 80;
                Vector2 offset = getOffsetOfTurret();
                // Drawing the same glow twice doubles its additive brightness.
                for (int i = 0; i < 2; i++) {
                    sb.Draw(WorldSpriteHashtable.GetSprite("bullethellglow"),
                        new Rectangle(drawPoint.X + (int)offset.X, drawPoint.Y + (int)offset.Y, mag, mag), null, glowColour, 0,
                        new Vector2(46,46), SpriteEffects.None, 0);
                }
                sb.End();
                // Reopens the batch with default settings so the caller can keep drawing and later
                // call End on it.
                sb.Begin();
            }            
        }
    }
}
