/*
 * An enemy ship repeats a fixed cycle driven by one frame counter. It waits, fires a three-bullet
 * spread at frame 20, then starts moving sideways at frame 40. It moves for 50 updates, then waits
 * again. Its direction flips every second move. When the ship touches the player's ship, it
 * explodes, damages the ship and stops updating and drawing.
 */
using SpaceTennis.FieldOfView;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelObjects
{
    public class EnemyShip : SpaceRendererObject
    {
        private Point centrePoint;

        private int frame;
        private int travelIndex;
        private bool isMoving;
        private bool isIntact;

        private Vector2 travelVector;

        private PreciseMotionHandler motionHandler;

        public EnemyShip(Point centrePoint) {
            this.centrePoint = centrePoint;
            frame = 0;
            // With travelIndex starting at 1, the moves go right, left, left, right, right, left,
            // and so on. The ship swings back and forth around its start point.
            travelIndex = 1;
            isMoving = false;
            isIntact = true;
            travelVector = new Vector2(3, 0);
            motionHandler = new PreciseMotionHandler();
        }

        public override void Update(Microsoft.Xna.Framework.GameTime gameTime, bool isCollidedWithShip) {
            if (!isIntact) {
                return;
            }
            if (isCollidedWithShip) {
                // isIntact turns false here, and both Update and Draw check it first, so the
                // explosion and the damage happen only once.
                Explosion explosion = new Explosion(centrePoint, new Color(200,120,20), 100);
                linkedSegment.addObjectToSegment(explosion);
                SpaceTennis.Audio.MusicHandler.playSoundEffect("explosion");
                isIntact = false;
                damageShip();
                return;
            }
            frame++;
            if (isMoving) {
                // motionHandler turns the fractional per-update velocity into whole-pixel steps
                // for the integer Point.
                centrePoint.X += motionHandler.addDisplacement(travelVector.X);
                // frame was reset to 0 when movement began, so the ship moves for exactly 50
                // updates.
                if (frame == 50) {
                    isMoving = false;
                    frame = 0;
                }
            }
            else {
                if (frame == 20) {
                    SpaceTennis.Audio.MusicHandler.playSoundEffect("bullethellshot");
                    for (int i = 0; i < 3; i++) {
                        // Three bullets leave 40 px below the centre with velocities (-3,3), (0,3)
                        // and (3,3), a downward fan.
                        linkedSegment.addObjectToSegment(new BulletHellBullet(new Point(centrePoint.X, centrePoint.Y + 40),
                            new Vector2(-3 + (3 * i),3)));
                    }
                    return;
                }
                if (frame == 40) {
                    isMoving = true; //Wait until next frame to allow the bullets to travel
                    frame = 0;
                    // The velocity is negated only on every second move, when travelIndex wraps
                    // from 2 back to 1.
                    if (travelIndex == 2) {
                        travelIndex = 1;
                        travelVector *= -1;
                    }
                    else {
                        travelIndex++;
                    }
                }
            }
        }

        public override Point getDrawPointInSegment() {
            return centrePoint;
        }

        public override Rectangle getCollisionRectInSegment() {
            return new Rectangle(centrePoint.X - 40, centrePoint.Y - 40, 80, 80);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint) {
            if (!isIntact) {
                return;
            }
            sb.Draw(WorldSpriteHashtable.GetSprite("enemyship"),
                new Rectangle(drawPoint.X, drawPoint.Y, 91, 80), null, Color.White, 0,
            new Vector2(45, 40), SpriteEffects.None, 0);
        }
    }
}
