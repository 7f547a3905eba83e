/*
 * A construction block that moves horizontally until it passes stopAtX and then stays put for
 * good, because its speed is set to zero and neither direction test can pass again.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelObjects
{
    public class RetroCrushingScaffold : RetroConstuctionBlock
    {
        int stopAtX;

		public RetroCrushingScaffold(Point topLeftPt, int Xspeed, int length, int colourIndex, int stopAtX) : base(topLeftPt, Xspeed, length, colourIndex)
		{
            this.stopAtX = stopAtX;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            base.Update(gameTime, isCollidedWithShip);
            //if moving left and passed destination set speedto 0 
            //or moving right and passed destination
            if ((Xspeed > 0 && topLeftPt.X > stopAtX) || (Xspeed < 0 && topLeftPt.X < stopAtX))
            {
                Xspeed = 0;
            }
        }

    }
} //end namespace
