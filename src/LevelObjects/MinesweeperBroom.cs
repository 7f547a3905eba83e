/*
 * Swinging broom hazard that slides sideways and bats a MinesweeperMine. Rotation alternates
 * between a fast swipe at 0.045 rad per frame, ending beyond ±0.45, and a slow back-swing at 0.02,
 * ending beyond ±0.25. Frames of the fast swipe within 0.03 of upright kick the mine at 3.1 times
 * the broom's horizontal speed, and each swipe starts with a dust burst. Ship hits are found by
 * testing sampled ship pixels against the rotated shaft and head.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelObjects
{       
    public class MinesweeperBroom : SpaceRendererObject
    {      
        PreciseMotionHandler Xmotion = new PreciseMotionHandler();
        float rotationDelta = 0.01f;
        float Xdelta;

        Point currentPoint;

        DustParticle[] particles = new DustParticle[19];

        float rotation;

        bool isSlowSweep;

        MinesweeperMine mineToSweep;

        struct DustParticle
        {
            public int width;
            public Vector2 speed;
            public float alpha;
            public Vector2 position;
        }

        public MinesweeperBroom(Point handlePoint, float speed, MinesweeperMine mineToSweep)
            : base()
        {
            currentPoint = handlePoint;
            Xdelta = speed;
            this.mineToSweep = mineToSweep;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            rotation += rotationDelta;

            //update pos
            currentPoint.X += Xmotion.addDisplacement(Xdelta);

            //if acting as sweeper or not
            if (isSlowSweep && ((rotationDelta < 0 && rotation < -0.25f) || (rotationDelta > 0 && rotation > 0.25f)))
            {
                isSlowSweep = false;
                // cachedSign is the direction of the coming swipe: a back-swing at -0.02 gives +1,
                // so the swipe runs at +0.045.
                int cachedSign = Math.Sign(rotationDelta) * -1;
                addParticles(-cachedSign);
                // Once past x 420 while moving right, the broom reverses its travel and its swipe
                // direction, so later cycles run mirrored.
                if (Xdelta > 0 && currentPoint.X > 420)
                {
                    cachedSign *= -1;
                    Xdelta *= -1;
                }

                rotationDelta = 0.045f * cachedSign;
            }
            else
            {
                if ((rotationDelta < 0 && rotation < -0.45f) || (rotationDelta > 0 && rotation > 0.45f))
                {
                    isSlowSweep = true;
                    rotationDelta = 0.02f * (Math.Sign(rotationDelta) * -1);
                }
            }

            //make mine start next frame
            if (!isSlowSweep && (rotation < 0.03f && rotation > -0.03f))
            {
                // The swipe steps 0.045 through a window 0.06 wide, so this fires on one or two
                // frames per swipe. The first swing at 0.01 also passes through the window.
                mineToSweep.setMineMoving(Xdelta*3.1f);
            }

            //update particles
            for (int i = 0; i < particles.Length; i++)
            {
                // Particles fade over 25 frames, and spent ones stay at alpha 0 until addParticles
                // refills all 19 at once.
                if (particles[i].alpha > 0)
                {
                    particles[i].position += particles[i].speed;
                    particles[i].alpha -= 0.04f;
                    if (particles[i].alpha < 0)
                    {
                        particles[i].alpha = 0;
                    }
                }
            }

            //collision
            if (isCollidedWithShip)
            {
                bool isOut = false;
                Matrix reverseRotation = Matrix.CreateRotationZ(-rotation);
                // Every second ship pixel is moved into broom space by subtracting the pivot
                // currentPoint and undoing the rotation. The first pixel inside the shaft or head
                // damages the ship once and ends both loops.
                for (int y = 0; y < shipIntersectionRect.Height; y += 2)
                {
                    for (int x = 0; x < shipIntersectionRect.Width; x += 2)
                    {
                        Vector2 testPoint = new Vector2(x + shipIntersectionRect.X - currentPoint.X, y + shipIntersectionRect.Y - currentPoint.Y);
                        testPoint = Vector2.Transform(testPoint, reverseRotation);
                        Point p = new Point((int)testPoint.X, (int)testPoint.Y);

                        //relative to top left, pt 7, 35
                        Rectangle broomectangle = new Rectangle(-7, -35, 14, 163);

                        if (broomectangle.Contains(p))
                        {
                            damageShip();
                            isOut = true;
                            break;
                        }

                        Rectangle broomHandle = new Rectangle(-31, 131, 60, 93);
                        if (broomHandle.Contains(p))
                        {
                            damageShip();
                            isOut = true;
                            break;
                        }
                    }

                    if (isOut)
                    {
                        break;
                    }
                }
            }
        }

        public override Point getDrawPointInSegment()
        {
            return currentPoint;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            // Covers the swinging broom from 135 either side of the pivot and from 40 above it to
            // 235 below.
            return new Rectangle(currentPoint.X - 135, currentPoint.Y - 40, 270, 275);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            sb.Draw(WorldSpriteHashtable.GetSprite("broom"), new Rectangle(drawPoint.X, drawPoint.Y, 100, 269),
                null, Color.White, rotation, new Vector2(52, 36), SpriteEffects.None, 0);

            for (int i = 0; i < particles.Length; i++)
            {
                // Particle offsets are measured from 224 below the pivot (-36 + 260), the bottom
                // edge of the unrotated head rectangle.
                sb.Draw(WorldSpriteHashtable.GetSprite("shield-whitesquare"),
                    new Rectangle(drawPoint.X + (int)particles[i].position.X, 
                        drawPoint.Y - 36 + 260 + (int)particles[i].position.Y, particles[i].width, particles[i].width),
                    new Color(180, 170, 50) * particles[i].alpha);
            }
        }

        /// <summary>
        /// Widths are 9–17, horizontal speeds 3.3–7.2 toward sign, and tilts 0–0.385 rad, so the
        /// dust rises for either sign. Start offsets are x -30..29 and y -6..1.
        /// </summary>
        void addParticles(int sign)
        {
            for (int i = 0; i < particles.Length; i++)
            {
                particles[i].width = StaticUtilities.getRNG().Next(9, 18);
                particles[i].alpha = 1f;
                particles[i].speed = new Vector2(StaticUtilities.getRNG().Next(11, 25) *0.3f* sign, 0);
                float angle = StaticUtilities.getRNG().Next(12) * 0.035f * -sign;
                particles[i].speed = Vector2.Transform(particles[i].speed, Matrix.CreateRotationZ(angle));
                particles[i].position = new Vector2(StaticUtilities.getRNG().Next(-30, 30), StaticUtilities.getRNG().Next(-6, 2));
            }
        }
    }
}
