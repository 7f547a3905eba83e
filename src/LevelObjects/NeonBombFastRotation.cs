/*
 * A neon bomb that orbits a fixed centre at 0.15 rad per frame, one lap about every 42 frames, in
 * either direction. Each update rotates the stored offset and places the bomb at centre plus
 * offset before handing off to the base update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SpaceTennis.LevelObjects
{
    public class NeonBombFastRotation: NeonBomb
    {
        private Vector2 offsetVec;
        private Point centrePt;
        private bool reverse;

        public NeonBombFastRotation(Point centrePt, Vector2 offset, bool reverse) : base(centrePt)
        {
            this.centrePt = centrePt;
            offsetVec = offset;
            this.reverse = reverse;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            float ang = 0.15f; // increase this for WHEEE SPEED
            if (reverse)
                ang = -ang;
            offsetVec = Vector2.Transform(offsetVec, Matrix.CreateRotationZ(ang));
            topLeftPt = new Point(centrePt.X + (int)offsetVec.X, centrePt.Y + (int)offsetVec.Y);
            base.Update(gameTime, isCollidedWithShip);
        }
    }
}
