using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Xml.Serialization;
using SpaceTennis.LevelObjects;

namespace SpaceTennis.FieldOfView
{
    /// <summary>
    /// The base class for anything placed in a space segment. All positions it reports are relative
    /// to that segment.
    /// </summary>
    public abstract class SpaceRendererObject
    {
        protected SpaceRendererSegment linkedSegment;
        // the segment of space the renderer is in
        protected Rectangle shipIntersectionRect;
        // the intersection between a rectangle representing the ship and Rectangle.Empty if
        // the ship isn't in this object
        
        public abstract void Update(GameTime gameTime, bool isCollidedWithShip);
        
        // draw point - the point at which to draw the upper-left of a 'drawn rectangle'
        public abstract Point getDrawPointInSegment(); // relative to the segment
        public abstract Rectangle getCollisionRectInSegment(); // relative to the segment
        public abstract void Draw(SpriteBatch sb, Point drawPoint);
        public virtual void preDraw(SpriteBatch sb) { }
        
        // accessors
        public void setLinkedSegment(SpaceRendererSegment segment) { this.linkedSegment = segment; }
        public void setIntersection(Rectangle intersection)
        {
            shipIntersectionRect = intersection;
        }

        // events
        protected virtual void damageShip()
        {
            // Requires setLinkedSegment to have been called first, or this throws a null
            // reference.
            this.linkedSegment.getLinkedRenderer().damageShip();
        }
    }
}
