/*
 * Configures the neon level by overriding LevelGenerator hooks: fixed segment counts, a
 * NeonBackground, the WORMHOLE_CANON song, a per-index obstacle layout and a placement veto.
 * makeSegment turns a segment index into a hand-placed set of neon hazards plus one HealthDot.
 * Many layouts draw from the shared RNG returned by StaticUtilities.getRNG(), mostly to choose one
 * of two or three HealthDot spots, so the same index can differ between runs. isSegmentAllowedHere
 * rejects a few layout numbers when they are proposed for the last three slots of the segment
 * array.
 */
using Microsoft.Xna.Framework;
using SpaceTennis.FieldOfView;
using SpaceTennis.Misc;
using SpaceTennis.LevelBackgrounds;
using SpaceTennis.LevelObjects;

namespace SpaceTennis.LevelGeneration
{
    public class NeonLevel : LevelGenerator
    {
        /// <summary>
        /// Returns 40, which matches the 40 layouts makeSegment handles (indices 0 through 39 each
        /// have a case).
        /// </summary>
        protected override int getAvailableSegmentsCount()
        {
            return 40;
        }

        /// <summary>
        /// Also 40, the same as the available count.
        /// </summary>
        protected override int getSegmentsToGenerate()
        {
            return 40;
        }

        /// <summary>
        /// A new NeonBackground is built on every call, whichever side is asked for.
        /// </summary>
        protected override LevelBackgrounds.BackgroundRenderer makeBackground(bool isOnLeft)
        {
            return new LevelBackgrounds.NeonBackground();
        }

        protected override FieldOfView.FieldOfViewHandler.Song getSong()
        {
            return FieldOfView.FieldOfViewHandler.Song.WORMHOLE_CANON;
        }

