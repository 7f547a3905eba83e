/*
 * Defines three hazards that share an orange active colour and a blue inactive colour: a wave that
 * slides right, a bullet that orbits a point, and a carousel whose spikes spin in place. The wave
 * and the bullet share a timer. They start harmless, switch on after 70 updates for 30 updates,
 * play a sound each time they switch on, and only hurt the ship while on. Round hazards confirm
 * the caller's collision flag with a circle test against shipIntersectionRect before calling
 * damageShip. Each draw adds an additive glow pass by ending and restarting the SpriteBatch.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;
using SpaceTennis.Misc;
using SpaceTennis.Audio;

namespace SpaceTennis.LevelObjects
{
    public class BipolarWave : SpaceRendererObject
    {
        const int onFrames = 30;
        const int offFrames = 70;
        const float speed = 3.0f;
        /// <summary>
        /// BipolarBullet and BipolarCarousel also tint their sprites with these shared colours.
        /// </summary>
        public static Color activeColour = new Color(255, 116, 60);
        public static Color inactiveColour = new Color(120, 130, 250);
        Vector2 topLeftPt;
        int frame;
        bool isActivated;

        public BipolarWave(Vector2 topLeftPt)
        {
            this.topLeftPt = topLeftPt;
            frame = 0;
            isActivated = false;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            frame++;
            // Moves 3 pixels right on every update, whether the wave is active or not.
            topLeftPt.X += speed;

            // Timer example: frame reaches 70 on the 70th update after construction and the wave
            // turns on; 30 updates later it turns off, and it turns on again 70 updates after
            // that.
            if (isActivated && frame >= onFrames)
            {
                frame = 0;
                isActivated = false;
            }
            else if (!isActivated && frame >= offFrames)
            {
                frame = 0;
                isActivated = true;
                MusicHandler.playSoundEffectWithDupPrevention("bottlelaser");
            }

            // The collision flag alone decides damage here, so the hit area is the whole collision
            // rectangle.
            if (isActivated)
            {
                if (isCollidedWithShip)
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
            // The 53 by 436 hit box starts 11 pixels inside the 73 by 457 drawn area on the left
            // and top edges.
            return new Rectangle((int)topLeftPt.X + 11, (int)topLeftPt.Y + 11, 53, 436);
        }
        public override void Draw(SpriteBatch sb, Point drawPoint)
        {            
            if (isActivated)
            {
                SpriteEffects effect = SpriteEffects.None;
                // Flips the active sprite every 4 updates to make it flicker.
                if (frame % 8 < 4)
                {
                    effect = SpriteEffects.FlipVertically;
                }
                sb.Draw(WorldSpriteHashtable.GetSprite("base51/wave-hard1"), new Rectangle(drawPoint.X, drawPoint.Y, 73, 457), null, activeColour, 0, new Vector2(0,0), effect, 0);
                // Additive blending needs a fresh batch; the closing Begin() restarts with default
                // settings, so the caller continues in a default-state batch.
                sb.End();
                sb.Begin(SpriteSortMode.Immediate, BlendState.Additive);
                sb.Draw(WorldSpriteHashtable.GetSprite("base51/wave-hard1-glow"), new Rectangle(drawPoint.X, drawPoint.Y, 73, 457), null, activeColour, 0, new Vector2(0, 0), effect, 0);
                sb.End();
                sb.Begin();
            }
            else
            {
                sb.Draw(WorldSpriteHashtable.GetSprite("base51/wave-soft"), new Rectangle(drawPoint.X, drawPoint.Y, 73, 457), inactiveColour);
            }
        }
    }

    public class BipolarBullet : SpaceRendererObject
    {
        const int onFrames = 30;
        const int offFrames = 70;
        Vector2 centerPt;
        int frame;
        bool isActivated;
        /// <summary>
        /// The fixed point the bullet orbits; centerPt is recomputed from it on every update.
        /// </summary>
        Vector2 radiusCenter;
        int radius;
        float rotation;
        float speed;

        public BipolarBullet(Vector2 centerPt, int radius, float speed, float initRotation)
        {
            frame = 0;
            isActivated = false;
            this.rotation = initRotation;
            this.speed = speed;
            this.radius = radius;
            this.radiusCenter = centerPt;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            frame++;
            // rotation advances by speed radians per update, and rotating (radius, 0) gives the
            // offset. For example, radius 100 at rotation π/2 places the bullet 100 pixels along
            // +Y from radiusCenter.
            rotation += speed;
            Vector2 offsetVector = Vector2.Transform(new Vector2(radius,0), Matrix.CreateRotationZ(rotation));
            centerPt = radiusCenter + offsetVector;

            if (isActivated && frame >= onFrames)
            {
                frame = 0;
                isActivated = false;
            }
            else if (!isActivated && frame >= offFrames)
            {
                frame = 0;
                isActivated = true;
                MusicHandler.playSoundEffectWithDupPrevention("bottlelaser");
            }

            if (isActivated)
            {
                if (isCollidedWithShip)
                {
                    // Narrows the hit to a circle of radius 27 around the center, inside the 63 by
                    // 64 collision rectangle.
                    if (StaticUtilities.circleIntersectsWithRect(getDrawPointInSegment(), 27f, shipIntersectionRect))
                    {
                        damageShip();
                    }
                }
            }
        }

        public override Point getDrawPointInSegment()
        {
            return new Point((int)centerPt.X, (int)centerPt.Y);
        }

        public override Rectangle getCollisionRectInSegment()
        {
            // Centred on centerPt, matching the (32, 32) origin used when drawing.
            return new Rectangle((int)centerPt.X - 32, (int)centerPt.Y - 32, 63, 64);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            if (isActivated)
            {
                Texture2D tex;
                Texture2D blurTex;
                SpriteEffects effect;
                // Alternates between two sprite pairs every 4 updates.
                if (frame % 8 < 4)
                {
                    tex = WorldSpriteHashtable.GetSprite("base51/bullet-hard1");
                    blurTex = WorldSpriteHashtable.GetSprite("base51/bullet-hard1-glow");
                    effect = SpriteEffects.None;
                }
                else
                {
                    tex = WorldSpriteHashtable.GetSprite("base51/bullet-hard2");
                    blurTex = WorldSpriteHashtable.GetSprite("base51/bullet-hard2-glow");
                    effect = SpriteEffects.None;
                }
                sb.Draw(tex, new Rectangle(drawPoint.X, drawPoint.Y, 63, 64), null, BipolarWave.activeColour, 0, new Vector2(32, 32), effect, 0);
                sb.End();
                sb.Begin(SpriteSortMode.Immediate, BlendState.Additive);
                sb.Draw(blurTex, new Rectangle(drawPoint.X, drawPoint.Y, 63, 64), null, BipolarWave.activeColour, 0, new Vector2(32, 32), effect, 0);                
                sb.End();
                sb.Begin();
            }
            else
            {
                sb.Draw(WorldSpriteHashtable.GetSprite("base51/bullet-soft"), new Rectangle(drawPoint.X, drawPoint.Y, 63, 64), null, BipolarWave.inactiveColour, 0, new Vector2(32,32), SpriteEffects.None, 0);
            }
        }
    }

    public class BipolarCarousel : SpaceRendererObject
    {
        Point centerPt;
        float rotationSpeed;
        int frame;

        public BipolarCarousel(Point centerPt, float rotationSpeed)
        {
            this.centerPt = centerPt;
            this.rotationSpeed = rotationSpeed;            
            frame = 0;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            frame++;
            // The carousel has no timer: it hurts the ship whenever the ship overlaps the circle
            // of radius 50 around its center.
            if (isCollidedWithShip)
            {
                if (StaticUtilities.circleIntersectsWithRect(centerPt, 50f, shipIntersectionRect))
                {
                    damageShip();
                }
            }
        }

        public override Point getDrawPointInSegment()
        {
            return centerPt;
        }
        public override Rectangle getCollisionRectInSegment()
        {
            return new Rectangle(centerPt.X - 51, centerPt.Y - 51, 102, 102);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            // Only the spike layer turns, by rotationSpeed * frame radians; the body drawn over it
            // stays unrotated.
            sb.Draw(WorldSpriteHashtable.GetSprite("base51/carousel-spikes"), new Rectangle(drawPoint.X, drawPoint.Y, 102, 102), null, Color.White, rotationSpeed * frame, new Vector2(51, 51), SpriteEffects.None, 0);
            sb.Draw(WorldSpriteHashtable.GetSprite("base51/carousel"), new Rectangle(drawPoint.X, drawPoint.Y, 102, 102), null, Color.White, 0, new Vector2(51, 51), SpriteEffects.None, 0);
            sb.End();
            sb.Begin(SpriteSortMode.Immediate, BlendState.Additive);
            // Pulses the glow's opacity between 0.6 and 1.0, one full pulse every 2π * 10 ≈ 63
            // updates.
            float transparencyFactor = ((float)Math.Sin(frame / 10f)) * 0.2f + 0.8f;
            sb.Draw(WorldSpriteHashtable.GetSprite("bullethellglow"), new Rectangle(drawPoint.X, drawPoint.Y, 60,60), null, BipolarWave.activeColour * transparencyFactor, 0, new Vector2(46, 46), SpriteEffects.None, 0);
            sb.End();
            sb.Begin();
        }
    }
}
