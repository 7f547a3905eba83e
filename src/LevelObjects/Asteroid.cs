/*
 * Models an asteroid of whole-number size that drifts through a level segment, spins and leaves a
 * fading glow trail. Each Update first advances the trail. It then either moves the asteroid or,
 * on a ship hit after any grace period, damages the ship, adds an explosion and splits into two
 * smaller asteroids flung in opposite directions. Radius, collision box, sprite and trail all
 * scale with size, at 25 pixels of radius per unit. Trail particles sit in a fixed ring buffer,
 * positioned relative to the asteroid, and keep fading after it is destroyed.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;
using SpaceTennis.Misc;
using SpaceTennis.Audio;

namespace SpaceTennis.LevelObjects
{
	public class Asteroid : SpaceRendererObject
	{
		private const int maxOffset = 40;
		int size;
		Point pointInSegment;
		protected bool isIntact;
		Vector2 offsetPerFrame, normalizedSpeed;
		PreciseMotionHandler preciseX, preciseY;
		float rotation;
		/// <summary>
		/// Update calls left before the asteroid may hit the ship; it counts down only while the
		/// asteroid is moving, and split pieces start at 45 so they do not collide the moment they
		/// appear.
		/// </summary>
		int framesBeforeCollision;
		AsteroidParticle[] particles;
		int newParticleIndex;
		public Asteroid(Point pointInSegment, int asteroidSize, Vector2 offsetPerFrame, int framesBeforeCollision)
		{
			size = asteroidSize;
			this.pointInSegment = pointInSegment;
			isIntact = true;
			this.offsetPerFrame = offsetPerFrame;
			preciseX = new PreciseMotionHandler();
			preciseY = new PreciseMotionHandler();
			rotation = 0;
			this.framesBeforeCollision = framesBeforeCollision;
			// A motionless asteroid gets no trail: particles stays null, which both particle
			// methods check, and normalizing a zero vector is avoided.
			if (offsetPerFrame.Length() != 0)
			{
				particles = new AsteroidParticle[17];
				newParticleIndex = 0;
				normalizedSpeed = offsetPerFrame;
				normalizedSpeed.Normalize();
			}
		}
		public Asteroid(Point pointInSegment, int asteroidSize, Vector2 offsetPerFrame) :
			this(pointInSegment, asteroidSize, offsetPerFrame, 0) { }

		public override void Update(GameTime gameTime, bool isCollidedWithShip)
		{
			updateParticles();
			if (!isIntact)
			{
				return;
			}
			// The circle radius matches the collision box: for size 2 it is 50, and the box is 100
			// by 100 centred on the point.
			if (isCollidedWithShip && framesBeforeCollision == 0
				&& StaticUtilities.circleIntersectsWithRect(pointInSegment, size * 25, shipIntersectionRect))
			{
				damageShip();
				isIntact = false;
				Explosion explosion = new Explosion(pointInSegment, new Color(200, 120, 20), 30 + size * 25);
				linkedSegment.addObjectToSegment(explosion);
				MusicHandler.playSoundEffect("explosion");
				if (size > 1)
				{
					//Clockwise
					int speedOffset = StaticUtilities.getRNG().Next(6, 25);//6 to 24
					if (StaticUtilities.getRNG().Next(2) == 1)
					{
						speedOffset *= -1;
					}
					Vector2 addedColumnSpeed = new Vector2(speedOffset * size, StaticUtilities.getRNG().Next(-5, 5) * size);
					Vector2 newSpeed = Vector2.Normalize(addedColumnSpeed) * (float)((StaticUtilities.getRNG().NextDouble() * 2) + 1);
					Asteroid a = new Asteroid(new Point(pointInSegment.X + (int)addedColumnSpeed.X,
						pointInSegment.Y + (int)addedColumnSpeed.Y),
						size - 1, newSpeed, 45);
					linkedSegment.addObjectToSegment(a);

					//CounterClockwise
					addedColumnSpeed = Vector2.Transform(addedColumnSpeed,
						Matrix.CreateRotationZ(MathHelper.ToRadians(180)));
					newSpeed = Vector2.Normalize(addedColumnSpeed) * (float)((StaticUtilities.getRNG().NextDouble() * 2) + 1);
					a = new Asteroid(new Point(pointInSegment.X + (int)addedColumnSpeed.X,
						pointInSegment.Y + (int)addedColumnSpeed.Y),
						size - 1, newSpeed, 45);
					linkedSegment.addObjectToSegment(a);
				}
			}
			else
			{
				rotation += 0.01F;
				// Each axis has its own handler, and its integer result is what gets added to the
				// integer position.
				pointInSegment.X += preciseX.addDisplacement(offsetPerFrame.X);
				pointInSegment.Y += preciseY.addDisplacement(offsetPerFrame.Y);
				if (framesBeforeCollision > 0)
				{
					framesBeforeCollision--;
				}
			}
		}
		public override Point getDrawPointInSegment()
		{
			return pointInSegment;
		}

		public override Rectangle getCollisionRectInSegment()
		{
			return new Rectangle(pointInSegment.X - size * 25, pointInSegment.Y - size * 25, size * 50, size * 50);
		}



		public override void Draw(SpriteBatch sb, Point drawPoint)
		{
			if (!isIntact)
			{
				drawParticles(sb, drawPoint);
				return;
			}

			//draw asteroid now
			sb.Draw(WorldSpriteHashtable.GetSprite("asteroid"),
							new Rectangle(drawPoint.X, drawPoint.Y,
							size * 50, size * 50),
							null, Color.White, rotation, new Vector2(86, 86), SpriteEffects.None, 0);
			drawParticles(sb, drawPoint);
		}

		private struct AsteroidParticle
		{
			public Vector2 position;
			public Vector2 speed;
			public float alpha;
		}

		private void addParticle()
		{
			// Spawns at the leading edge, one radius ahead along the direction of motion, then
			// swung by up to 40 degrees to either side.
			particles[newParticleIndex].position = normalizedSpeed * (size * 25);
			int angleOfDeviationInDegrees = StaticUtilities.getRNG().Next(-maxOffset, maxOffset);
			particles[newParticleIndex].position = Vector2.Transform(particles[newParticleIndex].position,
				Matrix.CreateRotationZ(MathHelper.ToRadians(angleOfDeviationInDegrees)));

			// Launch direction is the reverse of motion, turned by nine times the spawn angle: 0
			// degrees goes straight back, and 10 degrees gives 270 degrees from the heading.
			float angle = angleOfDeviationInDegrees * 9 + 180;
			Vector2 particleSpeed = Vector2.Transform(normalizedSpeed,
				Matrix.CreateRotationZ(MathHelper.ToRadians(angle)));
			particleSpeed *= (float)(StaticUtilities.getRNG().NextDouble() * size * 1.8);
			particles[newParticleIndex].speed = particleSpeed;
			particles[newParticleIndex].alpha = 1;
			// Wraps round, overwriting the oldest slot.
			newParticleIndex = (newParticleIndex + 1) % particles.Length;
		}

		private void updateParticles()
		{
			if (particles == null)
			{
				return;
			}
			Vector2 speedAddition = -normalizedSpeed * 0.2F * size;
			for (int i = 0; i < particles.Length; i++)
			{
				if (particles[i].alpha == 0)
				{
					continue;
				}
				// A particle added in one Update is faded in each following one, and its slot is
				// reused 17 Updates later at about alpha 0.4, so while the asteroid is intact none
				// reaches zero, which would take 29 steps.
				particles[i].alpha -= 0.035F;//fade
				if (particles[i].alpha <= 0)
				{
					particles[i].alpha = 0;
					continue;
				}
				// Positions are relative to the asteroid, so undoing its motion leaves each
				// particle where it was in the segment.
				particles[i].position += offsetPerFrame * -1;
				particles[i].position += particles[i].speed;
				particles[i].speed += speedAddition;
			}
			// After destruction the existing particles keep fading, but no new ones are added.
			if (!isIntact)
			{
				return;
			}
			addParticle();
		}

		private void drawParticles(SpriteBatch sb, Point drawPoint)
		{
			if (particles == null)
			{
				return;
			}
			// Ends the caller's batch to draw the glows additively, then begins one with default
			// settings; the batch must already be begun when this is called.
			sb.End();
			sb.Begin(SpriteSortMode.BackToFront, BlendState.Additive);
			for (int i = 0; i < particles.Length; i++)
			{
				if (particles[i].alpha == 0)
				{
					continue;
				}
				sb.Draw(WorldSpriteHashtable.GetSprite("bullethellglow"),
					new Rectangle(drawPoint.X + (int)particles[i].position.X,
						drawPoint.Y + (int)particles[i].position.Y, size * (36), size * (27)),
					null, new Color(250, 170, 70) * particles[i].alpha, 0, new Vector2(42, 42), SpriteEffects.None, 0);
			}
			sb.End();
			sb.Begin();
		}
	}
}
