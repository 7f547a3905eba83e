/*
 * Level hazards and effects that live inside a segment, each subclass of SpaceRendererObject
 * overriding Update, getDrawPointInSegment, getCollisionRectInSegment and Draw. Update is told
 * whether the ship is colliding, and hazards respond by calling damageShip or, for the wind zone,
 * by setting a wind offset on the linked renderer. Some objects spawn others through
 * linkedSegment.addObjectToSegment: the whale adds splashes, the cannons add fruit, and a fruit
 * adds an Explosion when it hits. Almost all motion and timing is counted in Update calls, with
 * fixed per-call steps; only the fan's sound timer uses elapsed game time.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;
using SpaceTennis.Misc;
using SpaceTennis.Audio;



namespace SpaceTennis.LevelObjects
{
    /// <summary>
    /// A whale that leaps from a reset point, arcs under gravity, dives back when it falls below
    /// that point, then stays hidden for a wait period before leaping again.
    /// </summary>
    public class KillerWhaleGenerator : SpaceRendererObject
    {
        /// <summary>
        /// Zero means the whale is airborne. A positive value counts up once per Update while
        /// hidden, and the whale relaunches once it passes 70. So a start value of 1 hides it for
        /// 70 updates, and 0 launches at once from the given centre point.
        /// </summary>
        private int waitInToiletFrame;
        private Point originalPoint, centrePoint;
        private Vector2 speedVector, originalSpeedVector;
        /// <summary>
        /// Vertical displacement comes from this handler's addDisplacement, while horizontal speed
        /// is simply cast to int each update.
        /// </summary>
        PreciseMotionHandler YMotionHandler;

        public KillerWhaleGenerator(Point centrePoint, Point resetPoint, Vector2 speedVector, int toiletWaitOverride)
        {
            // The same +120/+130 offset is applied to both points so that the Y comparison in
            // Update works in one frame of reference.
            this.originalPoint = new Point(resetPoint.X + 120, resetPoint.Y + 130);
            this.centrePoint = new Point(centrePoint.X + 120, centrePoint.Y + 130);
            this.speedVector = originalSpeedVector = speedVector;
            this.waitInToiletFrame = toiletWaitOverride;
            YMotionHandler = new PreciseMotionHandler();
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            if (waitInToiletFrame > 0)
            {
                waitInToiletFrame++;
                if (waitInToiletFrame > 70)
                {
                    // The splash is placed at the reset point, which is where the whale reappears.
                    MusicHandler.playSoundEffectWithDupPrevention("orcaoutofwater");
                    linkedSegment.addObjectToSegment(new KillerWhaleSplash(originalPoint));
                    waitInToiletFrame = 0;
                }
                // Returning here skips the collision check as well as movement, so a hidden whale
                // cannot damage the ship.
                return;
            }
            if (isCollidedWithShip)
            {
                damageShip();
            }

            centrePoint.Y += YMotionHandler.addDisplacement(speedVector.Y);
            centrePoint.X += (int)speedVector.X;
            // Gravity is added after moving, so the first step after a launch uses the full
            // original speed.
            speedVector.Y += 0.195f;//gravity

            // The falling test lets a whale that starts below the reset point with upward
            // (negative) Y speed rise past it without being sent straight back.
            if (centrePoint.Y > originalPoint.Y && speedVector.Y > 0f)//go back to toilet if below start and falling
            {
                MusicHandler.playSoundEffectWithDupPrevention("orcaintowater");
                linkedSegment.addObjectToSegment(new KillerWhaleSplash(centrePoint));
                this.waitInToiletFrame = 1;
                // Only X is reset; Y keeps the value at which the whale crossed the reset line, so
                // the next leap starts from there with the original speed.
                this.centrePoint.X = originalPoint.X;
                this.speedVector = originalSpeedVector;
            }            
        }
        public override Point getDrawPointInSegment()
        {
            return centrePoint;
        }
        /// <summary>
        /// Rotates a unit vector by the whale's angle, then scales it to get a box centred on
        /// centrePoint. Width is 116·cos and height is 60·(|sin|+1), capped at 65. At angle 0 the
        /// box is 116×60. At 45° it would be 82 wide and about 102 high, which is then capped to
        /// 65.
        /// </summary>
        public override Rectangle getCollisionRectInSegment()
        {
            Vector2 translVect = new Vector2(1f, 0);
            float theta = getWhaleAngle();
            //return unit vertical and horizontal components of angle oriented mouth
            translVect = Vector2.Transform(translVect, Matrix.CreateRotationZ(theta));
            translVect.Y = Math.Abs(translVect.Y);
            Rectangle rect = new Rectangle(centrePoint.X, centrePoint.Y, (int)(116f * translVect.X),
                (int)(60f * (translVect.Y + 1f)));
            if (rect.Height > 65)
            {
                rect.Height = 65;
            }
            rect.X = rect.X - rect.Width / 2;
            rect.Y = rect.Y - rect.Height/2;
            return rect;

        }

        /// <summary>
        /// When moving right, returns the angle of the velocity. Otherwise it returns the angle of
        /// the negated velocity, which keeps the sprite from turning upside down; Draw adds the
        /// horizontal flip. For example, a speed of (-3,-4) gives atan2(4,3) ≈ 0.93 rad.
        /// </summary>
        private float getWhaleAngle()
        {
            if (speedVector.X > 0f)
            {
                return (float)Math.Atan2(this.speedVector.Y, this.speedVector.X);
            }
            return (float)Math.Atan2(this.speedVector.Y * -1f, this.speedVector.X * -1f);
        }
        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            if (waitInToiletFrame > 0)
            {
                return;
            }
            // Rotated about origin (65,37), and mirrored only when X speed is positive, which
            // pairs with the two branches of getWhaleAngle.
            sb.Draw(WorldSpriteHashtable.GetSprite("killerwhale"), new Rectangle(drawPoint.X, drawPoint.Y, 130, 75), null,
                Color.White, getWhaleAngle(), new Vector2(65f, 37f),
                speedVector.X > 0f ? SpriteEffects.FlipHorizontally : SpriteEffects.None, 0f);
        }
    }

    /// <summary>
    /// A one-off burst of seven droplets that are thrown up and sideways, pulled down by +1 per
    /// update and faded by 0.03 per update. It has no collision area.
    /// </summary>
    public class KillerWhaleSplash : SpaceRendererObject
    {
        private struct ToiletSplash
        {
            public Point centrePoint;
            public int XDelta, YDelta;
            public float alpha;
        }

        private ToiletSplash[] splashes;
        private Point originPoint;

        public KillerWhaleSplash(Point originPoint)
        {
            this.originPoint = originPoint;
            splashes = new ToiletSplash[7];
            for (int i = 0; i < splashes.Length; i++)
            {
                // Random.Next excludes its upper bound. Start X is -3..2, XDelta is -10..9, and
                // YDelta is -13 or -12. Alpha starts at 0.9, so each droplet fades out after about
                // 30 updates.
                splashes[i].centrePoint = new Point(StaticUtilities.getRNG().Next(-3, 3), -15);
                splashes[i].XDelta = StaticUtilities.getRNG().Next(-10, 10);
                splashes[i].YDelta = StaticUtilities.getRNG().Next(-13, -11);
                splashes[i].alpha = 0.9f;
            }
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            for (int i = 0; i < splashes.Length; i++)
            {
                // Once faded, a droplet is clamped at zero and frozen in place; Draw still draws
                // it, but fully transparent.
                if (splashes[i].alpha <= 0f)
                {
                    splashes[i].alpha = 0f;
                    continue;
                }
                splashes[i].centrePoint.X += splashes[i].XDelta;
                splashes[i].centrePoint.Y += splashes[i].YDelta;
                splashes[i].alpha -= (0.03f);
                splashes[i].YDelta += (1);
            }
        }

        public override Point getDrawPointInSegment()
        {
            return originPoint;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            // A zero-sized rectangle has no area, so XNA's Intersects never reports a hit with it.
            return new Rectangle(0, 0, 0, 0);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            for (int i = 0; i < splashes.Length; i++)
            {
                sb.Draw(WorldSpriteHashtable.GetSprite("shield-whitesquare"), new Rectangle(drawPoint.X + splashes[i].centrePoint.X, drawPoint.Y + splashes[i].centrePoint.Y, 8, 8)
                , null, new Color(230,230,255) * splashes[i].alpha, 0f, new Vector2(60f, 60f), SpriteEffects.None, 0f);
            }
        }
    }

    /// <summary>
    /// A static cannon whose body damages the ship. It launches a FruitCannonFruit from 110 pixels
    /// right of its top-left every period updates and shows a smoke puff each time it fires.
    /// </summary>
    public class FruitCannon : SpaceRendererObject
    {
        private struct CannonParticle
        {
            public int X, Y, XVelocity, YVelocity;
            public float alpha;
        }
        /// <summary>
        /// The smoke puff particles. A shotFrame above zero means the puff is active; its exact
        /// count is otherwise unused.
        /// </summary>
        private CannonParticle[] shotParticles;
        private int shotFrame;

        protected int frame, period, fruitSpeed;
        protected Point topLeftPt;

        /// <summary>
        /// Restarts the puff with X in -5..9, Y in -10..9, XVelocity of 0 or 1 and YVelocity of -1
        /// or 0, then plays the shot sound.
        /// </summary>
        protected void resetParticles()
        {
            shotFrame = 1;
            MusicHandler.playSoundEffect("cannonshot");
            for (int i = 0; i < shotParticles.Length; i++)
            {
                shotParticles[i].X = StaticUtilities.getRNG().Next(-5, 10);
                shotParticles[i].Y = StaticUtilities.getRNG().Next(-10, 10);
                shotParticles[i].XVelocity = StaticUtilities.getRNG().Next(2);
                shotParticles[i].YVelocity = StaticUtilities.getRNG().Next(-1, 1);
                shotParticles[i].alpha = 0.8f;
            }
        }
        /// <summary>
        /// Every particle starts at 0.8 and loses 0.02 per update, so all of them drop below zero
        /// on the same update (about 40 in). That update clears shotFrame, which hides the puff.
        /// </summary>
        protected void updateParticles()
        {
            if (shotFrame > 0)
            {
                shotFrame++;
                for (int i = 0; i < shotParticles.Length; i++)
                {
                    shotParticles[i].X += shotParticles[i].XVelocity;
                    shotParticles[i].Y += shotParticles[i].YVelocity;
                    shotParticles[i].alpha -= 0.02f;
                    if (shotParticles[i].alpha < 0f)
                    {
                        shotParticles[i].alpha = 0f;
                        shotFrame = 0;
                    }

                }
            }
        }
        protected void drawParticles(SpriteBatch sb, Point drawPoint)
        {
            if (shotFrame > 0)
            {
                for (int i = 0; i < shotParticles.Length; i++)
                {
                    sb.Draw(WorldSpriteHashtable.GetSprite("firebreathparticle"), new Rectangle(
                        drawPoint.X + 110 + shotParticles[i].X, drawPoint.Y + shotParticles[i].Y,
                        60, 60), null, new Color(70,70,80) * shotParticles[i].alpha,
                        0f, new Vector2(135f, 100f),
                        SpriteEffects.None, 0f);
                }
            }
        }

        /// <summary>
        /// frameOverride sets the firing phase. Because frame is incremented before the equality
        /// test against period, a value of period-1 fires on the first update. Firing needs frame
        /// to land exactly on period, so the override is expected to be below period.
        /// </summary>
        public FruitCannon(Point topLeftPt, int frameOverride, int period, int fruitSpeed)
        {
            this.topLeftPt = topLeftPt;
            this.frame = frameOverride;
            this.period = period;
            this.fruitSpeed = fruitSpeed;
            shotParticles = new CannonParticle[10];
            this.shotFrame = 0;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            frame++;
            if (frame == period)
            {
                frame = 0;
                // fruitSpeed becomes the fruit's horizontal velocity. False selects a random fruit
                // texture rather than the smiley bomb.
                this.linkedSegment.addObjectToSegment(new FruitCannonFruit(new Point(topLeftPt.X + 110, topLeftPt.Y), fruitSpeed, false));
                resetParticles();
            }

            if (isCollidedWithShip)
            {
                damageShip();
            }
            updateParticles();
        }

        public override Point getDrawPointInSegment()
        {
            return topLeftPt;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            return new Rectangle(topLeftPt.X + 6, topLeftPt.Y + 5, 109, 45);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            // The barrel is drawn tilted -0.2 rad about (22,40), and the unrotated base is drawn
            // on top of it.
            sb.Draw(WorldSpriteHashtable.GetSprite("cannon"), new Rectangle(drawPoint.X + 22, drawPoint.Y + 40,
                116, 60), 
                null, Color.White, -0.2f, new Vector2(22f, 40f), SpriteEffects.None, 0f);

            sb.Draw(WorldSpriteHashtable.GetSprite("cannon2"), new Rectangle(drawPoint.X, drawPoint.Y,
                116, 60), Color.White);

            

            drawParticles(sb, drawPoint);
        }

    }

    /// <summary>
    /// A variant that fires smiley bombs only while the ship is colliding, using a trigger area
    /// widened to 700 pixels. It damages the ship only when it touches the cannon body.
    /// </summary>
    public class FruitCannonRed : FruitCannon
    {
        public FruitCannonRed(Point topLeftPt)
            : base(topLeftPt, 0, 40, 3)
        {
            // With period 40 and speed 3, starting at period-1 makes the first colliding update
            // fire.
            frame = period - 1;//off by 1 to fire immediately
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            if (isCollidedWithShip)
            {
                // The counter advances only on colliding updates. It pauses, keeping its partial
                // count, when the ship leaves, so shots come every 40 colliding updates.
                frame++;
                if (frame == period)
                {
                    frame = 0;
                    this.linkedSegment.addObjectToSegment(new FruitCannonFruit(new Point(topLeftPt.X + 110, topLeftPt.Y), fruitSpeed, true));
                    resetParticles();
                }
            }
            // Damage uses the base 109×45 body rect, not the widened trigger rect that this class
            // reports.
            if (shipIntersectionRect.Intersects(base.getCollisionRectInSegment()))
            {
                damageShip();
            }

            updateParticles();
        }

        public override Rectangle getCollisionRectInSegment()
        {
            Rectangle prevRect = base.getCollisionRectInSegment();
            // Keeps the base X, Y and height, and stretches the width rightward from the body.
            prevRect.Width = 700;
            return prevRect;
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            sb.Draw(WorldSpriteHashtable.GetSprite("cannonred"), new Rectangle(drawPoint.X + 22, drawPoint.Y + 40,
                116, 60),
                null, Color.White, -0.2f, new Vector2(22f, 40f), SpriteEffects.None, 0f);

            sb.Draw(WorldSpriteHashtable.GetSprite("cannon2"), new Rectangle(drawPoint.X, drawPoint.Y,
                116, 60), Color.White);

            drawParticles(sb, drawPoint);
        }

    }

    /// <summary>
    /// A projectile that moves XVelocity pixels right per update. It starts with Y speed -1, gains
    /// 0.02 per update (so it peaks after about 50 updates) and spins 0.05 rad per update. On
    /// hitting the ship it damages it, spawns an explosion and sound, and then neither moves nor
    /// draws.
    /// </summary>
    public class FruitCannonFruit : SpaceRendererObject
    {
        private PreciseMotionHandler motionHandler;
        private Texture2D fruitTex;
        private Point centrePoint;
        private float YVelocity, rotation;
        private bool isIntact;
        private int XVelocity;

        public FruitCannonFruit(Point centrePoint, int XVelocity, bool isSmiley)
        {
            this.centrePoint = centrePoint;
            motionHandler = new PreciseMotionHandler();
            YVelocity = -1f;
            // Random initial spin of 0..359 degrees.
            rotation = MathHelper.ToRadians((float)(StaticUtilities.getRNG().Next(360)));
            isIntact = true;
            this.XVelocity = XVelocity;

            if (isSmiley)
            {
                fruitTex = WorldSpriteHashtable.GetSprite("smileybomb");
            }
            else
            {
                // Next(3) yields 0, 1 or 2, so each fruit is equally likely.
                switch (StaticUtilities.getRNG().Next(3))
                {
                    case 0:
                        fruitTex = WorldSpriteHashtable.GetSprite("fruit-apple");
                        break;
                    case 1:
                        fruitTex = WorldSpriteHashtable.GetSprite("fruit-melon");
                        break;
                    default:
                        fruitTex = WorldSpriteHashtable.GetSprite("fruit-orange");
                        break;
                }
            }
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            if (!isIntact)
            {
                return;
            }
            if (isCollidedWithShip)
            {
                damageShip();
                this.isIntact = false;
                Explosion exp = new Explosion(this.centrePoint, new Color(200, 120, 20), 60f);
                this.linkedSegment.addObjectToSegment(exp);
                MusicHandler.playSoundEffect("explosion");
                return;
            }
            this.centrePoint.X += XVelocity;
            this.centrePoint.Y += motionHandler.addDisplacement(YVelocity);
            YVelocity += 0.02f;
            rotation += 0.05f;
        }

        public override Point getDrawPointInSegment()
        {
            return centrePoint;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            // Half the width is used for both the X and Y offsets, matching the (halfWidth,
            // halfWidth) rotation origin in Draw.
            int halfWidth = fruitTex.Width / 2;
            return new Rectangle(centrePoint.X - halfWidth, centrePoint.Y - halfWidth, fruitTex.Width, fruitTex.Height);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            if (!isIntact)
            {
                return;
            }
            int halfWidth = fruitTex.Width / 2;
            sb.Draw(fruitTex, new Rectangle(drawPoint.X, drawPoint.Y, fruitTex.Width, fruitTex.Height), null,
                Color.White, rotation, new Vector2(halfWidth, halfWidth), SpriteEffects.None, 0f);
        }


    }

    /// <summary>
    /// A vertical fan hazard with two blades kept half a turn apart on a 16-step cycle. It plays a
    /// fan sound about every 0.13 seconds and damages the ship inside a 24×196 strip centred on
    /// centrePoint.
    /// </summary>
    public class FanRotor : SpaceRendererObject
    {
        //The frame args are designed such that 8 should be reached halfway ie frames take 16 frames of animation to switch sides
        private const int halfRotationFrames = 8;

        /// <summary>
        /// Blade phases run from 0 to 15. Starting at 0 and 8 keeps the blades opposite, so one is
        /// always in the front half (phase below 8) and the other in the back half.
        /// </summary>
        private byte[] bladeFrames;
        private Point centrePoint;
        private bool isFlipped;
        private float timeSinceLastSound;

        public FanRotor(Point centrePoint, bool flipped)
        {
            this.centrePoint = centrePoint;
            this.isFlipped = flipped;
            this.bladeFrames = new byte[] { 0, halfRotationFrames };
        }
        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            if (isCollidedWithShip)
            {
                damageShip();
            }
            // Uses real elapsed seconds, so sound spacing does not depend on the update rate.
            this.timeSinceLastSound += (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (this.timeSinceLastSound > 0.13f)
            {
                this.timeSinceLastSound = 0f;
                MusicHandler.playSoundEffectWithDupPrevention("fansound");
            }
            for (int i = 0; i < bladeFrames.Length; i++)
            {
                // Modulo 16, which is two half rotations, wraps each phase back to 0.
                this.bladeFrames[i] = (byte)((this.bladeFrames[i] + 1) % 16);
            }
        }

        public override Point getDrawPointInSegment()
        {
            return this.centrePoint;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            return new Rectangle(this.centrePoint.X - 12, this.centrePoint.Y - 98, 24, 196);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            //draw the back blades, which are the ones at or past half a rotation
            for (int i = 0; i < bladeFrames.Length; i++)
            {
                if (bladeFrames[i] >= halfRotationFrames)//back frame
                {
                    drawBlade(sb, drawPoint, bladeFrames[i]);
                }
            }

            //draw the hub here
            sb.Draw(WorldSpriteHashtable.GetSprite("fanrotor"), new Rectangle(drawPoint.X, drawPoint.Y, 26, 21), null, Color.White, 0f,
                new Vector2(20f, 10f), SpriteEffects.None, 0f);
            
            // Front blades are drawn last so they cover the hub.
            for (int i = 0; i < bladeFrames.Length; i++)
            {
                if (bladeFrames[i] < halfRotationFrames)//front frame
                {
                    drawBlade(sb, drawPoint, bladeFrames[i]);
                }
            }
        }

        private void drawBlade(SpriteBatch sb, Point drawPoint, int bladeFrame)
        {
            //take the top and bottom blade offsets, draw a blade stretched between them which is flipped when they cross over
            int yForTopBlade = getBladeFrameOffset(bladeFrame, 100);
            // At phase 0 the top offset is 100 and the bottom is 10, so the blade spans +10..+100,
            // flipped vertically. At phase 4 both are 0 and the height is 0. At phase 8 they are
            // -100 and -10, so the blade spans -100..-10, unflipped.
            int yForBottomBlade = getBladeFrameOffset(bladeFrame, 10);            
            Rectangle rectOfSprite = new Rectangle(drawPoint.X, 0, 26, 
                (int)MathHelper.Distance((float)yForBottomBlade, (float)yForTopBlade));
            SpriteEffects effects;
            if (yForTopBlade > yForBottomBlade)//going "backwards"/rotating
            {
                effects = SpriteEffects.FlipVertically;
                rectOfSprite.Y = drawPoint.Y + yForBottomBlade;
            }
            else
            {
                effects = SpriteEffects.None;
                rectOfSprite.Y = drawPoint.Y + yForTopBlade;
            }
            if (this.isFlipped)
            {
                effects |= SpriteEffects.FlipHorizontally;
                // Moves the blade 10 pixels left when mirrored.
                rectOfSprite.X -= 10;//shift x to compensate for flip
            }
            sb.Draw(WorldSpriteHashtable.GetSprite("fanblade"), rectOfSprite , null, Color.White, 
                0f, new Vector2(13f, 0f), effects, 0f);

        }

        //according to frame, the offset moves from maxY down to -maxY over half a rotation, then back again
        //x = slope * f + intercept; slope= (UP - DOWN)/halfRotationFrames
        private int getBladeFrameOffset(int frame, int maxY)
        {
            // Folds phases 9..15 back onto 7..1, so the back half retraces the front half's path
            // in reverse. The result is cast with truncation toward zero: maxY 10 at frame 1 gives
            // -2.5, then -2, so the offset is 8.
            if (frame >= halfRotationFrames)
            {
                frame = (halfRotationFrames * 2) - frame;//stay within boundaries, simplify back and front blade calcs
            }
            return (int)((maxY * -2f / halfRotationFrames) * frame) + maxY;

        }
    }

    /// <summary>
    /// A wind zone 600 wide and 200 tall, centred vertically on the start Y. While the ship
    /// collides it sets a wind offset of +3, or -3 when flipped, on the linked renderer. It draws
    /// drifting dust particles.
    /// </summary>
    public class FanRotorWindBlow : SpaceRendererObject
    {
        private struct WindParticle
        {
            public Point centrePoint;
            public int XDelta;
            public int size;
            public float alpha;
        }

        private Point startPt;
        private bool isFlipped;
        private WindParticle[] particles;
        public FanRotorWindBlow(Point startPt, bool flipped)
        {
            this.startPt = startPt;
            if (flipped)
            {
                // When flipped, the zone is moved to lie left of the given point, and particles
                // start at its right edge and travel left.
                this.startPt.X -= 600;
            }
            particles = new WindParticle[8];
            // isFlipped must be set before resetParticle runs, because resetParticle reads it to
            // choose the start edge and direction.
            this.isFlipped = flipped;
            for (int i = 0; i < particles.Length; i++)
            {
                resetParticle(i);
                // Pre-spreads particles 50..399 pixels along their direction and lowers alpha by
                // up to 0.85, so they don't all start at the edge in step.
                particles[i].centrePoint.X += Math.Sign(particles[i].XDelta) * StaticUtilities.getRNG().Next(50, 400);
                particles[i].alpha -= (0.05f * StaticUtilities.getRNG().Next(18));
            }
        }
        private void resetParticle(int index)
        {
            // Y is -100..99 and size is 4..9, with speed one more than size. Alpha loses 0.02 per
            // update, so a particle lasts about 50 updates; a size-9 particle covers about 500
            // pixels in that time.
            particles[index].centrePoint = new Point(0, StaticUtilities.getRNG().Next(-100, 100));
            particles[index].size = StaticUtilities.getRNG().Next(4, 10);
            particles[index].XDelta = particles[index].size + 1;
            particles[index].alpha = 1f;
            if (isFlipped)
            {
                particles[index].centrePoint.X = 600;
                particles[index].XDelta *= -1;
            }
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            if (isCollidedWithShip)
            {
                // The offset is set again on every colliding update, and its sign follows the blow
                // direction.
                this.linkedSegment.getLinkedRenderer().setWindOffset(isFlipped ? -3 : 3);
            }
            for (int i = 0; i < particles.Length; i++)
            {
                particles[i].centrePoint.X += particles[i].XDelta;
                particles[i].alpha -= 0.02f;
                if (particles[i].alpha <= 0f)
                {
                    this.resetParticle(i);
                }
            }

        }

        public override Point getDrawPointInSegment()
        {
            return this.startPt;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            return new Rectangle(this.startPt.X, this.startPt.Y - 100, 600, 200);
        }
        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            for (int i = 0; i < particles.Length; i++)
            {
                sb.Draw(WorldSpriteHashtable.GetSprite("shield-whitesquare"), new Rectangle(drawPoint.X + particles[i].centrePoint.X,
                    drawPoint.Y + particles[i].centrePoint.Y, particles[i].size, particles[i].size), new Color(207, 194, 184) * particles[i].alpha);
            }

        }
    }

    /// <summary>
    /// A column of numOfSpikes spike tiles, each 100×25, stacked downward from topLeftPt, that
    /// damage the ship on contact. Flipping mirrors only the drawing, not the collision area.
    /// </summary>
    public class WallSpikes : SpaceRendererObject
    {
        private Point topLeftPt;
        private int numOfSpikes;
        private bool flipped;

        public WallSpikes(Point topLeftPt, int numOfSpikes, bool flipped)
        {
            this.topLeftPt = topLeftPt;
            this.numOfSpikes = numOfSpikes;
            this.flipped = flipped;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            if (isCollidedWithShip)
            {
                this.damageShip();
            }
        }

        public override Point getDrawPointInSegment()
        {
            return this.topLeftPt;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            // For example, four spikes give a 100×100 box. Zero spikes give a zero-height box and
            // nothing is drawn.
            return new Rectangle(topLeftPt.X, topLeftPt.Y, 100, 25 * numOfSpikes);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            for (int i = 0; i < numOfSpikes; i++)
            {
                sb.Draw(WorldSpriteHashtable.GetSprite("wallspike"), new Rectangle(drawPoint.X,    drawPoint.Y + i * 25,
                    100, 25), null, Color.White, 0f, Vector2.Zero, flipped ? SpriteEffects.FlipHorizontally : SpriteEffects.None, 0f);
            }
        }

    }

}
