/*
 * Provides a walking ant obstacle in a level segment. Each update damages the ship on contact,
 * advances a 32-step animation counter and shifts the ant sideways by the offset its walk handler
 * reports, and Draw picks one of three frames, mirrored when flipped.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SpaceTennis.LevelObjects
{
    public class AntGlassCarrier : SpaceTennis.FieldOfView.SpaceRendererObject
    {
        bool flip;

        int frame;
        Point topLeftPt;
        AntGlassWalkHandler walkHandler;
        
        public AntGlassCarrier(Point topLeftPt, bool flipped, AntGlassWalkHandler walkHandler)
        {
            this.topLeftPt = topLeftPt;
            flip = flipped;
            this.walkHandler = walkHandler;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            if (isCollidedWithShip) damageShip();
            // Draw maps the counter to ant2 for 0-7, ant1 for 8-15, ant3 for 16-23 and ant1 again
            // for 24-31, holding each image for 8 updates.
            frame = (frame + 1) % 32;
            topLeftPt.X += walkHandler.getThisFrameOffset();
        }


        public override Point getDrawPointInSegment()
        {
            return topLeftPt;
        }
        public override Rectangle getCollisionRectInSegment()
        {
            // The 75x45 hit box is inset 3 and 10 pixels inside the 79x60 drawn sprite.
            return new Rectangle(topLeftPt.X + 3, topLeftPt.Y + 10, 75, 45);
        }


        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            Texture2D sprite = WorldSpriteHashtable.GetSprite("ant1");
            if(frame <8)
            {
                sprite = WorldSpriteHashtable.GetSprite("ant2");
            }else if(frame>=16 && frame<24)
            {
                sprite = WorldSpriteHashtable.GetSprite("ant3");

            }
            sb.Draw(sprite, 
                new Rectangle(drawPoint.X, drawPoint.Y, 79, 60),
                null, 
                Color.White,
                0,
                Vector2.Zero,
                 flip ? SpriteEffects.FlipHorizontally : SpriteEffects.None,
                0.0f
                );
        }
    }
}
