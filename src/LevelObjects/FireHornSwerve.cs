/*
 * A FireHornOrb whose angle swings on a sine wave by up to PI/4 either side of its starting
 * rotation, with a period of 2π·27, about 170 updates. The frame argument sets the starting phase,
 * so several swervers can be out of step.
 */
using System;
using Microsoft.Xna.Framework;

namespace SpaceTennis.LevelObjects
{
    public class FireHornSwerve : FireHornOrb
    {

        float midRotation;
        int frame;

        public FireHornSwerve(Point centrePt, float rotation, int frame, Firehorn horn1, bool isFire) : base(centrePt, rotation, horn1, isFire)
        {
            midRotation = rotation;
            this.frame = frame;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            frame++;
            // Example: at frame 0 the angle equals midRotation, and near frame 42 (27·π/2) it
            // reaches midRotation + PI/4.
            float rotation = (float)(Math.Sin(frame / 27f) * MathHelper.PiOver4 + midRotation);
            setRotation(rotation);
            // The angle is set before the base update, so the base uses this update's angle.
            base.Update(gameTime, isCollidedWithShip);
        }

    } //FireHornSwerve
}
