/*
 * A stationary UFO enemy that fires aimed shots and damages the ship on contact. Every 90 frames,
 * unless the level is finished and while the ship's centre is right of X -50, it fires a nested
 * UfoShot moving 3 pixels per frame toward a point 50 pixels above the ship's centre, aimed from
 * where the UFO was last drawn. Each shot is added to the same segment, moves on its own, and
 * explodes on hitting the ship or on leaving past the top within X -18 to 548. The drawn UFO bobs
 * up and down by up to 6 pixels while its collision boxes stay at centerPt.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelObjects
{
    public class RetroUfo : SpaceRendererObject
    {
        const int framesBetweenShots = 90;


        /// <summary>
        /// A projectile moving by a fixed velocity each frame; only the two ending paths in Update
        /// clear isIntact, after which it neither moves nor draws.
        /// </summary>
        class UfoShot : SpaceRendererObject
        {
            
            bool isIntact;
            Vector2 centerPt;
            Vector2 speed;
            int frame;

            public UfoShot(Vector2 centerPt, Vector2 speed)
            {
                isIntact = true;
                this.centerPt = centerPt;
                this.speed = speed;
                frame = 0;
            }

            public override void Update(GameTime gameTime, bool isCollidedWithShip)
            {
                if (!isIntact)
                {
                    return;
                }
                centerPt += speed;
                // Animation counter 0 to 9; values below 5 show the first shot sprite.
                frame = (frame + 1) % 10;
                //destroy inside or outside screen border
                if (centerPt.Y < 0)
                {   
                    // Shots leaving the top within X -18 to 548 explode visibly with a sound;
                    // those further out just vanish.
                    if (centerPt.X > -18 && centerPt.X < 548)
                    {
                        Audio.MusicHandler.playSoundEffect("retroexplode");
                        destroyShot();
                    }
                    else
                    {
                        isIntact = false;
                    }
                }
                else if(isCollidedWithShip)
                {
                    // A circle of radius 18, half the shot's size, centred on the shot decides the
                    // hit.
                    if (StaticUtilities.circleIntersectsWithRect(new Point((int)centerPt.X, (int)centerPt.Y), 18, shipIntersectionRect))
                    {
                        Audio.MusicHandler.playSoundEffect("retroattack");
                        damageShip();
                        destroyShot();
                    }
                }

            }

            private void destroyShot()
            {
                isIntact = false;
                // The explosion is a separate segment object, so it keeps drawing after this shot
                // stops.
                linkedSegment.addObjectToSegment(new RetroExplosion(new Point((int)centerPt.X, (int)centerPt.Y), 25, new Color(241, 96, 96), new Color(241, 125, 234)));                
            }

            public override Point getDrawPointInSegment()
            {
                return new Point((int)centerPt.X, (int)centerPt.Y);
            }

            public override Rectangle getCollisionRectInSegment()
            {
                return new Rectangle((int)centerPt.X - 18, (int)centerPt.Y - 18, 36, 36);
            }

            public override void Draw(SpriteBatch sb, Point drawPoint)
            {
                if (!isIntact)
                {
                    return;
                }
                Texture2D spriteToDraw;
                if (frame < 5)
                {
                    spriteToDraw = WorldSpriteHashtable.GetSprite("retro/ufoshot");
                }
                else
                {
                    spriteToDraw = WorldSpriteHashtable.GetSprite("retro/ufoshot2");
                }
                sb.Draw(spriteToDraw, new Rectangle(drawPoint.X, drawPoint.Y, 36, 36), null, Color.White, 0, new Vector2(18, 18), SpriteEffects.None, 0);
            }


        }//end subclass

        //centre of image
        protected int frame;
        protected Vector2 centerPt;
        /// <summary>
        /// Set by Draw, so aiming uses the previous frame's drawn position, wobble included; it is
        /// (0, 0) until the first Draw.
        /// </summary>
        Point lastDrawPt;

        //centerPt == centre of ufo image
        public RetroUfo(Point centerPt, int initialShotFrames)
        {
            // Shots fire when frame reaches a multiple of 90, so initialShotFrames 60 gives the
            // first shot 30 updates later.
            frame = initialShotFrames;
            this.centerPt = new Vector2(centerPt.X, centerPt.Y);
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            frame++;
            //check if .OK to shoot
            if (frame % framesBetweenShots == 0 && !FieldOfViewHandler.getLevelFinished())
            {
                //calculate where on screen the ship is.
                Point shipCenter = linkedSegment.getLinkedRenderer().getShipCollisionRect(false).Center;
                if (shipCenter.X > -50) //allow plenty off screen
                {
                    //find ship centre drop 50 px so ufo shot hits ship
                    shipCenter.Y -= 50;
                    //set vector in direction of ship
                    Vector2 speed = new Vector2(
                        shipCenter.X - lastDrawPt.X,
                        shipCenter.Y - lastDrawPt.Y); //uses drawn centre of UFO
                    //normalize vector
                    speed.Normalize();
                    //times by shot speed 
                    speed *= 3;
                    //fire into segment
                    linkedSegment.addObjectToSegment(new UfoShot(centerPt, speed));
                    Audio.MusicHandler.playSoundEffect("retrolaser");
                }
            }

            // Two boxes approximate the hull, a 60x84 body centred on X and a 192x40 band across
            // the middle, tested only after a coarse collision is reported.
            if (isCollidedWithShip)
            {
                //center rect
                if (shipIntersectionRect.Intersects(new Rectangle((int)centerPt.X - 30, (int)centerPt.Y - 50, 60, 84)))
                {
                    damageShip();
                    return;
                }
                //top multirect
                else if (shipIntersectionRect.Intersects(new Rectangle((int)centerPt.X - 96, (int)centerPt.Y - 20, 192, 40)))
                {
                    damageShip();
                }
            }
        }

        public override Point getDrawPointInSegment()
        {
            //sin wobble on ufo
            int ufoDraggedPixels = (int)(Math.Sin(frame / 10f) * 6);
            // sin(frame / 10) repeats about every 63 frames and shifts the drawn UFO up to 6
            // pixels either way.
            return new Point((int)centerPt.X,(int)centerPt.Y + ufoDraggedPixels);
        }
        
        /// <summary>
        /// Matches the 192x74 image drawn with origin (96, 45), but without the wobble.
        /// </summary>
        public override Rectangle getCollisionRectInSegment()
        {
            //whole ufo image
            return new Rectangle((int)centerPt.X - 96, (int)centerPt.Y - 45, 192, 74);
        }
        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            lastDrawPt = drawPoint;
            sb.Draw(WorldSpriteHashtable.GetSprite("retro/ufo"), new Rectangle(drawPoint.X, drawPoint.Y, 192, 74), null, Color.White, 0, new Vector2(96, 45), SpriteEffects.None, 0);
        }

    } //end class
}
