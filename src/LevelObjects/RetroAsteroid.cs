/*
 * Moves the asteroid's centre by its velocity on each Update while it is intact. The first Update
 * that finds the ship flag set and the circle meeting shipIntersectionRect breaks it, damages the
 * ship, drops a RetroExplosion into linkedSegment and plays a sound; after that, Update and Draw
 * return at once.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelObjects
{
    /// <summary>
    /// Arcade asteroid drifting by velocity each frame; touching it damages the ship once and
    /// breaks it. It never needs its segment until it is hit, so level previews can show it
    /// unlinked.
    /// </summary>
    public class RetroAsteroid : SpaceRendererObject
    {
        protected bool isIntact;
        /// <summary>
        /// Kept as floats so fractional velocities add up over frames; it is cut to whole pixels
        /// only when read as a Point.
        /// </summary>
        protected Vector2 centerPt;
        Vector2 velocity;
        bool isBig;

        public RetroAsteroid(Point centerPt, Vector2 velocity, bool isBig)
        {
            this.centerPt = new Vector2(centerPt.X, centerPt.Y);
            this.velocity = velocity;
            this.isBig = isBig;
            isIntact = true;
        }

        private int getRadius()
        {
            return isBig ? 40 : 20;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            if (!isIntact)
            {
                return;
            }
            // The circle test uses the same radius as the square from getCollisionRectInSegment,
            // so a contact in that square's corners can fail it.
            if (isCollidedWithShip && StaticUtilities.circleIntersectsWithRect(getDrawPointInSegment(), getRadius(), shipIntersectionRect))
            {
                isIntact = false;
                damageShip();
                // The burst is 20 pixels wider than the rock: 60 for a big one, 40 for a small
                // one.
                linkedSegment.addObjectToSegment(new RetroExplosion(getDrawPointInSegment(), getRadius() + 20, new Color(200, 200, 200), new Color(241, 236, 64)));
                Audio.MusicHandler.playSoundEffect("retroattack");
                return;
            }
            centerPt += velocity;
        }

        public override Point getDrawPointInSegment()
        {
            return new Point((int)centerPt.X, (int)centerPt.Y);
        }

        public override Rectangle getCollisionRectInSegment()
        {
            int r = getRadius();
            return new Rectangle((int)centerPt.X - r, (int)centerPt.Y - r, r * 2, r * 2);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            if (!isIntact)
            {
                return;
            }
            int r = getRadius();
            sb.Draw(WorldSpriteHashtable.GetSprite(isBig ? "retro/asteroid1" : "retro/asteroid2"),
                new Rectangle(drawPoint.X - r, drawPoint.Y - r, r * 2, r * 2), Color.White);
        }
    }
} //end namespace
