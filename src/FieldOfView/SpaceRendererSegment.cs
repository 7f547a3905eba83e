/*
 * Holds the ordered objects of one 530 by 620 level slice and relays renderer calls to them in
 * list order. Objects keep segment-local coordinates. Update and Draw add the segment's current
 * vertical offset to reach renderer space, test each collision rect against the ship rect, and
 * hand each object its overlap translated back into segment space.
 */
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SpaceTennis.FieldOfView
{
    public class SpaceRendererSegment
    {
        public const int segmentWidth = 530;
        public const int segmentHeight = 620;

        private List<SpaceRendererObject> objects;
        private SpaceRenderer linkedRenderer;

        public SpaceRendererSegment(SpaceRenderer spaceRenderer)
        {
            this.objects = new List<SpaceRendererObject>();
            this.linkedRenderer = spaceRenderer;
        }

        public void addObjectToSegment(SpaceRendererObject obj)
        {
            objects.Add(obj);
            obj.setLinkedSegment(this);
        }

        /// <summary>
        /// Inserting at objAbove's index puts newObj before it in update and draw order. The search
        /// from the end finds the last match, and if objAbove is absent nothing is added or linked.
        /// </summary>
        public void addObjectToSegmentUnder(SpaceRendererObject newObj, SpaceRendererObject objAbove)
        {
            for (int i = objects.Count - 1; i >= 0; --i)
            {
                if (objects[i] == objAbove)
                {
                    objects.Insert(i, newObj); newObj.setLinkedSegment(this);
                    return;
                }
            }
        }

        public void addAbsoluteObject(SpaceRendererAbsoluteObject obj)
        {
            linkedRenderer.addAbsoluteObject(obj);
        }

        public void Update(GameTime gameTime, int segmentOffsetFromTop)
        {
            // Count is read on each pass, so objects added during an update, such as a bullet's
            // explosion, are updated in the same pass.
            for (int i = 0; i < objects.Count; ++i)
            {
                Rectangle collisionRect = objects[i].getCollisionRectInSegment();
                collisionRect.Y += segmentOffsetFromTop;

                Rectangle actualCollisionRect = Rectangle.Intersect(linkedRenderer.getShipCollisionRect(false), collisionRect);
                bool collisionExists = !actualCollisionRect.IsEmpty;
                // Example: a rect at Y 100 in a segment offset by 300 is tested at Y 400, and an
                // overlap found at Y 410 comes back as Y 110. The shift is applied even to an
                // empty result.
                actualCollisionRect.Y -= segmentOffsetFromTop;

                objects[i].setIntersection(actualCollisionRect);
                objects[i].Update(gameTime, collisionExists);
            }

            return;
        }

        public void Draw(SpriteBatch sb, int segmentOffsetFromTop)
        {
            for (int i = 0; i < objects.Count; ++i)
            {
                Point drawPoint = objects[i].getDrawPointInSegment();
                drawPoint.Y += segmentOffsetFromTop;
                objects[i].Draw(sb, drawPoint);
            }

            return;
        }

        public void preDraw(SpriteBatch sb)
        {
            for (int i = 0; i < objects.Count; ++i)
            {
                objects[i].preDraw(sb);
            }

            return;
        }

        public List<SpaceRendererObject> getObjectList() { return objects; }

        public SpaceRenderer getLinkedRenderer() { return linkedRenderer; }

        /// <summary>
        /// Draws a red 400 by 2 line along the segment's last row; its zero-sized collision rect
        /// gives no overlap with the ship.
        /// </summary>
        private class SpaceRendererDebugSeparator : SpaceRendererObject
        {
            public override void Update(GameTime gameTime, bool isCollidedWithShip) { /* do nothing */ }
            public override Point getDrawPointInSegment() { return new Point(0, segmentHeight - 1); }

            public override Rectangle getCollisionRectInSegment() { return new Rectangle(0, 0, 0, 0); }

            public override void Draw(SpriteBatch sb, Point drawPoint)
            {
                sb.Draw(WorldSpriteHashtable.GetSprite("whitepixel"), new Rectangle(0, drawPoint.Y, 400, 2), Color.Red);
            }
        }
    }
}
