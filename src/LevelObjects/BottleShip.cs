/*
 * Moving hazard that bobs up and down and switches a long horizontal laser on and off, damaging
 * the ship on contact with its hull, nozzle or live beam. Update advances the laser timer that
 * both the hit test and Draw read, so the beam only does damage while it is drawn.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using SpaceTennis.Audio;
using SpaceTennis.MainMenu;

namespace SpaceTennis.LevelObjects
{
    public class BottleShip : SpaceTennis.FieldOfView.SpaceRendererObject
    {
        /// <summary>
        /// Frame counts for each laser phase: the beam stays on for 45 updates and off for 65, a
        /// 110-update cycle.
        /// </summary>
        const int laserActiveMax = 45;
        const int laserInactiveMax = 65;

        private Vector2 topLeftPt;
        private int laserFrame;
        private bool laserActive;
        private int movementFrame;

        public BottleShip(Point topLeftPt, int movementFrameOverride)
        {
            this.topLeftPt = new Vector2(topLeftPt.X, topLeftPt.Y);
            laserFrame = 0;
            laserActive = false;
            // The override offsets the bob phase, so ships built with different values move out of
            // step.
            movementFrame = movementFrameOverride;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            laserFrame++;
            // The counter is compared with ==, so it must restart at 0 on every toggle; starting
            // inactive at 0, the first shot fires on the 65th update.
            if ((laserActive && laserFrame == laserActiveMax) || 
                (!laserActive && laserFrame == laserInactiveMax))
            {
                laserActive = !laserActive;
                laserFrame = 0;
                if (laserActive)
                {
                    MusicHandler.playSoundEffect("bottlelaser");
                }
            }

            movementFrame++;
            // The sine is added as a velocity, so Y swings around its start by about 1.3 × 12 ≈ 16
            // pixels, with a period of 2π × 12 ≈ 75 updates.
            topLeftPt.Y += (float)(Math.Sin((double)(movementFrame / 12f)) * 1.3f);

            // The else-if chain tests hull, then nozzle, then beam, so at most one damageShip call
            // happens per update even when several boxes overlap.
            if (isCollidedWithShip)
            {
                if (shipIntersectionRect.Intersects(new Rectangle((int)topLeftPt.X+3, (int)topLeftPt.Y+4, 114, 57)))
                {
                    damageShip();
                }
                else if (shipIntersectionRect.Intersects(new Rectangle((int)topLeftPt.X+111, (int)topLeftPt.Y+22, 48, 14)))
                {
                    damageShip();
                }
                else if (laserActive && shipIntersectionRect.Intersects(new Rectangle((int)topLeftPt.X+155, (int)topLeftPt.Y+16, 700, 25)))
                {
                    damageShip();
                }
            }
        }

        public override Point getDrawPointInSegment()
        {
            return new Point((int)topLeftPt.X, (int)topLeftPt.Y);
        }

        public override Rectangle getCollisionRectInSegment()
        {
            // Broad rect reaches the beam's end at 155 + 700 and is laserInactiveMax, 65, tall,
            // matching the drawn hull height rather than any timing.
            return new Rectangle((int)topLeftPt.X, (int)topLeftPt.Y, 155 + 700, laserInactiveMax);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            //laser beam graphic
            double laserDrift = 0d;
            if (laserActive)
            {
                // The sine of the raw frame number in radians jumps irregularly from update to
                // update, so the beam height and glow size flicker by up to 6 pixels.
                float scaleDrift = (float)(Math.Sin((double)(laserFrame)) * 6f);
                laserDrift = scaleDrift;

                // The batch is reopened with additive blending and the beam is drawn twice to
                // brighten it, then reopened with default settings so the hull draws normally.
                sb.End();
                sb.Begin(SpriteSortMode.Deferred, BlendState.Additive);
                for (int i = 0; i < 2; i++)
                {
                    sb.Draw(WorldSpriteHashtable.GetSprite("babybottlelaser"), new Rectangle(drawPoint.X + 160, drawPoint.Y + 28, 700, 24+(int)scaleDrift), null, new Color(200, 60, 230), 0f, new Vector2(0, 20), SpriteEffects.None, 0f);
                }
                sb.End();
                sb.Begin();
            }

            //ship graphic (without bullets)
            sb.Draw(WorldSpriteHashtable.GetSprite("babybottle"), new Rectangle(drawPoint.X, drawPoint.Y, 165, laserInactiveMax), Color.White);

            // The glow is drawn after the hull, so it sits on top of the ship at the beam's
            // origin.
            if (laserActive)
            {
                sb.End();
                sb.Begin(SpriteSortMode.Deferred, BlendState.Additive);
                for (int i = 0; i < 2; i++)
                {
                    sb.Draw(WorldSpriteHashtable.GetSprite("bullethellglow"), new Rectangle(drawPoint.X + 160, drawPoint.Y + 28, 69+(int)laserDrift, 69+(int)laserDrift), null, new Color(200, 60, 230), 0f, new Vector2(46, 46), SpriteEffects.None, 0f);
                }
                sb.End();
                sb.Begin();
            }
        }
    }
}