        /// <summary>
        /// Fills one segment according to segmentIndex; coordinates are literal Points. Every case
        /// adds exactly one HealthDot, and an index with no matching case leaves the segment
        /// without objects.
        /// </summary>
        protected override void makeSegment(FieldOfView.SpaceRendererSegment segment, int segmentIndex, bool isOnLeft)
        {
            // Holds the result of whichever random draw a case makes; it stays 0 in cases that
            // place their HealthDot at a fixed point.
            int randInt = 0;

            // Several indices share a layout through stacked case labels (for example 0 and 22, 8
            // and 27, 19 and 36), while 4 to 7, 15, 18, 26 and 39 each have their own.
            switch (segmentIndex)
            {
                // Five NeonBombs spread over the segment, with the HealthDot at (390, 400), next
                // to the bomb at (420, 400).
                case 0:
                case 22:
                    {
                        segment.addObjectToSegment(new NeonBomb(new Point(260, 70)));
                        segment.addObjectToSegment(new NeonBomb(new Point(30, 200)));
                        segment.addObjectToSegment(new NeonBomb(new Point(420, 400)));

                        segment.addObjectToSegment(new NeonBomb(new Point(230, 390)));
                        segment.addObjectToSegment(new NeonBomb(new Point(0, 450)));
                        segment.addObjectToSegment(new HealthDot(new Point(390, 400)));
                        break;
                    }
                case 1:
                case 23:
                    {
                        segment.addObjectToSegment(new NeonSwordDance(new Point(410, 400), 0));
                        segment.addObjectToSegment(new NeonSwordDance(new Point(120, 400), 42));

                        // Next(2) gives 0 or 1, so the HealthDot lands at x = 120 or x = 120 + 290
                        // = 410; the same formula recurs in later cases with different y values.
                        randInt = StaticUtilities.getRNG().Next(2);
                        segment.addObjectToSegment(new HealthDot(new Point(120 + randInt * 290, 170)));

                        break;
                    }
                case 2:
                case 24:
                    {
                        segment.addObjectToSegment(new NeonSwordStabbyThing(new Point(300, 400), 0));
                        segment.addObjectToSegment(new NeonSwordStabbyThing(new Point(60, 160), 10));

                        segment.addObjectToSegment(new HealthDot(new Point(30, 140)));
                        break;
                    }
                case 3:
                case 25:
                    {
                        // Two NeonSwordFight objects 40 units apart on the same row, differing
                        // only in their bool argument.
                        segment.addObjectToSegment(new NeonSwordFight(new Point(280, 390), true));
                        segment.addObjectToSegment(new NeonSwordFight(new Point(240, 390), false));

                        randInt = StaticUtilities.getRNG().Next(2);
                        segment.addObjectToSegment(new HealthDot(new Point(120 + randInt * 290, 160)));

                        break;
                    }
                case 4:
                    {
                        // Cases 4 to 6 combine NeonSwordSpin objects whose two bool flags and last
                        // int differ per instance.
                        segment.addObjectToSegment(new NeonSwordSpin(new Point(320, 310), false, true, 0));

                        segment.addObjectToSegment(new NeonBomb(new Point(30,100)));
                        segment.addObjectToSegment(new HealthDot(new Point(450, 280)));
                        break;
                    }
                case 5:
                    {
                        segment.addObjectToSegment(new NeonSwordSpin(new Point(270,170), true, true, 130));
                        segment.addObjectToSegment(new NeonSwordSpin(new Point(270, 380), true, false, 0));

                        randInt = StaticUtilities.getRNG().Next(2);
                        segment.addObjectToSegment(new HealthDot(new Point(120 + randInt * 290, 200)));

                        break;
                    }
                case 6:
                    {
                        segment.addObjectToSegment(new NeonSwordSpin(new Point(430, 180), false, false, 0));
                        segment.addObjectToSegment(new NeonSwordSpin(new Point(100,360), false, true, 0));
                        segment.addObjectToSegment(new HealthDot(new Point(270, 200)));
                        break;
                    }
                case 7:
                    {
                        // Places four stabbers on a diagonal: (60,180), (160,280), (260,380) and
                        // (360,480), with the last argument growing 0, 10, 20, 30.
                        for (int ii = 0; ii < 4; ii++)
                        {
                            segment.addObjectToSegment(new NeonSwordStabbyThing(new Point(60 + ii * 100, 180 + ii * 100), ii*10));
                        }
                        segment.addObjectToSegment(new HealthDot(new Point(470, 180)));
                        break;
                    }
                case 8:
                case 27:
                    {
                        // A 0 draw passes true for the third argument and a 1 passes false, so the
                        // spin's second flag is random here.
                        int spinDirection = StaticUtilities.getRNG().Next(2);
                        segment.addObjectToSegment(new NeonSwordSpin(new Point(270, 340), false, spinDirection == 0, 0));

                        segment.addObjectToSegment(new NeonBomb(new Point(10, 300)));
                        segment.addObjectToSegment(new NeonBomb(new Point(440, 300)));
                        for (int ii = 0; ii < 3; ii++)
                        {
                            // The three top bombs sit at x = 10, 225 and 440, all at y = 50.
                            segment.addObjectToSegment(new NeonBomb(new Point(10 + ii * 215, 50)));
                        }

                        // The HealthDot goes to x = 50 or x = 50 + 430 = 480, at the left or right
                        // edge.
                        randInt = StaticUtilities.getRNG().Next(2);
                        segment.addObjectToSegment(new HealthDot(new Point(50 + randInt * 430, 250)));

                        break;
                    }
                case 9:
                case 28:
                    {
                        // Four NeonBombSpins share one centre and get offsets of length r at
                        // quarter turns: (0,240), (240,0), (0,-240), (-240,0).
                        Point spinCenter = new Point(220, 230);
                        int r = 240;
                        segment.addObjectToSegment(new NeonBombSpin(spinCenter, new Vector2(0, r)));
                        segment.addObjectToSegment(new NeonBombSpin(spinCenter, new Vector2(r, 0)));
                        segment.addObjectToSegment(new NeonBombSpin(spinCenter, new Vector2(0, -r)));
                        segment.addObjectToSegment(new NeonBombSpin(spinCenter, new Vector2(-r, 0)));

                        randInt = StaticUtilities.getRNG().Next(2);
                        segment.addObjectToSegment(new HealthDot(new Point(120 + randInt * 290, 200)));
                        break;
                    }
                case 10:
                case 29:
                    {
                        // Builds two columns of five bombs at x = 0 and x = 450, with y = 20, 120,
                        // 220, 320, 420; two more bombs follow in the middle, twelve in total.
                        for (int ii = 0; ii < 5; ii++)
                        {
                            segment.addObjectToSegment(new NeonBomb(new Point(0, 20 + ii * 100)));
                            segment.addObjectToSegment(new NeonBomb(new Point(450, 20 + ii * 100)));
                        }
                        segment.addObjectToSegment(new NeonBomb(new Point(230, 110)));
                        segment.addObjectToSegment(new NeonBomb(new Point(230, 360)));
                        segment.addObjectToSegment(new HealthDot(new Point(270, 310)));
                        break;
                    }
                case 11:
                case 30:
                    {
                        // Four NeonBombFigure8s share the point (230, 260) and differ only in the
                        // second argument: 0, 15, 30, 45.
                        for (int ii = 0; ii < 4; ii++)
                        {
                            segment.addObjectToSegment(new NeonBombFigure8(new Point(230, 260), ii * 15));
                        }

                        randInt = StaticUtilities.getRNG().Next(2);
                        segment.addObjectToSegment(new HealthDot(new Point(50 + randInt * 430, 300)));
                        break;
                    }
                case 12:
                case 31:
                    {
                        // Three snakes stacked at y = 80, 260 and 440, each with its own random
                        // lengths.
                        for (int ii = 0; ii < 3; ii++)
                        {
                            int minLength = StaticUtilities.getRNG().Next(70, 100);
                            // maxLength is a second draw added to minLength, for example 85 + 100
                            // = 185.
                            int maxLength = StaticUtilities.getRNG().Next(80, 140) + minLength;
                            segment.addObjectToSegment(new NeonSnake(new Point(400, 80 + ii * 180), minLength, maxLength));
                        }

                        // Next(3) gives 0, 1 or 2, so the HealthDot's y is 110, 290 or 470, each
                        // 30 below one of the three snake rows.
                        randInt = StaticUtilities.getRNG().Next(3);
                        segment.addObjectToSegment(new HealthDot(new Point(150, 110 + randInt * 180)));
                        break;
                    }
                case 13:
                case 32:
                    {
                        for (int ii = 0; ii < 2; ii++)
                        {
                            segment.addObjectToSegment(new NeonBomb(new Point(20, 140 + ii * 250)));
                            segment.addObjectToSegment(new NeonBomb(new Point(130, 80 + ii * 380)));
                        }
                        // Four bombs come from the loop, at (20,140), (130,80), (20,390) and
                        // (130,460), before the single snake.
                        segment.addObjectToSegment(new NeonSnake(new Point(400, 280), 70, 110));

                        segment.addObjectToSegment(new HealthDot(new Point(40, 330)));
                        break;
                    }
                case 14:
                case 33:
                    {
                        for (int ii = 0; ii < 2; ii++)
                        {
                            // Same pattern as the three-snake layout, with a different range for
                            // the second draw and two snakes at y = 60 and y = 430.
                            int minLength = StaticUtilities.getRNG().Next(70, 100);
                            int maxLength = StaticUtilities.getRNG().Next(60, 130) + minLength;
                            segment.addObjectToSegment(new NeonSnake(new Point(400, 60 + ii * 370), minLength, maxLength));
                        }
                        segment.addObjectToSegment(new NeonBombFigure8(new Point(220, 240), 10));

                        segment.addObjectToSegment(new HealthDot(new Point(270, 200)));
                        break;
                    }
                case 15:
                    {
                        // Two NeonSwordBorderSweeps start near opposite corners, (40,70) and
                        // (480,500), with different int arguments (1 and 3).
                        segment.addObjectToSegment(new NeonSwordBorderSweep(new Point(40, 70), 1));
                        segment.addObjectToSegment(new NeonSwordBorderSweep(new Point(480, 500), 3));
                        segment.addObjectToSegment(new NeonBomb(new Point(340, 420)));

                        randInt = StaticUtilities.getRNG().Next(2);
                        segment.addObjectToSegment(new HealthDot(new Point(120 + randInt * 290, 280)));
                        break;
                    }
                case 16:
                case 34:
                    {
                        // A 2x2 grid of bombs at x = 90 and 360, y = 200 and 300.
                        for (int ii = 0; ii < 2; ii++)
                        {
                            for (int jj = 0; jj < 2; jj++)
                            {
                                segment.addObjectToSegment(new NeonBomb(new Point(90 + ii * 270, 200 + jj * 100)));
                            }
                        }

                        // The HealthDot's x is 40, 270 or 500, depending on the 0, 1 or 2 draw.
                        randInt = StaticUtilities.getRNG().Next(3);
                        segment.addObjectToSegment(new HealthDot(new Point(40 + randInt * 230, 280)));
                        break;
                    }
                case 17:
                case 35:
                    {
                        // The snails start at negative x values, left of the segment's other
                        // coordinates, and each receives its own float and int arguments.
                        segment.addObjectToSegment(new NeonGardenSnail(new Point(-70, 390), 2.0f, 10));
                        segment.addObjectToSegment(new NeonGardenSnail(new Point(-400, 110), 4.0f, 33));

                        randInt = StaticUtilities.getRNG().Next(3);
                        segment.addObjectToSegment(new HealthDot(new Point(40 + randInt * 230, 300)));
                        break;
                    }
                case 18:
                    {
                        // Iterations 0, 1, 3 and 4 each add two snails, eight in total; skipping
                        // ii = 2 leaves a gap in each row. The y = 150 row starts at x = -800,
                        // -575, -125 and 100.
                        for (int ii = 0; ii < 5; ii++)
                        {
                            if (ii != 2)
                            {
                                segment.addObjectToSegment(new NeonGardenSnail(new Point(-800 + 225 * ii, 150), 3.5f, 20));
                                segment.addObjectToSegment(new NeonGardenSnail(new Point(-720 + 225 * ii, 290), 3.5f, 20));

                            }
                        }

                        randInt = StaticUtilities.getRNG().Next(2);
                        // The HealthDot is placed near the bottom at x = 60 or x = 460.
                        segment.addObjectToSegment(new HealthDot(new Point(60 + randInt * 400, 450)));
                        break;
                    }
                case 19:
                case 36:
                    {
                        segment.addObjectToSegment(new NeonGardenSnail(new Point(-260, 150), 2.5f, 35));
                        segment.addObjectToSegment(new NeonSnake(new Point(400, 350), 70, 140));
                        segment.addObjectToSegment(new NeonBomb(new Point(40,450)));

                        segment.addObjectToSegment(new HealthDot(new Point(490, 190)));
                        break;
                    }
                case 20:
                case 37:
                    {
                        segment.addObjectToSegment(new NeonSwordTilt(new Point(30, 430), 0, 0));
                        // The second tilt uses an angle argument of -Pi and a last argument of 40,
                        // while the first uses 0 and 0.
                        segment.addObjectToSegment(new NeonSwordTilt(new Point(500, 190), -MathHelper.Pi, 40));
                        segment.addObjectToSegment(new NeonBombFastRotation(new Point(40, 100), new Vector2(40, 0), false));
                        segment.addObjectToSegment(new HealthDot(new Point(390, 270)));
                        break;
                    }
                case 21:
                case 38:
                    {
                        segment.addObjectToSegment(new NeonGardenSnail(new Point(-300, 100), 3, 0));
                        // Adds mirrored pairs at y = 370: x = 20 and 100 with offset (30,0) and
                        // false, and x = 350 and 430 with offset (-30,0) and true.
                        for (int ii = 0; ii < 2; ii++)
                        {
                            segment.addObjectToSegment(new NeonBombFastRotation(new Point(20 + ii * 80, 370), new Vector2(30,0), false));
                            segment.addObjectToSegment(new NeonBombFastRotation(new Point(350 + ii * 80, 370), new Vector2(-30, 0), true));
                        }

                        randInt = StaticUtilities.getRNG().Next(2);
                        segment.addObjectToSegment(new HealthDot(new Point(60 + randInt * 400, 280)));
                        break;
                    }
                case 26:
                    {
                        // A single tilt at angle argument Pi/2 alongside a snake and a
                        // fast-rotation bomb with the (-40,0), true settings.
                        segment.addObjectToSegment(new NeonSwordTilt(new Point(150, 50), MathHelper.PiOver2, 10));
                        segment.addObjectToSegment(new NeonSnake(new Point(400, 280), 80, 140));
                        segment.addObjectToSegment(new NeonBombFastRotation(new Point(380, 420), new Vector2(-40, 0), true));
                        segment.addObjectToSegment(new HealthDot(new Point(100, 450)));

                        break;
                    }
                case 39:
                    {
                        // Four tilts on the y = 90 row at x = 35, 125, 395 and 485, in two pairs
                        // near each side, with the HealthDot between them at (270, 90).
                        for (int ii = 0; ii < 2; ii++)
                        {
                            segment.addObjectToSegment(new NeonSwordTilt(new Point(35 + 90 * ii, 90), MathHelper.PiOver2, 30));
                            segment.addObjectToSegment(new NeonSwordTilt(new Point(395 + 90 * ii, 90), MathHelper.PiOver2, 30));

                        }
                        segment.addObjectToSegment(new NeonGardenSnail(new Point(-350, 370), 5, 20));
                        segment.addObjectToSegment(new HealthDot(new Point(270, 90)));
                        break;
                    }
            }
        }

        /// <summary>
        /// Returns false only when the index is one of the last three positions and the proposed
        /// layout is 7, 15, 18, 35 or 41; every other index or layout returns true. The array is
        /// only read here, for its Length.
        /// </summary>
        protected override bool isSegmentAllowedHere(ref byte[] segmentArray, int segmentIndex, byte proposedSegment)
        {
            // With a 40-entry array the condition holds for indices 37, 38 and 39.
            if (segmentIndex >= segmentArray.Length - 3)
            {
                switch (proposedSegment)
                {
                    case 7:
                    case 15:
                    case 18:
                    case 35:
                    case 41:
                    {
                        return false;
                    }
                }
            }

            // Reached for all earlier indices and for any proposed layout not listed in the
            // switch.
            return true;
        }
    }
}
