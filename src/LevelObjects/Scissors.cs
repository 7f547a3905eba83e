/*
 * Scissors that slide sideways by speed units each update while the blades open and close on a
 * sine wave with a period of 2π·cutSpeedFactor updates. The same frame counter drives the drawn
 * blade angle and the height of the collision box, so the hazard area grows as the blades open.
 * The ship is damaged on any update where a collision is reported.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SpaceTennis.LevelObjects
{
    //A pair of kitchen scissors clipping along an x-axis    
    public class Scissors : FieldOfView.SpaceRendererObject
    {

        Point hingePoint;
        int frame;
        float cutSpeedFactor;
        int speed;

        public Scissors(Point hingePoint, float cutSpeedFactor, int frameOverride, int speed)
        {
            this.hingePoint = hingePoint;
            this.cutSpeedFactor = cutSpeedFactor;
            this.speed = speed;
            // frameOverride sets the starting phase of the cut.
            this.frame = frameOverride;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            frame++;
            // Nothing bounds this, so the scissors keep moving.
            hingePoint.X += speed;
            if(isCollidedWithShip)
            {
                damageShip();
            }
        }

        public override Point getDrawPointInSegment()
        {
            return hingePoint;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            int height = getRectHeightForFrame(frame);
            // The box starts 50 left of the hinge, is 128 wide and height·2 tall, centred on the
            // hinge Y. The height runs from 25 to 75, so the box is 50 to 150 tall; at frame 0 it
            // is 100 tall.
            return new Rectangle(hingePoint.X - 50, hingePoint.Y - height, 128, height * 2);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            // The angle is 0.15 ± 0.25, from -0.10 to 0.40 radians.
            float hingeAngle = getHingeAngleForFrame(frame);
            sb.Draw(WorldSpriteHashtable.GetSprite("scissorsunder"), new Rectangle(drawPoint.X, drawPoint.Y, 145, 65), null, Color.White, hingeAngle, new Vector2(60, 46), SpriteEffects.None, 0);
            // The two blades turn by opposite angles around their own origins, both pinned at the
            // draw point, so they open and close together.
            sb.Draw(WorldSpriteHashtable.GetSprite("scissorsover"), new Rectangle(drawPoint.X, drawPoint.Y, 145, 65), null, Color.White, -hingeAngle, new Vector2(60, 19), SpriteEffects.None, 0);
        }

        private int getRectHeightForFrame(int frame)
        {
            // The box height uses the same sine phase as getHingeAngleForFrame, so the box and the
            // drawing stay in step.
            return (int)(Math.Sin(frame / cutSpeedFactor) * 25 + 50);
        }

        private float getHingeAngleForFrame(int frame)
        {
            return (float)Math.Sin(frame / cutSpeedFactor) * 0.25f + 0.15f;
        }

    } //Scissors
}
