/*
 * Shared behaviour for the neon sword hazards: subclasses set handlePt and rotation each frame,
 * then call this Update. It samples the ship's box against the rotated blade and hilt. The drawing
 * and the coarse collision box are both placed from the handle point.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace SpaceTennis.LevelObjects
{
    public class NeonSwordBase: NeonObject
    {
        protected float rotation;
        protected Vector2 handlePt;

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            // collision! a LOT of collision!
            if (isCollidedWithShip)
            {
                bool broke = false;
                // Ship points are moved into the sword's own frame (offset from the handle,
                // rotated by -rotation), so blade and hilt can stay fixed axis-aligned rectangles.
                Matrix reverseRotate = Matrix.CreateRotationZ(-rotation);
                Rectangle extrusion = new Rectangle(15, -34, 170, 65);
                Rectangle hilt = new Rectangle(-25, -14, 40, 30);

                // Samples every third pixel of the ship rectangle and stops at the first hit, so
                // damage happens at most once per update.
                for (int y = 0; y < shipIntersectionRect.Height; y += 3)
                {
                    for (int x = 0; x < shipIntersectionRect.Width; x += 3)
                    {
                        Vector2 pt = new Vector2(x + shipIntersectionRect.X - handlePt.X, y + shipIntersectionRect.Y - handlePt.Y);
                        pt = Vector2.Transform(pt, reverseRotate);
                        Point spt = new Point((int)pt.X, (int)pt.Y);
                        if (extrusion.Contains(spt))
                        {
                            damageShip();
                            broke = true;
                            break;
                        }
                        if (hilt.Contains(spt))
                        {
                            damageShip();
                            broke = true;
                            break;
                        }
                    }
                    if (broke)
                        break;
                }
            } 
        }

        public override Point getDrawPointInSegment()
        {
            return new Point((int)handlePt.X, (int)handlePt.Y);
        }

        public override Rectangle getCollisionRectInSegment()
        {
            // 188 px either side of the handle reaches the blade's farthest corner (185, -34),
            // about 188 px away, at any rotation.
            return new Rectangle((int)handlePt.X - 188, (int)handlePt.Y - 188, 376, 376);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            // 218/160 and 108/80 are integer divisions equal to 1, so the origin passed is (30,
            // 54).
            drawNeon(sb, "neon/sword", "neon/sword-glow", new Rectangle(drawPoint.X, drawPoint.Y, 218, 108), rotation, new Vector2(30f*(218/160), 54f*(108/80)));
        }
    }
}
