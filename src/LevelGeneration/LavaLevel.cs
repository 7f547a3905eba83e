/*
 * Supplies a level generator with 33 hand-built segments, a lava background and the SPACE_ROCK
 * song, all through overrides of LevelGenerator. makeSegment switches on the segment index, and
 * each case fills the given segment with FireBrickBlock obstacles, moving fireball or fire-horn
 * hazards and a HealthDot. The isOnLeft flag is passed on to the background and to most object
 * constructors, and only segment 0 on the left side adds an absolute object. Several cases use
 * StaticUtilities.getRNG() to pick the HealthDot's lane from two, three or four positions, so two
 * builds of the same index can differ there. Most hazards that take a Firehorn get a fresh one,
 * which is added to the segment just before them.
 */
using System;
using Microsoft.Xna.Framework;
using SpaceTennis.LevelGeneration;
using SpaceTennis.LevelObjects;
using SpaceTennis.Misc;
using SpaceTennis.FieldOfView;
using SpaceTennis.LevelBackgrounds;

namespace SpaceTennis.LevelGeneration
{
  /// <summary>
  /// Lava-themed generator whose content lives entirely in makeSegment; the other overrides return
  /// constants or a LavaBackground.
  /// </summary>
  public class LavaLevel : LevelGenerator
  {

    /// <summary>
    /// Returns 33, which matches the indices 0 through 32 that makeSegment's switch handles; a
    /// higher count would reach indices with no case and yield empty segments.
    /// </summary>
    protected override int getAvailableSegmentsCount()
    {
      return 33;
    }

    /// <summary>
    /// Also 33, equal to the available count above.
    /// </summary>
    protected override int getSegmentsToGenerate()
    {
      return 33;
    }

    /// <summary>
    /// A new LavaBackground is built for each call, using the side flag it is given.
    /// </summary>
    protected override SpaceTennis.LevelBackgrounds.BackgroundRenderer makeBackground(bool isOnLeft)
    {
      return new LavaBackground(isOnLeft);
    }


    protected override SpaceTennis.FieldOfView.FieldOfViewHandler.Song getSong()
    {
      return FieldOfView.FieldOfViewHandler.Song.SPACE_ROCK;
    }

