/*
 * A bobbing balloon obstacle that bursts when the ship hits it. While INTACT it moves up and down
 * on a sine wave, with each fractional step passed through PreciseMotionHandler before it is added
 * to topLeftPt. It also tests the ship against three stacked rectangles that follow the balloon's
 * outline. A hit plays a sound and scatters nine coloured fragments outward for about 11 updates.
 * After that the balloon turns INVISIBLE and neither updates nor draws.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.Audio;
using SpaceTennis.FieldOfView;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelObjects
{
    public class SkullBalloon : SpaceRendererObject
    {
        private enum State { INTACT, BURST, INVISIBLE }
        private State currentState;

        private Texture2D balloonTex;
        private Color burstColour;
        private Point topLeftPt;

        /// <summary>
        /// Drives the bobbing phase while intact, then counts burst updates after burstBalloon
        /// zeroes it.
        /// </summary>
        private int frame;
        private PreciseMotionHandler motionHandler;

        private struct BalloonBurst
        {
            public Vector2 position;
            public Vector2 speed;
            public float rotation;
        }
        private BalloonBurst[] bursts;

        /// <summary>
        /// SkullType is cast to this index, so NO_SKULL gives the default balloon and the other
        /// three values give light blue, green and red; any other index leaves the texture and
        /// colour unset.
        /// </summary>
        private void setColourForInt(int index)
        {
            switch (index)
            {
                case 0:
                    balloonTex = WorldSpriteHashtable.GetSprite("balloon");
                    burstColour = new Color(207, 116, 241);
                    break;
                case 1:
                    balloonTex = WorldSpriteHashtable.GetSprite("balloon-liteblue");
                    burstColour = new Color(98, 160, 219);
                    break;
                case 2:
                    balloonTex = WorldSpriteHashtable.GetSprite("balloon-green");
                    burstColour = new Color(87, 216, 125);
                    break;
                case 3:
                    balloonTex = WorldSpriteHashtable.GetSprite("balloon-red");
                    burstColour = new Color(234, 69, 69);
                    break;
            }
        }

        public enum SkullType { NO_SKULL, SKULL_SPIKES_NEGATIVE, SKULL_BUCKET, SKULL_WORRY }

        /// <summary>
        /// The frame argument sets the starting bob phase, so balloons built with different values
        /// bob out of step.
        /// </summary>
        public SkullBalloon(Point topLeftPt, SkullType colourData, int frame)
        {
            this.topLeftPt = topLeftPt;
            this.motionHandler = new PreciseMotionHandler();

            this.currentState = State.INTACT;
            this.frame = frame;

            setColourForInt((int)colourData);
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            switch (currentState)
            {
                case State.INTACT:
                    frame++; 
					// The step is sin(frame / 20) × 1.5, so the balloon moves at most 1.5 px per
					// update over a cycle of about 126 updates (2π × 20).
					topLeftPt.Y += motionHandler.addDisplacement((float)Math.Sin(frame / 20.0f) * 1.5f);

                    // isCollidedWithShip only means the ship touches the full 81 × 125 box; the
                    // first of the three rectangles that also touches it bursts the balloon and
                    // damages the ship once.
                    if (isCollidedWithShip)
                    {
                        // Relative to the top left: the top band is x 12–70, y 0–18; the middle is
                        // x 0–81, y 18–62; the bottom is x 14–66, y 62–120.
                        Rectangle topRect = new Rectangle(topLeftPt.X + 12, topLeftPt.Y, 81 - 12 - 11, 18);
                        if (topRect.Intersects(shipIntersectionRect)) { burstBalloon(); damageShip(); return; }

                        Rectangle middleRect = new Rectangle(topLeftPt.X, topLeftPt.Y + 18, 81, 125 - 18 - 63);
                        if (middleRect.Intersects(shipIntersectionRect)) { burstBalloon(); damageShip(); return; }

                        Rectangle bottomRect = new Rectangle(topLeftPt.X + 14, topLeftPt.Y + 62, 81 - 14 - 15, 125 - 63 - 4);
                        if (bottomRect.Intersects(shipIntersectionRect)) { burstBalloon(); damageShip(); return; }
                    }
                    break;
                case State.BURST:
                    frame++;
                    // The state switches once frame reaches 11, but the fragments still move on
                    // that update.
                    if (frame > 10) { currentState = State.INVISIBLE; }
                    for (int i = 0; i < bursts.Length; i++)
                    {
                        bursts[i].position.X += bursts[i].speed.X;
                        bursts[i].position.Y += bursts[i].speed.Y;
                    }
                    break;
            }
        }

        public override Point getDrawPointInSegment()
        { return topLeftPt;  }
        /// <summary>
        /// A coarse box for the segment's collision test, which Update narrows down.
        /// </summary>
        public override Rectangle getCollisionRectInSegment()
        { return new Rectangle(topLeftPt.X, topLeftPt.Y, 81, 125); }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            switch (currentState)
            {
                case State.INTACT:
                    sb.Draw(balloonTex, new Rectangle(drawPoint.X, drawPoint.Y, 81, 125), Color.White);
                    break;
                case State.BURST:
                    for (int i = 0; i < bursts.Length; i++)
                    {
                        // Fragment positions are relative to an offset of (40, 50) from the draw
                        // point, inside the balloon's 81 × 125 area.
                        sb.Draw(WorldSpriteHashtable.GetSprite("balloon-pop"),
                        new Rectangle(drawPoint.X + 40 + (int)bursts[i].position.X, drawPoint.Y + 50 + (int)bursts[i].position.Y, 32, 18),
                        null, burstColour, bursts[i].rotation, new Vector2(18, 9), SpriteEffects.None, 0.0f);
                    }
                    break;
            }
        }

        /// <summary>
        /// Each fragment is placed 6–9 px from the centre, at an angle that grows by 0.3 to 1.5
        /// radians per fragment. It then gets a speed of 12 px per update along that same
        /// direction.
        /// </summary>
        private void burstBalloon()
        {
            frame = 0;

            currentState = State.BURST;
            bursts = new BalloonBurst[9];

            float currentRot = 0;
            MusicHandler.playSoundEffect("balloonpop");

            for (int i = 0; i < bursts.Length; i++)
            {
                currentRot += (0.3f * StaticUtilities.getRNG().Next(1, 6));

                Vector2 origin = new Vector2(StaticUtilities.getRNG().Next(6, 10), 0);
                origin = Vector2.Transform(origin, Matrix.CreateRotationZ(currentRot));
                bursts[i].position = origin;

                Vector2 speed = origin;
                speed.Normalize();
                speed *= 12.0f;
                bursts[i].speed = speed;

                // Each fragment gets a fixed random tilt of 0–299 degrees.
                bursts[i].rotation = MathHelper.ToRadians(StaticUtilities.getRNG().Next(300));
            }
        }
    }
}
