/*
 * Spinning collectible coins that share one animation clock. RetroSpinCoinHandler advances a
 * static frame counter in its Update and draws nothing itself; every RetroCoin draws through the
 * static drawCoin, which picks a sprite from that shared counter, so all coins spin in step. A
 * coin is collected when a 15-pixel circle at its centre meets the ship, and its points are added,
 * with a sound, the next time it is drawn. The three subclasses only fix the points and tint.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;

namespace SpaceTennis.LevelObjects
{
    public class RetroSpinCoinHandler : SpaceRendererAbsoluteObject
    {
        const int framesPerImage = 8;
        /// <summary>
        /// Static, so each handler instance's Update adds one; with no handler updated the coins
        /// stay on the first image.
        /// </summary>
        static int frame = 0;

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            //update for all coins
            frame++;
            // A 32-frame cycle at 8 frames per image: coin1, coin2, coin3, then coin2 again.
            if (frame >= framesPerImage * 4)
            {
                frame = 0;
            }
        }

        public override Point getDrawPointInSegment()
        {
            return new Point(0, 0);
        }

        public override Rectangle getCollisionRectInSegment()
        {
            return new Rectangle(0, 0, 0, 0);
        }
        
        public static void drawCoin(SpriteBatch sb, Point drawPoint, Color tint)
        {
            //calculate image direct
            Texture2D spriteToDraw = null;

            if (frame < framesPerImage)
            {
                spriteToDraw = WorldSpriteHashtable.GetSprite("retro/coin1");
            }
            else if (frame >= framesPerImage * 2 && frame < framesPerImage * 3)
            {
                spriteToDraw = WorldSpriteHashtable.GetSprite("retro/coin3");
            }
            else
            {
                spriteToDraw = WorldSpriteHashtable.GetSprite("retro/coin2");
            }

            sb.Draw(spriteToDraw, new Rectangle(drawPoint.X, drawPoint.Y, 30, 30), tint);
            return;
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            //no absolute drawable needed

        }

    }


    public abstract class RetroCoin : SpaceRendererObject
    {
        Point topLeftPt;
        
        bool isActive;
        int coinWorth;
        Color coinColour;

        public RetroCoin(Point topLeftPt, int points, Color tint)
        {
            this.topLeftPt = topLeftPt;
            isActive = true;
            coinWorth = points;
            coinColour = tint;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            if (!isActive)
            {
                return;
            }

            if (isCollidedWithShip)
            {
                //always checking with circle intersects for consistency
                if (Misc.StaticUtilities.circleIntersectsWithRect(new Point(topLeftPt.X + 15, topLeftPt.Y + 15), 15, shipIntersectionRect))
                {
                    // Only marks the coin as taken; scoring happens in Draw.
                    isActive = false;
                }
            }
        }

        public override Point getDrawPointInSegment()
        {
            return topLeftPt;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            return new Rectangle(topLeftPt.X, topLeftPt.Y, 30, 30);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            //draw coin sparkling, disappear if not active
            if (!isActive)
            {
                if (coinWorth != 0)
                {
                    //excecuted once
                    int halfScore = (int)FontHandler.smallText.MeasureString(coinWorth.ToString()).X / 2;
                    // The score popup is centred over the coin: drawPoint.X + 15 is the coin's
                    // middle and halfScore is half the text width, and it sits 30 pixels above.
                    linkedSegment.getLinkedRenderer().addScore(coinWorth, new Point(drawPoint.X + 15 - halfScore, drawPoint.Y - 30));
                    Audio.MusicHandler.playSoundEffect("retrocoin");
                    // Zeroing the worth is what keeps later draws from adding the score again.
                    coinWorth = 0;
                }
                return;
            }
            RetroSpinCoinHandler.drawCoin(sb, drawPoint, coinColour);
        }

    }

    /// <summary>
    /// Gold is worth 200, green 500 and blue 1000 points, each with its own tint over the shared
    /// sprites.
    /// </summary>
    public class RetroCoinGold : RetroCoin
    {
        public RetroCoinGold(Point topLeftPt) : base(topLeftPt, 200, new Color(255, 244, 30))
        {   
        }
    }
    public class RetroCoinGreen : RetroCoin
    {
        public RetroCoinGreen(Point topLeftPt) : base(topLeftPt, 500, new Color(80, 255, 80))
        {
        }
    }
    public class RetroCoinBlue : RetroCoin
    {
        public RetroCoinBlue(Point topLeftPt) : base(topLeftPt, 1000, new Color(80, 100, 255))
        {
        }
    }
} //end namespace
