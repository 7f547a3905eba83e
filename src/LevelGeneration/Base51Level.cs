/*
 * Overrides of LevelGenerator that describe a 38-segment level. They supply the segment counts, a
 * left or right background, the song, and the objects placed in each segment by index. Indices 0
 * to 19 each have a layout. Indices 20 to 37 reuse the layouts of 1 to 15 and 17 to 19. Where a
 * reused pair differs, the case tests segmentIndex to pick a flag, sign or position. Objects that
 * take other objects (bolts and chained gears) are always built after the objects they are given.
 */
using Microsoft.Xna.Framework;
using SpaceTennis.FieldOfView;
using SpaceTennis.LevelBackgrounds;
using SpaceTennis.LevelObjects;

namespace SpaceTennis.LevelGeneration
{
    public class Base51Level : LevelGenerator
    {
        /// <summary>
        /// One colour value shared by every BulletHellTurret in this level. Color is a struct, so
        /// each constructor receives its own copy.
        /// </summary>
        private static Color bulletColour = new Color(200, 180, 20);
        /// <summary>
        /// Returns 38, matching the case labels 0 to 37 in makeSegment. The switch has no default,
        /// so an index without a case gets no objects.
        /// </summary>
        protected override int getAvailableSegmentsCount()
        {
            return 38;
        }
        /// <summary>
        /// Kept equal to the available count above.
        /// </summary>
        protected override int getSegmentsToGenerate()
        {
            return 38;
        }
        protected override BackgroundRenderer makeBackground(bool isOnLeft)
        {
            // Maps the side flag onto the two background screens: true gives LEFT and false gives
            // RIGHT.
            return new Base51Background(isOnLeft == true ? Base51Background.ScreenID.LEFT : Base51Background.ScreenID.RIGHT );
        }
        protected override void makeSegment(SpaceRendererSegment segment, int segmentIndex, bool isOnLeft)
        {
            // Indices 0 and 16 appear once; every other layout appears twice, at n and at n + 19.
            switch (segmentIndex)
            {
                // initial passive bulb generation
                case 0:
                    {
                        // Only this case adds an object through addAbsoluteObject; every other
                        // object in the level goes through addObjectToSegment.
                        segment.addAbsoluteObject(new AngrySunShip());

                        // Two columns of three bulbs, at x 50 and 480 and y 100, 300 and 500. The
                        // five bolts below join each column top to middle and middle to bottom,
                        // then join the two middles, forming an H.
                        ElecBulb topBulbLeft = new ElecBulb(new Vector2(50f, 100f));
                        ElecBulb midBulbLeft = new ElecBulb(new Vector2(50f, 300f));
                        ElecBulb botBulbLeft = new ElecBulb(new Vector2(50f, 500f));

                        ElecBulb topBulbRight = new ElecBulb(new Vector2(480f, 100f));
                        ElecBulb midBulbRight = new ElecBulb(new Vector2(480f, 300f));
                        ElecBulb botBulbRight = new ElecBulb(new Vector2(480f, 500f));

                        segment.addObjectToSegment(topBulbLeft);
                        segment.addObjectToSegment(midBulbLeft);
                        segment.addObjectToSegment(botBulbLeft);

                        segment.addObjectToSegment(topBulbRight);
                        segment.addObjectToSegment(midBulbRight);
                        segment.addObjectToSegment(botBulbRight);

                        segment.addObjectToSegment(new ElecBulbBolt(topBulbLeft, midBulbLeft, 50));
                        segment.addObjectToSegment(new ElecBulbBolt(midBulbLeft, botBulbLeft, 50));
                        segment.addObjectToSegment(new ElecBulbBolt(topBulbRight, midBulbRight, 50));
                        segment.addObjectToSegment(new ElecBulbBolt(midBulbRight, botBulbRight, 50));
                        segment.addObjectToSegment(new ElecBulbBolt(midBulbLeft, midBulbRight, 50));
                        break;
                    }
                // rotating bulb square
                case 1:
                case 20:
                    {
                        // Three rotating bulbs in a triangle, with staggered last arguments of 20,
                        // 40 and 60. Only the bottom-left bulb gets the negative rate, and the
                        // three bolts close the triangle.
                        ElecBulb midBulbLeft = new ElecBulbRotation(new Vector2(260f, 150f), 15, 0.08f, 20);
                        ElecBulb botBulbLeft = new ElecBulbRotation(new Vector2(50f, 490f), 15, -0.08f, 40);
                        ElecBulb botBulbRight = new ElecBulbRotation(new Vector2(480f, 490f), 15, 0.08f, 60);

                        segment.addObjectToSegment(midBulbLeft);
                        segment.addObjectToSegment(botBulbLeft);
                        segment.addObjectToSegment(botBulbRight);

                        segment.addObjectToSegment(new ElecBulbBolt(midBulbLeft, botBulbLeft, 50));
                        segment.addObjectToSegment(new ElecBulbBolt(botBulbLeft, botBulbRight, 50));
                        segment.addObjectToSegment(new ElecBulbBolt(midBulbLeft, botBulbRight, 50));
                        break;
                    }
                // dancing bulb pairs
                case 2:
                case 21:
                    {
                        // The flags are crossed so diagonally opposite bulbs share a value. In
                        // segment 2, top-left and bottom-right get true and the other two get
                        // false; segment 21 inverts all four.
                        ElecBulb topBulbLeft = new ElecBulbDance(new Vector2(50f, 200f), segmentIndex == 2);
                        ElecBulb topBulbRight = new ElecBulbDance(new Vector2(480f, 200f), segmentIndex != 2);

                        ElecBulb botBulbLeft = new ElecBulbDance(new Vector2(50f, 470f), segmentIndex != 2);
                        ElecBulb botBulbRight = new ElecBulbDance(new Vector2(480f, 470f), segmentIndex == 2);

                        segment.addObjectToSegment(topBulbLeft);
                        segment.addObjectToSegment(topBulbRight);
                        segment.addObjectToSegment(botBulbLeft);
                        segment.addObjectToSegment(botBulbRight);

                        segment.addObjectToSegment(new ElecBulbBolt(topBulbLeft, topBulbRight, 40));
                        segment.addObjectToSegment(new ElecBulbBolt(botBulbLeft, botBulbRight, 40));
                        break;
                    }
                // small gear cluster
                case 3:
                case 22:
                    {
                        // The Big gear's overload takes the previously created gear in place of a
                        // rate, so gear must still hold the first Small gear when it is built. The
                        // third gear takes its own rate of -0.04 and no gear.
                        GearBase gear = new GearBase51Small(new Point(310, 270), 0.3f, 0.04f);
                        segment.addObjectToSegment(gear);
                        gear = new GearBase51Big(new Point(390, 420), 0.65f, gear);
                        segment.addObjectToSegment(gear);
                        gear = new GearBase51Small(new Point(40, 80), 0.7f, -0.04f);
                        segment.addObjectToSegment(gear);
                        break;
                    }
                // middle obstruction gears
                case 4:
                case 23:
                    {
                        // Two Small gears stacked at x 260 with opposite rates (-0.04 and 0.04). A
                        // single bolt spans between bulbs at x 40 and 490, both at y 300.
                        GearBase gear1 = new GearBase51Small(new Point(260, 200), 0.3f, -0.04f);
                        segment.addObjectToSegment(gear1);
                        GearBase gear2 = new GearBase51Small(new Point(260, 400), 0.3f, 0.04f);
                        segment.addObjectToSegment(gear2);

                        ElecBulb bulb1 = new ElecBulb(new Vector2(40f, 300f));
                        ElecBulb bulb2 = new ElecBulb(new Vector2(490f, 300f));
                        segment.addObjectToSegment(bulb1);
                        segment.addObjectToSegment(bulb2);
                        segment.addObjectToSegment(new ElecBulbBolt(bulb1, bulb2, 55));
                        break;
                    }
                // gear lane
                case 5:
                case 24:
                    {
                        // Only the first Big gear gets a rate (0.03). The next two each receive
                        // the gear created just before them, zig-zagging between x 20 and 510.
                        GearBase gear = new GearBase51Big(new Point(20, 150), 0.65f, 0.03f);
                        segment.addObjectToSegment(gear);
                        gear = new GearBase51Big(new Point(510, 300), 0.35f, gear);
                        segment.addObjectToSegment(gear);
                        gear = new GearBase51Big(new Point(20, 450), 0.35f, gear);
                        segment.addObjectToSegment(gear);

                        // The rotating bulbs sit on the side opposite each gear, with alternating
                        // rate signs and staggered last arguments of 20, 40 and 60. Two bolts
                        // chain them from top to middle to bottom.
                        ElecBulb upBulb = new ElecBulbRotation(new Vector2(480f, 100f), 10, 0.1f, 20);
                        ElecBulb midBulb = new ElecBulbRotation(new Vector2(50f, 300f), 10, -0.1f, 40);
                        ElecBulb botBulb = new ElecBulbRotation(new Vector2(480f, 500f), 10, 0.1f, 60);

                        segment.addObjectToSegment(upBulb);
                        segment.addObjectToSegment(midBulb);
                        segment.addObjectToSegment(botBulb);

                        segment.addObjectToSegment(new ElecBulbBolt(upBulb, midBulb, 55));
                        segment.addObjectToSegment(new ElecBulbBolt(midBulb, botBulb, 55));
                        break;
                    }
                // semi-resistant turrets
                case 6:
                case 25:
                    {
                        // The facing turrets fire with opposite x velocities (5 and -5) and share
                        // 70 as their third argument, while their fourth arguments differ (0 and
                        // 10).
                        segment.addObjectToSegment(new BulletHellTurret(new Point(40, 430), new Vector2(5f, 0f), 70, 0, bulletColour));
                        segment.addObjectToSegment(new BulletHellTurret(new Point(490, 170), new Vector2(-5f, 0f), 70, 10, bulletColour));

                        // Small gears with a rate of 0 at both side edges, at y 300.
                        GearBase gear = new GearBase51Small(new Point(0, 300), 0.3f, 0f);
                        segment.addObjectToSegment(gear);
                        gear = new GearBase51Small(new Point(530, 300), 1.2f, 0f);
                        segment.addObjectToSegment(gear);
                        break;
                    }
                // turret clusters
                case 7:
                case 26:
                    {
                        // Segment 7 gives 30 and segment 26 gives -30, but only to the two lower
                        // turrets; the upper pair keeps 0.
                        int turretSpreadAmount = segmentIndex == 7 ? 30 : -30;
                        // Left turrets fire with x 5.5 and right turrets with x -5.5, all with y
                        // -0.9.
                        segment.addObjectToSegment(new BulletHellTurret(new Point(50, 520), new Vector2(5.5f, -0.9f), 90, turretSpreadAmount, bulletColour));
                        segment.addObjectToSegment(new BulletHellTurret(new Point(480, 400), new Vector2(-5.5f, -0.9f), 90, turretSpreadAmount, bulletColour));
                        segment.addObjectToSegment(new BulletHellTurret(new Point(50, 270), new Vector2(5.5f, -0.9f), 90, 0, bulletColour));
                        segment.addObjectToSegment(new BulletHellTurret(new Point(480, 150), new Vector2(-5.5f, -0.9f), 90, 0, bulletColour));
                        break;
                    }
                // gear traversal
                case 8:
                case 27:
                    {
                        // A Big gear with rate -0.03 heads a chain of two Small gears, each built
                        // from the gear created just before it.
                        GearBase gear = new GearBase51Big(new Point(480, 410), 0.65f, -0.03f);
                        segment.addObjectToSegment(gear);
                        gear = new GearBase51Small(new Point(335, 320), 0.45f, gear);
                        segment.addObjectToSegment(gear);
                        gear = new GearBase51Small(new Point(220, 365), 0.8f, gear);
                        segment.addObjectToSegment(gear);

                        // Both turrets sit at x 480 and fire left, 50 apart in y, with fourth
                        // arguments of 35 and 30.
                        segment.addObjectToSegment(new BulletHellTurret(new Point(480, 200), new Vector2(-5.5f, 0f), 70, 35,     bulletColour));
                        segment.addObjectToSegment(new BulletHellTurret(new Point(480, 150), new Vector2(-5.5f, 0f), 70, 30, bulletColour));
                        break;
                    }
                // rotation bulb path
                case 9:
                case 28:
                    {
                        // Each orbiter's rate is motiveSpeed divided by its second argument:
                        // -0.032 for 125 and 0.016 for 250. Multiplied back by that argument, both
                        // give a size of 4, with opposite signs.
                        float motiveSpeed = 4f;

                        // The plain centre bulb and both orbiters share the point (260, 300), and
                        // the two bolts link the centre to each orbiter.
                        ElecBulb centreBulb = new ElecBulb(new Vector2(260f, 300f));
                        ElecBulb orbiterBulb1 = new ElecBulbRotation(new Vector2(260f, 300f), 125, -motiveSpeed/125f, 0);
                        ElecBulb orbiterBulb2 = new ElecBulbRotation(new Vector2(260f, 300f), 250, motiveSpeed/250f, 120);

                        segment.addObjectToSegment(centreBulb);
                        segment.addObjectToSegment(orbiterBulb1);
                        segment.addObjectToSegment(orbiterBulb2);

                        segment.addObjectToSegment(new ElecBulbBolt(centreBulb, orbiterBulb1, 55));
                        segment.addObjectToSegment(new ElecBulbBolt(centreBulb, orbiterBulb2, 55));
                        break;
                    }
                // spiky mercy segment
                case 10:
                case 29:
                    {
                        segment.addObjectToSegment(new WallSpikes(new Point(-40, 180), 11, true));

                        // Six BipolarWave objects at y 80, stepping by -300 in x: 200, -100, -400,
                        // -700, -1000 and -1300.
                        for (int i = 0; i < 6; i++)
                        {
                            segment.addObjectToSegment(new BipolarWave(new Vector2(200f-300*i, 80f)));
                        }
                        break;
                    }
                // bullet carousel
                case 11:
                case 30:
                    {
                        segment.addObjectToSegment(new BipolarCarousel(new Point(260, 300), 0.025f));
                        // Thirty bullets share the carousel's centre and its rate of 0.025, with a
                        // second argument of 230. Their last argument runs as i × 0.21, from 0 up
                        // to 6.09.
                        for (int i = 0; i < 30; i++)
                        {
                            segment.addObjectToSegment(new BipolarBullet(new Vector2(260f, 300f), 230, 0.025f, i*0.21f));
                        }
                        break;
                    }
                // bullet hell sample
                case 12:
                case 31:
                    {
                        // The carousel and its bullets read this one value, so moving the cluster
                        // needs one edit.
                        int carouselX = 150;

                        segment.addObjectToSegment(new BipolarCarousel(new Point(carouselX, 400), 0.04f));
                        // Twelve bullets at the carousel's rate of 0.04, with last arguments from
                        // 0 to 5.72 in steps of 0.52.
                        for (int i = 0; i < 12; i++)
                        {
                            segment.addObjectToSegment(new BipolarBullet(new Vector2(carouselX, 400f), 110, 0.04f, i*0.52f));
                        }
                        segment.addObjectToSegment(new GearBase51Small(new Point(430, 150), 0.3f, -0.08f));
                        break;
                    }
                // contrast carousels
                case 13:
                case 32:
                    {
                        // Two carousels: j = 0 gives y 180 and rate 0.04, and j = 1 gives y 420
                        // and rate -0.04. Each bullet's last argument is i × 0.3 plus π, with π/2
                        // more for the lower carousel, so the first bullets start at π and 3π/2.
                        for (int j = 0; j < 2; j++)
                        {
                            int carouselX = 270;
                            int carouselY = 180 + j*240;
                            // The int literals 1 and -1 convert to float. The sign is applied to
                            // the carousel's rate and to its bullets' rates alike.
                            float clockwise = j == 0 ? 1 : -1;

                            segment.addObjectToSegment(new BipolarCarousel(new Point(carouselX, carouselY), 0.04f * clockwise));
                            for (int i = 0; i < 8; i++)
                            {
                                segment.addObjectToSegment(new BipolarBullet(new Vector2(carouselX, carouselY), 140, 0.04f * clockwise, i * 0.3f + j * MathHelper.PiOver2 + MathHelper.Pi));
                            }
                        }
                        break;
                    }
                // lots of impeding bulbs
                case 14:
                case 33:
                    {
                        // Five centres with three bulbs each, 15 in all. Each centre takes either
                        // +motion or -motion.
                        float motion = 0.08f;
                        for (int i = 0; i < 3; i++)
                        {
                            // The last argument is i × 2π/3 divided by motion, truncated to int:
                            // 0, 26 and 52 for i = 0, 1 and 2. The divisor is always the positive
                            // motion, so the centres given -motion still get these positive
                            // values.
                            segment.addObjectToSegment(new ElecBulbRotation(new Vector2(150, 470), 25, motion, (int)(i*MathHelper.TwoPi/3/motion)));
                            segment.addObjectToSegment(new ElecBulbRotation(new Vector2(50, 160), 25, -motion, (int)(i*MathHelper.TwoPi/3/motion)));
                            segment.addObjectToSegment(new ElecBulbRotation(new Vector2(300, 280), 25, motion, (int)(i*MathHelper.TwoPi/3/motion)));
                            segment.addObjectToSegment(new ElecBulbRotation(new Vector2(470, 70), 25, -motion, (int)(i * MathHelper.TwoPi / 3 / motion)));
                            segment.addObjectToSegment(new ElecBulbRotation(new Vector2(480, 490), 25, -motion, (int)(i*MathHelper.TwoPi/3/motion)));
                        }
                        break;
                    }
                // pass below segment
                case 15:
                case 34:
                    {
                        // Two turrets 60 apart at y 410 fire away from each other (x -5.5 and
                        // 5.5), with a y of 1.
                        segment.addObjectToSegment(new BulletHellTurret(new Point(240, 410), new Vector2(-5.5f, 1f), 70, 30, bulletColour));
                        segment.addObjectToSegment(new BulletHellTurret(new Point(300, 410), new Vector2(5.5f, 1f), 70, 30, bulletColour));

                        // Segment 15 places the carousel at x 150 and segment 34 at x 380. Ten
                        // bullets follow at the carousel's rate of 0.06, with last arguments from
                        // 0 to 5.58.
                        int carouselX = segmentIndex == 15 ? 150 : 380;
                        int carouselY = 190;
                        segment.addObjectToSegment(new BipolarCarousel(new Point(carouselX, carouselY), 0.06f));
                        for (int i = 0; i < 10; i++)
                        {
                            segment.addObjectToSegment(new BipolarBullet(new Vector2(carouselX, carouselY), 90, 0.06f, i * 0.62f));
                        }
                        break;
                    }
                // gear ring of doom
                case 16:
                    {
                        // This layout appears only at index 16 and is not repeated in 20 to 37.
                        segment.addObjectToSegment(new GearBase51Small(new Point(260, 310), 0.8f, 0.05f));

                        // Four turrets at the corners of a box around the gear, each with a
                        // diagonal velocity pointing away from it. The fourth arguments 0, 18, 36
                        // and 54 step by 18, a quarter of the 72 passed before them.
                        segment.addObjectToSegment(new BulletHellTurret(new Point(170, 230), new Vector2(-5f, -5f), 72, 0, bulletColour));
                        segment.addObjectToSegment(new BulletHellTurret(new Point(350, 230), new Vector2(5f, -5f), 72, 18, bulletColour));
                        segment.addObjectToSegment(new BulletHellTurret(new Point(350, 390), new Vector2(5f, 5f), 72, 36, bulletColour));
                        segment.addObjectToSegment(new BulletHellTurret(new Point(170, 390), new Vector2(-5f, 5f), 72, 54, bulletColour));
                        break;
                    }
                // baiting mixture of spikes and Bulbs
                case 17:
                case 35:
                    {
                        // Spike strips at x 470 with false and at x -40 with true, both given 3
                        // and placed at y 30.
                        segment.addObjectToSegment(new WallSpikes(new Point(470, 30), 3, false));
                        segment.addObjectToSegment(new WallSpikes(new Point(-40, 30), 3, true));

                        ElecBulb topBulb = new ElecBulb(new Vector2(260f, 130f));
                        // The middle bulb takes an extra float of 140 and a flag that is true in
                        // segment 17 and false in 35. It is bolted to the plain bulbs above and
                        // below it.
                        ElecBulb midBulb = new ElecBulbDance(new Vector2(260f, 290f), segmentIndex == 17, 140f);
                        ElecBulb botBulb = new ElecBulb(new Vector2(260f, 460f));

                        segment.addObjectToSegment(topBulb);
                        segment.addObjectToSegment(midBulb);
                        segment.addObjectToSegment(botBulb);

                        segment.addObjectToSegment(new ElecBulbBolt(topBulb, midBulb, 50));
                        segment.addObjectToSegment(new ElecBulbBolt(midBulb, botBulb, 50));
                        break;
                    }
                // offset gear cluster
                case 18:
                case 36:
                    {
                        // Big gears at both side edges with opposite rates. Both dancing bulbs get
                        // the same flag (true for 18, false for 36) and an extra 120.
                        segment.addObjectToSegment(new GearBase51Big(new Point(10, 350), 0.3f, 0.03f));
                        segment.addObjectToSegment(new GearBase51Big(new Point(520, 350), 0.8f, -0.03f));

                        ElecBulb leftBulb = new ElecBulbDance(new Vector2(210f, 120f), segmentIndex == 18, 120f);
                        ElecBulb rightBulb = new ElecBulbDance(new Vector2(310f, 120f), segmentIndex == 18, 120f);

                        segment.addObjectToSegment(leftBulb);
                        segment.addObjectToSegment(rightBulb);
                        segment.addObjectToSegment(new ElecBulbBolt(leftBulb, rightBulb, 50));

                        break;
                    }
                // finish line
                case 19:
                case 37:
                    {
                        // Segment 19 uses -0.03 and segment 37 uses 0.03. The four bulbs differ
                        // only in their last argument, a multiple of π/2 divided by the rate: for
                        // 0.03 that gives 0, 52, 104 and 157 after truncation, and for -0.03 the
                        // same values negated.
                        float motiveSpeed = segmentIndex == 19 ? -0.03f : 0.03f;

                        // Named centre, but built like the other three bulbs, with a last argument
                        // of 0.
                        ElecBulb centreBulb = new ElecBulbRotation(new Vector2(260f, 300f), 150, motiveSpeed, 0);
                        ElecBulb orbiterBulb1 = new ElecBulbRotation(new Vector2(260f, 300f), 150, motiveSpeed, (int)(MathHelper.PiOver2/motiveSpeed));
                        ElecBulb orbiterBulb2 = new ElecBulbRotation(new Vector2(260f, 300f), 150, motiveSpeed, (int)(MathHelper.Pi/motiveSpeed));
                        ElecBulb orbiterBulb3 = new ElecBulbRotation(new Vector2(260f, 300f), 150, motiveSpeed, (int)(MathHelper.PiOver2*3/motiveSpeed));

                        segment.addObjectToSegment(centreBulb);
                        segment.addObjectToSegment(orbiterBulb1);
                        segment.addObjectToSegment(orbiterBulb2);
                        segment.addObjectToSegment(orbiterBulb3);

                        // Each bolt joins two entries whose last arguments come from angles half a
                        // turn apart: 0 with π, and π/2 with 3π/2.
                        segment.addObjectToSegment(new ElecBulbBolt(centreBulb, orbiterBulb2, 70));
                        segment.addObjectToSegment(new ElecBulbBolt(orbiterBulb1, orbiterBulb3, 70));

                        // A single turret with velocity (0, 4), placed at x 30 in segment 19 and
                        // at x 500 in segment 37.
                        segment.addObjectToSegment(new BulletHellTurret(new Point(segmentIndex == 19 ? 30 : 500, 120), new Vector2(0, 4), 100, 0, bulletColour));
                        break;
                    }
            }
        }
        protected override FieldOfViewHandler.Song getSong()
        {
            return FieldOfViewHandler.Song.SPACE_ROCK;
        }
    }
}
