/*
 * Gears with the base51 artwork. The public constructors use the large sprite at diameter 235, and
 * the protected ones use the small sprite at the diameter passed in, which is 134 for
 * GearBase51Small. Constructors that take a GearBase start with zero speed and follow that gear.
 * Each draw adds a fixed center light and an additive glow that fades by 0.014 per update and then
 * restarts.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;
using SpaceTennis.LevelObjects;
using SpaceTennis.Misc;
using SpaceTennis.Audio;

namespace SpaceTennis.LevelObjects
{
    public class GearBase51Big : GearBase
    {
        int frame;

        public GearBase51Big(Point centerPt, float initRotation, float speed)
            : base(centerPt, WorldSpriteHashtable.GetSprite("gears/base51-big"), 235, initRotation, speed)
        {
            frame = 0;
        }

        public GearBase51Big(Point centerPt, float initRotation, GearBase linkedGear)
            : base(centerPt, WorldSpriteHashtable.GetSprite("gears/base51-big"), 235, initRotation, 0)
        {
            setLinkedGear(linkedGear);
            frame = 0;
        }

        protected GearBase51Big(Point centerPt, float initRotation, float speed, int gearDiameter)
            : base(centerPt, WorldSpriteHashtable.GetSprite("gears/base51-small"), gearDiameter, initRotation, speed)
        {
            frame = 0;
        }

        protected GearBase51Big(Point centerPt, float initRotation, GearBase linkedGear, int gearDiameter)
            : base(centerPt, WorldSpriteHashtable.GetSprite("gears/base51-small"), gearDiameter, initRotation, 0)
        {
            setLinkedGear(linkedGear);
            frame = 0;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            frame++;
            base.Update(gameTime, isCollidedWithShip);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            base.Draw(sb, drawPoint);
            // Drawn with rotation 0, so the light stays still while the gear beneath it turns.
            sb.Draw(WorldSpriteHashtable.GetSprite("gears/base51-light"), new Rectangle(drawPoint.X, drawPoint.Y, 42, 42), null, Color.White, 0, new Vector2(21,21), SpriteEffects.None, 0);

            sb.End();
            sb.Begin(SpriteSortMode.Immediate, BlendState.Additive);

            // Update advances frame, but this line resets it. Frame 57 gives 0.202 and frame 58
            // gives 0.188, which is below 0.2, so the glow restarts at full brightness about every
            // 58 updates.
            float transparencyFactor = 1-(((float)frame) * 0.014f);
            if (transparencyFactor < 0.2f)
            {
                frame = 0;
                transparencyFactor = 1.0f;
            }
            sb.Draw(WorldSpriteHashtable.GetSprite("bullethellglow"), new Rectangle(drawPoint.X, drawPoint.Y, 130, 130), null, new Color(158,204,214) * transparencyFactor, 0, new Vector2(46,46), SpriteEffects.None, 0);            
            sb.End();
            sb.Begin();
        }
    }

    public class GearBase51Small : GearBase51Big
    {
        public GearBase51Small(Point centerPt, float initRotation, float speed)
            : base(centerPt, initRotation, speed, 134)
        {            
        }

        public GearBase51Small(Point centerPt, float initRotation, GearBase linkedGear)
            : base(centerPt, initRotation, linkedGear, 134)
        {
            setLinkedGear(linkedGear);            
        }
    }
}
