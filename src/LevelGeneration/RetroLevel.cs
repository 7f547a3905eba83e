/*
 * Builds a retro-themed level by answering the LevelGenerator overrides: a segment count, a
 * background, a song and the contents of each segment. makeSegment is the core: it switches on
 * segmentIndex and places obstacles, coins and health dots at fixed coordinates into the given
 * SpaceRendererSegment. Nineteen layouts are each reached by two indices and five by a single
 * index, so every index from 0 to 42 has a case. Most layouts make one or two small random draws
 * that mirror a pickup or obstacle group to the left or right. Segment 0 instead scatters
 * asteroids from a fixed-seed generator. The class holds no fields; all state lives in locals of a
 * single makeSegment call.
 */
using SpaceTennis.LevelObjects;
using Microsoft.Xna.Framework;
using System;
using SpaceTennis.LevelBackgrounds;
using SpaceTennis.FieldOfView;
using SpaceTennis.Misc;
using Microsoft.Xna.Framework.Graphics;

namespace SpaceTennis.LevelGeneration
{
    /// <summary>
    /// a basic level with a single retro background 
    /// and simple level items
    /// </summary>
    public class RetroLevel : LevelGenerator
    {
        /// <summary>
        /// Returns 43, the number of distinct indices handled by the switch in makeSegment (0 to
        /// 42); any index above 42 reaching makeSegment would match no case and add nothing.
        /// </summary>
        protected override int getAvailableSegmentsCount()
        {
            return 43;
        }

        /// <summary>
        /// A separate constant from getAvailableSegmentsCount; changing one does not change the
        /// other.
        /// </summary>
        protected override int getSegmentsToGenerate()
        {
            return 43;
        }

        /// <summary>
        /// isOnLeft is ignored, so both sides get the same kind of background, and each call builds
        /// a new RetroBackground instance.
        /// </summary>
        protected override BackgroundRenderer makeBackground(bool isOnLeft)
        {
            return new RetroBackground();
        }

