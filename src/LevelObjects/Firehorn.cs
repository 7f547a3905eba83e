/*
 * A horn that fires a stream of fire particles along hornRotation and damages the ship when a
 * fresh enough particle touches it. hornPt and hornRotation are public so an owner such as
 * FireHornRotating can move it. The particles live in a fixed ring of 20 slots. While shooting,
 * the next slot is refilled every second update, so a slot is reused after 40 updates, when its
 * alpha has dropped to about 0.24. For fire horns it also feeds the shared flame sound, with a
 * volume based on distance and alpha. Its draw point is (0,0), so horn and particle positions are
 * drawn as segment coordinates.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SpaceTennis.LevelObjects
{
    public class Firehorn : FieldOfView.SpaceRendererObject
    {

        /// <summary>
        /// A struct, so the array holds the values themselves and writes through particles[index]
        /// change them in place.
        /// </summary>
        struct FireParticle
        {
            public Vector2 centrePt;
            public Vector2 speed;
            public float rotation;
            public float alpha;
            public int width;
        }

        public Point hornPt;
        public float hornRotation; //radians, cartesian style (clockwise from 0 at "top")

        bool isFire;
        /// <summary>
        /// Unused slots start zeroed with alpha 0, so update and draw skip them.
        /// getCollisionRectInSegment still counts every slot, at its last position or the origin.
        /// </summary>
        FireParticle[] particles;
        int particleReplaceFrame;
        int particleReplaceIndex;
        /// <summary>
        /// When false no new particles are made, but existing ones keep moving and fading.
        /// </summary>
        public bool isShootingFire;

        public Firehorn(bool isFire)
        {
            // A default position that the owner overwrites.
            this.hornPt = new Point(300, 300);
            this.particles = new FireParticle[20];
            this.particleReplaceFrame = 0;
            this.particleReplaceIndex = 0;
            this.hornRotation = 0;
            this.isFire = isFire;
            this.isShootingFire = true;
        }

        private void makeParticle(int index)
        {
            Vector2 speedVector = getSpeedVectorForHorn();
            // Spawns 20 units ahead of hornPt along the firing direction and moves 4.5 units per
            // update.
            particles[index].centrePt = new Vector2(hornPt.X + speedVector.X * 20, hornPt.Y + speedVector.Y * 20);
            particles[index].speed = speedVector * 4.5f;
            particles[index].rotation = MathHelper.ToRadians(Misc.StaticUtilities.getRNG().Next(360));
            particles[index].alpha = 1;
            particles[index].width = 40;
        }
        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            if (isShootingFire)
            {
                particleReplaceFrame++;
            }
            // The counter goes 1, then 2, and at 2 it emits and resets, so there is one particle
            // every second update.
            if (particleReplaceFrame > 1)
            {
                particleReplaceFrame = 0;
                makeParticle(particleReplaceIndex);
                // The ring index overwrites the oldest slot.
                particleReplaceIndex = (particleReplaceIndex + 1) % particles.Length;
            }
            for (int i = 0; i < particles.Length; i++)
            {
                if (particles[i].alpha > 0)
                {
                    particles[i].alpha -= 0.019f;
                    // The clamp to 0 makes faded particles stop moving and growing in later
                    // updates.
                    if (particles[i].alpha < 0)
                    {
                        particles[i].alpha = 0;
                    }
                    particles[i].centrePt += particles[i].speed;
                    // Width grows by 2 per update, from 40 at spawn, so it is 80 after 20 updates.
                    particles[i].width += 2;
                }
            }

            if (isCollidedWithShip)
            {
                for (int i = 0; i < particles.Length; i++)
                {
                    // Only particles above alpha 0.4 can hurt, which is about the first 31 updates
                    // of life ((1-0.4)/0.019).
                    if (particles[i].alpha > 0.4f)
                    {
                        Rectangle particleRect = new Rectangle(((int)particles[i].centrePt.X) - particles[i].width / 2, ((int)particles[i].centrePt.Y) - particles[i].width / 2, particles[i].width, particles[i].width);
                        // Shrinks the square by width/8 on each side; a width of 80 gives a 60x60
                        // hit box.
                        particleRect.Inflate(particles[i].width / -8, particles[i].width / -8);
                        if (shipIntersectionRect.Intersects(particleRect))
                        {
                            if (isFire)
                            {
                                linkedSegment.getLinkedRenderer().playSunImpact();
                            }
                            damageShip();
                            // Stops at the first hit, so each horn damages the ship at most once
                            // per update.
                            break;
                        }
                    }
                }
                if (isFire)
                {
                    Point shipSamplePoint = shipIntersectionRect.Center;
                    for (int i = 0; i < particles.Length; i++)
                    {
                        Vector2 distanceVector = new Vector2(shipSamplePoint.X - (int)particles[i].centrePt.X, shipSamplePoint.Y - (int)particles[i].centrePt.Y);
                        // 0.0000303030303 is 1/33000, so the volume is 1 - d²/33000 and falls to 0
                        // at a distance of about 182. Farther particles give negative values,
                        // which setFlameVolume clamps to 0.
                        float volume = -0.0000303030303f * distanceVector.LengthSquared() + 1; //forced formula              
                        // Scaling by sqrt(alpha)·0.7 caps the volume at 0.7. Example: distance 100
                        // and alpha 0.25 give 0.697·0.5·0.7 ≈ 0.24.
                        volume *= (float)Math.Sqrt(particles[i].alpha) * 0.7f;
                        FireHornSoundEffectModule.setFlameVolume(volume);
                    }
                }
            }
        }

        public override Point getDrawPointInSegment()
        {
            return new Point(0, 0);
        }

        public override Rectangle getCollisionRectInSegment()
        {
            // The union of 400x400 boxes centred on every particle gives one broad area around the
            // whole stream.
            Rectangle rect = Rectangle.Empty;
            for (int i = 0; i < particles.Length; i++)
            {
                if (rect.IsEmpty)
                {
                    rect = new Rectangle(((int)particles[i].centrePt.X) - 200, ((int)particles[i].centrePt.Y) - 200, 400, 400);
                } else
                {
                    rect = Rectangle.Union(rect, new Rectangle(((int)particles[i].centrePt.X) - 200, ((int)particles[i].centrePt.Y) - 200, 400, 400));
                }
            }
            return rect;
        }

        private Vector2 getSpeedVectorForHorn()
        {
            // Turns the up-is-zero, clockwise angle into a standard angle. hornRotation 0 gives
            // (0,-1), straight up the screen.
            float rotationActual = hornRotation - (float)Math.PI / 2;
            return new Vector2((float)Math.Cos(rotationActual), (float)Math.Sin(rotationActual));
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            Color fireColor = isFire ? new Color(230, 100, 10) : new Color(200, 200, 230);
            // Ends the current batch to draw the particles with additive blending, then restarts a
            // default batch for the horn. Any settings the caller's batch had are not restored.
            sb.End();
            sb.Begin(SpriteSortMode.Immediate, BlendState.Additive);
            for (int i = 0; i < particles.Length; i++)
            {
                if (particles[i].alpha > 0)
                {
                    // The colour is multiplied by alpha so particles fade as they age; they spin
                    // about texture point (135,100).
                    sb.Draw(WorldSpriteHashtable.GetSprite("firebreathparticle"), new Rectangle(drawPoint.X + (int)particles[i].centrePt.X, drawPoint.Y + (int)particles[i].centrePt.Y, particles[i].width, particles[i].width), null, fireColor * particles[i].alpha, particles[i].rotation, new Vector2(135, 100), SpriteEffects.None, 0);
                }
            }
            sb.End();
            sb.Begin();
            // The horn is drawn after the particles so it sits on top, centred on hornPt by the
            // origin (25,28).
            sb.Draw(WorldSpriteHashtable.GetSprite("firehorn"), new Rectangle(drawPoint.X + hornPt.X, drawPoint.Y + hornPt.Y, 50, 56), null, Color.White, hornRotation, new Vector2(25, 28), SpriteEffects.None, 0);
        }


    } //Firehorn
}
