/*
 * A rotary phone hazard whose dial turns forward to a random angle, then returns to zero, over and
 * over. Each time the dial reaches its target it adds a new RotaryPhoneSignal to the linked
 * segment. While turning forward it plays a dial sound every 14 updates. The ship is damaged only
 * when it meets one of two inner rectangles, not the whole bounding box.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SpaceTennis.LevelObjects
{
    public class RotaryPhone : FieldOfView.SpaceRendererObject
    {

        enum State { TOWARDS_NUMBER, BACK_TO_ZERO };

        Point centrePoint;

        /// <summary>
        /// In radians; 0 is the rest position.
        /// </summary>
        float rotaryRotation;

        /// <summary>
        /// Between 1 and 5.59 while turning forward; set to 0 while returning.
        /// </summary>
        float rotaryDestination; //radians

        /// <summary>
        /// Counts from 0 to 13, and the sound plays at 0.
        /// </summary>
        int rotarySoundFrame;

        State currentState;



        public RotaryPhone(Point centrePoint)
        {
            this.centrePoint = centrePoint;
            this.rotaryRotation = 0;
            generateRotaryDestination();
            currentState = State.TOWARDS_NUMBER;
            rotarySoundFrame = 0;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            switch (currentState)
            {
                case State.TOWARDS_NUMBER:
                    // It turns forward at 0.085 rad per update and back at 0.04, so the return
                    // takes about twice as long.
                    rotaryRotation += 0.085f;
                    if (rotarySoundFrame == 0)
                    {
                        Audio.MusicHandler.playSoundEffect("phonerotary");
                    }
                    // The sound plays on updates 0, 14, 28 and so on of each forward turn.
                    rotarySoundFrame = (rotarySoundFrame + 1) % 14;

                    if (rotaryRotation >= rotaryDestination)
                    {
                        // Snaps to the target so the dial never overshoots before turning back.
                        rotaryRotation = rotaryDestination;
                        rotaryDestination = 0;
                        currentState = State.BACK_TO_ZERO;
                        // Each signal starts at frame 0, at the start of its path.
                        linkedSegment.addObjectToSegmentUnder(new RotaryPhoneSignal(0), this);
                    }
                    break;
                case State.BACK_TO_ZERO:
                    rotaryRotation -= 0.04f;
                    if (rotaryRotation <= 0)
                    {
                        rotaryRotation = 0;
                        generateRotaryDestination();
                        currentState = State.TOWARDS_NUMBER;
                        // Reset so the sound plays on the first update of the next forward turn.
                        rotarySoundFrame = 0;
                    }
                    break;
            }


            if (isCollidedWithShip)
            {
                // Both rectangles are offsets from the box corner at centre - (72,64): an 87x103
                // block at (29,15) and a 140x36 strip at (3,4).
                if (shipIntersectionRect.Intersects(new Rectangle(centrePoint.X - 72 + 29, centrePoint.Y - 64 + 15, 87, 103)) ||
                shipIntersectionRect.Intersects(new Rectangle(centrePoint.X - 72 + 3, centrePoint.Y - 64 + 4, 140, 36)))
                {
                    damageShip();
                }
            }
            
        }

        public override Point getDrawPointInSegment()
        {
            return centrePoint;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            // A 145x120 box whose corner is offset by the same (72,64) used as the sprite origin.
            return new Rectangle(centrePoint.X - 72, centrePoint.Y - 64, 145, 120);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            // All three layers share this origin, so the dial turns about the same point the base
            // and top are centred on. They are drawn as base, dial, then top.
            Vector2 rotaryOrigin = new Vector2(72, 64);
            sb.Draw(WorldSpriteHashtable.GetSprite("phone"), new Rectangle(drawPoint.X, drawPoint.Y, 145, 120), null, Color.White, 0, rotaryOrigin, SpriteEffects.None, 0);
            sb.Draw(WorldSpriteHashtable.GetSprite("phonerotary"), new Rectangle(drawPoint.X, drawPoint.Y, 145, 120), null, Color.White, rotaryRotation, rotaryOrigin, SpriteEffects.None, 0);
            sb.Draw(WorldSpriteHashtable.GetSprite("phonerotarytop"), new Rectangle(drawPoint.X, drawPoint.Y, 145, 120), null, Color.White, 0, rotaryOrigin, SpriteEffects.None, 0);
        }

        private void generateRotaryDestination()
        {
            // Next(10) returns 0 to 9, so the target runs from 1 to 1 + 0.51·9 = 5.59 radians in
            // steps of 0.51.
            this.rotaryDestination = 1 + 0.51f * Misc.StaticUtilities.getRNG().Next(10);
        }

    } //RotaryPhone
}