        /// <summary>
        /// Adds the objects for layout segmentIndex to segment. Every object goes through
        /// addObjectToSegment except the two in segment 0 that use addAbsoluteObject. Several
        /// layouts centre on x = 270, and moving hazards often start far outside the range the
        /// pickups use.
        /// </summary>
        protected override void makeSegment(SpaceRendererSegment segment, int segmentIndex, bool isOnLeft)
        {
            // Every case that reads randValue assigns it first, so this initial 0 is never read by
            // a case.
            int randValue = 0;

            // Paired labels share a layout, but the pairs have no fixed offset: 1 and 23 are 22
            // apart, while 4 and 25 are 21 apart. A few layouts test segmentIndex to tell the two
            // members apart. Indices 0, 3, 5, 15 and 22 have layouts of their own.
            switch (segmentIndex)
            {

                case 0:

                    // Only the left-hand segment 0 gets the RetroSpinCoinHandler; the right-hand
                    // one gets the sun bug and everything after it, but no handler.
                    if (isOnLeft)
                    {
                        segment.addAbsoluteObject(new RetroSpinCoinHandler());
                    }

                    segment.addAbsoluteObject(new RetroAngrySunBug(150));

                    // A fixed seed makes System.Random return the same sequence on each build, so
                    // the nine asteroids land in the same spots every time. This local generator
                    // is separate from the StaticUtilities.getRNG used by later cases.
                    System.Random rng = new Random(23245);

                    for (int i = 0; i < 9; i++)
                    {
                        // The draws happen in argument order: x from Next(530) (0 to 529), y from
                        // Next(50, 550) (50 to 549), then the flag is true when Next(2) returns 0.
                        // Reordering them would change every position produced from this seed.
                        segment.addObjectToSegment(new RetroAsteroid(
                            new Point(rng.Next(530), rng.Next(50, 550)), new Vector2(), rng.Next(2) == 0));
                    }

                    // Two gold coins stacked at x = 120, at y 150 and 210.
                    for (int i = 0; i < 2; i++)
                    {
                        segment.addObjectToSegment(
                            new RetroCoinGold(new Point(120, 150 + 60 * i))
                        );
                    }

                    segment.addObjectToSegment(
                            new RetroCoinGreen(new Point(10, 360))
                    );

                    segment.addObjectToSegment(
                            new HealthDot(new Point(340, 180))
                    );

                    break;

                case 1:
                case 23:

                    // One colour index is drawn here and passed to all 30 bricks of this layout.
                    int brickColorIndex = RetroBrick.getColourIndex();

                    // Three rows per band. xOffset is 0, 34, 0 for j = 0, 1, 2, which staggers the
                    // middle row.
                    for(int j = 0; j < 3; j++)
                    {
                        int xOffset = (j % 2) * 34;

                        for (int i = 0; i < 5; i++)
                        {
                            // The bottom band has rows at y 350, 386 and 422, running right from
                            // xOffset in steps of 70.
                            segment.addObjectToSegment(
                                new RetroBrick(new Point(xOffset + i * 70, 350 + j * 36), brickColorIndex)
                            );

                            // The top band mirrors the bottom about x = 265 and sits at y 100, 136
                            // and 172. For example, j = 1, i = 0 places bricks at (34, 386) and
                            // (496, 136).
                            segment.addObjectToSegment(
                                            new RetroBrick(new Point(530 - xOffset - i * 70, 100 + j * 36), brickColorIndex)
                                        );
                        }
                    }

                    // Segment 1 uses 1 and segment 23 uses 0, putting the health dot at (430, 430)
                    // or (100, 100) respectively.
                    randValue = segmentIndex == 23 ? 0 : 1;

                    segment.addObjectToSegment(new HealthDot(new Point(100 + randValue * 330, 100 + randValue * 330)));

                    // Switching to the other value sends the coin diamond to the corner opposite
                    // the health dot. For segment 1, randValue becomes 0 and the coins surround
                    // (80, 100); for segment 23 they surround (410, 430).
                    randValue = (randValue + 1) % 2;

                    segment.addObjectToSegment(new RetroCoinGold(new Point(50 + randValue * 330, 100 + randValue * 330)));
                    segment.addObjectToSegment(new RetroCoinGold(new Point(80 + randValue * 330, 70 + randValue * 330)));
                    segment.addObjectToSegment(new RetroCoinGold(new Point(110 + randValue * 330, 100 + randValue * 330)));
                    segment.addObjectToSegment(new RetroCoinGold(new Point(80 + randValue * 330, 130 + randValue * 330)));

                    break;

                case 2:
                case 24:

                    // Three mirrored pairs, each roughly symmetric about x = 260 with opposite x
                    // velocities: 0.1 for the top pair and 0.2 for the lower two.
                    segment.addObjectToSegment(new RetroAsteroid(new Point(100, 150), new Vector2(0.1f, 0), true));
                    segment.addObjectToSegment(new RetroAsteroid(new Point(420, 150), new Vector2(-0.1f, 0), true));

                    segment.addObjectToSegment(new RetroAsteroid(new Point(160, 310), new Vector2(-0.2f, 0), true));
                    segment.addObjectToSegment(new RetroAsteroid(new Point(360, 310), new Vector2(0.2f, 0), true));

                    segment.addObjectToSegment(new RetroAsteroid(new Point(0, 470), new Vector2(0.2f, 0), true));
                    segment.addObjectToSegment(new RetroAsteroid(new Point(510, 470), new Vector2(-0.2f, 0), true));

                    // Coins in a vertical line at x = 260, at y 210, 330 and 450, on the pairs'
                    // axis.
                    for (int i = 0; i < 3; i++)
                    {
                        segment.addObjectToSegment(new RetroCoinGold(new Point(260, 210 + i * 120)));
                    }

                    // 0 puts the health dot at x = 30, and 1 puts it at x = 500.
                    randValue = StaticUtilities.getRNG().Next(2);

                    segment.addObjectToSegment(new HealthDot(new Point(30 + randValue * 470, 120)));

                    break;

                case 3:

                    // The first group is 13 gold coins on a 40-unit grid, spanning x 50 to 210 and
                    // y 200 to 440.
                    segment.addObjectToSegment(new RetroCoinGold(new Point(130, 200)));
                    segment.addObjectToSegment(new RetroCoinGold(new Point(170, 200)));
                    segment.addObjectToSegment(new RetroCoinGold(new Point(90, 240)));

                    for (int i = 0; i < 3; i++)
                    {
                        segment.addObjectToSegment(new RetroCoinGold(new Point(50, 280 + i * 40)));
                    }

                    segment.addObjectToSegment(new RetroCoinGold(new Point(90, 400)));
                    segment.addObjectToSegment(new RetroCoinGold(new Point(130, 440)));
                    segment.addObjectToSegment(new RetroCoinGold(new Point(170, 440)));

                    for (int i = 0; i < 3; i++)
                    {
                        segment.addObjectToSegment(new RetroCoinGold(new Point(210, 400 - i * 40)));
                    }

                    segment.addObjectToSegment(new RetroCoinGold(new Point(170, 320)));

                    // For i = 0, coins go at (350, 200) and (350, 440) plus a five-coin column at
                    // x = 310, y 240 to 400. For i = 1, the pair moves to x = 390 and the column
                    // to x = 430, adding 14 coins in total.
                    for (int i = 0; i < 2; i++)
                    {
                        for (int j = 0; j < 2; j++)
                        {
                            segment.addObjectToSegment(new RetroCoinGold(new Point(350 + i * 40, 200 + j * 240)));
                        }

                        for (int j = 0; j < 5; j++)
                        {
                            segment.addObjectToSegment(new RetroCoinGold(new Point(310 + i * 120, 240 + j * 40)));
                        }
                    }

                    // Starts far left at x = -500, on y = 70, with x velocity 2 and no y movement.
                    segment.addObjectToSegment(new RetroAsteroid(new Point(-500, 70), new Vector2(2, 0), false));

                    segment.addObjectToSegment(new HealthDot(new Point(270, 130)));

                    break;

                case 4:
                case 25:

                    // Three staggered columns 280 apart, each stepping 25 left per row; for i = 0,
                    // x runs 50, 25, 0, -25. Each column is placed twice, at y 80 to 188 and 380
                    // to 488, giving 24 bricks.
                    for (int i = 0; i < 3; i++)
                    {
                        for (int j = 0; j < 4; j++)
                        {
                            segment.addObjectToSegment(
                                    new RetroBrick(new Point(50 - j * 25 + i * 280, 80 + j * 36), -1)
                            );

                            segment.addObjectToSegment(
                                    new RetroBrick(new Point(50 - j * 25 + i * 280, 380 + j * 36), -1)
                            );
                        }
                        
                    }

                    // The health dot goes at x = 180 for 0 or x = 420 for 1.
                    randValue = StaticUtilities.getRNG().Next(2);

                    segment.addObjectToSegment(new HealthDot(new Point(180 + randValue * 240, 140)));

                    break;

                case 5:

                    // flipMult sets the spin sign of every circular asteroid here at once. The
                    // inner one always spins opposite to the outer four because its rate has the
                    // other sign.
                    float flipMult = StaticUtilities.getRNG().Next(2) == 0 ? -1 : 1;
                    // Four outer asteroids circle (270, 300) at radius 240, a quarter turn apart
                    // (TwoPi * i / 4 gives 0, pi/2, pi, 3pi/2).
                    for (int i = 0; i < 4; i++)
                    {   
                        segment.addObjectToSegment(
                            new RetroAsteroidCircular(new Point(270, 300),
                                Vector2.Transform(new Vector2(240, 0),
                                    Matrix.CreateRotationZ(MathHelper.TwoPi * i / 4)), 0.014f * flipMult, true)
                        );
                    }

                    // This loop runs once, with i = 0, so the rotation is zero and the single
                    // inner asteroid starts at offset (30, 0) from the same centre.
                    for (int i = 0; i < 1; i++)
                    {
                        segment.addObjectToSegment(
                            new RetroAsteroidCircular(new Point(270, 300),
                                Vector2.Transform(new Vector2(30, 0),
                                    Matrix.CreateRotationZ(MathHelper.TwoPi * i / 2)), -0.015f * flipMult, false)
                        );
                    }

                    // pos is rotated 0.7 radians per coin around (270, 300) at radius 140. The
                    // seven coins therefore cover 4.2 radians of arc, starting at (270, 440), and
                    // the seventh coin is green.
                    Vector2 pos = new Vector2(0, 140);

                    for (int i = 0; i < 7; i++)
                    {
                        // The (int) casts truncate the rotated offsets toward zero, so a coin can
                        // sit up to one unit off the exact circle.
                        Point np = new Point(270 + (int)pos.X, 300 + (int)pos.Y);

                        if (i == 6)
                        {
                            segment.addObjectToSegment(new RetroCoinGreen(np));
                        }
                        else
                        {
                            segment.addObjectToSegment(new RetroCoinGold(np));
                        }

                        pos = Vector2.Transform(pos, Matrix.CreateRotationZ(0.7f));
                    }

                    segment.addObjectToSegment(new HealthDot(new Point(260, 60)));

                    break;

                case 6:
                case 27:

                    // Two streams of five asteroids spaced 280 apart. The lower row, at y = 430,
                    // runs from x = 150 back to -970 and moves +3. The upper row, at y = 160, runs
                    // from 750 out to 1870 and moves -3.
                    for (int i = 0; i < 5; i++)
                    {
                        segment.addObjectToSegment(new RetroAsteroid(new Point(150 - i * 280, 430), new Vector2(3, 0), false));
                        
                        segment.addObjectToSegment(new RetroAsteroid(new Point(750 + i * 280, 160), new Vector2(-3, 0), false));
                    }

                    for (int i = 0; i < 3; i++)
                    {
                        segment.addObjectToSegment(new RetroCoinGold(new Point(100 + i * 100, 280)));
                    }

                    segment.addObjectToSegment(new HealthDot(new Point(410, 300)));

                    break;

                case 7:
                case 28:

                    // Two walls of 14 bricks at x = 30 and x = 500, spanning y 70 to 538 in steps
                    // of 36.
                    for (int i = 0; i < 14; i++)
                    {
                        segment.addObjectToSegment(new RetroBrick(new Point(30, 70 + i * 36), -1));
                        segment.addObjectToSegment(new RetroBrick(new Point(500, 70 + i * 36), -1));
                    }

                    // A central column split into two stacks of three, at y 120 to 192 and 410 to
                    // 482, leaving a gap around the coin row at y = 280.
                    for (int i = 0; i < 3; i++)
                    {
                        segment.addObjectToSegment(new RetroBrick(new Point(270, 120 + i * 36), -1));
                        segment.addObjectToSegment(new RetroBrick(new Point(270, 410 + i * 36), -1));
                    }

                    for (int i = 0; i < 4; i++)
                    {
                        segment.addObjectToSegment(new RetroCoinGold(new Point(100 + i * 100, 280)));
                    }

                    randValue = StaticUtilities.getRNG().Next(2);

                    // The centre x is 150 or 390. Three asteroids orbit it at radius 50, a third
                    // of a turn apart, all at rate 0.04.
                    Point centerPt = new Point(150 + 240 * randValue, 110);

                    for (int i = 0; i < 3; i++)
                    {
                        segment.addObjectToSegment(
                            new RetroAsteroidCircular(centerPt, 
                                Vector2.Transform(new Vector2(50, 0), 
                                Matrix.CreateRotationZ(MathHelper.TwoPi * i / 3)), 0.04f, false)
                        );
                    }

                    segment.addObjectToSegment(new HealthDot(new Point(270, 30)));

                    break;

                case 8:
                case 29:

                    // The three blocks, at x 0, 230 and 460, share the colour index drawn here.
                    int ctrlBlockColourIndex = RetroConstuctionBlock.getColourIndex();

                    for (int i = 0; i < 3; i++)
                    {
                        segment.addObjectToSegment(
                            new RetroConstuctionBlock(new Point(230 * i, 80), 0, 5, ctrlBlockColourIndex)
                        );
                    }

                    // Coins and health end up on opposite sides. With 0, the coin column is at x =
                    // 130 and the health dot at x = 380; with 1, the coins are at x = 360 and the
                    // health dot at x = 150.
                    randValue = StaticUtilities.getRNG().Next(2);

                    for (int i = 0; i < 4; i++)
                    {
                        segment.addObjectToSegment(
                            new RetroCoinGold(new Point(130 + randValue * 230, 250 + i * 90))
                        );
                    }
                    
                    segment.addObjectToSegment(new HealthDot(new Point(380 - randValue * 230, 270)));

                    break;

                case 9:
                case 30:

                    // Three lanes of five blocks spaced 280 apart, at y 100, 280 and 460. The
                    // first and third lanes extend leftward from -50 and 300 with first argument
                    // 2. The middle lane extends rightward from 400 with -2.
                    for (int i = 0; i < 5; i++)
                    {
                        segment.addObjectToSegment(new RetroConstuctionBlock(new Point(-50 - 280 * i, 100), 2, 1, -1));
                        
                        segment.addObjectToSegment(new RetroConstuctionBlock(new Point(400 + 280 * i, 280), -2, 1, -1));
                       
                        segment.addObjectToSegment(new RetroConstuctionBlock(new Point(300 - 280 * i, 460), 2, 1, -1));
                    }

                    // Next(6) selects one of six pickup slots: left slots 0 to 2 and right slots 3
                    // to 5. Exactly one slot gets the health dot and the other five get gold
                    // coins. For example, 4 equals i + 3 at i = 1, giving health at (470, 330).
                    randValue = StaticUtilities.getRNG().Next(6);

                    for(int i = 0; i < 3; i++)
                    {
                        if(i == randValue)
                        {
                            // The health dot sits 10 units right and 10 lower than the coin it
                            // replaces, at (40, y + 10) against (30, y).
                            segment.addObjectToSegment(new HealthDot(new Point(40, 150 + i * 180)));
                        }
                        else
                        {
                            segment.addObjectToSegment(new RetroCoinGold(new Point(30, 140 + i * 180)));
                        }

                        if(i + 3 == randValue)
                        {
                            segment.addObjectToSegment(new HealthDot(new Point(470, 150 + i * 180)));
                        }
                        else
                        {
                            segment.addObjectToSegment(new RetroCoinGold(new Point(460, 140 + i * 180)));
                        }
                    }

                    break;

                case 10:
                case 31:

                    // Eleven bricks zigzag between x 250 and 284 as y goes from 130 to 490.
                    for (int i = 0; i < 11; i++)
                    {
                        int xOffset = (i % 2) * 34;
                        segment.addObjectToSegment(
                            new RetroBrick(new Point(250 + xOffset, 130 + i * 36), -1)
                        );
                    }

                    randValue = StaticUtilities.getRNG().Next(2);

                    // With 0, two-brick arms go left at y = 238 and right at y = 418. With 1, they
                    // are mirrored: right at y = 202 and left at y = 382.
                    for (int i = 0; i < 2; i++)
                    {
                        if(randValue == 0)
                        {
                            segment.addObjectToSegment(new RetroBrick(new Point(214 - i * 70, 238), -1));
                            segment.addObjectToSegment(new RetroBrick(new Point(320 + i * 70, 418), -1));
                        }
                        else
                        {
                            segment.addObjectToSegment(new RetroBrick(new Point(320 + i * 70, 202), -1));
                            segment.addObjectToSegment(new RetroBrick(new Point(214 - i * 70, 382), -1));
                        }
                    }

                    

                    // Coins sit at x = 100 for 0 or x = 400 for 1, and the health dot takes the
                    // other x, so the two are always on opposite sides of the column.
                    for(int i = 0; i < 2; i++)
                    {
                        segment.addObjectToSegment(new RetroCoinGold(new Point(100 + 300 * randValue, 340 + i * 90)));
                    }

                    segment.addObjectToSegment(new HealthDot(new Point(400 - randValue * 300, 220)));

                    break;

                case 11:
                case 32:

                    // Two diagonal streams of five asteroids, each one set back 250 in both x and
                    // y along its line of travel. The first stream runs (100, 170), (-150, -80)
                    // and so on with velocity (2, 2); the second starts at (555, 45) with velocity
                    // (-2, 2).
                    for(int i = 0; i < 5; i++)
                    {
                        segment.addObjectToSegment(new RetroAsteroid(new Point(100 - (i * 250), 170 - (i * 250)), new Vector2(2, 2), false));
                        segment.addObjectToSegment(new RetroAsteroid(new Point(555 + (i * 250), 45 - (i * 250)), new Vector2(-2, 2), false));
                    }

                    // Two bricks side by side at the top centre share this colour index.
                    int colourIndex = RetroBrick.getColourIndex();

                    segment.addObjectToSegment(new RetroBrick(new Point(230, 70), colourIndex));
                    segment.addObjectToSegment(new RetroBrick(new Point(300, 70), colourIndex));

                    randValue = StaticUtilities.getRNG().Next(2);
                    segment.addObjectToSegment(new HealthDot(new Point(50 + randValue * 400, 350)));

                    break;

                case 12:
                case 33:

                    int blockColourIndex = RetroConstuctionBlock.getColourIndex();

                    for (int i = 0; i < 2; i++)
                    {
                        segment.addObjectToSegment(
                            new RetroConstuctionBlock(new Point(460 * i, 80), 0, 5, blockColourIndex)
                        );
                    }

                    segment.addObjectToSegment(new RetroBrick(new Point(290, 270), -1));
                    segment.addObjectToSegment(new RetroBrick(new Point(255, 306), -1));

                    Point centrePosition = new Point(270, 290);
                    // Segment 33 reverses the orbit direction and moves the blue coin to x = 130;
                    // segment 12 gets the positive direction and x = 390.
                    int direction = segmentIndex == 33 ? -1 : 1;

                    // Two asteroids orbit (270, 290) at radius 140, half a turn apart, with a
                    // 0.5-radian starting offset.
                    for (int i = 0; i < 2; i++)
                    {
                        segment.addObjectToSegment(
                            new RetroAsteroidCircular(centrePosition,
                                Vector2.Transform(new Vector2(140, 0),
                                    Matrix.CreateRotationZ(MathHelper.TwoPi * i / 2 + .5f)), 0.03f * direction, false)
                        );
                    }

                    for(int i = 0; i < 3; i++)
                    {
                        // Only segment 12 replaces the middle coin (x = 260) with a health dot at
                        // (270, 90); segment 33 gets all three coins and no health dot.
                        if(i == 1 && segmentIndex == 12)
                        {
                            segment.addObjectToSegment(new HealthDot(new Point(270, 90)));
                        }
                        else
                        {
                            segment.addObjectToSegment(new RetroCoinGold(new Point(110 + i * 150, 80)));
                        }
                    }

                    segment.addObjectToSegment(new RetroCoinBlue(new Point(260 + 130 * direction, 270)));

                    break;


                case 13:
                case 34:

                    segment.addObjectToSegment(new RetroLaserShot(200, 70));
                    segment.addObjectToSegment(new RetroLaserShot(450, 30));


                    segment.addObjectToSegment(new HealthDot(new Point(490, 320)));
                    // The green coin and three gold coins form a diamond around (80, 300), across
                    // the segment from the health dot at (490, 320).
                    segment.addObjectToSegment(new RetroCoinGreen(new Point(50, 300)));

                    segment.addObjectToSegment(new RetroCoinGold(new Point(80, 270)));
                    segment.addObjectToSegment(new RetroCoinGold(new Point(110, 300)));
                    segment.addObjectToSegment(new RetroCoinGold(new Point(80, 330)));

                    break;

                case 14:
                case 35:

                    // Two staircases of six bricks. One starts at (530, 360) and steps 40 left
                    // with y rising by 36, ending at (330, 540). The other starts at (0, 260) and
                    // steps 40 right with y falling by 36, ending at (200, 80).
                    for (int i = 0; i < 6; i++)
                    {
                        segment.addObjectToSegment(
                            new RetroBrick(new Point(530 - i * 40, 360 + i * 36), -1)
                        );

                        segment.addObjectToSegment(
                            new RetroBrick(new Point(i * 40, 260 - i * 36), -1)
                        );

                    }

                    segment.addObjectToSegment(new RetroLaserShot(295, 50));

                    segment.addObjectToSegment(new HealthDot(new Point(40, 100)));

                    break;

                case 15:

                    segment.addObjectToSegment(new RetroLaserShot(480, 65));

                    // Three asteroids start near the blue coin at (245, 230) with diverging
                    // velocities. The first moves only in negative y; the other two have opposite
                    // x components and the same positive y.
                    segment.addObjectToSegment(new RetroAsteroid(new Point(260, 220), new Vector2(0, -0.2f), true));
                    segment.addObjectToSegment(new RetroAsteroid(new Point(220, 240), new Vector2(-0.1f, 0.1f), false));
                    segment.addObjectToSegment(new RetroAsteroid(new Point(300, 240), new Vector2(0.1f, 0.1f), false));

                    segment.addObjectToSegment(new RetroConstuctionBlock(new Point(0, 360), 0, 1, -1));

                    segment.addObjectToSegment(new RetroCoinBlue(new Point(245, 230)));

                    // The health dot goes at x = 70 for 0 or x = 460 for 1.
                    randValue = StaticUtilities.getRNG().Next(2);

                    segment.addObjectToSegment(new HealthDot(new Point(70 + randValue * 390, 210)));

                    break;

                case 16:
                case 37:

                    // All four scaffolds share this colour index.
                    int bcolor = RetroConstuctionBlock.getColourIndex();

                    for (int i = 0; i < 2; i++)
                    {
                        // Each pass adds a left scaffold with argument 1 and a right one with -1,
                        // first at y = 340 and then at y = 140. The second pair sits 90 further
                        // out, at x = -190 and x = 660.
                        segment.addObjectToSegment(new RetroCrushingScaffold(new Point(-100 - i * 90, 340 - i * 200), 1, 2, bcolor, 200));
                        segment.addObjectToSegment(new RetroCrushingScaffold(new Point(570 + i * 90, 340 - i * 200), -1, 2, bcolor, 270));
                    }

                    for(int i = 0; i < 3; i++)
                    {
                        segment.addObjectToSegment(new RetroCoinGold(new Point(245, 220 + i * 120)));
                    }

                    segment.addObjectToSegment(new HealthDot(new Point(260, 120)));

                    break;

                case 17:
                case 38:

                    // Two diagonals of seven bricks. One starts at (160, 210) and steps (+35,
                    // +36); the other starts at (370, 210) and steps (-35, +36). They meet at i =
                    // 3, where both give (265, 318).
                    for (int i = 0; i < 7; i++)
                    {
                        segment.addObjectToSegment(
                            new RetroBrick(new Point(160 + i * 35, 210 + i * 36), -1)
                        );

                        // Skipping i = 3 on the second diagonal avoids placing a second brick at
                        // (265, 318), leaving 13 bricks in all.
                        if(i != 3)
                        {

                        segment.addObjectToSegment(
                            new RetroBrick(new Point(370 - i * 35, 210 + i * 36), -1)
                        );
                        }
                    }

                    randValue = StaticUtilities.getRNG().Next(2);

                    segment.addObjectToSegment(new HealthDot(new Point(70 + randValue * 390, 310)));

                    break;

                case 18:
                case 39:

                    int constBColor = RetroConstuctionBlock.getColourIndex();

                    // Two rows of three blocks that move outward as y grows: (120, 250), (66,
                    // 344), (12, 438) on the left and (340, 250), (394, 344), (448, 438) on the
                    // right.
                    for (int i = 0; i < 3; i++)
                    {
                        segment.addObjectToSegment(
                            new RetroConstuctionBlock(new Point(120 - 54 * i, 250 + 94 * i), 0, 1, constBColor)
                        );

                        segment.addObjectToSegment(
                            new RetroConstuctionBlock(new Point(340 + 54 * i, 250 + 94 * i), 0, 1, constBColor)
                        );
                    }

                    for (int i = 0; i < 2; i++)
                    {
                        segment.addObjectToSegment(
                            new RetroCoinGold(new Point(245, 350 + i * 60))
                        );
                    }

                    randValue = StaticUtilities.getRNG().Next(2);
                    segment.addObjectToSegment(new HealthDot(new Point(70 + randValue * 410, 290)));


                    // This is a second, independent draw, so the asteroid's side is not tied to
                    // the health dot's side.
                    int asteroidXValue = StaticUtilities.getRNG().Next(2);

                    // With 0, the asteroid starts at (-350, 90) with velocity (1.5, 0.1); with 1,
                    // it starts at (880, 90) with (-1.5, 0.1). Either way its x velocity points
                    // toward the middle.
                    segment.addObjectToSegment(new RetroAsteroid(new Point(-350 + 1230 * asteroidXValue, 90), new Vector2(1.5f - 3 * asteroidXValue, 0.1f), true));

                    break;

                case 19:
                case 40:

                    // Two columns of four bricks at x 230 and 300, spanning y 260 to 476 in steps
                    // of 72.
                    for(int i = 0; i < 4; i++)
                    {
                        segment.addObjectToSegment(new RetroBrick(new Point(230, 260 + i * 72), -1));
                        segment.addObjectToSegment(new RetroBrick(new Point(300, 260 + i * 72), -1));
                    }

                    for (int i = 0; i < 2; i++)
                    {
                        segment.addObjectToSegment(new RetroConstuctionBlock(new Point(-20 + 500 * i, 100), 0, 5, -1));
                    }

                    // With 0, the health dot goes at x = 120, with a brick pair at x 370 and 440
                    // above a coin column at x = 390. With 1, the layout mirrors: health at 420,
                    // bricks at 90 and 160, and coins at x = 110.
                    randValue = StaticUtilities.getRNG().Next(2);

                    segment.addObjectToSegment(new HealthDot(new Point(120 + randValue * 300, 290)));

                    for(int i = 0; i < 2; i++)
                    {
                        segment.addObjectToSegment(new RetroBrick(new Point(370 - randValue * 280 + i * 70, 90), -1));
                    }

                    for(int i = 0; i < 3; i++)
                    {
                        // The top coin of the column (i = 0, y = 320) is blue; the others are
                        // gold.
                        if (i == 0)
                        {
                            segment.addObjectToSegment(new RetroCoinBlue(new Point(390 - randValue * 280, 320 + i * 90)));
                        }
                        else
                        {
                            segment.addObjectToSegment(new RetroCoinGold(new Point(390 - randValue * 280, 320 + i * 90)));
                        }
                    }

                    break;

                case 20:
                case 41:

                    segment.addObjectToSegment(new RetroUfo(new Point(120, 480), 25));
                    segment.addObjectToSegment(new RetroUfo(new Point(400, 110), 0));

                    // Three coins on a diagonal, at (170, 190), (270, 290) and (370, 390), between
                    // the two UFOs.
                    for(int i = 0; i < 3; i++)
                    {
                        segment.addObjectToSegment(new RetroCoinGold(new Point(170 + i * 100, 190 + i * 100)));
                    }

                    segment.addObjectToSegment(new RetroCoinGreen(new Point(390, 170)));

                    segment.addObjectToSegment(new HealthDot(new Point(140, 100)));

                    break;

                case 21:
                case 42:

                    // All nine bricks share this colour index and zigzag between x 250 and 285,
                    // from y 140 to 428.
                    int bColour = RetroBrick.getColourIndex();

                    for (int i = 0; i < 9; i++)
                    {
                        int xOffset = (i % 2) * 35;

                        segment.addObjectToSegment(new RetroBrick(
                            new Point(250 + xOffset, 140 + i * 36), bColour));
                    }

                    // With 0, the health dot is at x = 90, the UFO at 430 and the coins at 440.
                    // With 1, the health dot is at 450, the UFO at 100 and the coins at 80. The
                    // coins therefore always share a side with the UFO, with the health dot across
                    // the column.
                    randValue = StaticUtilities.getRNG().Next(2);

                    segment.addObjectToSegment(new HealthDot(new Point(90 + randValue * 360, 240)));

                    segment.addObjectToSegment(new RetroUfo(new Point(430 - randValue * 330, 450), 0));

                    for(int i = 0; i < 3; i++)
                    {
                        // The lowest coin (i = 2, y = 280) is blue.
                        if(i == 2)
                        {
                            segment.addObjectToSegment(new RetroCoinBlue(new Point(440 - randValue * 360, 120 + 80 * i)));
                        }
                        else
                        {
                            segment.addObjectToSegment(new RetroCoinGold(new Point(440 - randValue * 360, 120 + 80 * i)));
                        }
                    }

                    break;

                case 22:

                    segment.addObjectToSegment(new RetroUfoMotion(new Point(270, 450), 100));
                    segment.addObjectToSegment(new RetroLaserShot(250, 90));

                    // Two coin pairs at y = 80: x 80 and 170 on the left, x 320 and 410 on the
                    // right.
                    for(int i = 0; i < 2; i++)
                    {
                        segment.addObjectToSegment(new RetroCoinGold(new Point(80 + 90 * i, 80)));
                        segment.addObjectToSegment(new RetroCoinGold(new Point(320 + 90 * i, 80)));
                    }

                    segment.addObjectToSegment(new HealthDot(new Point(260, 100)));

                    break;

                case 26:
                case 36:

                    segment.addObjectToSegment(new RetroUfoMotion(new Point(270, 350), 100));

                    // Both blocks share this colour index; the upper one gets 2 where the lower
                    // one gets 1.
                    int constBCcolor = RetroConstuctionBlock.getColourIndex();

                    segment.addObjectToSegment(new RetroConstuctionBlock(new Point(230, 100), 0, 2, constBCcolor));
                    segment.addObjectToSegment(new RetroConstuctionBlock(new Point(230, 400), 0, 1, constBCcolor));

                    // The health dot goes at x = 100 or 430, and the two coins at x = 420 or 90,
                    // always on opposite sides.
                    randValue = StaticUtilities.getRNG().Next(2);

                    segment.addObjectToSegment(new HealthDot(new Point(100 + randValue * 330, 200)));

                    for(int i = 0; i < 2; i++)
                    {
                        segment.addObjectToSegment(new RetroCoinGold(new Point(420 - randValue * 330, 130 + 70 * i)));
                    }

                    break;

                    

            }
        }

        /// <summary>
        /// Every build of this level selects the HORIZON song.
        /// </summary>
        protected override FieldOfViewHandler.Song getSong()
        {
            return FieldOfViewHandler.Song.HORIZON;
        }
    }
}
