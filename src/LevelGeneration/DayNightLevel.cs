/*
 * Builds a fixed set of 38 hand-placed segments for a day-night themed level by overriding the
 * hooks of LevelGenerator. Both count overrides report 38. The background and song overrides pick
 * the day-night backdrop and the HORIZON track. makeSegment fills one SpaceRendererSegment per
 * call, choosing its contents by index: blocks, balance boards, spike balls and exactly one health
 * dot, all at pixel points. Several cases draw from StaticUtilities.getRNG() to choose between
 * mirrored spots, and within makeSegment the isOnLeft flag matters only for segment 0.
 */
using System;
using Microsoft.Xna.Framework;
using SpaceTennis.LevelObjects;
using SpaceTennis.FieldOfView;
using SpaceTennis.LevelBackgrounds;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelGeneration
{
    /// <summary>
    /// Level whose layout is fixed by segment index; the only variation comes from the random draws
    /// in individual cases and from isOnLeft.
    /// </summary>
    public class DayNightLevel : LevelGenerator
    {
        #region Abstracts
        /// <summary>
        /// Reports 38 segments, matching the case labels 0 through 37 in makeSegment; a larger
        /// value without new cases would produce indices that add no objects, since the switch has
        /// no default.
        /// </summary>
        protected override int getAvailableSegmentsCount() { return 38; }
        /// <summary>
        /// Returns the same 38 as getAvailableSegmentsCount.
        /// </summary>
        protected override int getSegmentsToGenerate() { return 38; }
        /// <summary>
        /// Passes isOnLeft through and a fixed false as DayNightBackground's second argument.
        /// </summary>
        protected override BackgroundRenderer makeBackground(bool isOnLeft) { return new DayNightBackground(isOnLeft, false); }
        protected override FieldOfViewHandler.Song getSong() { return FieldOfViewHandler.Song.HORIZON; }
        /// <summary>
        /// Adds the objects for segment number segmentIndex to the given segment. Every object goes
        /// through addObjectToSegment, except the two in segment 0 that use addAbsoluteObject.
        /// </summary>
        protected override void makeSegment(SpaceRendererSegment segment, int segmentIndex, bool isOnLeft)
        {
            // Shared scratch value for the random picks; every case that reads it assigns it
            // first, so it needs no initial value. It is usually 0 or 1 from Next(2) and selects a
            // left or right spot through an offset, e.g. 100 + rand * 340 gives x 100 or 440.
            int rand;
            // No default label, so an index outside 0 to 37 leaves the segment empty.
            switch (segmentIndex) {
                case 0:
                    // AngrySunShip, and ShinyXStabbyMotion on the left side only, are added with
                    // addAbsoluteObject rather than addObjectToSegment, unlike every other object
                    // in this level.
                    segment.addAbsoluteObject(new AngrySunShip());
                    segment.addObjectToSegment(new HealthDot(new Point(360, 240)));
                    if (isOnLeft)
                        segment.addAbsoluteObject(new ShinyXStabbyMotion());
                    break;
                case 1:
                    // BalanceBoard's second argument is 0 here; other cases pass 105, 65, 30 or
                    // 90.
                    segment.addObjectToSegment(new BalanceBoard(new Point(200, 350), 0));
                    // Next(2) returns 0 or 1, so the health dot sits at x 100 or 440.
                    rand = StaticUtilities.getRNG().Next(2);
                    segment.addObjectToSegment(new HealthDot(new Point(100 + rand * 340, 140)));
                    break;
                case 2:
                    // Three boards stacked at x 260, y 200, 330 and 460; (i % 2) * 105 gives the
                    // middle one 105 and the outer two 0.
                    for (int i = 0; i < 3; i++)
                        segment.addObjectToSegment(new BalanceBoard(new Point(260, 200 + i * 130), (i % 2) * 105));
                    rand = StaticUtilities.getRNG().Next(2);
                    segment.addObjectToSegment(new HealthDot(new Point(100 + rand * 340, 300)));
                    break;
                case 3:
                    // Two boards per side at y 300 and 390, the left ones at x 50 with 0 and the
                    // right ones at x 480 with 105, with the health dot between them at x 260.
                    for (int i = 0; i < 2; i++) {
                        segment.addObjectToSegment(new BalanceBoard(new Point(50, 300 + i * 90), 0));
                        segment.addObjectToSegment(new BalanceBoard(new Point(480, 300 + i * 90), 105));
                    }
                    segment.addObjectToSegment(new HealthDot(new Point(260, 300)));
                    break;
                case 4:
                    // One board at (120, 170) with 0 and another at (410, 430) with 65, in
                    // opposite corners.
                    segment.addObjectToSegment(new BalanceBoard(new Point(120, 170), 0));
                    segment.addObjectToSegment(new BalanceBoard(new Point(410, 430), 65));
                    segment.addObjectToSegment(new HealthDot(new Point(390, 180)));
                    break;
                case 5:
                    // Top row of five blocks from x 170 to 370 at y 190.
                    for (int i = 0; i < 5; i++)
                        segment.addObjectToSegment(new ShinyXBlock(new Point(170 + 50 * i, 190), ShinyXBlockArrowType.NONE));
                    // Two rows of three at y 420 growing inward from each edge: x 25, 75, 125 on
                    // the left and 505, 455, 405 on the right.
                    for (int i = 0; i < 3; i++) {
                        segment.addObjectToSegment(new ShinyXBlock(new Point(25 + 50 * i, 420), ShinyXBlockArrowType.NONE));
                        segment.addObjectToSegment(new ShinyXBlock(new Point(505 - 50 * i, 420), ShinyXBlockArrowType.NONE));
                    }
                    // One extra block under the inner end of each lower row, at x 125 and 405, y
                    // 470.
                    segment.addObjectToSegment(new ShinyXBlock(new Point(125, 470), ShinyXBlockArrowType.NONE));
                    segment.addObjectToSegment(new ShinyXBlock(new Point(405, 470), ShinyXBlockArrowType.NONE));
                    rand = StaticUtilities.getRNG().Next(2);
                    segment.addObjectToSegment(new HealthDot(new Point(100 + rand * 340, 320)));
                    break;
                case 6:
                    // Four DOWN blocks across x 190 to 340 at y 140, then two columns of five from
                    // y 350 to 550, RIGHT at x 40 and LEFT at x 490 so the two columns' arrows
                    // face each other.
                    for (int i = 0; i < 4; i++)
                        segment.addObjectToSegment(new ShinyXBlock(new Point(190 + 50 * i, 140), ShinyXBlockArrowType.DOWN));
                    for (int i = 0; i < 5; i++) {
                        segment.addObjectToSegment(new ShinyXBlock(new Point(40, 350 + 50 * i), ShinyXBlockArrowType.RIGHT));
                        segment.addObjectToSegment(new ShinyXBlock(new Point(490, 350 + 50 * i), ShinyXBlockArrowType.LEFT));
                    }
                    segment.addObjectToSegment(new HealthDot(new Point(270, 390)));
                    break;
                case 7:
                    // Two rows of seven covering x 25 to 325 and x 205 to 505; the row at y 180 is
                    // DOWN and the row at y 465 is UP.
                    for (int i = 0; i < 7; i++) {
                        segment.addObjectToSegment(new ShinyXBlock(new Point(25 + 50 * i, 180), ShinyXBlockArrowType.DOWN));
                        segment.addObjectToSegment(new ShinyXBlock(new Point(505 - 50 * i, 465), ShinyXBlockArrowType.UP));
                    }
                    segment.addObjectToSegment(new HealthDot(new Point(450, 190)));
                    break;
                case 8:
                case 37:
                    // Five blocks in a plus shape around (270, 250): the center is NONE and each
                    // arm carries the arrow of its own direction.
                    segment.addObjectToSegment(new ShinyXBlock(new Point(270, 250), ShinyXBlockArrowType.NONE));
                    segment.addObjectToSegment(new ShinyXBlock(new Point(270, 200), ShinyXBlockArrowType.UP));
                    segment.addObjectToSegment(new ShinyXBlock(new Point(220, 250), ShinyXBlockArrowType.LEFT));
                    segment.addObjectToSegment(new ShinyXBlock(new Point(320, 250), ShinyXBlockArrowType.RIGHT));
                    segment.addObjectToSegment(new ShinyXBlock(new Point(270, 300), ShinyXBlockArrowType.DOWN));
                    // The index, not the RNG, decides the side here. Segment 8 gets rand 0, which
                    // puts the dot at x 100 and the board at x 50. Segment 37 gets rand 1, which
                    // gives x 440 and x 490.
                    rand = segmentIndex == 8 ? 0 : 1;
                    segment.addObjectToSegment(new HealthDot(new Point(100 + rand * 340, 200)));
                    segment.addObjectToSegment(new BalanceBoard(new Point(50 + rand * 440, 450), 0));
                    break;
                case 9:
                    // Each iteration adds one block to each of four diagonals. On the left, x 60,
                    // 100, 140 pair with y 190, 240, 290 and y 440, 390, 340, forming a chevron
                    // whose tips meet toward the middle, with RIGHT arrows. The right side mirrors
                    // this with LEFT arrows.
                    for (int i = 0; i < 3; i++) {
                        segment.addObjectToSegment(new ShinyXBlock(new Point(60 + i * 40, 190 + i * 50), ShinyXBlockArrowType.RIGHT));
                        segment.addObjectToSegment(new ShinyXBlock(new Point(60 + i * 40, 440 - i * 50), ShinyXBlockArrowType.RIGHT));
                        segment.addObjectToSegment(new ShinyXBlock(new Point(470 - i * 40, 190 + i * 50), ShinyXBlockArrowType.LEFT));
                        segment.addObjectToSegment(new ShinyXBlock(new Point(470 - i * 40, 440 - i * 50), ShinyXBlockArrowType.LEFT));
                    }
                    rand = StaticUtilities.getRNG().Next(2);
                    // Different offsets here: rand picks x 80 or 460.
                    segment.addObjectToSegment(new HealthDot(new Point(80 + rand * 380, 100)));
                    break;
                case 10:
                    // One column of nine blocks at x 190, from y 100 to 500; indices 1, 2, 6 and 7
                    // (y 150, 200, 400, 450) get RIGHT and the rest NONE.
                    for (int i = 0; i < 9; i++) {
                        ShinyXBlockArrowType arrowType;
                        switch (i) {
                            case 1:
                            case 2:
                            case 6:
                            case 7:
                                arrowType = ShinyXBlockArrowType.RIGHT;
                                break;
                            default:
                                arrowType = ShinyXBlockArrowType.NONE;
                                break;
                        }
                        segment.addObjectToSegment(new ShinyXBlock(new Point(190, 100 + i * 50), arrowType));
                    }
                    segment.addObjectToSegment(new HealthDot(new Point(240, 300)));
                    break;
                case 11:
                case 24:
                    // Two columns of three blocks at x 115 and 385, y 280 to 380; segments 11 and
                    // 24 share this layout.
                    for (int i = 0; i < 2; i++)
                        for (int j = 0; j < 3; j++)
                            segment.addObjectToSegment(new ShinyXBlock(new Point(115 + 270 * i, 280 + j * 50), ShinyXBlockArrowType.NONE));
                    segment.addObjectToSegment(new BalanceBoard(new Point(250, 380), 30));
                    rand = StaticUtilities.getRNG().Next(2);
                    // x 50 or 480.
                    segment.addObjectToSegment(new HealthDot(new Point(50 + rand * 430, 250)));
                    break;
                case 12:
                    segment.addObjectToSegment(new ShinyXBlock(new Point(35, 190), ShinyXBlockArrowType.RIGHT));
                    segment.addObjectToSegment(new ShinyXBlock(new Point(300, 230), ShinyXBlockArrowType.DOWN));
                    segment.addObjectToSegment(new ShinyXBlock(new Point(110, 400), ShinyXBlockArrowType.UP));
                    segment.addObjectToSegment(new ShinyXBlock(new Point(470, 60), ShinyXBlockArrowType.UP));
                    segment.addObjectToSegment(new ShinyXBlock(new Point(500, 440), ShinyXBlockArrowType.LEFT));
                    segment.addObjectToSegment(new ShinyXBlock(new Point(180, 580), ShinyXBlockArrowType.RIGHT));
                    // Next(3) gives 0, 1 or 2, so the dot lands at x 40, 220 or 400.
                    rand = StaticUtilities.getRNG().Next(3);
                    segment.addObjectToSegment(new HealthDot(new Point(40 + rand * 180, 300)));
                    break;
                case 13:
                    // Two L-shaped groups of three blocks, one around (50, 500) and one around
                    // (450, 100), with a spike ball starting between them at (250, 300) with
                    // velocity (4, -4).
                    segment.addObjectToSegment(new ShinyXBlock(new Point(50, 450), ShinyXBlockArrowType.NONE));
                    segment.addObjectToSegment(new ShinyXBlock(new Point(50, 500), ShinyXBlockArrowType.NONE));
                    segment.addObjectToSegment(new ShinyXBlock(new Point(100, 500), ShinyXBlockArrowType.NONE));
                    segment.addObjectToSegment(new ShinyXBlock(new Point(400, 100), ShinyXBlockArrowType.NONE));
                    segment.addObjectToSegment(new ShinyXBlock(new Point(450, 100), ShinyXBlockArrowType.NONE));
                    segment.addObjectToSegment(new ShinyXBlock(new Point(450, 150), ShinyXBlockArrowType.NONE));
                    segment.addObjectToSegment(new RocketSpikeBall(new Point(250, 300), new Vector2(4, -4)));
                    segment.addObjectToSegment(new HealthDot(new Point(270, 150)));
                    break;
                case 14:
                    for (int i = 0; i < 2; i++) {
                        segment.addObjectToSegment(new ShinyXBlock(new Point(25, 400 + i * 50), ShinyXBlockArrowType.NONE));
                        segment.addObjectToSegment(new ShinyXBlock(new Point(505, 150 + i * 50), ShinyXBlockArrowType.NONE));
                    }
                    for (int i = 0; i < 7; i++) {
                        // xCoord is 220 for i 0 to 2, 270 for i 3 and 320 for i 4 to 6, so the
                        // seven blocks from y 150 to 450 step across three columns.
                        int xCoord = 270;
                        if (i < 3)
                            xCoord -= 50;
                        else if (i > 3)
                            xCoord += 50;
                        segment.addObjectToSegment(new ShinyXBlock(new Point(xCoord, 150 + i * 50), ShinyXBlockArrowType.NONE));
                    }
                    // Two spike balls with opposite horizontal velocities: (360, 175) moves +x and
                    // (120, 425) moves -x.
                    segment.addObjectToSegment(new RocketSpikeBall(new Point(360, 175), new Vector2(3, 0)));
                    segment.addObjectToSegment(new RocketSpikeBall(new Point(120, 425), new Vector2(-3, 0)));
                    rand = StaticUtilities.getRNG().Next(2);
                    // Both coordinates use rand: 0 gives (100, 205) and 1 gives (430, 405).
                    segment.addObjectToSegment(new HealthDot(new Point(100 + rand * 330, 205 + rand * 200)));
                    break;
                case 15:
                    // Two-block pillars at x 50 (y 300, 350) and x 480 (y 350, 400), one block
                    // height apart.
                    for (int i = 0; i < 2; i++) {
                        segment.addObjectToSegment(new ShinyXBlock(new Point(50, 300 + i * 50), ShinyXBlockArrowType.NONE));
                        segment.addObjectToSegment(new ShinyXBlock(new Point(480, 350 + i * 50), ShinyXBlockArrowType.NONE));
                    }
                    segment.addObjectToSegment(new RocketSpikeBall(new Point(120, 350), new Vector2(3, 0)));
                    rand = StaticUtilities.getRNG().Next(2);
                    segment.addObjectToSegment(new HealthDot(new Point(100 + rand * 330, 130)));
                    break;
                case 16:
                    // Each of (90, 470) and (440, 180) gets two blocks, with UP and RIGHT at the
                    // first and DOWN and LEFT at the second.
                    segment.addObjectToSegment(new ShinyXBlock(new Point(90, 470), ShinyXBlockArrowType.UP));
                    segment.addObjectToSegment(new ShinyXBlock(new Point(90, 470), ShinyXBlockArrowType.RIGHT));
                    segment.addObjectToSegment(new ShinyXBlock(new Point(440, 180), ShinyXBlockArrowType.DOWN));
                    segment.addObjectToSegment(new ShinyXBlock(new Point(440, 180), ShinyXBlockArrowType.LEFT));
                    segment.addObjectToSegment(new ShinyXBlock(new Point(140, 180), ShinyXBlockArrowType.NONE));
                    segment.addObjectToSegment(new ShinyXBlock(new Point(90, 230), ShinyXBlockArrowType.NONE));
                    segment.addObjectToSegment(new HealthDot(new Point(270, 300)));
                    break;
                case 17:
                    for (int i = 0; i < 2; i++) {
                        // Pairs at y 130 (x 200 and 250, UP) and y 470 (x 150 and 200, DOWN),
                        // offset 50 in x.
                        segment.addObjectToSegment(new ShinyXBlock(new Point(200 + i * 50, 130), ShinyXBlockArrowType.UP));
                        segment.addObjectToSegment(new ShinyXBlock(new Point(150 + i * 50, 470), ShinyXBlockArrowType.DOWN));
                    }
                    // Velocity (.5f, -3) is mostly along -y with a slight +x drift.
                    segment.addObjectToSegment(new RocketSpikeBall(new Point(200, 300), new Vector2(.5f, -3)));
                    segment.addObjectToSegment(new HealthDot(new Point(100, 300)));
                    break;
                case 18:
                    // Both spike balls start at negative y with velocity (0, 3). The second starts
                    // at -1000, 600 further out, so at equal speed it stays 600 behind the first.
                    segment.addObjectToSegment(new RocketSpikeBall(new Point(150, -400), new Vector2(0, 3)));
                    segment.addObjectToSegment(new RocketSpikeBall(new Point(400, -1000), new Vector2(0, 3)));
                    rand = StaticUtilities.getRNG().Next(2);
                    // rand 0 puts the dot at x 150, the first ball's column; rand 1 gives x 380.
                    segment.addObjectToSegment(new HealthDot(new Point(150 + rand * 230, 130)));
                    break;
                case 19:
                    for (int i = 0; i < 2; i++) {
                        // At y 100 and 150 there are edge blocks at x 25 (RIGHT) and x 505 (LEFT).
                        // At y 400 and 450 there is an adjacent pair whose block at x 290 is RIGHT
                        // and whose block at x 240 is LEFT.
                        segment.addObjectToSegment(new ShinyXBlock(new Point(25, 100 + i * 50), ShinyXBlockArrowType.RIGHT));
                        segment.addObjectToSegment(new ShinyXBlock(new Point(505, 100 + i * 50), ShinyXBlockArrowType.LEFT));
                        segment.addObjectToSegment(new ShinyXBlock(new Point(290, 400 + i * 50), ShinyXBlockArrowType.RIGHT));
                        segment.addObjectToSegment(new ShinyXBlock(new Point(240, 400 + i * 50), ShinyXBlockArrowType.LEFT));
                    }
                    segment.addObjectToSegment(new HealthDot(new Point(270, 130)));
                    break;
                case 20:
                    for (int i = 0; i < 4; i++) {
                        // Two columns of four at x 50 and 480, from y 250 to 400; only the top
                        // block of each (i == 0, y 250) is UP.
                        ShinyXBlockArrowType arrowType = ShinyXBlockArrowType.NONE;
                        if (i == 0)
                            arrowType = ShinyXBlockArrowType.UP;
                        segment.addObjectToSegment(new ShinyXBlock(new Point(50, 250 + i * 50), arrowType));
                        segment.addObjectToSegment(new ShinyXBlock(new Point(480, 250 + i * 50), arrowType));
                    }
                    segment.addObjectToSegment(new RocketSpikeBall(new Point(200, 275), new Vector2(3, 0)));
                    // Written as 350 + 25, i.e. y 375.
                    segment.addObjectToSegment(new RocketSpikeBall(new Point(240, 350 + 25), new Vector2(3, 0)));
                    segment.addObjectToSegment(new HealthDot(new Point(120, 130)));
                    break;
                case 21:
                    for (int i = 0; i < 2; i++) {
                        // Each iteration adds a two-block diagonal on each side; i = 1 repeats the
                        // shape 270 lower, giving pairs at y 160/210 and 430/480.
                        segment.addObjectToSegment(new ShinyXBlock(new Point(120, 210 + i * 270), ShinyXBlockArrowType.NONE));
                        segment.addObjectToSegment(new ShinyXBlock(new Point(170, 160 + i * 270), ShinyXBlockArrowType.NONE));
                        segment.addObjectToSegment(new ShinyXBlock(new Point(410, 210 + i * 270), ShinyXBlockArrowType.NONE));
                        segment.addObjectToSegment(new ShinyXBlock(new Point(360, 160 + i * 270), ShinyXBlockArrowType.NONE));
                    }
                    rand = StaticUtilities.getRNG().Next(2);
                    // x 50 or 480.
                    segment.addObjectToSegment(new HealthDot(new Point(50 + rand * 430, 340)));
                    break;
                case 22:
                    // Four corner blocks at x 50 and 480, y 100 and 530.
                    segment.addObjectToSegment(new ShinyXBlock(new Point(50, 100), ShinyXBlockArrowType.NONE));
                    segment.addObjectToSegment(new ShinyXBlock(new Point(50, 530), ShinyXBlockArrowType.NONE));
                    segment.addObjectToSegment(new ShinyXBlock(new Point(480, 100), ShinyXBlockArrowType.NONE));
                    segment.addObjectToSegment(new ShinyXBlock(new Point(480, 530), ShinyXBlockArrowType.NONE));
                    // One spike ball at the midpoint of each edge between those corners: +x along
                    // y 100, +y along x 480, -x along y 530 and -y along x 50. All four therefore
                    // travel around the rectangle in the same rotational direction, and the health
                    // dot sits at its center.
                    segment.addObjectToSegment(new RocketSpikeBall(new Point(265, 100), new Vector2(3, 0)));
                    segment.addObjectToSegment(new RocketSpikeBall(new Point(50, 315), new Vector2(0, -3)));
                    segment.addObjectToSegment(new RocketSpikeBall(new Point(265, 530), new Vector2(-3, 0)));
                    segment.addObjectToSegment(new RocketSpikeBall(new Point(480, 315), new Vector2(0, 3)));
                    segment.addObjectToSegment(new HealthDot(new Point(265, 315)));
                    break;
                case 23:
                    for (int i = 0; i < 2; i++) {
                        // Each iteration extends four two-block columns: x 340 and 505 at y
                        // 420/470, and x 25 and 190 at y 100/150.
                        segment.addObjectToSegment(new ShinyXBlock(new Point(340, 420 + i * 50), ShinyXBlockArrowType.NONE));
                        segment.addObjectToSegment(new ShinyXBlock(new Point(505, 420 + i * 50), ShinyXBlockArrowType.NONE));
                        segment.addObjectToSegment(new ShinyXBlock(new Point(25, 100 + i * 50), ShinyXBlockArrowType.NONE));
                        segment.addObjectToSegment(new ShinyXBlock(new Point(190, 100 + i * 50), ShinyXBlockArrowType.NONE));
                    }
                    // Each spike ball starts between one pair of columns: (100, 125) lies between
                    // x 25 and 190 and moves +x; (405, 445) lies between x 340 and 505 and moves
                    // -x.
                    segment.addObjectToSegment(new RocketSpikeBall(new Point(100, 125), new Vector2(3, 0)));
                    segment.addObjectToSegment(new RocketSpikeBall(new Point(405, 445), new Vector2(-3, 0)));
                    segment.addObjectToSegment(new HealthDot(new Point(400, 180)));
                    break;
                case 25:
                    for (int i = 0; i < 6; i++) {
                        // Zigzag walls. On the left, even i places a RIGHT block at x 80 and odd i
                        // a plain block at x 30, every 100 from y 30 to 530. The right side
                        // mirrors this with LEFT at x 450 and plain at x 500, shifted 50 lower to
                        // y 80 through 580.
                        segment.addObjectToSegment(new ShinyXBlock(new Point(80 - (i % 2) * 50, 30 + i * 100), i % 2 == 0 ? ShinyXBlockArrowType.RIGHT : ShinyXBlockArrowType.NONE));
                        segment.addObjectToSegment(new ShinyXBlock(new Point(450 + (i % 2) * 50, 80 + i * 100), i % 2 == 0 ? ShinyXBlockArrowType.LEFT : ShinyXBlockArrowType.NONE));
                    }
                    segment.addObjectToSegment(new HealthDot(new Point(270, 250)));
                    break;
                case 26:
                    // Staircase on the left. Column x 30 holds all six rows from y 200 to 450, x
                    // 80 only rows 3 to 5, x 130 rows 4 and 5, and x 180 row 5. The topmost block
                    // of each added column (i == 3, 4, 5 respectively) gets RIGHT.
                    for (int i = 0; i < 6; i++) {
                        segment.addObjectToSegment(new ShinyXBlock(new Point(30, 200 + i * 50), ShinyXBlockArrowType.NONE));
                        if (i > 2) {
                            segment.addObjectToSegment(new ShinyXBlock(new Point(80, 200 + i * 50), i == 3 ? ShinyXBlockArrowType.RIGHT : ShinyXBlockArrowType.NONE));
                            if (i > 3) {
                                segment.addObjectToSegment(new ShinyXBlock(new Point(130, 200 + i * 50), i == 4 ? ShinyXBlockArrowType.RIGHT : ShinyXBlockArrowType.NONE));
                                if (i > 4) {
                                    segment.addObjectToSegment(new ShinyXBlock(new Point(180, 200 + i * 50), i == 5 ? ShinyXBlockArrowType.RIGHT : ShinyXBlockArrowType.NONE));
                                }
                            }
                        }
                    }
                    // A 3 by 2 block at x 405 to 505, y 200 and 250; the spike ball at (265, 225)
                    // is level with it and moves -x away from it.
                    for (int i = 0; i < 3; i++) {
                        for (int j = 0; j < 2; j++) {
                            segment.addObjectToSegment(new ShinyXBlock(new Point(505 - i * 50, 200 + j * 50), ShinyXBlockArrowType.NONE));
                        }
                    }
                    segment.addObjectToSegment(new RocketSpikeBall(new Point(265, 225), new Vector2(-3, 0)));
                    segment.addObjectToSegment(new HealthDot(new Point(100, 150)));
                    break;
                case 27:
                case 30:
                    for (int i = 0; i < 4; i++) {
                        for (int j = 0; j < 2; j++) {
                            // Four two-block pillars at x 15, 185, 355 and 525, y 280 and 330,
                            // spaced 170 apart.
                            segment.addObjectToSegment(new ShinyXBlock(new Point(15 + i * 170, 280 + j * 50), ShinyXBlockArrowType.NONE));
                        }
                    }
                    // 100 + 170 * rand gives 100, 270 or 440, the midpoints between neighboring
                    // pillars. The spike ball and the health dot use separate draws, so they can
                    // share a gap.
                    rand = StaticUtilities.getRNG().Next(3);
                    segment.addObjectToSegment(new RocketSpikeBall(new Point(100 + 170 * rand, 315), new Vector2(-3, 0)));
                    rand = StaticUtilities.getRNG().Next(3);
                    segment.addObjectToSegment(new HealthDot(new Point(100 + 170 * rand, 210)));
                    break;
                case 28:
                    // An L of walls: a column of six at x 500 (y 150 to 400) and a row of seven at
                    // y 450 (x 200 to 500).
                    for (int i = 0; i < 6; i++) {
                        segment.addObjectToSegment(new ShinyXBlock(new Point(500, 150 + i * 50), ShinyXBlockArrowType.NONE));
                    }
                    for (int i = 0; i < 7; i++) {
                        segment.addObjectToSegment(new ShinyXBlock(new Point(200 + i * 50, 450), ShinyXBlockArrowType.NONE));
                    }
                    // Starts just inside the corner of that L, next to the column's top block at
                    // (500, 150), moving diagonally with velocity (2.5f, -2.5f).
                    segment.addObjectToSegment(new RocketSpikeBall(new Point(450, 150), new Vector2(2.5f, -2.5f)));
                    // A 3 by 2 block at x 25 to 125, y 150 and 200, whose rightmost column (i ==
                    // 2, x 125) gets RIGHT.
                    for (int i = 0; i < 3; i++) {
                        for (int j = 0; j < 2; j++) {
                            segment.addObjectToSegment(new ShinyXBlock(new Point(25 + i * 50, 150 + j * 50), i == 2 ? ShinyXBlockArrowType.RIGHT : ShinyXBlockArrowType.NONE));
                        }
                    }
                    segment.addObjectToSegment(new HealthDot(new Point(420, 370)));
                    break;
                case 29:
                    for (int i = 0; i < 6; i++) {
                        // offset is 50 only for i 2 and 3. Rows at y 250, 300, 450 and 500
                        // therefore get one block at x 260, while rows at y 350 and 400 get two,
                        // at x 210 and 310.
                        int offset = 0;
                        if (i > 1 && i <= 3)
                            offset += 50;
                        segment.addObjectToSegment(new ShinyXBlock(new Point(260 - offset, 250 + i * 50), ShinyXBlockArrowType.NONE));
                        if (offset > 0)
                            segment.addObjectToSegment(new ShinyXBlock(new Point(260 + offset, 250 + i * 50), ShinyXBlockArrowType.NONE));
                    }
                    // 00 is just the integer 0.
                    segment.addObjectToSegment(new BalanceBoard(new Point(260, 180), 00));
                    rand = StaticUtilities.getRNG().Next(2);
                    // x 60 or 470.
                    segment.addObjectToSegment(new HealthDot(new Point(60 + rand * 410, 210)));
                    break;
                case 31:
                    for (int i = 0; i < 3; i++) {
                        // Three blocks at x 0, 265 and 530, y 380.
                        segment.addObjectToSegment(new ShinyXBlock(new Point(265 * i, 380), ShinyXBlockArrowType.NONE));
                    }
                    // Adds a short column at x 265 (y 280, 330) and blocks at x 215 and 315 on y
                    // 230, plus spike balls at x 60 and 325 on the y 380 row, each moving -x.
                    for (int i = 0; i < 2; i++) {
                        segment.addObjectToSegment(new ShinyXBlock(new Point(265, 280 + 50 * i), ShinyXBlockArrowType.NONE));
                        segment.addObjectToSegment(new ShinyXBlock(new Point(215 + 100 * i, 230), ShinyXBlockArrowType.NONE));
                        segment.addObjectToSegment(new RocketSpikeBall(new Point(60 + 265 * i, 380), new Vector2(-2.6f, 0)));
                    }
                    rand = StaticUtilities.getRNG().Next(2);
                    // x 80 or 450.
                    segment.addObjectToSegment(new HealthDot(new Point(80 + rand * 370, 200)));
                    break;
                case 32:
                    // i runs from -4 to 4 and diff = |i| * 40. x therefore grows from 25 at the
                    // middle row (y 300) to 185 at the ends (y 100 and 500), forming a chevron.
                    // The second chevron is the same shape shifted 325 to the right.
                    for (int i = -4; i < 5; i++) {
                        int diff = Math.Abs(i) * 40;
                        segment.addObjectToSegment(new ShinyXBlock(new Point(25 + diff, 300 + 50 * i), ShinyXBlockArrowType.NONE));
                        segment.addObjectToSegment(new ShinyXBlock(new Point(350 + diff, 300 + 50 * i), ShinyXBlockArrowType.NONE));
                    }
                    segment.addObjectToSegment(new HealthDot(new Point(200, 300)));
                    break;
                case 33:
                    // Column of five RIGHT blocks at x 25, y 150 to 350, ending just above the
                    // block rows that begin at y 400.
                    for (int i = 0; i < 5; i++) {
                        segment.addObjectToSegment(new ShinyXBlock(new Point(25, 150 + 50 * i), ShinyXBlockArrowType.RIGHT));
                    }
                    // Two rows of six at y 400 and 450 from x 25 to 275; i == 5 gives the last
                    // column (x 275) RIGHT.
                    for (int i = 0; i < 6; i++) {
                        for (int j = 0; j < 2; j++) {
                            segment.addObjectToSegment(new ShinyXBlock(new Point(25 + i * 50, 400 + 50 * j), i == 5 ? ShinyXBlockArrowType.RIGHT : ShinyXBlockArrowType.NONE));
                        }
                    }
                    for (int i = 0; i < 2; i++) {
                        // Two LEFT blocks at x 505, level with the two rows.
                        segment.addObjectToSegment(new ShinyXBlock(new Point(505, 400 + 50 * i), ShinyXBlockArrowType.LEFT));
                    }
                    segment.addObjectToSegment(new BalanceBoard(new Point(400, 140), 90));
                    segment.addObjectToSegment(new HealthDot(new Point(100, 300)));
                    break;
                case 34:
                    for (int i = 0; i < 3; i++) {
                        // Each iteration adds one block to each side of a square from (215, 300)
                        // to (315, 400). UP goes on the y 300 row, LEFT on x 215, DOWN on y 400
                        // and RIGHT on x 315. Each corner is reached by two of the four calls, so
                        // it holds two blocks with both arrows.
                        segment.addObjectToSegment(new ShinyXBlock(new Point(215 + i * 50, 300), ShinyXBlockArrowType.UP));
                        segment.addObjectToSegment(new ShinyXBlock(new Point(215, 300 + i * 50), ShinyXBlockArrowType.LEFT));
                        segment.addObjectToSegment(new ShinyXBlock(new Point(215 + i * 50, 400), ShinyXBlockArrowType.DOWN));
                        segment.addObjectToSegment(new ShinyXBlock(new Point(315, 300 + i * 50), ShinyXBlockArrowType.RIGHT));
                    }
                    for (int i = 0; i < 2; i++) {
                        // Two DOWN blocks near each side at y 70 (x 25/75 and 505/455), on the
                        // same row where the spike ball starts at x 200 moving +x.
                        segment.addObjectToSegment(new ShinyXBlock(new Point(25 + i * 50, 70), ShinyXBlockArrowType.DOWN));
                        segment.addObjectToSegment(new ShinyXBlock(new Point(505 - i * 50, 70), ShinyXBlockArrowType.DOWN));
                    }
                    segment.addObjectToSegment(new RocketSpikeBall(new Point(200, 70), new Vector2(3, 0)));
                    rand = StaticUtilities.getRNG().Next(2);
                    segment.addObjectToSegment(new HealthDot(new Point(100 + rand * 330, 300)));
                    break;
                case 35:
                case 36:
                    // balance picks which of three top pairs to omit: pairs at x 40/90, 240/290
                    // and 440/490 on y 130 are added only when their index differs from balance.
                    // For example, balance 1 keeps the outer pairs and drops the middle one.
                    int balance = StaticUtilities.getRNG().Next(3);
                    for (int i = 0; i < 2; i++) {
                        for (int j = 0; j < 2; j++) {
                            // Two pillars at x 160 and 360, each with blocks at y 200/250 and y
                            // 420/470.
                            segment.addObjectToSegment(new ShinyXBlock(new Point(160 + i * 200, 200 + j * 50), ShinyXBlockArrowType.NONE));
                            segment.addObjectToSegment(new ShinyXBlock(new Point(160 + i * 200, 420 + j * 50), ShinyXBlockArrowType.NONE));
                        }
                        if (balance != 0) {
                            segment.addObjectToSegment(new ShinyXBlock(new Point(40 + i * 50, 130), ShinyXBlockArrowType.DOWN));
                        }
                        if (balance != 1) {
                            segment.addObjectToSegment(new ShinyXBlock(new Point(240 + i * 50, 130), ShinyXBlockArrowType.DOWN));
                        }
                        if (balance != 2) {
                            segment.addObjectToSegment(new ShinyXBlock(new Point(440 + i * 50, 130), ShinyXBlockArrowType.DOWN));
                        }
                    }
                    // The dot's slot is redrawn once if it equals balance. It is biased away from
                    // the omitted pair's slot but can still land there (1 in 9). Slots 0, 1 and 2
                    // map to x 60, 260 and 460.
                    rand = StaticUtilities.getRNG().Next(3);
                    if (rand == balance)
                        rand = StaticUtilities.getRNG().Next(3);
                    segment.addObjectToSegment(new HealthDot(new Point(60 + rand * 200, 430)));
                    break;
            }
        }
        #endregion
    }
}