    /// <summary>
    /// Builds one segment by index. Each case adds its objects in order through addObjectToSegment.
    /// An index with no matching case adds nothing.
    /// </summary>
    protected override void makeSegment(SpaceTennis.FieldOfView.SpaceRendererSegment segment, int segmentIndex, bool isOnLeft)
    {
      // Reassigned from the RNG in each case that randomizes the HealthDot; Next(n) yields 0 to
      // n-1, so Next(2) picks one of two lanes.
      int random_lane = 0;
      switch (segmentIndex)
      {
        case 0:

          // Only the left-side copy of segment 0 gets this module, and it is added with
          // addAbsoluteObject rather than addObjectToSegment.
          if (isOnLeft)
          {
            segment.addAbsoluteObject(new FireHornSoundEffectModule());
          }


          // Two mirrored staircases: row x holds y = 0..x bricks, but y == 3 is skipped, so rows
          // hold 1, 2, 3, 3 bricks (9 per side, 18 in all). The left x is 40 + y*60 and the right
          // is 490 - y*60, so each pair sums to 530. Rows start at y 380 and step down by 40.
          for (int x = 0; x < 4; x++)
          {
            for (int y = 0; y <= x; y++)
            {
              if (y == 3)
              {
                continue;
              }
              segment.addObjectToSegment(new FireBrickBlock(new Point(40 + y * 60, 380 + x * 40), isOnLeft));
              segment.addObjectToSegment(new FireBrickBlock(new Point(490 - y * 60, 380 + x * 40), isOnLeft));
            }
          }

          // Two bricks at x 230 and 290 on y 250, plus two at x 100 and 440 on y 50.
          for (int i = 0; i < 2; i++)
          {
            segment.addObjectToSegment(new FireBrickBlock(new Point(230 + i * 60, 250), isOnLeft));
            segment.addObjectToSegment(new FireBrickBlock(new Point(100 + i * 340, 50), isOnLeft));
          }

          random_lane = StaticUtilities.getRNG().Next(2);
          // Lane 0 gives x 100 and lane 1 gives x 440, the same x values as the two top bricks.
          segment.addObjectToSegment(new HealthDot(new Point(100 + random_lane * 340, 240)));

          break;

        case 1:
        case 2:
          // Both horns are added to the segment themselves and are also passed into one
          // FireHornRotating. Segments 1 and 2 share this layout.
          Firehorn firehorn = new Firehorn(isOnLeft);
          Firehorn firehorn2 = new Firehorn(isOnLeft);
          segment.addObjectToSegment(firehorn);
          segment.addObjectToSegment(firehorn2);
          segment.addObjectToSegment(new FireHornRotating(firehorn, firehorn2, isOnLeft));

          random_lane = StaticUtilities.getRNG().Next(2);
          segment.addObjectToSegment(new HealthDot(new Point(100 + random_lane * 340, 140)));

          break;

        case 3:
          // Three horn-and-orb pairs stacked at x 500, y 240, 310 and 380, each aimed at 90
          // degrees (converted to radians). A new Firehorn is made for every orb.
          for(int i = 0; i < 3; i++)
          {
            Firehorn firehornOrb = new Firehorn(isOnLeft);
            segment.addObjectToSegment(firehornOrb);
            segment.addObjectToSegment(new FireHornOrb(new Point(500, 240 + 70 * i), (float)MathHelper.ToRadians(90), firehornOrb, isOnLeft));
          }

          segment.addObjectToSegment(new HealthDot(new Point(100, 310)));

          break;

        case 4:
          // Seven staggered rows. split is 30 on odd rows, so left rows start at x 0 or -30. The
          // right block starts 80 lower (y 210 vs 130), which offsets the two walls vertically.
          for (int x = 0; x < 7; x++)
          {
            int split = ((x % 2) * 30);
            for (int y = 0; y < 3; y++)
            {
              segment.addObjectToSegment(new FireBrickBlock(new Point(y * 60 - split, 130 + x * 40), isOnLeft));
              segment.addObjectToSegment(new FireBrickBlock(new Point(420 + y * 60 - split, 210 + x * 40), isOnLeft));
            }
          }

          // The Firehorn variable is reused, but each instance is added to the segment before it
          // is replaced, so both horns stay in the segment. The two orbs face opposite ways (270
          // and 90 degrees).
          Firehorn firehornOrb1 = new Firehorn(isOnLeft);
          segment.addObjectToSegment(firehornOrb1);
          segment.addObjectToSegment(new FireHornTimedOrb(new Point(100, 440), (float)MathHelper.ToRadians(90 + 180), firehornOrb1, isOnLeft));

          firehornOrb1 = new Firehorn(isOnLeft);
          segment.addObjectToSegment(firehornOrb1);
          segment.addObjectToSegment(new FireHornTimedOrb(new Point(410, 140), (float)MathHelper.ToRadians(90), firehornOrb1, isOnLeft));

          segment.addObjectToSegment(new HealthDot(new Point(250, 290)));

          break;

        case 5:
          // Two rows of five bricks: right wall at x 300..540 then 270..510, and bottom-left at x
          // -60..180 then -90..150.
          for (int x = 0; x < 2; x++)
          {
            int split = ((x % 2) * 30);
            for (int y = 0; y < 5; y++)
            {
              segment.addObjectToSegment(new FireBrickBlock(new Point(300 + y * 60 - split, 170 + x * 40), isOnLeft));
              segment.addObjectToSegment(new FireBrickBlock(new Point(-60 + y * 60 - split, 440 + x * 40), isOnLeft));
            }
          }

          for (int i = 0; i < 2; i++)
          {
            Firehorn firebornOrb = new Firehorn(isOnLeft);
            segment.addObjectToSegment(firebornOrb);
            segment.addObjectToSegment(new FireHornTimedOrb(new Point(430, 270 + i * 70), (float)MathHelper.ToRadians(90), firebornOrb, isOnLeft));
          }

          segment.addObjectToSegment(new HealthDot(new Point(400, 90)));

          break;

        case 6:
          // The inner loop runs only for y = 0, so each side is a single zigzag column. Left x is
          // 30 or 0 and right x is 540 or 510, over seven rows from y 170 to 410.
          for (int x = 0; x < 7; x++)
          {
            int split = ((x % 2) * 30);
            for (int y = 0; y < 1; y++)
            {
              segment.addObjectToSegment(new FireBrickBlock(new Point(30 + y * 60 - split, 170 + x * 40), isOnLeft));
              segment.addObjectToSegment(new FireBrickBlock(new Point(540 + y * 60 - split, 170 + x * 40), isOnLeft));
            }
          }

          // Four timed orbs on the corners (450,180), (450,440), (90,440), (90,180). The angle
          // grows by 90 degrees per orb, giving 45, 135, 225 and 315 degrees.
          float angle = (float)MathHelper.ToRadians(45);

          Firehorn soo = new Firehorn(isOnLeft);
          segment.addObjectToSegment(soo);
          segment.addObjectToSegment(new FireHornTimedOrb(new Point(450, 180), angle, soo, isOnLeft));

          angle += (float)MathHelper.ToRadians(90);
          soo = new Firehorn(isOnLeft);
          segment.addObjectToSegment(soo);
          segment.addObjectToSegment(new FireHornTimedOrb(new Point(450, 180 + 260), angle, soo, isOnLeft));

          angle += (float)MathHelper.ToRadians(90);
          soo = new Firehorn(isOnLeft);
          segment.addObjectToSegment(soo);
          segment.addObjectToSegment(new FireHornTimedOrb(new Point(90, 180 + 260), angle, soo, isOnLeft));

          angle += (float)MathHelper.ToRadians(90);
          soo = new Firehorn(isOnLeft);
          segment.addObjectToSegment(soo);
          segment.addObjectToSegment(new FireHornTimedOrb(new Point(90, 180), angle, soo, isOnLeft));

          segment.addObjectToSegment(new HealthDot(new Point(260, 250)));
          break;

        case 7:
          // Here split is x*30, not alternating, so each lower row moves further out: left rows
          // start at x 0, -30, -60 and right rows at 420, 450, 480.
          for (int x = 0; x < 3; x++)
          {
            int split = ((x) * 30);
            for (int y = 0; y < 3; y++)
            {
              segment.addObjectToSegment(new FireBrickBlock(new Point(y * 60 - split, 200 + x * 40), isOnLeft));
              segment.addObjectToSegment(new FireBrickBlock(new Point(420 + y * 60 + split, 200 + x * 40), isOnLeft));
            }
          }

          Firehorn fhorne = new Firehorn(isOnLeft);
          segment.addObjectToSegment(fhorne);
          // Single swerve hazard at (250,420) aimed at 180 degrees, with 0 as its fourth argument;
          // case 8 passes 50 and case 16 passes 50 and 140.
          segment.addObjectToSegment(new FireHornSwerve(new Point(250, 420), (float)MathHelper.ToRadians(180), 0, fhorne, isOnLeft));

          random_lane = StaticUtilities.getRNG().Next(2);
          // Lane picks x 140 or 420.
          segment.addObjectToSegment(new HealthDot(new Point(140 + random_lane * 280, 400)));

          break;

        case 8:
          // Two rows of six bricks along the bottom right, from x 300 (second row 270), with a
          // three-brick ledge at x 270..390 on y 170.
          for (int x = 0; x < 2; x++)
          {
            int split = ((x % 2) * 30);
            for (int y = 0; y < 6; y++)
            {
              segment.addObjectToSegment(new FireBrickBlock(new Point(300 + y * 60 - split, 430 + x * 40), isOnLeft));
            }
          }

          for (int x = 0; x < 3; x++)
          {
            segment.addObjectToSegment(new FireBrickBlock(new Point(270 + x * 60, 170), isOnLeft));
          }

          Firehorn fhorn = new Firehorn(isOnLeft);
          segment.addObjectToSegment(fhorn);
          segment.addObjectToSegment(new FireHornSwerve(new Point(60, 310), (float)MathHelper.ToRadians(270), 50, fhorn, isOnLeft));

          segment.addObjectToSegment(new HealthDot(new Point(60, 180)));

          break;
        case 9:
          // The left pair steps leftward (x 120, 60, 0, then 90, 30, -30) and the right pair steps
          // rightward (410, 470, 530, then 440, 500, 560).
          for (int x = 0; x < 2; x++)
          {
            int split = ((x) * 30);
            for (int y = 0; y < 3; y++)
            {
              segment.addObjectToSegment(new FireBrickBlock(new Point(120 - y * 60 - split, 490 + x * 40), isOnLeft));
              segment.addObjectToSegment(new FireBrickBlock(new Point(410 + y * 60 + split, 490 + x * 40), isOnLeft));
            }
          }

          // Four bricks at x 175, 235, 295 and 355 on y 185.
          for (int x = 0; x < 4; x++)
          {
            segment.addObjectToSegment(new FireBrickBlock(new Point(175 + x * 60, 185), isOnLeft));
          }

          for (int i = 0; i < 2; i++)
          {
            Firehorn tempFirehorn = new Firehorn(isOnLeft);
            segment.addObjectToSegment(tempFirehorn);
            // Orbs sit at x 70 and 450. frame is written after construction, so 100 replaces
            // whatever the constructor set, for both orbs alike.
            FireHornTimedOrb fhto = new FireHornTimedOrb(new Point(70 + i * 380, 430), (float)MathHelper.ToRadians(180), tempFirehorn, isOnLeft);
            fhto.frame = 100;
            segment.addObjectToSegment(fhto);
          }

          segment.addObjectToSegment(new HealthDot(new Point(260, 80)));

          break;
        case 10:
          // Two FireballBacknForth at 160 and 460 with 90 as the second value for the second one;
          // case 28 repeats these numbers with BlueFireballBacknForth.
          segment.addObjectToSegment(new FireballBacknForth(isOnLeft, 160, 0));
          segment.addObjectToSegment(new FireballBacknForth(isOnLeft, 460, 90));

          // Three lanes here: x 40, 260 or 480.
          random_lane = StaticUtilities.getRNG().Next(3);
          segment.addObjectToSegment(new HealthDot(new Point(40 + random_lane * 220, 310)));
          break;

        case 11:
          // Four staircases. The bottom ones start at y 480 and go down 40; the top ones start at
          // y 170 and go up 40, which the minus sign in 170 - x*40 does. Left x runs 120, 60, 0
          // (row 1: 90, 30, -30) and right 530, 470, 410 (row 1: 560, 500, 440).
          for (int x = 0; x < 2; x++)
          {
            int split = ((x) * 30);
            for (int y = 0; y < 3; y++)
            {
              segment.addObjectToSegment(new FireBrickBlock(new Point(120 - y * 60 - split, 480 + x * 40), isOnLeft));
              segment.addObjectToSegment(new FireBrickBlock(new Point(530 - y * 60 + split, 480 + x * 40), isOnLeft));
              segment.addObjectToSegment(new FireBrickBlock(new Point(120 - y * 60 - split, 170 - x * 40), isOnLeft));
              segment.addObjectToSegment(new FireBrickBlock(new Point(530 - y * 60 + split, 170 - x * 40), isOnLeft));
            }
          }

          // The two sine-wave fireballs start at x -100 and 630 with opposite 1.6 values.
          segment.addObjectToSegment(new FireballSinWave(isOnLeft, -100, 1.6f, 0));
          segment.addObjectToSegment(new FireballSinWave(isOnLeft, 630, -1.6f, 0));
          segment.addObjectToSegment(new HealthDot(new Point(260, 150)));
          break;

        case 12:
          // Each pass adds one centre brick (x 240, then 300, on y 300) and a three-brick column
          // at x 30 or 500, y 300..380.
          for (int x = 0; x < 2; x++)
          {
            segment.addObjectToSegment(new FireBrickBlock(new Point(240 + x * 60, 300), isOnLeft));
            for (int y = 0; y < 3; y++)
            {
              segment.addObjectToSegment(new FireBrickBlock(new Point(30 + x * 470, 300 + y * 40), isOnLeft));
            }
          }

          segment.addObjectToSegment(new FireBrickBlock(new Point(270, 260), isOnLeft));

          // Both circular fireballs share centre (270,300) and all arguments except the third, 0
          // versus 180 degrees in radians.
          segment.addObjectToSegment(new FireballCircular(isOnLeft, new Point(270, 300), 0, -0.018f, 180));
          segment.addObjectToSegment(new FireballCircular(isOnLeft, new Point(270, 300), (float)MathHelper.ToRadians(180), -0.018f, 180));

          segment.addObjectToSegment(new HealthDot(new Point(410, 270)));
          break;

        case 13:
          segment.addObjectToSegment(new FireballCircular(isOnLeft, new Point(110, 170), 0, -0.1f, 50));
          // Opposite signs in the fourth argument (-0.1 vs 0.1), on centres at opposite corners.
          segment.addObjectToSegment(new FireballCircular(isOnLeft, new Point(430, 470), (float)MathHelper.ToRadians(180) - 0.1f, 0.1f, 50));

          Firehorn prettyHorn = new Firehorn(isOnLeft);
          segment.addObjectToSegment(prettyHorn);
          segment.addObjectToSegment(new FireHornTimedOrb(new Point(480, 210), (float)MathHelper.ToRadians(90) + 0.3f, prettyHorn, isOnLeft));

          segment.addObjectToSegment(new HealthDot(new Point(120, 370)));
          break;
        case 14:
          for (int x = 0; x < 3; x++)
          {
            // Per pass the last three arguments are (0, 0.028, 100), (0.7, -0.021, 170), (1.4,
            // 0.014, 240). Math.Pow(-1, x) flips the sign of the fourth argument each pass.
            segment.addObjectToSegment(new FireballCircular(isOnLeft, new Point(270, 300), 0.7f * x, (0.028f - 0.007f * x) * (float)Math.Pow(-1, x), 100 + 70 * x));
          }
          // The HealthDot uses the same point as the three circular fireballs' centre.
          segment.addObjectToSegment(new HealthDot(new Point(270, 300)));
          break;
        case 15:
        case 18:
          // Three bricks forming a small triangle: one at (260,250) over two at x 230 and 290.
          // Segments 15 and 18 share this case, but each call draws its own random lane.
          segment.addObjectToSegment(new FireBrickBlock(new Point(260, 250), isOnLeft));
          segment.addObjectToSegment(new FireBrickBlock(new Point(230, 290), isOnLeft));
          segment.addObjectToSegment(new FireBrickBlock(new Point(290, 290), isOnLeft));
          segment.addObjectToSegment(new FireballSpinningComet(isOnLeft, new Vector2(100, 130), new Vector2(0.5f, 1.4f)));
          segment.addObjectToSegment(new FireballSpinningComet(isOnLeft, new Vector2(630, -300), new Vector2(-0.7f, 1.4f)));
          random_lane = StaticUtilities.getRNG().Next(2);
          // Lane picks x 110 or 420.
          segment.addObjectToSegment(new HealthDot(new Point(110 + random_lane * 310, 290)));
          break;
        case 16:
          // Four short rows of three bricks near y 150/190. The right rows mirror the left ones
          // around x 530 - x: for example 0 pairs with 530 and -30 with 560.
          for (int i = 0; i < 3; i++)
          {
            segment.addObjectToSegment(new FireBrickBlock(new Point(i * 60, 150), isOnLeft));
            segment.addObjectToSegment(new FireBrickBlock(new Point(530 - i * 60, 150), isOnLeft));
            segment.addObjectToSegment(new FireBrickBlock(new Point(-30 + i * 60, 190), isOnLeft));
            segment.addObjectToSegment(new FireBrickBlock(new Point(560 - i * 60, 190), isOnLeft));
          }
          for (int x = 0; x < 3; x++)
          {
            // The middle row (x == 1) is pushed inward: left x 100, 130, 100 and right x 430, 400,
            // 430 on y 450, 490, 530.
            int offset = x==1?130:100;

            segment.addObjectToSegment(new FireBrickBlock(new Point(offset, 450 + x * 40), isOnLeft));
            segment.addObjectToSegment(new FireBrickBlock(new Point(530-offset, 450 + x * 40), isOnLeft));
          }

          Firehorn fhom = new Firehorn(isOnLeft);
          segment.addObjectToSegment(fhom);
          segment.addObjectToSegment(new FireHornSwerve(new Point(150, 350), (float)MathHelper.ToRadians(180), 50, fhom, isOnLeft));
          fhom = new Firehorn(isOnLeft);
          segment.addObjectToSegment(fhom);
          // Second swerve hazard, same angle as the first but with 140 instead of 50 as its fourth
          // argument.
          segment.addObjectToSegment(new FireHornSwerve(new Point(380, 350), (float)MathHelper.ToRadians(180), 140, fhom, isOnLeft));

          segment.addObjectToSegment(new HealthDot(new Point(270, 490)));
          break;

        case 17:
          // This FireHornOrb is given null instead of a Firehorn, and no Firehorn is added for it.
          segment.addObjectToSegment(new FireHornOrb(new Point(260, 120), 0f, null, isOnLeft));
          for (int x = 0; x < 4; x++)
          {
            // Four pendulums share the orb's point (260,120), with the last argument 70, 140, 210
            // and 280.
            segment.addObjectToSegment(new FireballPendulum(isOnLeft, new Point(260, 120), (x + 1) * 70));
          }

          random_lane = StaticUtilities.getRNG().Next(2);
          segment.addObjectToSegment(new HealthDot(new Point(110 + random_lane * 310, 440)));
          break;
        case 19:
          // Rows x 0..10 at y 100 + 40x, skipping rows 4 and 5, which leaves a gap at y 260..300.
          // Odd rows shift 30 right.
          for (int x = 0; x < 11; x++)
          {
            if (x == 4 || x == 5)
            {
              continue;
            }
            int split = ((x % 2) * 30);

            // Regular rows keep columns 0, 1, 8 and 9 (4 bricks). Rows 3 and 6 keep 0..3 and 7..9
            // (7 bricks), for 7*4 + 2*7 = 42 bricks. The empty if body is how the kept columns
            // fall through to the add below.
            for (int y = 0; y < 10; y++)
            {
              // if x == 3 or 6, only include 4 on the left and 3 on the right
              if ((x == 3 || x == 6) && (y <= 3 || y >= 7))
              {
                // including them
              }
              // else exclude the right two on the left, and the left two on the right
              else if (y > 1 && y < 8)
              {
                continue;
              }
              
              segment.addObjectToSegment(new FireBrickBlock(new Point(y * 60 + split, 100 + x * 40), isOnLeft));

            }
          }
          // A single FireballBacknForth at 280 with 0 as its last argument.
          segment.addObjectToSegment(new FireballBacknForth(isOnLeft, 280, 0));

          segment.addObjectToSegment(new HealthDot(new Point(270, 160)));
          break;
        case 20:
          // Two four-brick diamonds centred on x 270, one spanning y 140..220 and one spanning y
          // 410..490.
          for (int x = 0; x < 2; x++)
          {
            segment.addObjectToSegment(new FireBrickBlock(new Point(270, 140 + x * 270), isOnLeft));
            segment.addObjectToSegment(new FireBrickBlock(new Point(240, 180 + x * 270), isOnLeft));
            segment.addObjectToSegment(new FireBrickBlock(new Point(300, 180 + x * 270), isOnLeft));
            segment.addObjectToSegment(new FireBrickBlock(new Point(270, 220 + x * 270), isOnLeft));
          }

          // Corner staircases: rows of two bricks shift 30 outward per step, going down from y 50
          // at the top corners and up from y 560 at the bottom ones.
          for (int x = 0; x < 3; x++)
          {
            for (int y = 0; y < 2; y++)
            {
              segment.addObjectToSegment(new FireBrickBlock(new Point(y * 60 - x * 30, 50 + x * 40), isOnLeft));
              segment.addObjectToSegment(new FireBrickBlock(new Point(470 + y * 60 + x * 30, 50 + x * 40), isOnLeft));
              segment.addObjectToSegment(new FireBrickBlock(new Point(y * 60 - x * 30, 560 - x * 40), isOnLeft));
              segment.addObjectToSegment(new FireBrickBlock(new Point(470 + y * 60 + x * 30, 560 - x * 40), isOnLeft));
            }
          }

          // Side notches: on each side bricks at y 220 and 380 against the wall, and y 260 and 340
          // set 30 inward. The two extra bricks at x 470 and 530 on y 300 only bulge the right
          // side.
          for (int x = 0; x < 2; x++)
          {
            segment.addObjectToSegment(new FireBrickBlock(new Point(0, 220 + x * 160), isOnLeft));
            segment.addObjectToSegment(new FireBrickBlock(new Point(30, 260 + x * 80), isOnLeft));
            segment.addObjectToSegment(new FireBrickBlock(new Point(530, 220 + x * 160), isOnLeft));
            segment.addObjectToSegment(new FireBrickBlock(new Point(500, 260 + x * 80), isOnLeft));
          }
          segment.addObjectToSegment(new FireBrickBlock(new Point(470, 300), isOnLeft));
          segment.addObjectToSegment(new FireBrickBlock(new Point(530, 300), isOnLeft));

          Firehorn fheven = new Firehorn(isOnLeft);
          segment.addObjectToSegment(fheven);
          // Single timed orb near the left notch at (70,300), aimed at 270 degrees.
          segment.addObjectToSegment(new FireHornTimedOrb(new Point(70, 300), (float)MathHelper.ToRadians(270), fheven, isOnLeft));

          segment.addObjectToSegment(new HealthDot(new Point(140, 180)));
          break;
        case 21:
          // Traces a circle of radius 100 about (270,310). x2 and y2 are offsets, with y2 stepping
          // 40 from -100.
          float x2 = 0;
          float y2 = -100;
          for (int i = 0; i < 6; i++)
          {
            // The bricks' y values run from 210 to 410 in steps of 40.
            segment.addObjectToSegment(new FireBrickBlock(new Point(270 + (int)x2, (int)y2 + 310), isOnLeft));
            // The topmost (i == 0, where x2 is 0) and bottommost (i == 5) bricks sit on the centre
            // line, so they get no mirrored copy.
            if (i != 0 && i != 5)
            {
              segment.addObjectToSegment(new FireBrickBlock(new Point(270 - (int)x2, (int)y2 + 310), isOnLeft));
            }
            // Keeps x2² + y2² at its starting 10000, since new x2² = old x2² + old y2² - new y2².
            // Trace: y2 -100 -> x2 80, then 97.98, 97.98, 80. Bricks land at x 270±80 (y 250),
            // 270±97 (y 290 and 330), 270±80 (y 370). The int cast truncates 97.98 to 97.
            x2 = (float)Math.Sqrt(Math.Pow(y2,2) - Math.Pow(y2 + 40, 2) + Math.Pow(x2, 2));
            y2 += 40;
          }

          for (int x = 0; x < 2; x++)
          {
            // Four corner bricks per side pair: x 0 and 530 at y 120 and 510, plus x 30 and 500 at
            // y 80 and 550.
            segment.addObjectToSegment(new FireBrickBlock(new Point(0, 120 + 390 * x), isOnLeft));
            segment.addObjectToSegment(new FireBrickBlock(new Point(530, 120 + 390 * x), isOnLeft));
            segment.addObjectToSegment(new FireBrickBlock(new Point(30, 80 + 470 * x), isOnLeft));
            segment.addObjectToSegment(new FireBrickBlock(new Point(500, 80 + 470 * x), isOnLeft));
          }

          // Rotating (0,-180) and (0,180) by the same -2 radians keeps them opposite and 180 long,
          // so the two shots leave the centre point in opposite directions.
          Matrix rotation = Matrix.CreateRotationZ(-2f);
          segment.addObjectToSegment(new FireballCentralShot(isOnLeft, new Point(270, 310), Vector2.Transform(new Vector2(0, -180), rotation)));
          segment.addObjectToSegment(new FireballCentralShot(isOnLeft, new Point(270, 310), Vector2.Transform(new Vector2(0, 180), rotation)));


          random_lane = StaticUtilities.getRNG().Next(2);
          // Lane picks x 70 or 460, the left or right side of the ring.
          segment.addObjectToSegment(new HealthDot(new Point(70 + random_lane * 390, 310)));
          break;
        case 22:
          for (int x = 0; x < 3; x++)
          {
            Firehorn f1 = new Firehorn(isOnLeft);
            segment.addObjectToSegment(f1);
            segment.addObjectToSegment(new FireHornOrb(new Point(20, 380 + 80 * x), (float)MathHelper.ToRadians(45 + 180), f1, isOnLeft));

            Firehorn f2 = new Firehorn(isOnLeft);
            segment.addObjectToSegment(f2);
            segment.addObjectToSegment(new FireHornOrb(new Point(510, 380 + 80 * x), (float)MathHelper.ToRadians(135), f2, isOnLeft));
          }

          // Two three-brick triangles: top bricks at x 50 and 110 (then 410 and 470) on y 120,
          // with one brick between them below at y 160.
          for (int x = 0; x < 2; x++)
          {
            segment.addObjectToSegment(new FireBrickBlock(new Point(50 + x*360, 120), isOnLeft));
            segment.addObjectToSegment(new FireBrickBlock(new Point(110 + x * 360, 120), isOnLeft));
            segment.addObjectToSegment(new FireBrickBlock(new Point(80 + x * 360, 160), isOnLeft));
          }

          segment.addObjectToSegment(new HealthDot(new Point(260, 60)));
          break;
        case 23:
          // Four timed orbs whose angles are nudged off the quarter turns by -0.1, +0.5, +0.3 and
          // -0.4 radians. The Firehorn variable is reused after each is added.
          Firehorn foruzzie = new Firehorn(isOnLeft);
          segment.addObjectToSegment(foruzzie);
          segment.addObjectToSegment(new FireHornTimedOrb(new Point(50, 100), -0.1f, foruzzie, isOnLeft));

          foruzzie = new Firehorn(isOnLeft);
          segment.addObjectToSegment(foruzzie);
          segment.addObjectToSegment(new FireHornTimedOrb(new Point(250, 350), (float)MathHelper.ToRadians(90) + 0.5f, foruzzie, isOnLeft));

          foruzzie = new Firehorn(isOnLeft);
          segment.addObjectToSegment(foruzzie);
          segment.addObjectToSegment(new FireHornTimedOrb(new Point(290, 310), (float)MathHelper.ToRadians(180) + 0.3f, foruzzie, isOnLeft));

          foruzzie = new Firehorn(isOnLeft);
          segment.addObjectToSegment(foruzzie);
          segment.addObjectToSegment(new FireHornTimedOrb(new Point(280, 520), (float)MathHelper.ToRadians(270) - 0.4f, foruzzie, isOnLeft));

          random_lane = StaticUtilities.getRNG().Next(2);
          segment.addObjectToSegment(new HealthDot(new Point(100 + random_lane * 330, 330)));
          break;
        case 24:
          // A 5 by 8 wall. split is set by the row y here, so odd rows shift 30 left: x 160..400
          // on even rows and 130..370 on odd rows, for y 180..460.
          for (int x = 0; x < 5; x++)
          {
            for (int y = 0; y < 8; y++)
            {
              int split = (y % 2) * 30;
              segment.addObjectToSegment(new FireBrickBlock(new Point(160 - split + x * 60, 180 + y * 40), isOnLeft));
            }
          }

          random_lane = StaticUtilities.getRNG().Next(2);
          // Lane picks x 40 or 490, either side of the wall.
          segment.addObjectToSegment(new HealthDot(new Point(40 + random_lane * 450, 240)));
          break;
        case 25:
          for (int x = 0; x < 5; x++)
          {
            for (int y = 0; y < 7; y++)
            {
              // Skipping the interior (x 1..3, y 1..5) leaves a hollow frame of 5*7 - 3*5 = 20
              // bricks around x 140..380, y 170..410.
              if (y > 0 && y < 6 && x > 0 && x < 4)
              {
                continue;
              }
              segment.addObjectToSegment(new FireBrickBlock(new Point(140 + x * 60, 170 + y * 40), isOnLeft));
            }
          }

          // (260,290) is column 2 and row 3 of the frame grid, so this brick sits alone in the
          // middle of the hollow.
          segment.addObjectToSegment(new FireBrickBlock(new Point(260, 290), isOnLeft));
          
          for (int x = 0; x < 2; x++)
          {
            // Corner pairs near the bottom: x 0 and 530 on y 560, and x 30 and 500 on y 600.
            segment.addObjectToSegment(new FireBrickBlock(new Point(530 * x, 560), isOnLeft));
            segment.addObjectToSegment(new FireBrickBlock(new Point(30 + 470 * x, 600), isOnLeft));
          }

          Firehorn fhtu = new Firehorn(isOnLeft);
          segment.addObjectToSegment(fhtu);
          // Two timed orbs inside the frame facing opposite ways (90 and 270 degrees).
          segment.addObjectToSegment(new FireHornTimedOrb(new Point(200, 350), (float)MathHelper.ToRadians(90), fhtu, isOnLeft));

          fhtu = new Firehorn(isOnLeft);
          segment.addObjectToSegment(fhtu);
          segment.addObjectToSegment(new FireHornTimedOrb(new Point(320, 350), (float)MathHelper.ToRadians(270), fhtu, isOnLeft));

          random_lane = StaticUtilities.getRNG().Next(2);
          segment.addObjectToSegment(new HealthDot(new Point(60 + random_lane * 420, 230)));
          break;
        case 26:
          // Four bricks at the corners of a square: x 120 or 410 and y 140 or 430.
          for (int x = 0; x < 2; x++)
          {
            for (int y = 0; y < 2; y++)
            {
              segment.addObjectToSegment(new FireBrickBlock(new Point(120 + x * 290, 140 + y * 290), isOnLeft));
            }
          }
          // Both half-circle fireballs share centre (270,290) with opposite (140,0) and (-140,0)
          // vectors. The HealthDot below sits on that same centre.
          segment.addObjectToSegment(new FireballHalfCircle(isOnLeft, new Point(270, 290), new Vector2(140, 0)));
          segment.addObjectToSegment(new FireballHalfCircle(isOnLeft, new Point(270, 290), new Vector2(-140, 0)));
          segment.addObjectToSegment(new HealthDot(new Point(270, 290)));
          break;

        case 27:
          // Unlike most hazards here, this BlueFireballFigure8 is built without the side flag.
          segment.addObjectToSegment(new BlueFireballFigure8(new Point(270, 230)));
          for (int x = 0; x < 2; x++)
          {
            for (int y = 0; y < 2; y++)
            {
              segment.addObjectToSegment(new FireBrickBlock(new Point(150 + x * 230, 440 + y * 40), isOnLeft));
            }
          }

          random_lane = StaticUtilities.getRNG().Next(2);
          segment.addObjectToSegment(new HealthDot(new Point(180 + random_lane * 180, 230)));
          break;

        case 28:
          for (int x = 0; x < 3; x++)
          {
            segment.addObjectToSegment(new FireBrickBlock(new Point(200 + x * 60, 320), isOnLeft));
          }
          segment.addObjectToSegment(new FireBrickBlock(new Point(140, 280), isOnLeft));
          segment.addObjectToSegment(new FireBrickBlock(new Point(140, 360), isOnLeft));
          segment.addObjectToSegment(new FireBrickBlock(new Point(380, 280), isOnLeft));
          segment.addObjectToSegment(new FireBrickBlock(new Point(380, 360), isOnLeft));
          // Same 160/90 and 460/90 numbers as case 10, but the blue variant takes no side flag.
          segment.addObjectToSegment(new BlueFireballBacknForth(160, 0));
          segment.addObjectToSegment(new BlueFireballBacknForth(460, 90));
          segment.addObjectToSegment(new HealthDot(new Point(260, 250)));
          break;
        case 29:
          for (int x = 0; x < 4; x++)
          {
            // Four rocking fireballs on x 270 at y 220, 300, 380 and 460. Their second argument
            // alternates between 0 and 90.
            segment.addObjectToSegment(new BlueFireballRocking(new Point(270, 220 + x * 80), x % 2 * 90));
          }
          
          random_lane = StaticUtilities.getRNG().Next(2);
          segment.addObjectToSegment(new HealthDot(new Point(90 + random_lane * 360, 350)));
          break;

        case 30:
          // Four two-brick diagonals around an open middle: the upper pairs step down-inward from
          // y 200, and the lower pairs step up-inward from y 450.
          for (int x = 0; x < 2; x ++)
          {
            segment.addObjectToSegment(new FireBrickBlock(new Point(130 + x * 30, 200 + x * 40), isOnLeft));
            segment.addObjectToSegment(new FireBrickBlock(new Point(390 - x * 30,200 + x * 40), isOnLeft));
            segment.addObjectToSegment(new FireBrickBlock(new Point(130 + x * 30, 450 - x * 40), isOnLeft));
            segment.addObjectToSegment(new FireBrickBlock(new Point(390 - x * 30,450 - x * 40), isOnLeft));
          }

          // Three lanes along y 325: x 60, 270 or 480.
          random_lane = StaticUtilities.getRNG().Next(3);
          segment.addObjectToSegment(new HealthDot(new Point(60 + random_lane * 210, 325)));
          break;

        case 31:
        case 32:
          // A plus shape centred on (270,300): five bricks across at x 150..390 and six down at y
          // 180..420. x == 3 is skipped because (270,300) is already the centre brick of the
          // horizontal row.
          for (int x = 0; x < 5; x++)
          {
            segment.addObjectToSegment(new FireBrickBlock(new Point(150 + x * 60, 300), isOnLeft));
          }

          for (int x = 0; x < 7; x++)
          {
            if (x == 3)
            {
              continue;
            }
            segment.addObjectToSegment(new FireBrickBlock(new Point(270, 180 + x * 40), isOnLeft));
          }

          // One random quadrant of four gets the HealthDot and the other three get timed orbs.
          random_lane = StaticUtilities.getRNG().Next(4);
          for (int x = 0; x < 4; x++)
          {
            // Rotates (100,0) by 45 + 90x degrees to reach the four diagonal quadrants. For x = 0
            // the vector is about (70.7,70.7), placed at (340,370); the int casts truncate toward
            // zero, so the others land at (200,370), (200,230) and (340,230).
            Vector2 vect = Vector2.Transform(new Vector2(100, 0), Matrix.CreateRotationZ((float)MathHelper.ToRadians(45) + x * (float)MathHelper.ToRadians(90)));
            if (x == random_lane)
            {
              segment.addObjectToSegment(new HealthDot(new Point(270 + (int)vect.X, 300 + (int)vect.Y)));
              continue;
            }

            Firehorn fhum = new Firehorn(isOnLeft);
            segment.addObjectToSegment(fhum);
            // The orb angle is 45 + (x-1)*90 degrees, a quarter turn behind the angle used to
            // place it: for example -45 degrees for the x = 0 quadrant.
            segment.addObjectToSegment(new FireHornTimedOrb(new Point(270 + (int)vect.X, 300 + (int)vect.Y), (float)MathHelper.ToRadians(45) + (x - 1) * (float)MathHelper.ToRadians(90), fhum, isOnLeft));
          }
          break;
      }
    }
    
  }
}
