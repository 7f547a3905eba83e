/*
 * Animates a blinking neon bomb that, once a coarse ship collision is reported, runs two finer
 * shape tests and on a hit damages the ship, spawns an explosion object in its segment and stops
 * updating and drawing itself. The sprite pair alternates every 7 frames, and drawing goes through
 * the inherited neon routine that adds an additive glow pass.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;
using SpaceTennis.Audio;
using SpaceTennis.LevelObjects;

namespace SpaceTennis.LevelObjects
{
    public class NeonBomb : NeonObject
    {
        /// <summary>
        /// Animation counter cycling 0 to 13; values below 7 pick the first sprite pair.
        /// </summary>
        int frame;
        protected Point topLeftPt;
        /// <summary>
        /// Cleared once by destroyBomb; after that Update and Draw return immediately, so the frame
        /// counter also freezes.
        /// </summary>
        bool isIntact;

        public NeonBomb(Point topLeftPt)
        {
            frame = 0;
            this.topLeftPt = topLeftPt;
            isIntact = true;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            if (!isIntact)
            {
                return;
            }
            frame = (frame + 1) % 14;
            // The reported collision only means an overlap with the 90x120 box; the circle of
            // radius 33 centred at (45, 78) from the top-left and the 31x27 box at (39, 18) narrow
            // it to the drawn shape, and either one destroys the bomb.
            if (isCollidedWithShip)
            {

                //most lenient to bomb top collisions
                if (Misc.StaticUtilities.circleIntersectsWithRect(new Point(topLeftPt.X + 45, topLeftPt.Y + 78), 33, shipIntersectionRect))
                {
                    destroyBomb();
                    return;
                }
                else if (shipIntersectionRect.Intersects(new Rectangle(topLeftPt.X + 39, topLeftPt.Y + 18, 31, 27)))
                {                    
                    destroyBomb();
                }
            }
        }

        private void destroyBomb()
        { 
            // Because Update returns early once isIntact is false, this damage and the explosion
            // happen at most once per bomb.
            damageShip();
            isIntact = false;
            // The explosion is a separate segment object placed at (45, 80) from the top-left, so
            // it keeps animating after this bomb stops drawing.
            linkedSegment.addObjectToSegment(new NeonBombExplosion(new Point(topLeftPt.X + 45, topLeftPt.Y + 80)));
            MusicHandler.playSoundEffect("explosion");
        }


        public override Point getDrawPointInSegment()
        {
            return topLeftPt;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            return new Rectangle(topLeftPt.X, topLeftPt.Y, 90, 120);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            if (!isIntact)
            {
                return;
            }
            string objectImg;
            string objectGlow;
            if (frame < 7)
            {
                objectImg = "neon/bomb1";
                objectGlow = "neon/bomb1-glow";
            }
            else
            {
                objectImg = "neon/bomb2";
                objectGlow = "neon/bomb2-glow";
            }
            drawNeon(sb, objectImg, objectGlow, new Rectangle(drawPoint.X, drawPoint.Y, 90, 120), 0, new Vector2(0, 0));
        }




    }//end class
}
