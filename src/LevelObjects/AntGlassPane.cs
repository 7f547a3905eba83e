using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;
using SpaceTennis.Misc;
using SpaceTennis.Audio;

namespace SpaceTennis.LevelObjects
{
    public class AntGlassPane : SpaceRendererObject
    {
        //Variables to control drawing

        private int frame;
        //The drawpoint in the world of the top left point of the pane (hit on the first and last segments)
        //Not the "world pane", but a pane in the world
        private Point topLeftPt;
        //Shared with another renderer object that controls movement
        private AntGlassWalkHandler walkHandler;
        //Turns to false when hit and breaks into shards
        private bool isIntact;

        public AntGlassPane(Point topLeftPt, AntGlassWalkHandler walkHandler)
        {
            this.topLeftPt = topLeftPt;
            this.walkHandler = walkHandler;
            isIntact = true;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            if (!isIntact)
            {
                return;
            }
            if (isCollidedWithShip)
            {
                // Cleared before spawning shards so the pane never breaks twice, and every later
                // update returns early.
                isIntact = false;
                this.damageShip();
                
                // The pane breaks into a 6 by 4 grid of shards spaced 35 pixels apart, so the last
                // shard starts at (175, 105) from the top left point.
                for (int y = 0; y < 4; y += 1)
                {
                    for (int x = 0; x < 6; x += 1)
                    {
                        this.linkedSegment.addObjectToSegment(new AntGlassShard(new Point(topLeftPt.X + x * 35, topLeftPt.Y + y * 35)));
                    }
                }
                MusicHandler.playSoundEffect("glasssmash");
                return;
            }

            /*
             * Uses a frame count to shift down by 4 pixels every other 8 frames, and moves sideways by the walk handler's offset
             */
            frame = (frame + 1) % 32;
            // Sideways movement comes from the walk handler, which must update before this pane in
            // the same frame for the offset to be current.
            topLeftPt.X += walkHandler.getThisFrameOffset();
        }

        public override Point getDrawPointInSegment()
        {
            return topLeftPt;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            // The hit box is inset 3 pixels from the left and 10 from the top of the 243 by 100
            // sprite.
            return new Rectangle(topLeftPt.X + 3, topLeftPt.Y + 10, 237, 90);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            if (!isIntact)
            {
                return;
            }
            // With frame cycling through 0 to 31, frames 0-7 and 16-23 draw 4 pixels lower, giving
            // a bob that repeats every 16 frames.
            if (frame < 8 || (frame >= 16 && frame < 24))
            {
                drawPoint.Y += 4;
            }

            sb.Draw(WorldSpriteHashtable.GetSprite("antglass"), new Rectangle(drawPoint.X, drawPoint.Y, 243, 100), Color.White);
        }
    }

    /// <summary>
    /// Controls the walking action on the ant glass pane. Place it in the first segment of its walk and that pane will
    /// cue off of it, as it will be the first SRO found in the way down
    /// </summary>
    public class AntGlassWalkHandler : SpaceRendererObject
    {
        private int thisFrameOffset;
        private int frame;
        private PreciseMotionHandler motionHandler;

        /// <summary>
        /// startFrame sets the phase of the sine walk, so panes given different start frames sway
        /// out of step.
        /// </summary>
        public AntGlassWalkHandler(int startFrame)
        {
            this.frame = startFrame;
            thisFrameOffset = 0;
            motionHandler = new PreciseMotionHandler();
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            // The offset is zeroed first so the pane never reuses last frame's value.
            thisFrameOffset = 0;
            frame++;
            // The sine gives a sub-pixel velocity of up to 3 pixels per frame; the motion handler
            // turns it into a whole-pixel step, and the full swing repeats every 60 pi frames,
            // roughly 188.
            thisFrameOffset = motionHandler.addDisplacement((float)Math.Sin(frame / 30f) * 3f);
        }

        //An offset shared from this renderer object to the glass pane; imagine drawing it on the screen vertically above the
        //pane, shifting it by some number of pixels back and forth each frame (to mimic the ant walking back and forth)
        public int getThisFrameOffset()
        {
            return thisFrameOffset;
        }

        public override Point getDrawPointInSegment()
        {
            return new Point(0, 0);
        }

        public override Rectangle getCollisionRectInSegment()
        {
            return new Rectangle(0, 0, 0, 0);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
        }
    }

    public class AntGlassShard : SpaceRendererObject
    {
        private PreciseMotionHandler XMotionHandler;
        private PreciseMotionHandler YMotionHandler;
        private float XVelocity;
        private float YVelocity;
        private Point centrePoint;
        private float rotation;
        private float rotationDelta;

        public AntGlassShard(Point centrePoint)
        {
            this.centrePoint = centrePoint;
            XMotionHandler = new PreciseMotionHandler();
            YMotionHandler = new PreciseMotionHandler();
            rotation = MathHelper.ToRadians(StaticUtilities.getRNG().Next(360));
            // Next(-10, 10) excludes 10, so the spin per frame runs from -0.10 to 0.09 radians.
            rotationDelta = StaticUtilities.getRNG().Next(-10, 10) * 0.01f;
            // Sideways speed runs from -5.0 to 4.5 pixels per frame.
            XVelocity = StaticUtilities.getRNG().Next(-10, 10) * 0.5f;
            // The starting vertical speed runs from 0 to -5.5, so shards only start still or
            // moving upward before gravity pulls them down.
            YVelocity = StaticUtilities.getRNG().Next(12) * -0.5f;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            centrePoint.X += XMotionHandler.addDisplacement(XVelocity);
            centrePoint.Y += YMotionHandler.addDisplacement(YVelocity);

            rotation += rotationDelta;

            // Gravity: 0.3 pixels per frame is added every frame, with no floor or removal here,
            // so shards keep falling.
            YVelocity += 0.3f;
        }

        public override Point getDrawPointInSegment()
        {
            return centrePoint;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            return new Rectangle(0,0,0,0);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            // The origin of (15, 15) is the centre of the 30 by 30 sprite, so the shard spins
            // about its centre point.
            sb.Draw(WorldSpriteHashtable.GetSprite("antglassshard"), new Rectangle(drawPoint.X, drawPoint.Y, 30, 30), null, Color.White,
                rotation, new Vector2(15, 15), SpriteEffects.None, 0.0f);
        }
    }
}
