/*
 * Defines level hazards and scenery that plug into the segment renderer through
 * SpaceRendererObject overrides. Update runs once per frame with a ship-collision flag,
 * getDrawPointInSegment and getCollisionRectInSegment give positions in segment coordinates, and
 * Draw paints at a point chosen by the caller. The bouncing ball, the paper plane, the pulley
 * weights and the fire-horn orbs call damageShip on contact. The gear classes only pick a sprite
 * and a fixed number for GearBase. Some objects drive others: PulleyBalanceHandler sets two
 * weights' lengths and two gears' angles each frame, and the timed orbs switch a Firehorn's firing
 * on and off.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;
using SpaceTennis.Misc;
using SpaceTennis.Audio;
using System;

namespace SpaceTennis.LevelObjects
{
    /**
     * Soccer ball made for a level.
     * Bounces around.
     */
    public class SoccerBall : SpaceRendererObject
    {
        /// <summary>
        /// The centre is kept as floats in segment coordinates, so sub-pixel velocity builds up
        /// from frame to frame.
        /// </summary>
        private Vector2 centrePt;

        /// <summary>
        /// Per-frame velocity: X never changes after construction, and Y gains gravity each frame.
        /// </summary>
        private Vector2 centrePtDelta;

        private float rotation;

        public SoccerBall(Point startPt, float Xspeed, float startingYSpeed)
        {
            // Random starting spin angle in whole degrees.
            rotation = MathHelper.ToRadians(StaticUtilities.getRNG().Next(360));
            centrePt = new Vector2(startPt.X, startPt.Y);
            centrePtDelta = new Vector2(Xspeed, startingYSpeed);
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            if (isCollidedWithShip)
            {
                // The flag alone is not enough because the ball is round: it only damages the ship
                // when a radius-50 circle at its centre touches the ship rectangle.
                if (StaticUtilities.circleIntersectsWithRect(new Point((int)centrePt.X, (int)centrePt.Y), 50, this.shipIntersectionRect))
                    damageShip();
            }

            // Position moves before gravity is added, so the first frame uses the starting Y speed
            // unchanged.
            centrePt += centrePtDelta;
            centrePtDelta.Y += 0.37f;

            // Spin follows the horizontal direction. The tiny offset makes a zero X speed count as
            // positive, so the ball still spins.
            rotation += 0.04f * Math.Sign(centrePtDelta.X + 0.0001f);

            // The bounce depends on time, not on reaching a floor: once the fall speed passes 10.5
            // it flips to -10.5. From -10.5 it takes 57 steps of 0.37 to pass 10.5 again, so each
            // arc lasts 57 frames. Its height is set by the start point and the starting Y speed.
            if (centrePtDelta.Y > 10.5f)
                centrePtDelta.Y = -10.5f;
        }

        public override Point getDrawPointInSegment()
        {
            return new Point((int)centrePt.X, (int)centrePt.Y);
        }

        public override Rectangle getCollisionRectInSegment()
        {
            // A 100x100 box centred on the ball, matching the drawn size.
            return new Rectangle((int)centrePt.X - 50, (int)centrePt.Y - 50, 100, 100);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            sb.Draw(WorldSpriteHashtable.GetSprite("soccerball-base"), new Rectangle(drawPoint.X, drawPoint.Y, 100, 100), null, Color.White, rotation, new Vector2(50.0f, 50.0f), SpriteEffects.None, 0);
            // The shine layer is drawn without rotation, so the highlight stays still while the
            // base spins beneath it.
            sb.Draw(WorldSpriteHashtable.GetSprite("soccerball-shine"), new Rectangle(drawPoint.X, drawPoint.Y, 100, 100), null, Color.White, 0, new Vector2(50.0f, 50.0f), SpriteEffects.None, 0);
        }
    }

    public class PaperPlane : SpaceRendererObject
    {
        /// <summary>
        /// Position in whole units. Fractional speeds reach it through the two PreciseMotionHandler
        /// instances, one per axis.
        /// </summary>
        private Point centrePoint;
        private Vector2 speed;

        private PreciseMotionHandler Xmotion;
        private PreciseMotionHandler YMotion;

        /// <summary>
        /// Cleared on the first hit. After that Update returns at once and Draw paints nothing.
        /// </summary>
        private bool isIntact;

        public PaperPlane(Point centrePoint, Vector2 speed)
        {
            this.centrePoint = centrePoint;
            this.speed = speed;
            this.Xmotion = new PreciseMotionHandler();
            this.YMotion = new PreciseMotionHandler();

            this.isIntact = true;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            if (!isIntact)
                return;

            // Any collision destroys the plane: it damages the ship once, adds an orange explosion
            // at its own centre to the same segment and plays the explosion sound.
            if (isCollidedWithShip)
            {
                damageShip();
                this.isIntact = false;

                // explosion
                Explosion exp = new Explosion(this.centrePoint, new Color(200, 120, 20), 90);
                this.linkedSegment.addObjectToSegment(exp);
                MusicHandler.playSoundEffect("explosion");
                return;
            }

            // Each axis adds the whole step that addDisplacement returns for this frame's speed.
            centrePoint.X += this.Xmotion.addDisplacement(speed.X);
            centrePoint.Y += this.YMotion.addDisplacement(speed.Y);
        }

        public override Point getDrawPointInSegment()
        {
            return this.centrePoint;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            // The offsets 76 and 22 match the draw origin, so the box lines up with the sprite
            // around centrePoint.
            return new Rectangle(this.centrePoint.X - 76, this.centrePoint.Y - 22, 122, 37);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            if (!isIntact)
                return;
            // Leftward planes are mirrored left-right.
            sb.Draw(WorldSpriteHashtable.GetSprite("paperplane"), new Rectangle(drawPoint.X, drawPoint.Y, 122, 36), null, Color.White, 0.0f, new Vector2(76, 22), (this.speed.X < 0) ? SpriteEffects.FlipHorizontally : SpriteEffects.None, 0);
        }
    }

    /// <summary>
    /// Passes the bee sprite and 190 to GearBase. The gear classes below follow the same
    /// two-constructor pattern with their own sprite and number.
    /// </summary>
    public class GearBee : GearBase
    {
        /// <summary>
        /// Gear that goes nowhere
        /// </summary>
        /// <param name="centerPt">Center point of gear</param>
        /// <param name="rotation">Initial rotation of gear</param>
        /// <param name="speed">Angular velocity of gear</param>
        public GearBee(Point centerPt, float initRotation, float speed)
            : base(centerPt, WorldSpriteHashtable.GetSprite("gears/bee"), 190, initRotation, speed)
        {
        }

        /// <summary>
        /// Linked variant: its own speed is fixed at 0, and the gear passed in goes to
        /// setLinkedGear.
        /// </summary>
        public GearBee(Point centerPt, float initRotation, GearBase linkedGear)
            : base(centerPt, WorldSpriteHashtable.GetSprite("gears/bee"), 190, initRotation, 0.0f)
        {
            this.setLinkedGear(linkedGear);
        }
    }

    /**
     * Gear class. Initialisation arguments include:
     * centrePt: Ponit to set centre of gear to
     * initRotation: Initial rotation of gear
     * speed: Angular velocity of gear
     */
    #region Gears
    public class GearFlower : GearBase
    {
        /// <summary>
        /// Gear that goes nowhere
        /// </summary>
        /// <param name="centerPt">Center point of gear</param>
        /// <param name="rotation">Initial rotation of gear</param>
        /// <param name="speed">Angular velocity of gear</param>
        public GearFlower(Point centerPt, float initRotation, float speed)
            : base(centerPt, WorldSpriteHashtable.GetSprite("gears/flower"), 190, initRotation, speed)
        {
        }

        public GearFlower(Point centerPt, float initRotation, GearBase linkedGear)
            : base(centerPt, WorldSpriteHashtable.GetSprite("gears/flower"), 190, initRotation, 0.0f)
        {
            this.setLinkedGear(linkedGear);
        }
    }

    public class GearPulley : GearBase
    {
        /// <summary>
        /// Gear that goes nowhere
        /// </summary>
        /// <param name="centerPt">Center point of gear</param>
        /// <param name="rotation">Initial rotation of gear</param>
        /// <param name="speed">Angular velocity of gear</param>
        public GearPulley(Point centerPt, float initRotation, float speed)
            : base(centerPt, WorldSpriteHashtable.GetSprite("gears/pulleyg"), 75, initRotation, speed)
        {
        }

        public GearPulley(Point centerPt, float initRotation, GearBase linkedGear)
            : base(centerPt, WorldSpriteHashtable.GetSprite("gears/pulleyg"), 75, initRotation, 0.0f)
        {
            this.setLinkedGear(linkedGear);
        }

        /// <summary>
        /// Overwrites the angle directly. PulleyBalanceHandler calls this every frame to swing the
        /// gear back and forth.
        /// </summary>
        public void setRotation(float rotation)
        {
            this.rotation = rotation;
        }
    }

    public class GearBigWood : GearBase
    {
        /// <summary>
        /// Gear that goes nowhere
        /// </summary>
        /// <param name="centerPt">Center point of gear</param>
        /// <param name="rotation">Initial rotation of gear</param>
        /// <param name="speed">Angular velocity of gear</param>
        public GearBigWood(Point centerPt, float initRotation, float speed)
            : base(centerPt, WorldSpriteHashtable.GetSprite("gears/bigwood"), 235, initRotation, speed)
        {
        }

        public GearBigWood(Point centerPt, float initRotation, GearBase linkedGear)
            : base(centerPt, WorldSpriteHashtable.GetSprite("gears/bigwood"), 235, initRotation, 0.0f)
        {
            this.setLinkedGear(linkedGear);
        }
    }

    public class GearLittleWood : GearBase
    {
        /// <summary>
        /// Gear that goes nowhere
        /// </summary>
        /// <param name="centerPt">Center point of gear</param>
        /// <param name="rotation">Initial rotation of gear</param>
        /// <param name="speed">Angular velocity of gear</param>
        public GearLittleWood(Point centerPt, float initRotation, float speed)
            : base(centerPt, WorldSpriteHashtable.GetSprite("gears/littlewood"), 134, initRotation, speed)
        {
        }

        public GearLittleWood(Point centerPt, float initRotation, GearBase linkedGear)
            : base(centerPt, WorldSpriteHashtable.GetSprite("gears/littlewood"), 134, initRotation, 0.0f)
        {
            this.setLinkedGear(linkedGear);
        }
    }

    public class GearLittleWoodMotion : GearBase
    {
        /// <summary>
        /// Whole units added to the centre's X on every Update, so the gear slides sideways at a
        /// constant rate.
        /// </summary>
        int Xspeed;
        /// <summary>
        /// Gear that goes nowhere
        /// </summary>
        /// <param name="centerPt">Center point of gear</param>
        /// <param name="rotation">Initial rotation of gear</param>
        /// <param name="speed">Angular velocity of gear</param>
        public GearLittleWoodMotion(Point centerPt, float initRotation, float speed, int Xspeed)
            : base(centerPt, WorldSpriteHashtable.GetSprite("gears/littlewood"), 134, initRotation, speed)
        {
            this.Xspeed = Xspeed;
        }

        public GearLittleWoodMotion(Point centerPt, float initRotation, GearBase linkedGear, int Xspeed)
            : base(centerPt, WorldSpriteHashtable.GetSprite("gears/littlewood"), 134, initRotation, 0.0f)
        {
            this.setLinkedGear(linkedGear);
            this.Xspeed = Xspeed;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            // The centre moves before base.Update, so the base already sees this frame's position.
            centerPt.X += Xspeed;

            base.Update(gameTime, isCollidedWithShip);
        }
    }

    public class GearMetal : GearBase
    {
        /// <summary>
        /// Gear that goes nowhere
        /// </summary>
        /// <param name="centerPt">Center point of gear</param>
        /// <param name="rotation">Initial rotation of gear</param>
        /// <param name="speed">Angular velocity of gear</param>
        public GearMetal(Point centerPt, float initRotation, float speed)
            : base(centerPt, WorldSpriteHashtable.GetSprite("gears/metal"), 190, initRotation, speed)
        {
        }

        public GearMetal(Point centerPt, float initRotation, GearBase linkedGear)
            : base(centerPt, WorldSpriteHashtable.GetSprite("gears/metal"), 190, initRotation, 0.0f)
        {
            this.setLinkedGear(linkedGear);
        }
    }

    public class GearMoss : GearBase
    {
        /// <summary>
        /// Gear that goes nowhere
        /// </summary>
        /// <param name="centerPt">Center point of gear</param>
        /// <param name="rotation">Initial rotation of gear</param>
        /// <param name="speed">Angular velocity of gear</param>
        public GearMoss(Point centerPt, float initRotation, float speed)
            : base(centerPt, WorldSpriteHashtable.GetSprite("gears/moss"), 128, initRotation, speed)
        {
        }

        public GearMoss(Point centerPt, float initRotation, GearBase linkedGear)
            : base(centerPt, WorldSpriteHashtable.GetSprite("gears/moss"), 128, initRotation, 0.0f)
        {
            this.setLinkedGear(linkedGear);
        }
    }

    public class GearPurple : GearBase
    {
        /// <summary>
        /// Gear that goes nowhere
        /// </summary>
        /// <param name="centerPt">Center point of gear</param>
        /// <param name="rotation">Initial rotation of gear</param>
        /// <param name="speed">Angular velocity of gear</param>
        public GearPurple(Point centerPt, float initRotation, float speed)
            : base(centerPt, WorldSpriteHashtable.GetSprite("gears/purple"), 134, initRotation, speed)
        {
        }

        public GearPurple(Point centerPt, float initRotation, GearBase linkedGear)
            : base(centerPt, WorldSpriteHashtable.GetSprite("gears/purple"), 134, initRotation, 0.0f)
        {
            this.setLinkedGear(linkedGear);
        }
    }

    public class GearLava : GearBase
    {
        /// <summary>
        /// Gear that goes nowhere
        /// </summary>
        /// <param name="centerPt">Center point of gear</param>
        /// <param name="rotation">Initial rotation of gear</param>
        /// <param name="speed">Angular velocity of gear</param>
        public GearLava(Point centerPt, float initRotation, float speed)
            : base(centerPt, WorldSpriteHashtable.GetSprite("gears/lava"), 160, initRotation, speed)
        {
        }

        public GearLava(Point centerPt, float initRotation, GearBase linkedGear)
            : base(centerPt, WorldSpriteHashtable.GetSprite("gears/lava"), 160, initRotation, 0.0f)
        {
            this.setLinkedGear(linkedGear);
        }
    }

    public class GearFur : GearBase
    {
        /// <summary>
        /// Gear that goes nowhere
        /// </summary>
        /// <param name="centerPt">Center point of gear</param>
        /// <param name="rotation">Initial rotation of gear</param>
        /// <param name="speed">Angular velocity of gear</param>
        public GearFur(Point centerPt, float initRotation, float speed)
            : base(centerPt, WorldSpriteHashtable.GetSprite("gears/fur"), 160, initRotation, speed)
        {
        }

        public GearFur(Point centerPt, float initRotation, GearBase linkedGear)
            : base(centerPt, WorldSpriteHashtable.GetSprite("gears/fur"), 160, initRotation, 0.0f)
        {
            this.setLinkedGear(linkedGear);
        }
    }
    #endregion

    /**
     * Pulley class. Doubles as both a pulley and its string.
     */
    public class PulleyWeight : SpaceRendererObject
    {
        /// <summary>
        /// The point at which the top of the pulley string rests.
        /// </summary>
        private Point topCenterPt;

        /// <summary>
        /// The length of the string.
        /// </summary>
        protected float stringLength;

        /// <summary>
        /// The speed at which the weight is going.
        /// </summary>
        private float stringSpeed;

        public PulleyWeight(Point topPt, float initialLength, float speed)
        {
            topCenterPt = topPt;
            stringLength = initialLength;
            stringSpeed = speed;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            // Any contact inside the collision rectangle counts; there is no finer shape test.
            if (isCollidedWithShip)
            {
                damageShip();
            }

            // The length changes by stringSpeed every frame with no limit. With speed 0 it changes
            // only through setLength on the silver subclass.
            stringLength += stringSpeed;
        }

        public override Point getDrawPointInSegment()
        {
            return topCenterPt;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            // The 62x75 weight hangs from the string's end: centred on topCenterPt.X and starting
            // stringLength below it.
            return new Rectangle(topCenterPt.X - 31, topCenterPt.Y + (int)stringLength, 62, 75);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            // The string is a 2-pixel light strip left of centre with a 1-pixel darker strip
            // beside it. Both run 5 pixels past stringLength, so the string overlaps the top of
            // the weight.
            sb.Draw(WorldSpriteHashtable.GetSprite("whitepixel"), new Rectangle(drawPoint.X - 1, drawPoint.Y, 2, (int)stringLength + 5), new Color(220, 190, 180));
            sb.Draw(WorldSpriteHashtable.GetSprite("whitepixel"), new Rectangle(drawPoint.X + 1, drawPoint.Y, 1, (int)stringLength + 5), new Color(160, 130, 130));

            drawPulley(sb, drawPoint);
        }

        /// <summary>
        /// Virtual so a subclass can swap the weight sprite. The origin (31, 0) centres the weight
        /// under the string with its top at the string's end.
        /// </summary>
        protected virtual void drawPulley(SpriteBatch sb, Point drawPoint)
        {
            sb.Draw(WorldSpriteHashtable.GetSprite("gears/pulleyweight"), new Rectangle(drawPoint.X, drawPoint.Y + (int)stringLength, 62, 75), new Nullable<Rectangle>(), Color.White, 0, new Vector2(31, 0), SpriteEffects.None, 0);
        }
    }

    public class PulleyWeightSilver : PulleyWeight
    {
        /// <summary>
        /// Stationary weight: with speed 0 the length changes only when setLength is called.
        /// </summary>
        public PulleyWeightSilver(Point topPt, float initialLength)
            : base(topPt, initialLength, 0)
        {
            //Empty.
        }

        public PulleyWeightSilver(Point topPt, float initialLength, float speed)
            : base(topPt, initialLength, speed)
        {
            //Empty.
        }

        /// <summary>
        /// Lets PulleyBalanceHandler set the length outright each frame.
        /// </summary>
        public void setLength(float length)
        {
            this.stringLength = length;
        }

        protected override void drawPulley(SpriteBatch sb, Point drawPoint)
        {
            sb.Draw(WorldSpriteHashtable.GetSprite("gears/pulleyweight2"), new Rectangle(drawPoint.X, drawPoint.Y + (int)stringLength, 62, 75), new Nullable<Rectangle>(), Color.White, 0, new Vector2(31, 0), SpriteEffects.None, 0);
        }
    }

    public class FireHornOrb : SpaceRendererObject
    {
        private Point centrePt;
        private bool isFire;

        /// <summary>
        /// The horn attached to this orb. In the base class it may be null, and the constructor
        /// then leaves it alone.
        /// </summary>
        protected Firehorn horn1;

        public FireHornOrb(Point centrePt, float rotation, Firehorn horn1, bool isFire)
        {
            this.centrePt = centrePt;
            this.horn1 = horn1;
            this.isFire = isFire;

            // The horn is placed once at construction; the orb never moves, so Update does not
            // repeat this.
            if (horn1 != null)
                setRotation(rotation);
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            if (isCollidedWithShip)
            {
                // A finer test after the rectangle overlap: only a radius-22 circle around the
                // centre damages the ship.
                if (StaticUtilities.circleIntersectsWithRect(this.centrePt, 22, this.shipIntersectionRect))
                    this.damageShip();
            }
        }

        protected void setRotation(float rotation)
        {
            // Places the horn on the orb's rim at (0, 22) rotated by rotation and truncated to
            // whole pixels, then turns the horn half a turn from that angle. For rotation 0 the
            // horn sits at centre Y plus 22, with hornRotation equal to Pi.
            Vector2 displacement = Vector2.Transform(new Vector2(0, 22), Matrix.CreateRotationZ(rotation));
            this.horn1.hornPt = new Point(
                centrePt.X + (int)displacement.X,
                centrePt.Y + (int)displacement.Y
                );
            this.horn1.hornRotation = rotation + MathHelper.Pi;
        }

        public override Point getDrawPointInSegment()
        {
            return this.centrePt;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            return new Rectangle(this.centrePt.X - 22, this.centrePt.Y - 22, 45, 45);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            Texture2D texture;
            Vector2 textureOrigin;
            Point size;
            // The two orb sprites differ in size, so each gets its own origin to stay centred on
            // drawPoint.
            if (this.isFire)
            {
                texture = WorldSpriteHashtable.GetSprite("firehornorb1");
                textureOrigin = new Vector2(22, 22);
                size = new Point(45, 45);
            }
            else
            {
                texture = WorldSpriteHashtable.GetSprite("firehornorb2");
                textureOrigin = new Vector2(24, 23);
                size = new Point(47, 46);
            }
            sb.Draw(texture, new Rectangle(drawPoint.X, drawPoint.Y, size.X, size.Y), null, Color.White, 0, textureOrigin, SpriteEffects.None, 0);
        }
    }

    public class FireHornTimedOrb : FireHornOrb
    {
        /// <summary>
        /// Frames since the horn last switched state.
        /// </summary>
        public int frame;

        public FireHornTimedOrb(Point centrePt, float rotation, Firehorn horn1, bool isFire)
            : base(centrePt, rotation, horn1, isFire)
        {
            frame = 0;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            // Toggles the horn's isShootingFire: firing stops when frame passes 50 and starts
            // again when it passes 85. Because frame restarts at 0, the horn fires for 51 updates
            // and rests for 86, a 137-frame cycle. horn1 must not be null here, unlike in the base
            // class.
            frame++;
            if (this.horn1.isShootingFire)
            {
                if (frame > 50)
                {
                    frame = 0;
                    this.horn1.isShootingFire = false;
                }
            }
            else
            {
                if (frame > 85)
                {
                    frame = 0;
                    this.horn1.isShootingFire = true;
                }
            }

            // The base collision test still runs after the timer.
            base.Update(gameTime, isCollidedWithShip);
        }
    }

    public class FireHornMechTimedOrb : FireHornTimedOrb
    {
        /// <summary>
        /// Always passes isFire as true. Timing and collision come from the parent classes
        /// unchanged, and only Draw is replaced.
        /// </summary>
        public FireHornMechTimedOrb(Point centrePt, float rotation, Firehorn horn1)
            : base(centrePt, rotation, horn1, true)
        {
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            sb.Draw(WorldSpriteHashtable.GetSprite("gears/firehornorb3"), new Rectangle(drawPoint.X, drawPoint.Y, 45, 45), null, Color.White, 0, new Vector2(22, 22), SpriteEffects.None, 0);
        }
    }

    /// <summary>
    /// Invisible controller: it has no sprite and an empty collision rectangle, and each Update
    /// drives two pulley gears and two silver weights from one sine wave.
    /// </summary>
    public class PulleyBalanceHandler : SpaceRendererObject
    {
        private GearPulley gear1;
        private GearPulley gear2;

        private PulleyWeightSilver pulley1;
        private PulleyWeightSilver pulley2;

        /// <summary>
        /// Phase counter. initialFrame lets several balances start out of step.
        /// </summary>
        private int frame;

        public PulleyBalanceHandler(GearPulley gear1, GearPulley gear2, PulleyWeightSilver pulley1, PulleyWeightSilver pulley2, int initialFrame)
        {
            this.gear1 = gear1;
            this.gear2 = gear2;
            this.pulley1 = pulley1;
            this.pulley2 = pulley2;
            this.frame = initialFrame;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            this.frame++;

            // One sine drives every motion, with a period of 2π·25, about 157 frames.
            float distance = (float)Math.Sin(this.frame / 25.0f);
            float weightDistance = distance * 100;
            // The lengths swing between 100 and 300 in opposite directions and always add up to
            // 400, so one weight rises as the other falls. At frame 39 the sine is about 1:
            // pulley1 is near 100, pulley2 is near 300 and both gears are near 2.5 radians.
            this.pulley1.setLength(200 - weightDistance);
            this.pulley2.setLength(200 + weightDistance);

            float gearRotation = distance * 2.5f;
            this.gear1.setRotation(gearRotation);
            // Both gears get the same angle, so they turn in step with the weights.
            this.gear2.setRotation(gearRotation);
        }

        public override Point getDrawPointInSegment()
        {
            // It has no position of its own and is used only for its Update.
            return new Point(0, 0);
        }

        public override Rectangle getCollisionRectInSegment()
        {
            return new Rectangle(0, 0, 0, 0);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
        }
    }

    /// <summary>
    /// Fixed horizontal string piece: Update does nothing and the collision rectangle is empty.
    /// </summary>
    public class PulleyBalanceString : SpaceRendererObject
    {
        private Point topLeftPt;
        private int length;

        public PulleyBalanceString(Point topLeftPt, int length)
        {
            this.topLeftPt = topLeftPt;
            this.length = length;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            // Empty
        }

        public override Point getDrawPointInSegment()
        {
            return topLeftPt;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            return new Rectangle(0, 0, 0, 0);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            // A 2-pixel light band above a 1-pixel darker band, length pixels wide, in the same
            // colours as the pulley strings.
            sb.Draw(WorldSpriteHashtable.GetSprite("whitepixel"), new Rectangle(drawPoint.X, drawPoint.Y, length, 2), new Color(220, 190, 180));
            sb.Draw(WorldSpriteHashtable.GetSprite("whitepixel"), new Rectangle(drawPoint.X, drawPoint.Y + 2, length, 1), new Color(160, 130, 130));
        }
    }

    /// <summary>
    /// Vertical version of PulleyBalanceString, with the darker band on the right.
    /// </summary>
    public class PulleyBalanceStringVert : SpaceRendererObject
    {
        private Point topLeftPt;
        private int length;

        public PulleyBalanceStringVert(Point topLeftPt, int length)
        {
            this.topLeftPt = topLeftPt;
            this.length = length;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            // Empty
        }

        public override Point getDrawPointInSegment()
        {
            return topLeftPt;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            return new Rectangle(0, 0, 0, 0);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            sb.Draw(WorldSpriteHashtable.GetSprite("whitepixel"), new Rectangle(drawPoint.X, drawPoint.Y, 2, length), new Color(220, 190, 180));
            sb.Draw(WorldSpriteHashtable.GetSprite("whitepixel"), new Rectangle(drawPoint.X + 2, drawPoint.Y, 1, length), new Color(160, 130, 130));
        }
    }
}
