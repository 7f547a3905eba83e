/*
 * Times and draws an electric bolt stretched between two ElecBulb objects, following them as they
 * move. Update runs a cycle: the bolt waits boltOffLength updates, stays live for 45, then waits
 * again. Only while live does it test the ship against two lines running 10 pixels either side of
 * the bulb-to-bulb line. Draw crops a bolt texture to the gap between the bulbs and adds additive
 * glows at both ends. It retires the bolt for good once both ends are more than 20 pixels below y
 * = 600.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;
using SpaceTennis.Misc;
using SpaceTennis.Audio;

namespace SpaceTennis.LevelObjects
{
    public class ElecBulbBolt : SpaceRendererObject
    {
        private const int boltOnLength = 45;
        ElecBulb bulb1, bulb2;
        float rotation;
        private static Color boltColor = new Color(200, 210, 250);
        int frame;
        int boltOffLength;
        enum State { ACTIVE, INACTIVE, FINISHED }             
        State currentState;

        public ElecBulbBolt(ElecBulb bulb1, ElecBulb bulb2, int boltDelay)
            : this(bulb1, bulb2, boltDelay, 0)
        {
        }

        /// <summary>
        /// initialFrame shortens the first wait: with boltDelay 60 and initialFrame 30, the bolt
        /// first turns on after 30 updates.
        /// </summary>
        public ElecBulbBolt(ElecBulb bulb1, ElecBulb bulb2, int boltDelay, int initialFrame)
        {
            this.bulb1 = bulb1;
            this.bulb2 = bulb2;
            currentState = State.INACTIVE;
            this.boltOffLength = boltDelay;
            this.frame = initialFrame;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            // Only Draw sets FINISHED; after that, neither Update nor Draw does anything more.
            if (currentState == State.FINISHED)
                return;
            frame++;
            Vector2 vector = bulb2.centerPt - bulb1.centerPt;
            rotation = (float)Math.Atan2(vector.Y, vector.X);
            if (currentState == State.ACTIVE && frame >= boltOnLength)
            {
                currentState = State.INACTIVE;
                frame = 0;
            }
            else if (currentState == State.INACTIVE && frame >= boltOffLength)
            {
                currentState = State.ACTIVE;
                frame = 0;
                // With a delay of 0, the bolt turns back on in the update right after it turns
                // off, so it is nearly always live; the sound is skipped in that case.
                if (boltOffLength > 0)
                {
                    MusicHandler.playSoundEffectWithDupPrevention("electrobolt");
                }
            }
            if (currentState == State.ACTIVE) 
            {
                if (isCollidedWithShip)
                {
                    // check if ship has hit the bolt itself
                    Vector2 offset = Vector2.Transform(new Vector2(10, 0), Matrix.CreateRotationZ(rotation + MathHelper.Pi/2));
                    // offset is 10 pixels perpendicular to the bolt, so this pair and the mirrored
                    // pair below trace the two edges of a 20-pixel-wide band.
                    Vector2 pt1 = bulb1.centerPt + offset;
                    Vector2 pt2 = bulb2.centerPt + offset;
                    if (StaticUtilities.lineIntersectsWithRect(pt1, pt2, shipIntersectionRect))
                    {
                        damageShip();
                        // Returning here keeps a single update from damaging the ship twice.
                        return;
                    }
                    pt1 = bulb1.centerPt - offset;
                    pt2 = bulb2.centerPt - offset;
                    if (StaticUtilities.lineIntersectsWithRect(pt1, pt2, shipIntersectionRect))
                    {
                        damageShip();                        
                    }
                }
            }
        }

        public override Point getDrawPointInSegment()
        {
            // The bolt is anchored at bulb1 and drawn toward bulb2.
            return bulb1.getDrawPointInSegment();
        }

        public override Rectangle getCollisionRectInSegment()
        {
            // This coarse box around both bulbs covers the whole bolt; the line tests in Update
            // give the exact hit.
            Rectangle rect = bulb1.getCollisionRectInSegment();
            rect = Rectangle.Union(rect, bulb2.getCollisionRectInSegment());
            return rect;
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            if (currentState == State.FINISHED)
                return;
            Vector2 vector = bulb2.centerPt - bulb1.centerPt;
            // drawPoint.Y is bulb1's Y and drawPoint.Y + vector.Y is bulb2's, so both must pass
            // 620. The state changes only here, so a bolt that is never drawn never finishes.
            if ((drawPoint.Y - 20 > 600) && (drawPoint.Y + vector.Y - 20 > 600))
            {
                currentState = State.FINISHED;
                return;
            }
            if (currentState != State.ACTIVE)
                return;

            int frameSpot = (frame) % 16;

            Texture2D tex, blurtex;
            SpriteEffects flipEffect;
            // Over the 16-update cycle, updates 0–3 show bolt1, 4–7 bolt2, 8–11 bolt1 flipped and
            // 12–15 bolt2 flipped.
            if (frameSpot < 8)
                flipEffect = SpriteEffects.None;
            else
                flipEffect = SpriteEffects.FlipVertically;


            if  ((frameSpot < 4) || ((frameSpot >= 8) && (frameSpot < 12)))
            {
                tex = WorldSpriteHashtable.GetSprite("elec-bolt1");
                blurtex = WorldSpriteHashtable.GetSprite("elec-bolt1-blur");
            }
            else
            {
                tex = WorldSpriteHashtable.GetSprite("elec-bolt2");
                blurtex = WorldSpriteHashtable.GetSprite("elec-bolt2-blur");
            }

            // cut one line from each end of the sprite, because the electrobulbs draw on each end of the sprite
            float boltSize = vector.Length() - 40;
            Rectangle sourceRect = new Rectangle(0, 0, (int)boltSize, tex.Height);
        
            float rot = (float)Math.Atan2(vector.Y, vector.X);
            // The -20 origin starts the cropped strip 20 pixels out from bulb1; e.g. bulbs 200
            // apart give a 160-pixel strip covering 20 to 180.
            Vector2 currentBoltOrigin = new Vector2(-20, tex.Height / 2);
            sb.Draw(tex, new Vector2(drawPoint.X, drawPoint.Y), sourceRect, boltColor, rot, currentBoltOrigin, 1.0f, flipEffect, 0);

            sb.End();
            sb.Begin(SpriteSortMode.Immediate, BlendState.Additive);

            sb.Draw(blurtex, new Vector2(drawPoint.X, drawPoint.Y), sourceRect, boltColor * 0.9f, rot, currentBoltOrigin, 1.0f, flipEffect, 0);

            currentBoltOrigin = new Vector2(25, 46);
            int currentGlowSize = 100;
            float glowAlpha = 0.9f;
            // The glow's opacity flickers between 0.9 and 0.8 every 4 updates.
            if ((frame % 8) < 4)
                glowAlpha = 0.8f;

            sb.Draw(WorldSpriteHashtable.GetSprite("bullethellglow"), new Rectangle(drawPoint.X, drawPoint.Y, currentGlowSize, currentGlowSize), null, boltColor * glowAlpha, rot, currentBoltOrigin, SpriteEffects.None, 0);
            Vector2 dirVector = vector;
            dirVector.Normalize();
            // Places the second glow boltSize pixels from bulb1 along the direction toward bulb2.
            dirVector *= boltSize;
            sb.Draw(WorldSpriteHashtable.GetSprite("bullethellglow"), new Rectangle(drawPoint.X + (int)dirVector.X, drawPoint.Y + (int)dirVector.Y, currentGlowSize, currentGlowSize), null, boltColor * glowAlpha, rot, currentBoltOrigin, SpriteEffects.None, 0);

            sb.End();
            sb.Begin();            
        }
    }
}
