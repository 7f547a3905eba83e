/*
 * A coin thrown from the piggy bank. It starts at a given centre with a random upward and sideways
 * velocity, spins, and falls under gravity whose downward speed stops growing at about 5 pixels
 * per update. When it touches the ship it damages it, spawns an orange explosion in its segment
 * and plays a sound, and from the next update it no longer moves or draws, though it stays in the
 * segment.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.Audio;
using SpaceTennis.FieldOfView;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelObjects
{
    public class PiggyBankCoin : SpaceRendererObject
    {
        private Vector2 centrePoint;
        private Vector2 speed;
        private float rotation;

        private Texture2D coinTexture;

        private bool isIntact;

		public PiggyBankCoin(Point centrePoint)
		{
			this.centrePoint = new Vector2(centrePoint.X, centrePoint.Y);
			// Horizontal speed is 2.0 to 3.25 (8..13 × 0.25) with a random sign; vertical speed is
			// -11.7 to -12.3 (39..41 × -0.30), so the coin is thrown upward.
			speed = new Vector2(StaticUtilities.getRNG().Next(8, 14) * 0.25f, StaticUtilities.getRNG().Next(39, 42) * -0.30f);
			if (StaticUtilities.getRNG().Next(2) == 0)
			{ speed.X *= -1; }
            if (StaticUtilities.getRNG().Next(2) == 0) { coinTexture = WorldSpriteHashtable.GetSprite("piggybankbronze"); }
            else { coinTexture = WorldSpriteHashtable.GetSprite("piggybanksilver"); }
			rotation = MathHelper.ToRadians(StaticUtilities.getRNG().Next(360));
            isIntact = true;
		}

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            if (!isIntact) { return; }

            if (isCollidedWithShip)
            {
                damageShip();
                isIntact = false;
                // The explosion is placed at the coin's centre point.
                Explosion newExplosion = new Explosion(getDrawPointInSegment(), new Color(200, 120, 20), 70);
                linkedSegment.addObjectToSegment(newExplosion);
                MusicHandler.playSoundEffect("explosion");
            }

            rotation += 0.08f;
            centrePoint += speed;
            // Adds 0.30 per update while speed.Y is below 5; starting from -12, growth stops after
            // about 57 updates.
            if (speed.Y < 5) { speed.Y += 0.30f; }
        }

        public override Point getDrawPointInSegment()
        { return new Point((int)centrePoint.X, (int)centrePoint.Y); }

        public override Rectangle getCollisionRectInSegment()
        { return new Rectangle((int)centrePoint.X - 19, (int)centrePoint.Y - 19, 38, 38); }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            if (!isIntact) { return; }

            // Origin (23, 23) is the middle of the 46 × 46 draw, so the coin spins about its
            // centre point, where the 38 × 38 hit box is also centred.
            sb.Draw(coinTexture, new Rectangle(drawPoint.X, drawPoint.Y, 46, 46), null, Color.White, rotation, new Vector2(23, 23), SpriteEffects.None, 0.0f);
        }
    }
}
