/*
 * Defines two breakable blocks for a level segment: a 40 by 40 block and a 60 by 40 subclass that
 * picks one of two sprites by a flag. A block stays intact until Update is told it touched the
 * ship. It then plays a sound, adds an explosion to its linked segment, marks itself broken and
 * damages the ship. Once broken, Update and Draw both return at once.
 */
namespace SpaceTennis.LevelObjects {

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using SpaceTennis.FieldOfView;


    // *****
    // *****
    // ***** Blue Block
    // *****
    // *****
	public class BlueBlock : SpaceRendererObject {

        protected Point centrePoint;
        /// <summary>
        /// Cleared on the first ship collision and never set back, so a block breaks at most once.
        /// </summary>
        protected bool isIntact;


        public BlueBlock( Point centrePoint ) {

            this.centrePoint = centrePoint;
            isIntact = true;
        }
        public override void Update( GameTime gameTime, bool isCollidedWithShip ) {

            // Without this check a broken block would explode and damage the ship again on every
            // later collision.
            if ( !isIntact)
                return;

            if (isCollidedWithShip) {
                SpaceTennis.Audio.MusicHandler.playSoundEffect("brickbreak");
                Explosion e = new Explosion(centrePoint, new Color(200, 120, 20), 40);
                linkedSegment.addObjectToSegment(e);
                isIntact = false;

                damageShip();
            }
        }

        public override Point getDrawPointInSegment() { return centrePoint; }
        public override Rectangle getCollisionRectInSegment() {


            // A 40-wide square centred on centrePoint; centre (100,60) gives X 80 to 120 and Y 40
            // to 80.
            return new Rectangle( centrePoint.X - 20, centrePoint.Y - 20, 40, 40 );

        }


        public override void Draw( SpriteBatch sb, Point drawPoint ) {

            if ( !isIntact )
                return;


            sb.Draw(
                WorldSpriteHashtable.GetSprite( "blueblock" ),
                new Rectangle( drawPoint.X, drawPoint.Y, 40, 40 ),
                null,
                Color.White,
                0,
                new Vector2( 22, 21 ),
                SpriteEffects.None,
                0 );
        }
    }

    




	// *****
    // *****
    // ***** Fire Brick Block
    // *****
    // *****
    public class FireBrickBlock : BlueBlock {

        private bool isFire;

        public FireBrickBlock( Point centrePoint, bool isFire ) : base( centrePoint ) { this.isFire = isFire; }

        public override Rectangle getCollisionRectInSegment() {

            // Wider than the base square; centre (100,60) gives X 70 to 130 and Y 40 to 80.
            return new Rectangle( centrePoint.X - 30, centrePoint.Y - 20, 60, 40 );

        }

        public override void Draw( SpriteBatch sb, Point drawPoint ) {

            if ( !isIntact )
                return;


            Texture2D firesprite = null;

            // Only the sprite depends on isFire; breaking and ship damage are inherited unchanged.
            if ( isFire ) {

                firesprite = WorldSpriteHashtable.GetSprite( "fireblock1" ); 
                
            } else {

                firesprite = WorldSpriteHashtable.GetSprite( "fireblock2" ); 
            }



            sb.Draw(
                firesprite,
                new Rectangle( drawPoint.X, drawPoint.Y, 60, 40 ),
                null,
                Color.White,
                0,
                new Vector2( 30 , 20 ),
                SpriteEffects.None,
                0 );
        }
    }

}
