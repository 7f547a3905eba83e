/*
 * A vertical column of coloured construction tiles that slides horizontally by Xspeed every frame
 * and damages the ship whenever an overlap with its collision box is reported. The column is
 * length tiles of 70x92 with a 10-pixel end cap beneath, tinted with one of five colours.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelObjects
{
    public class RetroConstuctionBlock : SpaceRendererObject
    {
        static Color[] blockCols = { new Color(240, 60, 60), new Color(60, 230, 60), new Color(80, 120, 230), new Color(180, 180, 180), new Color(230, 210, 60) };
        /// <summary>
        /// Returns a random index 0 to 4 into blockCols; the constructor uses it when given -1.
        /// </summary>
        public static int getColourIndex()
        {
            return StaticUtilities.getRNG().Next(blockCols.Length);
        }

        int colourIndex;

        protected Point topLeftPt;
        protected int Xspeed;
        int segmentLength;

        public RetroConstuctionBlock(Point topLeftPt, int Xspeed, int length, int colourIndex)
        {
            this.topLeftPt = topLeftPt;
            this.Xspeed = Xspeed;
            segmentLength = length;
            // Any other value is used as it is and must be 0 to 4 for Draw to index blockCols.
            if (colourIndex == -1)
            { 
                this.colourIndex = getColourIndex();
            }
            else
            { 
                this.colourIndex = colourIndex;
            }
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            //only move x horizontally
            topLeftPt.X += Xspeed;
            // There is no finer shape test here: each update with a reported collision damages the
            // ship.
            if (isCollidedWithShip)
            {
                damageShip();
            }

        }

        public override Point getDrawPointInSegment()
        {
            return topLeftPt;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            // The height covers only the tiles; for length 3 it is 276, while the end cap drawn
            // from 276 to 286 lies outside it.
            return new Rectangle(topLeftPt.X, topLeftPt.Y, 70, 92 * segmentLength);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            //draw all conjoining segments
            for (int i = 0; i < segmentLength; i++)
            { 
                sb.Draw(WorldSpriteHashtable.GetSprite("retro/construction1"),
                    new Rectangle(drawPoint.X, drawPoint.Y + 92 * i, 70, 92),
                    blockCols[colourIndex]);
            }
            //draw final segment
            sb.Draw(WorldSpriteHashtable.GetSprite("retro/constructionend"),
                new Rectangle(drawPoint.X, drawPoint.Y + 92 * segmentLength, 70, 10),
                blockCols[colourIndex]);
        }

    }
} //end namespace
