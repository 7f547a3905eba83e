/*
 * Holds a fixed brick that breaks on the first Update whose ship flag is set, with no finer shape
 * test. Breaking damages the ship, adds a RetroExplosion tinted with the brick's colour to
 * linkedSegment and plays a sound; from then on, Update and Draw do nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelObjects
{
    /// <summary>
    /// Breakout brick, 70 x 36, placed by its centre. Touching it damages the ship once and
    /// breaks it.
    /// </summary>
    public class RetroBrick : SpaceRendererObject
    {
        static Color[] brickCols = { new Color(220, 60, 60), new Color(230, 140, 40), new Color(220, 210, 60), new Color(60, 200, 80), new Color(70, 120, 230) };
        /// <summary>
        /// Gives a random index from 0 to 4 into brickCols, drawn from the shared generator.
        /// </summary>
        public static int getColourIndex()
        {
            return StaticUtilities.getRNG().Next(brickCols.Length);
        }

        private const int width = 70, height = 36;

        /// <summary>
        /// Indexes brickCols for both the sprite tint and the first explosion colour.
        /// </summary>
        int colourIndex;
        Point centrePt;
        bool isIntact;

        public RetroBrick(Point centrePt, int colourIndex)
        {
            this.centrePt = centrePt;
            // Passing -1 picks a random colour, as RetroConstuctionBlock does.
            this.colourIndex = colourIndex == -1 ? getColourIndex() : colourIndex;
            isIntact = true;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            if (!isIntact || !isCollidedWithShip)
                return;
            isIntact = false;
            damageShip();
            linkedSegment.addObjectToSegment(new RetroExplosion(centrePt, 40, brickCols[colourIndex], Color.White));
            Audio.MusicHandler.playSoundEffect("brickbreak");
        }

        public override Point getDrawPointInSegment()
        {
            return centrePt;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            // Centred on the point: a centre of (200, 100) gives a rectangle from (165, 82), 70
            // wide and 36 high.
            return new Rectangle(centrePt.X - width / 2, centrePt.Y - height / 2, width, height);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            if (!isIntact)
                return;
            sb.Draw(WorldSpriteHashtable.GetSprite("retro/brick"),
                new Rectangle(drawPoint.X - width / 2, drawPoint.Y - height / 2, width, height),
                brickCols[colourIndex]);
        }
    }
} //end namespace
