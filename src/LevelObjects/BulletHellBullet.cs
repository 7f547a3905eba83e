/*
 * A glowing bullet that moves by per-axis PreciseMotionHandler displacements each update and
 * pulses its orb size on an eight-update cycle. On its first collision it adds an explosion to its
 * own segment, plays a sound, damages the ship and becomes inert. It stays in the segment's list,
 * but Update and Draw then return at once, so the damage is not repeated.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using SpaceTennis.FieldOfView;
using SpaceTennis.Misc;
using SpaceTennis.Audio;

namespace SpaceTennis.LevelObjects
{
    class BulletHellBullet : SpaceRendererObject
    {
        private bool isIntact;
        private Point centrePoint;
        private Vector2 travelVector;
        private PreciseMotionHandler motionX, motionY;
        private byte frame;
        private Color bulletCol;

        /// <summary>
        /// The two-argument form scales the speed by 0.85 and picks a default colour.
        /// </summary>
        public BulletHellBullet(Point centrePoint, Vector2 speedVector) : this(centrePoint, speedVector * 0.85f, new Color(230, 50, 210)) { }
        public BulletHellBullet(Point centrePoint, Vector2 speedVector, Color colour)
        {
            isIntact = true;
            this.centrePoint = centrePoint;
            this.travelVector = speedVector;
            motionX = new PreciseMotionHandler();
            motionY = new PreciseMotionHandler();
            frame = 0;
            this.bulletCol = colour;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            if (!isIntact)
                return;

            if (isCollidedWithShip)//Destroy itself and explode. Also give the ship a crash penalty.
            {
                Explosion exp = new Explosion(centrePoint, bulletCol * 0.95f, 60);
                linkedSegment.addObjectToSegment(exp);
                MusicHandler.playSoundEffect("explosion");
                isIntact = false;
                damageShip();
                return;
            }

            centrePoint.X += motionX.addDisplacement(travelVector.X);
            centrePoint.Y += motionY.addDisplacement(travelVector.Y);
            
            frame++;
            // Frames 0 to 3 draw a 32-pixel orb and frames 4 to 7 draw a 40-pixel one.
            if (frame >= 8)
                frame = 0;

            return;
        }

        public override Point getDrawPointInSegment()
        {
            return centrePoint;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            // The collision rect is a 40 by 40 square centred on the bullet.
            return new Rectangle(centrePoint.X - 20, centrePoint.Y - 20, 40, 40);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            if (!isIntact)
                return;

            // Closes the caller's open batch to draw additively, then reopens it with default
            // settings. The sprite origins centre both the glow and the orb on drawPoint, which is
            // the centre point.
            sb.End();
            sb.Begin(SpriteSortMode.BackToFront, BlendState.Additive);

            int size = 40;
            if (frame < 4)
                size -= 8;

            sb.Draw(WorldSpriteHashtable.GetSprite("bullethellglow"), new Rectangle(drawPoint.X, drawPoint.Y, 93, 94), null, bulletCol, 0, new Vector2(47, 47), SpriteEffects.None, 0);
            sb.Draw(WorldSpriteHashtable.GetSprite("bullethellorb"), new Rectangle(drawPoint.X, drawPoint.Y, size, size), null, bulletCol, 0, new Vector2(20, 20), SpriteEffects.None, 0);

            sb.End();
            sb.Begin();
        }
    }
}
