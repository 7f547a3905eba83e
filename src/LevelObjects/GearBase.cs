/*
 * Base class for spinning gears that hurt the ship on contact and can turn a linked gear. Speed is
 * stored multiplied by the radius and divided by the radius when applied. A driver therefore turns
 * at its given speed, and each linked gear gets the negated amount divided by its own radius.
 * Example: a radius-117 driver at 0.01 passes 1.17, so a radius-67 follower turns about −0.0175
 * radians per update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;
using SpaceTennis.LevelObjects;
using SpaceTennis.Misc;
using SpaceTennis.Audio;

namespace SpaceTennis.LevelObjects
{
    public abstract class GearBase : SpaceRendererObject
    {
        protected Point centerPt;
        protected float rotation;
        int gearRadius;
        int imageHalfSize;
        Texture2D gearTex;
        GearBase linkedGear;
        private float rotationSpeed;

        public GearBase(Point centerPt, Texture2D gearTex, int gearDiameter, float initialRotation, float rotationSpeed)
        {
            this.gearTex = gearTex;
            this.imageHalfSize = gearTex.Width / 2;
            this.rotation = initialRotation;
            this.linkedGear = null;
            this.gearRadius = gearDiameter / 2;
            this.centerPt = centerPt;
            this.rotationSpeed = rotationSpeed * gearRadius;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            if (rotationSpeed != 0)
            {
                doRotationFactor(rotationSpeed);
            }

            // Damage uses a circle sized from the declared diameter, not the texture-sized
            // collision rectangle.
            if (isCollidedWithShip && StaticUtilities.circleIntersectsWithRect(centerPt, gearRadius, shipIntersectionRect))
            {
                damageShip();
            }
        }

        /// <summary>
        /// Makes this gear a follower: its own speed is zeroed, and it becomes the given gear's
        /// linkedGear, which then drives it. A gear holds only one link, so linking a second
        /// follower to the same gear replaces the first.
        /// </summary>
        protected void setLinkedGear(GearBase linkedGear)
        {
            if (linkedGear == null)
                return;
            rotationSpeed = 0;
            linkedGear.constructorParentSetLinkedGear(this);
        }

        protected void constructorParentSetLinkedGear(GearBase gear)
        {
            linkedGear = gear;
        }

        protected void doRotationFactor(float rotationFactor)
        {            
            rotation += rotationFactor / (gearRadius/1.0f);
            if (linkedGear != null)
                linkedGear.doRotationFactor(-rotationFactor);
        }

        public override Point getDrawPointInSegment()
        {
            return centerPt;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            int radius = imageHalfSize * 2;
            return new Rectangle(centerPt.X - imageHalfSize, centerPt.Y - imageHalfSize, radius, radius);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            int size = imageHalfSize * 2;
            sb.Draw(gearTex, new Rectangle(drawPoint.X, drawPoint.Y, size, size), null, Color.White, rotation, new Vector2(imageHalfSize, imageHalfSize), SpriteEffects.None, 0);            
        }
    }
}
