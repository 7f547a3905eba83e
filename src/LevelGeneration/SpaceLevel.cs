/*
 * Supplies the space-themed level's settings and content to its LevelGenerator base class by
 * overriding its hooks: constant counts, the SPACE_ROCK song, a SpaceBackground, one hand-placed
 * layout per segment index, and a rule that vetoes some segment IDs at some positions. makeSegment
 * maps each index from 0 to 43 to a fixed set of Asteroid, BlueBlock, SpikeBall,
 * SpikeBallCircular, SpikeBallWall, Sun, BulletHellTurret and HealthDot objects, added to the
 * SpaceRendererSegment it is given. Three pairs of indices share a layout through stacked case
 * labels. Where a layout draws from the Random returned by StaticUtilities.getRNG, the draw only
 * picks between alternative spots for a HealthDot, and in one layout for an Asteroid as well.
 * isSegmentAllowedHere reads a byte array of chosen IDs and rejects a listed set of IDs in the
 * final four slots, and rejects ID 2 when the next slot already holds one of another listed set.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;
using SpaceTennis.LevelObjects;
using SpaceTennis.Misc;
using SpaceTennis.LevelBackgrounds;


namespace SpaceTennis.LevelGeneration
{
    /// <summary>
    /// The class declares no fields, so its overrides share no state of their own; the only thing
    /// shared across calls is the Random obtained inside makeSegment.
    /// </summary>
    public class SpaceLevel : LevelGenerator
    {
        /// <summary>
        /// Returns the constant 34. Nothing in this class reads it, and it is smaller than the 44
        /// layouts that makeSegment provides.
        /// </summary>
        protected override int getSegmentsToGenerate()
        {
            return 34;
        }
		
		/// <summary>
		/// Returns 44, which equals the number of indices makeSegment handles: every case label
		/// from 0 through 43 is present, with 5/32, 17/31 and 26/30 sharing a layout.
		/// </summary>
		protected override int getAvailableSegmentsCount()
		{
			return 44;
		}

        /// <summary>
        /// The same song is returned no matter which segments end up in the level.
        /// </summary>
        protected override FieldOfViewHandler.Song getSong()
        {
            return FieldOfViewHandler.Song.SPACE_ROCK;
        }

        /// <summary>
        /// Adds the objects for layout segmentIndex to segment, in the order written. An index
        /// outside 0 to 43 matches no case, so segment gets nothing added. Block positions mostly
        /// step by 40, which keeps rows and columns of BlueBlocks evenly spaced.
        /// </summary>
        protected override void makeSegment(SpaceRendererSegment segment, int segmentIndex, bool isOnLeft)
        {
            // Fetched once per call. Only the cases that call Next draw from it; other indices
            // leave it untouched.
            Random rng = StaticUtilities.getRNG();
            switch (segmentIndex)
            {
                case 0:
                    // The one moving asteroid in this layout starts at (700, 300) with velocity
                    // (-2, 0).
                    segment.addObjectToSegment(new Asteroid(new Point(700, 300), 2, new Vector2(-2, 0)));
                    // i from 0 to 2 gives two rows of three blocks at y 500: x 20, 60, 100 on the
                    // left and x 430, 470, 510 on the right.
                    for (int i = 0; i < 3; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(20 + (i * 40), 500)));
                        segment.addObjectToSegment(new BlueBlock(new Point(430 + (i * 40), 500)));
                    }
                    segment.addObjectToSegment(new BulletHellTurret(new Point(50, 100), new Vector2(3f, 0), 130));
                    segment.addObjectToSegment(new HealthDot(new Point(430, 300)));
                    break;
                case 1:
                    // Two stationary asteroids at x 150 and x 380, both along y 80.
                    for (int i = 0; i < 2; i++)
                    {
                        segment.addObjectToSegment(new Asteroid(new Point(150 + (i * 230), 80), 1, Vector2.Zero));
                    }
                    segment.addObjectToSegment(new Asteroid(new Point(50, 300), 2, new Vector2(0.9f, 0)));
                    // This asteroid and the next start 50 apart at y 500 with opposite x
                    // velocities, 1.3 and -1.3, pointing toward each other.
                    segment.addObjectToSegment(new Asteroid(new Point(200, 500), 2, new Vector2(1.3f, 0)));
                    segment.addObjectToSegment(new Asteroid(new Point(250, 500), 2, new Vector2(-1.3f, 0)));
                    // Next(3) yields 0, 1 or 2, which places the dot at x 55, 265 or 475 on y 80:
                    // left of, between or right of the two asteroids placed above.
                    int healthLocation = rng.Next(3);
                    segment.addObjectToSegment(new HealthDot(new Point(55 + (healthLocation * 210), 80)));
                    break;
                case 2:
                    // offsetInner and innerWallHeight change together, so each outer pass draws a
                    // column one block shorter and 40 further in, mirrored into all four corners.
                    // The heights are 4, 3, 2, 1 at x 20/510, 60/470, 100/430, 140/390, giving 40
                    // blocks in total.
                    int offsetInner = 0;
                    int innerWallHeight = 4;
                    for (int outer = 0; outer < 4; outer++)
                    {
                        for(int inner = 0; inner < innerWallHeight; inner++)
                        {
                            // Top corners grow downward from y 20 (20, 60, 100, 140). The bottom
                            // corners use 620 - 40*inner - 20, which gives 600, 560, 520, 480 and
                            // so grows upward.
                            segment.addObjectToSegment(new BlueBlock(new Point(20 + offsetInner, (40*inner)+20)));
                            segment.addObjectToSegment(new BlueBlock(new Point(20 + offsetInner, 620 - (40 * inner) - 20)));
                            segment.addObjectToSegment(new BlueBlock(new Point(510 - offsetInner, (40 * inner) + 20)));
                            segment.addObjectToSegment(new BlueBlock(new Point(510 - offsetInner, 620 - (40 * inner) - 20)));

                        }
                        innerWallHeight--;
                        offsetInner += 40;
                    }
                    // These two blocks and the loops below build a diamond on column x 270. That
                    // column has blocks at y 210 to 370, the rows at y 250 and 330 span x 230 to
                    // 310, and the middle row at y 290 spans x 190 to 350. No block position is
                    // repeated.
                    segment.addObjectToSegment(new BlueBlock(new Point(270, 210)));
                    segment.addObjectToSegment(new BlueBlock(new Point(270, 370)));

                    for (int i= 0; i < 3; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(230 + (40 * i), 250)));
                        segment.addObjectToSegment(new BlueBlock(new Point(230 + (40 * i), 330)));
                    }
                    for(int i = 0; i < 5; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(190 + (40 * i), 290)));
                    }
                    // A draw of 0 or 1 puts the dot at x 90 or x 470 on y 270, one on each side of
                    // the diamond.
                    int healthSide = rng.Next(2);
                    
                    segment.addObjectToSegment(new HealthDot(new Point(90 + healthSide*380, 270)));
                    break;
                case 3:
                    // Only this asteroid moves. It starts at negative x with velocity (1.6, 0),
                    // while the other five are given Vector2.Zero.
                    segment.addObjectToSegment(new Asteroid(new Point(-70, 90), 2, new Vector2(1.6f, 0)));
                    segment.addObjectToSegment(new Asteroid(new Point(0, 300), 2, Vector2.Zero));

                    segment.addObjectToSegment(new Asteroid(new Point(270, 280), 2, Vector2.Zero));

                    segment.addObjectToSegment(new Asteroid(new Point(530, 300), 2, Vector2.Zero));

                    segment.addObjectToSegment(new Asteroid(new Point(160, 540), 2, Vector2.Zero));
                    segment.addObjectToSegment(new Asteroid(new Point(390, 540), 2, Vector2.Zero));
                    // A draw of 0 or 1 gives x 140 or x 390 on y 300, in the gaps between the
                    // stationary asteroids at x 0, 270 and 530.
                    int location = rng.Next(2);
                    segment.addObjectToSegment(new HealthDot(new Point(140 + (location*250), 300)));
                    break;
                case 4:
                    // The asteroid's second argument, 3, is the largest value passed to Asteroid
                    // in this class; every other asteroid gets 1 or 2. Its velocity is (0, 1).
                    segment.addObjectToSegment(new Asteroid(new Point(270, 70), 3, new Vector2(0, 1)));
                    segment.addObjectToSegment(new BlueBlock(new Point(20, 440)));
                    segment.addObjectToSegment(new BlueBlock(new Point(20, 480)));

                    segment.addObjectToSegment(new BlueBlock(new Point(510,440)));
                    segment.addObjectToSegment(new BlueBlock(new Point(510,480)));
                    // A draw of 0 or 1 gives x 60 or x 440 on y 200.
                    int locationHealth = rng.Next(2);
                    segment.addObjectToSegment(new HealthDot(new Point(60 + (locationHealth * 380), 200)));
                    break;
                // Index 32 shares this layout, so choosing either index produces the same objects.
                case 5:
                case 32:
                    // The two SpikeBalls share x 280 and differ in y (140 and 540) and in their
                    // second argument (0 and 70).
                    segment.addObjectToSegment(new SpikeBall(new Point(280, 140), 0));
                    segment.addObjectToSegment(new SpikeBall(new Point(280, 540), 70));
                    segment.addObjectToSegment(new Asteroid(new Point(330, 240), 1, Vector2.Zero));
                    segment.addObjectToSegment(new Asteroid(new Point(20, 440), 2, new Vector2(0.3f, 0)));
                    // A draw of 0 or 1 gives x 60 or x 440 on y 200.
                    int sideHealth = rng.Next(2);
                    segment.addObjectToSegment(new HealthDot(new Point(60 + (sideHealth * 380), 200)));
                    break;
                case 6:
                    // All four SpikeBallCircular objects share the centre (280, 330) and the third
                    // argument 240. Their second arguments step by 180, from 0 to 540.
                    segment.addObjectToSegment(new SpikeBallCircular(new Point(280, 330), 0, 240));
                    segment.addObjectToSegment(new SpikeBallCircular(new Point(280, 330), 180, 240));
                    segment.addObjectToSegment(new SpikeBallCircular(new Point(280, 330), 360, 240));
                    segment.addObjectToSegment(new SpikeBallCircular(new Point(280, 330), 540, 240));
                    // Three blocks grouped at the shared centre point of the spike balls.
                    segment.addObjectToSegment(new BlueBlock(new Point(280, 310)));
                    segment.addObjectToSegment(new BlueBlock(new Point(260, 350)));
                    segment.addObjectToSegment(new BlueBlock(new Point(300, 350)));
                    // A draw of 0 or 1 gives x 40 or x 510 on y 330, near the left or right edge.
                    int six = rng.Next(2);
                    segment.addObjectToSegment(new HealthDot(new Point(40 + (six * 470), 330)));
                    break;
                case 7:
                    // side 0 and side 1 give walls two blocks thick: x 30 and 70 on the left, x
                    // 460 and 500 on the right. Each wall is ten blocks tall, from y 110 to 470.
                    for (int side = 0; side < 2; side++)
                    {
                        for (int i = 0; i < 10; i++)
                        {
                            segment.addObjectToSegment(new BlueBlock(new Point(30 + (40 * side), 110 + (40 * i))));
                            segment.addObjectToSegment(new BlueBlock(new Point(460 + (40 * side), 110 + (40 * i))));
                        }
                    }
                    // A centre column at x 270, one block shorter than the side walls: y 110 to
                    // 430.
                    for (int i = 0; i < 9; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(270, 110 + (40 * i))));
                    }
                    segment.addObjectToSegment(new SpikeBall(new Point(280, 170), 0));
                    int seven = rng.Next(2);
                    // A draw of 0 or 1 gives x 150 or x 400, in the channel between the centre
                    // column and the left or right wall.
                    segment.addObjectToSegment(new HealthDot(new Point(150 + ( seven * 250), 170)));
                    break;
                case 8:
                    // Six SpikeBallWall objects stacked at x 280, from y 170 to 520 in steps of
                    // 70, with second arguments 0, 4, 8, 12, 16 and 20.
                    for (int i = 0; i < 6; i++)
                    {
                        segment.addObjectToSegment(new SpikeBallWall(new Point(280, 170 + (i * 70)),i*4));
                    }
                    // The dot has a fixed spot above the stack, and this layout makes no random
                    // draw.
                    segment.addObjectToSegment(new HealthDot(new Point(280, 100)));
                    break;
                case 9:
                    // Blocks are placed in three rows. Two sit at y 310 (x 140 and 370) and three
                    // at y 120 (x 30, 260 and 490). The row at y 500 uses the same x values but
                    // skips 260 when i is 1.
                    for (int i = 0; i < 2; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(140 + (i * 230), 310)));
                    }
                    for (int i = 0; i < 3; i ++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(30 + (i * 230), 120)));
                        if (i != 1)
                        {
                            segment.addObjectToSegment(new BlueBlock(new Point(30 + (i * 230), 500)));
                        }
                    }

                    // Next(3) picks x 40, 260 or 480 on y 300.
                    int nine = rng.Next(3);
                    segment.addObjectToSegment(new HealthDot(new Point(40 + (nine * 220), 300)));
                    break;
                case 10:
                    segment.addObjectToSegment(new SpikeBall(new Point(280, 120), 0));
                    // This layout makes no random draw; the dot is fixed at (110, 280).
                    segment.addObjectToSegment(new Sun(new Point(140, 410)));
                    segment.addObjectToSegment(new BulletHellTurret(new Point(490, 180), new Vector2(-1.66f, 2.5f), 135));
                    segment.addObjectToSegment(new HealthDot(new Point(110, 280)));
                    break;
                case 11:
                    // Each Sun gets two SpikeBallCircular objects with the same centre as the Sun
                    // and a third argument of 200. Within each pair the second arguments differ by
                    // 360: -160 and 200 on the left, -80 and 280 on the right.
                    segment.addObjectToSegment(new Sun(new Point(50, 310)));
                    segment.addObjectToSegment(new Sun(new Point(500, 310)));
                    segment.addObjectToSegment(new SpikeBallCircular(new Point(50, 310), -160, 200));
                    segment.addObjectToSegment(new SpikeBallCircular(new Point(500, 310), -80, 200));
                    segment.addObjectToSegment(new SpikeBallCircular(new Point(50, 310), 200, 200));
                    segment.addObjectToSegment(new SpikeBallCircular(new Point(500, 310), 280, 200));
                    // The dot has a fixed spot between the two suns, on their shared y of 310.
                    segment.addObjectToSegment(new HealthDot(new Point(250, 310)));
                    break;
                case 12:
                    // Both spike balls share the centre (280, 330) and the third argument 70, with
                    // second arguments 0 and 360.
                    segment.addObjectToSegment(new SpikeBallCircular(new Point(280, 330), 0, 70));
                    segment.addObjectToSegment(new SpikeBallCircular(new Point(280, 330), 360, 70));
                    // Columns of five blocks at x 20 and x 510, from y 200 to 360.
                    for (int i = 0; i < 5; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(20, 200 + (i * 40))));
                        segment.addObjectToSegment(new BlueBlock(new Point(510, 200 + (i * 40))));
                    }
                    int twelve = rng.Next(2);
                    // A draw of 0 or 1 gives x 190 or x 360 on y 310.
                    segment.addObjectToSegment(new HealthDot(new Point(190 + (twelve*170), 310)));
                    break;
                case 13:
                    segment.addObjectToSegment(new Sun(new Point(260, 310)));
                    // Each corner gets two blocks offset diagonally by 40 in both x and y. The
                    // pattern is mirrored left to right and top to bottom around the central Sun.
                    segment.addObjectToSegment(new BlueBlock(new Point(40, 120)));
                    segment.addObjectToSegment(new BlueBlock(new Point(0, 160)));

                    segment.addObjectToSegment(new BlueBlock(new Point(480, 120)));
                    segment.addObjectToSegment(new BlueBlock(new Point(520, 160)));

                    segment.addObjectToSegment(new BlueBlock(new Point(40, 480)));
                    segment.addObjectToSegment(new BlueBlock(new Point(0, 440)));

                    segment.addObjectToSegment(new BlueBlock(new Point(480, 480)));
                    segment.addObjectToSegment(new BlueBlock(new Point(520, 440)));
                    int hl = rng.Next(2);
                    // A draw of 0 or 1 gives x 120 or x 420 on y 320.
                    segment.addObjectToSegment(new HealthDot(new Point(120 + (hl*300), 320)));
                    break;
                case 14:
                    // A floor of eight blocks at y 380 spanning x 100 to 380, with a SpikeBall
                    // just above it at y 320.
                    for (int i = 0; i < 8; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(100 + (i*40), 380)));
                    }
                    segment.addObjectToSegment(new SpikeBall(new Point(280, 320), 0));
                    // Ledges of two blocks at y 140: x 20 and 60 on the left, x 470 and 510 on the
                    // right.
                    for(int i = 0; i < 2; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(20 + (i * 40), 140)));
                        segment.addObjectToSegment(new BlueBlock(new Point(470 + (i * 40), 140)));
                    }
                    // Same velocity and third argument as the turret in layout 0, placed at (60,
                    // 90) instead of (50, 100).
                    segment.addObjectToSegment(new BulletHellTurret(new Point(60,90),new Vector2(3f,0),130));
                    segment.addObjectToSegment(new HealthDot(new Point(50, 280)));
                    break;
                case 15:
                    // Ledges of four blocks at y 110 and y 470 on each side, spanning x 20 to 140
                    // and x 390 to 510.
                    for (int i = 0; i < 4; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(20+i*40, 110)));
                        segment.addObjectToSegment(new BlueBlock(new Point(390 + i * 40, 110)));
                        segment.addObjectToSegment(new BlueBlock(new Point(20 + i * 40, 470)));
                        segment.addObjectToSegment(new BlueBlock(new Point(390 + i * 40, 470)));
                    }
                    // Side columns of eight blocks from y 150 to 430. They fill the gap between
                    // the ledges exactly, so each side becomes one bracket shape.
                    for (int i = 0; i < 8; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(20, 150 + (i * 40))));
                        segment.addObjectToSegment(new BlueBlock(new Point(510, 150 + (i * 40))));
                    }
                    segment.addObjectToSegment(new SpikeBall(new Point(280, 300), 0));
                    segment.addObjectToSegment(new BulletHellTurret(new Point(60, 70),new Vector2(3.5f,-0.5f),130));
                    // A draw of 0 or 1 gives x 120 or x 420 on y 320.
                    int by = rng.Next(2);
                    segment.addObjectToSegment(new HealthDot(new Point(120 + 300 * by, 320)));
                    break;

                case 16:
                    segment.addObjectToSegment(new HealthDot(new Point(50, 260)));
                    // From here to the turret, the blocks form a fixed irregular cluster between x
                    // 100 and 340 and between y 100 and 380. Each position is listed individually,
                    // and this layout makes no random draw.
                    segment.addObjectToSegment(new BlueBlock(new Point(100, 260)));
                    segment.addObjectToSegment(new BlueBlock(new Point(100, 220)));

                    segment.addObjectToSegment(new BlueBlock(new Point(180, 140)));
                    segment.addObjectToSegment(new BlueBlock(new Point(180, 100)));
                    segment.addObjectToSegment(new BlueBlock(new Point(220, 140)));
                    segment.addObjectToSegment(new BlueBlock(new Point(100, 140)));
                    for (int i = 0; i < 4; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(140, 180 + (i*40))));
                    }
                    for(int i = 0; i < 3; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(180, 260 + (i * 40))));
                    }
                    segment.addObjectToSegment(new BlueBlock(new Point(220, 260)));
                    segment.addObjectToSegment(new BlueBlock(new Point(220, 300)));
                    segment.addObjectToSegment(new BlueBlock(new Point(220, 380)));
                    segment.addObjectToSegment(new BlueBlock(new Point(260, 260)));
                    segment.addObjectToSegment(new BlueBlock(new Point(260, 300)));
                    for(int i = 0; i < 3; i ++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(300, 260 + (i*40))));
                    }
                    segment.addObjectToSegment(new BlueBlock(new Point(340, 380)));
                    segment.addObjectToSegment(new BlueBlock(new Point(340, 220)));
                    // The turret sits below and right of the cluster, with velocity (1.5, -3).
                    segment.addObjectToSegment(new BulletHellTurret(new Point(400, 460), new Vector2(1.5f, -3), 130));
                    break;
                case 17:
                case 31:
                    // Index 31 shares this layout. It starts with columns of nine blocks at x 20
                    // and x 510, from y 150 to 470.
                    for (int i = 0; i < 9; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(20, 150 + (i * 40))));
                        segment.addObjectToSegment(new BlueBlock(new Point(510, 150 + (i * 40))));
                    }
                    // A Sun at the centre and a SpikeBall above it, the SpikeBall taking 150 as
                    // its second argument.
                    segment.addObjectToSegment(new Sun(new Point(260, 310)));
                    segment.addObjectToSegment(new SpikeBall(new Point(280, 200), 150));
                    int sevenTeen = rng.Next(2);
                    // A draw of 0 or 1 gives x 120 or x 420 on y 320, on either side of the Sun.
                    segment.addObjectToSegment(new HealthDot(new Point(120 + (sevenTeen * 300), 320)));
                    break;
                case 18:
                    // Three suns form a triangle, and the fixed dot at (260, 340) sits between
                    // them. This layout makes no random draw.
                    segment.addObjectToSegment(new Sun(new Point(260, 210)));
                    segment.addObjectToSegment(new Sun(new Point(100, 420)));
                    segment.addObjectToSegment(new Sun(new Point(440, 420)));
                    segment.addObjectToSegment(new HealthDot(new Point(260, 340)));
                    break;
                case 19:
                    // Two-block columns at x 150 and x 350 (y 130 and 170). Further down, blocks
                    // at (150, 340) and (350, 340) and a four-block row at y 380 (x 190 to 310)
                    // lie below and around the fixed dot at (250, 280).
                    for(int i = 0; i < 2; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(150, 130 + (i*40))));
                        segment.addObjectToSegment(new BlueBlock(new Point(350, 130 + (i*40))));
                    }
                    segment.addObjectToSegment(new HealthDot(new Point(250, 280)));
                    segment.addObjectToSegment(new BlueBlock(new Point(150, 340)));
                    for(int i = 0; i < 4; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(190 + (40*i), 380)));
                    }
                    segment.addObjectToSegment(new BlueBlock(new Point(350, 340)));
                    segment.addObjectToSegment(new BulletHellTurret(new Point(70, 130), new Vector2(3, .5f), 130));
                    break;
                case 20:
                    // i runs over 14 column slots 40 apart starting at x 20, but only some of them
                    // get blocks.
                    for(int i = 0; i < 14; i++)
                    {
                        // The continue skips i from 4 to 8, so the top row at y 130 covers x 20 to
                        // 140 and x 380 to 540, with a gap in the middle.
                        if (i > 3 && i < 9) continue;
                        segment.addObjectToSegment(new BlueBlock(new Point(20 + (40 * i), 130)));
                        // Since i from 4 to 8 is already skipped, this test only removes i = 3.
                        // The bottom row at y 490 therefore also leaves out x 140, covering x 20
                        // to 100 and x 380 to 540.
                        if (i != 5 && i != 4 && i != 3)
                        {
                            segment.addObjectToSegment(new BlueBlock(new Point(20 + (40 * i), 490)));
                        }
                    }

                    segment.addObjectToSegment(new BlueBlock(new Point(380, 170)));
                    segment.addObjectToSegment(new BlueBlock(new Point(100, 250)));

                    // Each pass adds one block to each of six short columns, two blocks per
                    // column: x 140 (y 170, 210), x 100 (290, 330), x 100 (410, 450), x 380 (210,
                    // 250), x 340 (290, 330) and x 340 (410, 450).
                    for(int i = 0; i < 2; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(140, 170 + (i*40))));
                        segment.addObjectToSegment(new BlueBlock(new Point(100, 290 + (i * 40))));
                        segment.addObjectToSegment(new BlueBlock(new Point(100, 410 + (i * 40))));

                        segment.addObjectToSegment(new BlueBlock(new Point(380, 210 + (i * 40))));
                        segment.addObjectToSegment(new BlueBlock(new Point(340, 290 + (i * 40))));
                        segment.addObjectToSegment(new BlueBlock(new Point(340, 410 + (i * 40))));
                    }

                    segment.addObjectToSegment(new BlueBlock(new Point(60, 370)));
                    segment.addObjectToSegment(new BlueBlock(new Point(300, 370)));
                    
                    segment.addObjectToSegment(new Sun(new Point(460, 360)));

                    // This layout makes no random draw; the dot is fixed at (300, 200).
                    segment.addObjectToSegment(new HealthDot(new Point(300, 200)));
                    break;
                case 21:
                    // From here to the random draw, the blocks form a fixed outline. It has a top
                    // row at y 150 (x 190 to 310), shoulders at y 190, side columns at x 110 and x
                    // 390 (y 230 to 310), a short row at y 310, and a zig-zag lower edge at y 430
                    // and 470.
                    for(int i = 0; i < 4; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(190 + (i*40), 150)));
                    }

                    segment.addObjectToSegment(new BlueBlock(new Point(150, 190)));
                    segment.addObjectToSegment(new BlueBlock(new Point(350, 190)));

                    for(int i = 0; i < 3; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(110, 230 + (i*40))));
                        segment.addObjectToSegment(new BlueBlock(new Point(390, 230 + (i * 40))));
                    }
                    segment.addObjectToSegment(new BlueBlock(new Point(190, 230)));
                    segment.addObjectToSegment(new BlueBlock(new Point(310, 230)));

                    for(int i = 0; i < 2; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(230 + (i*40), 310)));
                        
                    }

                    for(int i = 0; i < 2; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(150, 350 + (i*40))));
                        segment.addObjectToSegment(new BlueBlock(new Point(350, 350 + (i * 40))));
                    }
                    segment.addObjectToSegment(new BlueBlock(new Point(190, 430)));
                    segment.addObjectToSegment(new BlueBlock(new Point(230, 470)));
                    segment.addObjectToSegment(new BlueBlock(new Point(270, 430)));
                    segment.addObjectToSegment(new BlueBlock(new Point(310, 470)));
                    segment.addObjectToSegment(new BlueBlock(new Point(350, 430)));
                    // A draw of 0 or 1 gives x 50 or x 450 on y 320, outside the side columns at x
                    // 110 and x 390.
                    int tw = rng.Next(2);
                    segment.addObjectToSegment(new HealthDot(new Point(50 + tw * 400, 320)));
                    break;
                case 22:
                    // A column at x 220 (y 140 to 380) and a row at y 420 (x 20 to 220) bound the
                    // lower-left area from the right and from below. The fixed dot at (80, 300)
                    // lies in that area.
                    for(int i = 0; i < 7; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(220, 140 + (i*40))));
                    }
                    for(int i = 0; i < 6; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(20 + (40 * i), 420)));
                    }
                    segment.addObjectToSegment(new HealthDot(new Point(80, 300)));
                    segment.addObjectToSegment(new SpikeBall(new Point(280, 240), 60));

                    break;
                case 23:
                    // Columns of five blocks at x 20 and x 510, from y 200 to 360.
                    for(int i = 0; i < 5; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(20, 200 + (i * 40))));
                        segment.addObjectToSegment(new BlueBlock(new Point(510, 200 + (i * 40))));
                    }
                    // i runs from 0 to 8 but skips 3, 4 and 5, so six passes add twelve
                    // SpikeBallCircular objects around (260, 280), all with third argument 210.
                    // Their second arguments are 0, 30, 60, 180, 210, 240 and, offset by 350, 350,
                    // 380, 410, 530, 560, 590.
                    for(int i = 0; i < 9; i++)
                    {
                        if(i == 3 || i == 4 || i == 5) continue;
                        segment.addObjectToSegment(new SpikeBallCircular(new Point(260,280), i*30, 210));

                        segment.addObjectToSegment(new SpikeBallCircular(new Point(260, 280), 350 + (i * 30), 210));
                    }

                    // The dot sits at the same centre point that all twelve spike balls share.
                    segment.addObjectToSegment(new HealthDot(new Point(260, 280)));
                    break;
                case 24:
                    // The blocks from here to the suns form two mirrored zig-zag lines. The left
                    // one steps inward from (20, 170) to x 180 at y 290 and 330, then back out to
                    // (20, 450). The right one uses 510 minus the same offsets, giving x 510, 470,
                    // 430, 390 and 350.
                    for(int i = 0; i < 2; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(20 + (i *40), 170)));
                        segment.addObjectToSegment(new BlueBlock(new Point(510 - (i*40), 170)));

                    }
                    segment.addObjectToSegment(new BlueBlock(new Point(100,210)));
                    segment.addObjectToSegment(new BlueBlock(new Point(430, 210)));
                    segment.addObjectToSegment(new BlueBlock(new Point(140, 250)));
                    segment.addObjectToSegment(new BlueBlock(new Point(390, 250)));
                    for(int i = 0; i < 2; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(180, 290+(i*40))));
                        segment.addObjectToSegment(new BlueBlock(new Point(350, 290 + (i * 40))));
                    }
                    segment.addObjectToSegment(new BlueBlock(new Point(140, 370)));
                    segment.addObjectToSegment(new BlueBlock(new Point(390, 370)));
                    segment.addObjectToSegment(new BlueBlock(new Point(100, 410)));
                    segment.addObjectToSegment(new BlueBlock(new Point(430, 410)));
                    for(int i = 0; i < 2; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(20 + (i*40), 450)));
                        segment.addObjectToSegment(new BlueBlock(new Point(510 - (i * 40), 450)));
                    }
                    // Suns sit just outside the two lines at mid-height, and the fixed dot at
                    // (270, 310) sits between them.
                    segment.addObjectToSegment(new Sun(new Point(30,310)));
                    segment.addObjectToSegment(new Sun(new Point(500, 310)));
                    segment.addObjectToSegment(new HealthDot(new Point(270, 310)));
                    break;
                case 25:
                    // Rows of seven blocks at y 150 and y 350 span x 140 to 380. Under each row, a
                    // four-block column at x 260 (y 190 to 310 and y 390 to 510) turns it into a T
                    // shape.
                    for(int i = 0; i < 7; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(140 + (i*40), 150)));
                        segment.addObjectToSegment(new BlueBlock(new Point(140 + (i*40), 350)));
                    }
                    for(int i = 0; i < 4; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(260, 190 + (i * 40))));
                        segment.addObjectToSegment(new BlueBlock(new Point(260, 390 + (i * 40))));
                    }

                    // Turrets on either side of the lower T's column, with opposite velocities
                    // (-3.5, 0) and (3.5, 0).
                    segment.addObjectToSegment(new BulletHellTurret(new Point(210, 400), new Vector2(-3.5f, 0), 130));
                    segment.addObjectToSegment(new BulletHellTurret(new Point(310, 400), new Vector2(3.5f, 0), 130));

                    
                    // twe decides which upper bay holds the dot and which holds the asteroid. A
                    // draw of 0 puts the dot at x 180 and the asteroid at 360; a draw of 1 swaps
                    // them, dot at 360 and asteroid at 180.
                    int twe = rng.Next(2);
                    segment.addObjectToSegment(new HealthDot(new Point(180 + (twe*180), 250)));
                    segment.addObjectToSegment(new Asteroid(new Point(360 - (twe*180), 250), 1, Vector2.Zero));
                    break;
                case 26:
                // Index 30 shares this layout: a Sun at (280, 310) surrounded by six stationary
                // asteroids, with a fixed dot and no random draw.
                case 30:
                    segment.addObjectToSegment(new Sun(new Point(280, 310)));
                    segment.addObjectToSegment(new Asteroid(new Point(410, 300), 1, Vector2.Zero));

                    segment.addObjectToSegment(new Asteroid(new Point(150, 110), 1, Vector2.Zero));
                    segment.addObjectToSegment(new Asteroid(new Point(30, 270), 1, Vector2.Zero));

                    segment.addObjectToSegment(new Asteroid(new Point(180, 420), 1, Vector2.Zero));
                    segment.addObjectToSegment(new Asteroid(new Point(150, 490), 1, Vector2.Zero));

                    segment.addObjectToSegment(new Asteroid(new Point(350, 520), 1, Vector2.Zero));
                    segment.addObjectToSegment(new HealthDot(new Point(160, 280)));
                    break;
                case 27:
                    // A row of six blocks at y 100 (x 20 to 220), with a turret firing along (3,
                    // 3) just to its right.
                    for(int i = 0; i < 6; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(20 + i*40, 100)));
                    }
                    segment.addObjectToSegment(new BulletHellTurret(new Point(290,115), new Vector2(3, 3), 125));

                    // Five blocks step diagonally from (190, 340) to (350, 500). The next loop
                    // continues them along y 500 from x 390 to 510, making one unbroken line.
                    for(int i = 0; i < 5; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(190 + (i*40), 340 + (i*40))));
                    }
                    for(int i = 0; i < 4; i ++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(390 + (40*i), 500)));
                    }

                    // This asteroid starts at (30, 380) with velocity (0, 1).
                    segment.addObjectToSegment(new Asteroid(new Point(30, 380), 2, new Vector2(0, 1)));
                    segment.addObjectToSegment(new HealthDot(new Point(390, 340)));
                    break;

                case 28:
                    // Each pass places a pair of blocks 40 apart at y 330, 250 further right than
                    // the last: x -20/20, 230/270, 480/520 and 730/770. The first two passes also
                    // add pairs at y 110: 120/160 and 330/370.
                    for(int i = 0; i < 4; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(-20 + (i * 250), 330)));
                        segment.addObjectToSegment(new BlueBlock(new Point(20 + (i * 250), 330)));
                        if (i < 2)
                        {
                            segment.addObjectToSegment(new BlueBlock(new Point(120 + (i * 210), 110)));
                            segment.addObjectToSegment(new BlueBlock(new Point(160 + (i * 210), 110)));
                        }
                    }
                    // Six asteroids on y 220, spaced 420 apart going left from x 290: 290, -130,
                    // -550, -970, -1390 and -1810. All of them have velocity (2.7, 0).
                    for(int i = 0; i < 6; i++)
                    {
                        segment.addObjectToSegment(new Asteroid(new Point(290 - (i*420), 220), 2, new Vector2(2.7f, 0)));
                    }
                    segment.addObjectToSegment(new BulletHellTurret(new Point(460, 500), new Vector2(-3.5f, 0), 130));
                    int wha = rng.Next(2);
                    // A draw of 0 or 1 gives x 240 or x 410 on y 230, near the asteroid line.
                    segment.addObjectToSegment(new HealthDot(new Point(240 + wha * 170, 230)));
                    break;
                case 29:
                    // Four passes each add three SpikeBallCircular objects around the Sun at (260,
                    // 310). Their second arguments are 10, 140 and 270, which are 130 apart. The
                    // third argument is 100, 150, 200 or 250 depending on the pass, and the fourth
                    // argument is 0.9.
                    segment.addObjectToSegment(new Sun(new Point(260, 310)));
                    for(int i = 0; i < 4; i++)
                    {
                        segment.addObjectToSegment(new SpikeBallCircular(new Point(260, 310), 10, 100 + i*50, 0.9f));
                        segment.addObjectToSegment(new SpikeBallCircular(new Point(260, 310), 140, 100 + i*50,0.9f));
                        segment.addObjectToSegment(new SpikeBallCircular(new Point(260, 310), 270, 100 + i * 50, 0.9f));
                    }

                    // This layout makes no random draw; the dot is fixed at (340, 80).
                    segment.addObjectToSegment(new HealthDot(new Point(340, 80)));
                    break;
                case 33:
                    // Columns of ten blocks at x 40 and x 490, from y 130 to 490.
                    for(int i = 0; i < 10; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(40, 130 + (40 * i))));
                        segment.addObjectToSegment(new BlueBlock(new Point(490, 130 + (40 * i))));
                    }
                    // Three pairs of stationary asteroids, each pairing an asteroid with argument
                    // 2 with a nearby one with argument 1.
                    segment.addObjectToSegment(new Asteroid(new Point(115, 480), 2, Vector2.Zero));
                    segment.addObjectToSegment(new Asteroid(new Point(210, 490), 1, Vector2.Zero));

                    segment.addObjectToSegment(new Asteroid(new Point(410, 290), 2, Vector2.Zero));
                    segment.addObjectToSegment(new Asteroid(new Point(315, 280), 1, Vector2.Zero));

                    segment.addObjectToSegment(new Asteroid(new Point(115, 85), 2, Vector2.Zero));
                    segment.addObjectToSegment(new Asteroid(new Point(210, 80), 1, Vector2.Zero));
                    segment.addObjectToSegment(new HealthDot(new Point(170, 320)));
                    break;
                case 34:
                    // The rows from y 130 to 490 all start at x 20 and shrink in length: 10, 9, 7,
                    // 6, 5, 4, 4, 3, 3 and 3 blocks. They fill a stepped triangle in the upper
                    // left, while this Sun and the fixed dot sit in the lower right.
                    segment.addObjectToSegment(new Sun(new Point(430, 460)));
                    for(int i = 0; i < 10; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(20 + (i * 40), 130)));
                    }
                    for(int i = 0; i < 9; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(20 + (i*40), 170)));
                    }
                    for(int i = 0; i < 7; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(20 + (i * 40), 210)));
                    }
                    for(int i = 0; i < 6; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(20 + (i * 40), 250)));
                    }
                    for(int i = 0; i < 5; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(20 + (i * 40), 290)));
                    }
                    for(int i = 0; i < 4; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(20 + (i * 40), 330)));
                        segment.addObjectToSegment(new BlueBlock(new Point(20 + (i * 40), 370)));
                    }
                    for(int i = 0; i < 3; i++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(20 + (i*40), 410)));
                        segment.addObjectToSegment(new BlueBlock(new Point(20 + (i * 40), 450)));
                        segment.addObjectToSegment(new BlueBlock(new Point(20 + (i * 40), 490)));
                    }
                    segment.addObjectToSegment(new HealthDot(new Point(410,340)));
                    break;
                case 35:
                    for(int i = 0; i  <2; i++)
                    {
                        // Two turrets stacked at x 40 (y 110 and 150), both with velocity (3.5,
                        // 0).
                        segment.addObjectToSegment(new BulletHellTurret(new Point(40, 110 + (40*i)), new Vector2(3.5f, 0), 130));
                    }
                    segment.addObjectToSegment(new Sun(new Point(40, 410)));
                    // Three blocks near the right side surround the fixed dot at (430, 370).
                    segment.addObjectToSegment(new BlueBlock(new Point(450, 310)));
                    segment.addObjectToSegment(new BlueBlock(new Point(490, 350)));
                    segment.addObjectToSegment(new BlueBlock(new Point(490, 390)));
                    segment.addObjectToSegment(new HealthDot(new Point(430, 370)));
                    break;
                case 36:
                    // This asteroid starts at negative x with velocity (1, 0).
                    segment.addObjectToSegment(new Asteroid(new Point(-50, 120), 1, new Vector2(1, 0)));
                    // For j from -2 to 2, the expression 3 - |j| gives 1, 2, 3, 2, 1 blocks. Each
                    // side therefore gets a nine-block triangle pointing inward, with rows from y
                    // 270 to 430, starting at x 30 on the left and mirrored from x 500 on the
                    // right.
                    for(int j = -2; j < 3; j++)
                    {
                        for(int i = 0; i < 3-Math.Abs(j); i++)
                        {
                            segment.addObjectToSegment(new BlueBlock(new Point(30 + (40*i), 350 + (40*j))));
                            segment.addObjectToSegment(new BlueBlock(new Point(500 - (40 * i), 350 + (40 * j))));
                        }
                    }

                    // A single SpikeBallCircular whose centre is the fixed dot's position, (260,
                    // 360).
                    segment.addObjectToSegment(new SpikeBallCircular(new Point(260, 360), 30, 120, 0.6f));
                    segment.addObjectToSegment(new HealthDot(new Point(260, 360)));
                    break;
                case 37:
                    // Two blocks at y 250 above a pair of mirrored turrets with velocities (-1.5,
                    // 2) and (1.5, 2).
                    segment.addObjectToSegment(new BlueBlock(new Point(240, 250)));
                    segment.addObjectToSegment(new BlueBlock(new Point(280, 250)));
                    segment.addObjectToSegment(new BulletHellTurret(new Point(490, 335), new Vector2(-1.5f, 2), 130));
                    segment.addObjectToSegment(new BulletHellTurret(new Point(40, 335), new Vector2(1.5f, 2), 130));
                    segment.addObjectToSegment(new HealthDot(new Point(400, 290)));
                    break;
                case 38:
                    segment.addObjectToSegment(new Sun(new Point(260, 310)));
                    // Four turrets sit at the corners of a square around the Sun at (260, 310).
                    // Each velocity points away from that centre. The fourth arguments go 96, 64,
                    // 32, 0 moving clockwise from the top-left corner.
                    segment.addObjectToSegment(new BulletHellTurret(new Point(170,230), new Vector2(-2,-2), 130, 96));
                    segment.addObjectToSegment(new BulletHellTurret(new Point(350, 230), new Vector2(2, -2), 130, 64));
                    segment.addObjectToSegment(new BulletHellTurret(new Point(350, 390), new Vector2(2, 2), 130, 32));
                    segment.addObjectToSegment(new BulletHellTurret(new Point(170, 390), new Vector2(-2, 2), 130, 0));
                    int oh = rng.Next(2);
                    // A draw of 0 or 1 gives x 100 or x 450 on y 280.
                    segment.addObjectToSegment(new HealthDot(new Point(100 + (oh*350), 280)));
                    break;
                case 39:
                    // Two blocks sit at top centre. Each loop pass then adds one block to each of
                    // four diagonals: from (30, 190) and (490, 190) stepping inward and down, and
                    // from (30, 430) and (490, 430) stepping inward and up. The result is a
                    // mirrored pair of chevrons.
                    segment.addObjectToSegment(new BlueBlock(new Point(240, 100)));
                    segment.addObjectToSegment(new BlueBlock(new Point(280, 100)));
                    for(int i = 0; i < 3; i ++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(30 + (40*i), 190 + (40*i))));
                        segment.addObjectToSegment(new BlueBlock(new Point(490 - (40 * i), 190 + (40 * i))));
                        segment.addObjectToSegment(new BlueBlock(new Point(30 + (40 * i), 430 - (40 * i))));
                        segment.addObjectToSegment(new BlueBlock(new Point(490 - (40 * i), 430 - (40 * i))));
                    }
                    // A turret between the right-hand chevron's arms, at (460, 310), firing along
                    // (-4, 0).
                    segment.addObjectToSegment(new BulletHellTurret(new Point(460, 310), new Vector2(-4,0),125));
                    int nin = rng.Next(2);
                    // A draw of 0 or 1 gives x 130 or x 420 on y 120.
                    segment.addObjectToSegment(new HealthDot(new Point(130 + (nin*290), 120)));
                    break;
                case 40:
                    // Two-block columns at x 100 and x 430, at y 130/170 and y 440/480.
                    for(int i = 0; i < 2; i ++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(100, 130 + (40*i))));
                        segment.addObjectToSegment(new BlueBlock(new Point(100, 440 + (40*i))));
                        segment.addObjectToSegment(new BlueBlock(new Point(430, 130 + (40 * i))));
                        segment.addObjectToSegment(new BlueBlock(new Point(430, 440 + (40 * i))));
                    }
                    for(int i = 0; i < 3; i ++)
                    {
                        // Three balls around (270, 300) with second arguments 100, 270 and 440
                        // (170 apart), third argument 200 and fourth argument -0.7. This is the
                        // only negative fourth argument in the class.
                        segment.addObjectToSegment(new SpikeBallCircular(new Point(270, 300), 100 + (i*170), 200, -0.7f));
                    }
                    int houNin = rng.Next(2);
                    // A draw of 0 or 1 gives x 110 or x 420 on y 300.
                    segment.addObjectToSegment(new HealthDot(new Point(110 + (houNin*310), 300)));
                    break;
                case 41:
                    // Each pass adds a mirrored pair of asteroids with x velocities pointing away
                    // from each other. i = 0 gives (230, 280) and (370, 310). i = 1 moves each
                    // pair 90 further out and 210 lower, to (140, 490) and (460, 520).
                    for(int i = 0; i < 2; i ++)
                    {
                        segment.addObjectToSegment(new Asteroid(new Point(230 - (90*i), 280 + (210*i)), 2, new Vector2(-.5f, 0)));
                        segment.addObjectToSegment(new Asteroid(new Point(370 + (90*i), 310 + (210*i)), 2, new Vector2(.5f,0)));
                    }
                    // Mirrored turrets at the top corners, with velocities (3, 1) and (-3, 1).
                    segment.addObjectToSegment(new BulletHellTurret(new Point(70,100), new Vector2(3,1f),125));
                    segment.addObjectToSegment(new BulletHellTurret(new Point(470,100), new Vector2(-3,1f),125));
                    int ju = rng.Next(2);
                    // A draw of 0 or 1 gives x 30 or x 480 on y 400.
                    segment.addObjectToSegment(new HealthDot(new Point(30 + (ju * 450), 400)));
                    break;
                case 42:
                    // Columns of eleven blocks at x 30 and x 500, from y 140 to 540.
                    for(int i = 0; i < 11; i ++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(30, 140 + (40 * i))));
                        segment.addObjectToSegment(new BlueBlock(new Point(500, 140 + (40 * i))));
                    }
                    // Inner blocks at x 70 and x 460, at both the top (y 140, 180) and the bottom
                    // (y 540, 500), turn each column into a bracket.
                    for(int i = 0; i < 2; i ++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(70, 140 + (40 * i))));
                        segment.addObjectToSegment(new BlueBlock(new Point(460, 140 + (40 * i))));
                        segment.addObjectToSegment(new BlueBlock(new Point(70, 540 - (40 * i))));
                        segment.addObjectToSegment(new BlueBlock(new Point(460, 540 - (40 * i))));
                    }
                    segment.addObjectToSegment(new Sun(new Point(260,340)));
                    // A turret just inside the left bracket's top, at (110, 140), firing along (4,
                    // 0).
                    segment.addObjectToSegment(new BulletHellTurret(new Point(110,140), new Vector2(4,0), 130));
                    int nahok = rng.Next(2);
                    // A draw of 0 or 1 gives x 110 or x 420 on y 340, on either side of the Sun.
                    segment.addObjectToSegment(new HealthDot(new Point(110  + (nahok*310),340)));
                    break;
                case 43:
                    // Two low suns, a SpikeBall at centre with second argument 50, and a two-block
                    // row at y 200 above it.
                    segment.addObjectToSegment(new Sun(new Point(60,420)));
                    segment.addObjectToSegment(new Sun(new Point(470,420)));
                    segment.addObjectToSegment(new SpikeBall(new Point(280,280), 50));
                    for(int i = 0; i < 2; i ++)
                    {
                        segment.addObjectToSegment(new BlueBlock(new Point(250 + (40*i),200)));
                    }
                    int li = rng.Next(2);
                    // A draw of 0 or 1 gives x 110 or x 420 on y 140.
                    segment.addObjectToSegment(new HealthDot(new Point(110 + (li*310),140)));
                    break;

            }
        }

        /// <summary>
        /// Creates a new SpaceBackground on every call, for either side.
        /// </summary>
        protected override BackgroundRenderer makeBackground(bool isOnLeft)
        {
            return new SpaceBackground();
        }

        /// <summary>
        /// Returns false to veto proposedSegment at position segmentIndex, and true otherwise. It
        /// only reads segmentArray. Two separate rules are checked in order, and either one alone
        /// can reject a proposal.
        /// </summary>
        protected override bool isSegmentAllowedHere(ref byte[] segmentArray, int segmentIndex, byte proposedSegment)
        {
            // True only for the last four positions. With a length of 34, this gives 34 - 5 = 29,
            // so indices 30 to 33 qualify; index 29 does not, because 29 > 29 is false.
            if(segmentIndex > segmentArray.Length-5)
            {
                switch (proposedSegment)
                {
                    // These ten layout IDs are never allowed in the final four positions.
                    case 4:
                    case 19:
                    case 20:
                    case 21:
                    case 23:
                    case 16:
                    case 29:
                    case 39:
                    case 40:
                    case 42:
                        return false;
                    default:
                        break;
                }
            }

            // ID 2 is checked against the value already stored in the following slot. The bound
            // test skips the last slot, so segmentArray[segmentIndex + 1] is never read past the
            // end. For example, proposing 2 at index 10 while index 11 holds 9 returns false.
            if(proposedSegment == 2 && segmentIndex < segmentArray.Length-1)
            {
                switch (segmentArray[segmentIndex + 1])
                {
                    case 7:
                    case 23:
                    case 9:
                    case 16:
                    case 27:
                    case 35:
                    case 40:
                        return false;
                    default:
                        break;
                }
            }

            // Any proposal that neither rule rejected is allowed.
            return true;
        }


    }
}
