/*
 * Builds the wormhole stage by giving the LevelGenerator base a fixed catalogue of 33 hand-placed
 * obstacle layouts, along with its background, its song and its placement rules. The base class
 * makes the calls. makeSegment fills one SpaceRendererSegment with the objects for a given layout
 * index, and isSegmentAllowedHere can reject a proposed layout index for a given slot of the byte
 * array being filled. Every layout index from 0 to 32 adds exactly one HealthDot, some at a
 * position picked with the shared random generator from StaticUtilities. The placement rules keep
 * some layouts out of the array's last two slots, and they make layouts 8, 15, 24 and 30 depend on
 * other layouts appearing at higher slots.
 */
using Microsoft.Xna.Framework;
using SpaceTennis.FieldOfView;
using SpaceTennis.LevelObjects;
using SpaceTennis.Misc;
using SpaceTennis.LevelBackgrounds;

namespace SpaceTennis.LevelGeneration {
	/// <summary>
	/// Holds no state of its own; each override either returns a constant or works only from its
	/// arguments and the shared random generator.
	/// </summary>
	class WormholeLevel : LevelGenerator {

		/// <summary>
		/// The switch in makeSegment has labels 0 through 32, which is 33 values; an index outside
		/// those labels adds nothing to the segment.
		/// </summary>
		protected override int getAvailableSegmentsCount() { return 33; }
		/// <summary>
		/// Equal to the available count, though layouts 9 and 31 build identical content, as do 13
		/// and 32.
		/// </summary>
		protected override int getSegmentsToGenerate() { return 33; }

		/// <summary>
		/// isOnLeft is passed straight through, so each side gets its own WormholeBackground
		/// instance.
		/// </summary>
		protected override BackgroundRenderer makeBackground(bool isOnLeft) { return new WormholeBackground(isOnLeft); }

		/// <summary>
		/// The same song is returned for every side and segment.
		/// </summary>
		protected override FieldOfViewHandler.Song getSong() { return FieldOfViewHandler.Song.WORMHOLE_CANON; }

		/// <summary>
		/// Adds the objects for one layout index to segment; isOnLeft is not read, so both sides
		/// receive identical objects for the same index.
		/// </summary>
		protected override void makeSegment(SpaceRendererSegment segment, int segmentIndex, bool isOnLeft) {
			// Holds the random pick that places the HealthDot in cases that randomize it; cases
			// that don't assign it never read it.
			int randomStart = 0;

			switch (segmentIndex) {
				case 0:
					segment.addObjectToSegment(new RotaryPhoneLine());
					// Three signals at x 60, 185 and 310, from 60 + 125 * i.
					for (int i = 0; i < 3; i++) { segment.addObjectToSegment(new RotaryPhoneSignal(60 + 125 * i)); }
					segment.addObjectToSegment(new RotaryPhone(new Point(450, 90)));
					segment.addObjectToSegment(new HealthDot(new Point(250, 200)));
					break;
				case 1:
					// Each AntGlassWalkHandler is added to the segment and also handed to one pane
					// and two carriers, so those three objects share it; the second group passes
					// 60 where the first passes 0.
					AntGlassWalkHandler walkHandler0 = new AntGlassWalkHandler(0);
					segment.addObjectToSegment(walkHandler0);
					segment.addObjectToSegment(new AntGlassPane(new Point(60, 380), walkHandler0));
					segment.addObjectToSegment(new AntGlassCarrier(new Point(10, 430), false, walkHandler0));
					segment.addObjectToSegment(new AntGlassCarrier(new Point(270, 430), true, walkHandler0));
					AntGlassWalkHandler walkHandler1 = new AntGlassWalkHandler(60);
					segment.addObjectToSegment(walkHandler1);
					segment.addObjectToSegment(new AntGlassPane(new Point(180, 100), walkHandler1));
					segment.addObjectToSegment(new AntGlassCarrier(new Point(130, 150), false, walkHandler1));
					segment.addObjectToSegment(new AntGlassCarrier(new Point(390, 150), true, walkHandler1));
					// Next(2) yields 0 or 1, so the HealthDot lands at x 170 or 320.
					randomStart = StaticUtilities.getRNG().Next(2);
					segment.addObjectToSegment(new HealthDot(new Point(170 + randomStart * 150, 300)));
					break;
				case 2:
					segment.addObjectToSegment(new FruitCannon(new Point(30, 470), 2, 95, 4));
					segment.addObjectToSegment(new FruitCannon(new Point(30, 260), 30, 95, 4));
					segment.addObjectToSegment(new FruitCannon(new Point(30, 50), 30, 65, 7));
					// Puts the HealthDot at y 190 or 400.
					randomStart = StaticUtilities.getRNG().Next(2);
					segment.addObjectToSegment(new HealthDot(new Point(70, 190 + 210 * randomStart)));
					break;
				case 3:
					// Each frog is three objects at one anchor point, added back, tongue, front;
					// only the tongue's Point and last argument change per frog, with x offsets
					// -100, -500, -400 and values -14, -1, -3.
					segment.addObjectToSegment(new AlienFrogBack(new Point(0, 500)));
					segment.addObjectToSegment(new AlienFrogTongue(new Point(-100, 500), -14));
					segment.addObjectToSegment(new AlienFrogFront(new Point(0, 500)));
					segment.addObjectToSegment(new AlienFrogBack(new Point(0, 300)));
					segment.addObjectToSegment(new AlienFrogTongue(new Point(-500, 300), -1));
					segment.addObjectToSegment(new AlienFrogFront(new Point(0, 300)));
					segment.addObjectToSegment(new AlienFrogBack(new Point(0, 80)));
					segment.addObjectToSegment(new AlienFrogTongue(new Point(-400, 80), -3));
					segment.addObjectToSegment(new AlienFrogFront(new Point(0, 80)));
					segment.addObjectToSegment(new HealthDot(new Point(70, 220)));
					break;
				case 4:
					// Three planes start at negative x with positive x velocity and one starts at
					// x 1550 with negative x velocity; all four move with positive y velocity.
					segment.addObjectToSegment(new PaperPlane(new Point(-200, 300), new Vector2(3.5f, 1.1f)));
					segment.addObjectToSegment(new PaperPlane(new Point(-450, 90), new Vector2(2.5f, 1.0f)));
					segment.addObjectToSegment(new PaperPlane(new Point(1550, -300), new Vector2(-5.5f, 2.0f)));
					segment.addObjectToSegment(new PaperPlane(new Point(-950, -70), new Vector2(4.5f, 0.5f)));
					// Puts the HealthDot at x 100 or 450.
					randomStart = StaticUtilities.getRNG().Next(2);
					segment.addObjectToSegment(new HealthDot(new Point(100 + 350 * randomStart, 340)));
					break;
				case 5:
					// Generators come in mirrored pairs: the left one moves with (6, -6.39) and
					// the right with (-6, -6.39), each beside a toilet whose flag is false on the
					// left and true on the right.
					segment.addObjectToSegment(new KillerWhaleGenerator(new Point(- 50, 350), new Point(-50, 350), new Vector2(6, -6.39f), 0));
					segment.addObjectToSegment(new KillerWhaleGenerator(new Point(350, 350), new Point(350, 350), new Vector2(-6, -6.39f), 0));
					segment.addObjectToSegment(new KillerWhaleToilet(new Point(-50, 350), false));
					segment.addObjectToSegment(new KillerWhaleToilet(new Point(380, 350), true));
					// In this upper pair the first Point sits 2 units inside the second (-48 vs
					// -50, 348 vs 350), whereas the lower pair passes equal Points.
					segment.addObjectToSegment(new KillerWhaleGenerator(new Point(- 48, 90), new Point(-50, 90), new Vector2(6, -6.39f), 0));
					segment.addObjectToSegment(new KillerWhaleGenerator(new Point(348, 90), new Point(350, 90), new Vector2(-6, -6.39f), 0));
					segment.addObjectToSegment(new KillerWhaleToilet(new Point(-50, 90), false));
					segment.addObjectToSegment(new KillerWhaleToilet(new Point(380, 90), true));
					segment.addObjectToSegment(new HealthDot(new Point(270, 180)));
					break;
				case 6:
					// Twelve TrailBalls share centre (260, 300), 210 and speed -0.023; the first
					// six take third arguments 0 to 1.45 and the last six add 3.14 to each (0.97 +
					// 3.14 = 4.11), with last arguments 85, 60, 50, 45, 45, 45 in both groups.
					segment.addObjectToSegment(new TrailBall(new Point(260, 300), 210, 0, -0.023f, 85));
					segment.addObjectToSegment(new TrailBall(new Point(260, 300), 210, 0.4f, -0.023f, 60));
					segment.addObjectToSegment(new TrailBall(new Point(260, 300), 210, 0.73f, -0.023f, 50));
					segment.addObjectToSegment(new TrailBall(new Point(260, 300), 210, 0.97f, -0.023f, 45));
					segment.addObjectToSegment(new TrailBall(new Point(260, 300), 210, 1.2f, -0.023f, 45));
					segment.addObjectToSegment(new TrailBall(new Point(260, 300), 210, 1.45f, -0.023f, 45));
					segment.addObjectToSegment(new TrailBall(new Point(260, 300), 210, 3.14f, -0.023f, 85));
					segment.addObjectToSegment(new TrailBall(new Point(260, 300), 210, 3.54f, -0.023f, 60));
					segment.addObjectToSegment(new TrailBall(new Point(260, 300), 210, 3.87f, -0.023f, 50));
					segment.addObjectToSegment(new TrailBall(new Point(260, 300), 210, 4.11f, -0.023f, 45));
					segment.addObjectToSegment(new TrailBall(new Point(260, 300), 210, 4.34f, -0.023f, 45));
					segment.addObjectToSegment(new TrailBall(new Point(260, 300), 210, 4.59f, -0.023f, 45));
					// The HealthDot sits on the shared centre of the twelve balls.
					segment.addObjectToSegment(new HealthDot(new Point(260, 300)));
					break;
				case 7:
					// Two left-side fans at y 420 and 210 face the spike wall at x 450;
					// isSegmentAllowedHere only lets layout 8, which reuses these fan types, in
					// when 7 sits at a higher slot.
					segment.addObjectToSegment(new FanRotor(new Point(30, 420), false));
					segment.addObjectToSegment(new FanRotor(new Point(30, 210), false));
					segment.addObjectToSegment(new FanRotorWindBlow(new Point(30, 420), false));
					segment.addObjectToSegment(new FanRotorWindBlow(new Point(30, 210), false));
					segment.addObjectToSegment(new WallSpikes(new Point(450, 140), 14, false));
					segment.addObjectToSegment(new HealthDot(new Point(160, 240)));
					break;
				case 8:
					// One fan is on the left with flag false and one on the right at x 500 with
					// flag true; each FanRotor is paired with a FanRotorWindBlow at the same point
					// and flag.
					segment.addObjectToSegment(new FanRotor(new Point(30, 180), false));
					segment.addObjectToSegment(new FanRotorWindBlow(new Point(30, 180), false));
					segment.addObjectToSegment(new FanRotor(new Point(500, 380), true));
					segment.addObjectToSegment(new FanRotorWindBlow(new Point(500, 380), true));
					// Three balls around (390, 220) take third arguments 0, 2.2 and 3.7 and share
					// speed -0.075.
					segment.addObjectToSegment(new TrailBall(new Point(390, 220), 40, 0, -0.075f, 70));
					segment.addObjectToSegment(new TrailBall(new Point(390, 220), 40, 2.2f, -0.075f, 55));
					segment.addObjectToSegment(new TrailBall(new Point(390, 220), 40, 3.7f, -0.075f, 45));
					segment.addObjectToSegment(new HealthDot(new Point(430, 100)));
					break;
				case 9:
				// Index 31 shares this layout with 9; the two spike walls at x 450 and -20 carry
				// opposite flags.
				case 31:
					segment.addObjectToSegment(new WallSpikes(new Point(450, 100), 18, false));
					segment.addObjectToSegment(new WallSpikes(new Point(-20, 100), 18, true));
					segment.addObjectToSegment(new TrailBall(new Point(160, 480), 30, 0, 0.075f, 70));
					segment.addObjectToSegment(new TrailBall(new Point(240, 430), 20, 1, -0.09f, 50));
					segment.addObjectToSegment(new TrailBall(new Point(380, 170), 30, 2, 0.075f, 70));
					segment.addObjectToSegment(new TrailBall(new Point(300, 220), 20, 2.3f, -0.09f, 50));
					// Puts the HealthDot at x 150 or 400.
					randomStart = StaticUtilities.getRNG().Next(2);
					segment.addObjectToSegment(new HealthDot(new Point(150 + 250 * randomStart, 325)));
					break;
				// The broccoli pair mirrors: -1.6 with 0.02 on the left, 0 with -0.02 on the
				// right.
				case 10:
					segment.addObjectToSegment(new RotatingBroccoli(new Point(80, 260), -1.6f, 0.02f));
					segment.addObjectToSegment(new RotatingBroccoli(new Point(440, 260), 0, -0.02f));
					// Six forks per side, spaced 260 apart: left forks at x -100 down to -1400
					// with 4, right forks at x 535 up to 1835 with -4.
					for (int i = 0; i < 6; i++) {
						segment.addObjectToSegment(new DinnerFork(new Point(-100 - i * 260, 450), 150, 70, 4, false));
						segment.addObjectToSegment(new DinnerFork(new Point(535 + i * 260, 450), 280, 70, -4, true));
					}
					segment.addObjectToSegment(new HealthDot(new Point(280, 100)));
					break;
				case 11:
					// The horses mirror each other: one starts at x 800 with -2, the other at x
					// -50 with 2, and both boolean flags swap between them.
					segment.addObjectToSegment(new RockingHorse(new Point(800, 190), false, -2, true));
					segment.addObjectToSegment(new RockingHorse(new Point(-50, 440), true, 2, false));
					segment.addObjectToSegment(new HealthDot(new Point(200, 320)));
					break;
				case 12:
					segment.addObjectToSegment(new SkullBalloon(new Point(40, 100), SkullBalloon.SkullType.SKULL_SPIKES_NEGATIVE, 0));
					segment.addObjectToSegment(new SkullBalloon(new Point(200, 360), SkullBalloon.SkullType.NO_SKULL, 25));
					segment.addObjectToSegment(new SkullBalloon(new Point(420, 300), SkullBalloon.SkullType.SKULL_BUCKET, 40));
					segment.addObjectToSegment(new SkullBalloon(new Point(300, 130), SkullBalloon.SkullType.NO_SKULL, 50));
					segment.addObjectToSegment(new HealthDot(new Point(450, 130)));
					break;
				case 13:
				// Index 32 reuses layout 13.
				case 32:
					segment.addObjectToSegment(new WallSpikes(new Point(460, 100), 18, false));
					segment.addObjectToSegment(new WallSpikes(new Point(-30, 100), 18, true));
					// Next(4) picks an underlying value from 0 to 3 and casts it to SkullType, so
					// each of the five balloons gets its own random type.
					segment.addObjectToSegment(new SkullBalloon(new Point(180, 100), (SkullBalloon.SkullType)StaticUtilities.getRNG().Next(4), 20));
					segment.addObjectToSegment(new SkullBalloon(new Point(275, 110), (SkullBalloon.SkullType)StaticUtilities.getRNG().Next(4), 30));
					segment.addObjectToSegment(new SkullBalloon(new Point(370, 120), (SkullBalloon.SkullType)StaticUtilities.getRNG().Next(4), 40));
					segment.addObjectToSegment(new SkullBalloon(new Point(75, 400), (SkullBalloon.SkullType)StaticUtilities.getRNG().Next(4), 10));
					segment.addObjectToSegment(new SkullBalloon(new Point(170, 410), (SkullBalloon.SkullType)StaticUtilities.getRNG().Next(4), 20));
					segment.addObjectToSegment(new HealthDot(new Point(250, 350)));
					break;
				case 14:
					// Under and over parts share one point and are added under first, then over,
					// as the toaster parts are in cases 21 and 22.
					segment.addObjectToSegment(new PiggyBankUnder(new Point(150, 350)));
					segment.addObjectToSegment(new PiggyBankOver(new Point(150, 350)));
					segment.addObjectToSegment(new HealthDot(new Point(250, 270)));
					break;
				case 15:
					// isSegmentAllowedHere only admits this layout when layouts 2 and 17, both of
					// which contain a FruitCannon, are at higher slots.
					segment.addObjectToSegment(new FruitCannonRed(new Point(30, 400)));
					segment.addObjectToSegment(new FruitCannonRed(new Point(30, 190)));
					segment.addObjectToSegment(new WallSpikes(new Point(460, 70), 6, false));
					segment.addObjectToSegment(new HealthDot(new Point(460, 270)));
					break;
				case 16:
					// Each pass places one ball per side at y 100 + i * 100, from 100 to 500; for
					// i = 0 the left speed is -0.09 and the right 0.09, and the signs flip for i =
					// 1, alternating down each column.
					for (int i = 0; i < 5; i++) {
						float speed = 0.09f;
						if (i % 2 == 0) { speed *= -1; }
						segment.addObjectToSegment(new TrailBall(new Point(50, 100 + i * 100), 30, 0, speed, 50));
						segment.addObjectToSegment(new TrailBall(new Point(480, 100 + i * 100), 30, 0, speed *-1, 50));
					}
					for (int i = 0; i < 5; i++) {
						// Five balls share the far centre (280, 1500) and 1350, with third
						// arguments 0.2, 0.9, 1.6, 2.3 and 3.0 from 0.7 * i + 0.2.
						segment.addObjectToSegment(new TrailBall(new Point(280, 1500), 1350, 0.7f * i + 0.2f, 0.01f, 50));
					}
					segment.addObjectToSegment(new HealthDot(new Point(280, 180)));
					break;
				case 17:
					segment.addObjectToSegment(new FruitCannon(new Point(30, 490), 2, 95, 4));
					segment.addObjectToSegment(new SkullBalloon(new Point(35, 220), SkullBalloon.SkullType.SKULL_WORRY, 0));
					segment.addObjectToSegment(new SkullBalloon(new Point(240, 240), SkullBalloon.SkullType.NO_SKULL, 30));
					segment.addObjectToSegment(new SkullBalloon(new Point(445, 230), SkullBalloon.SkullType.SKULL_SPIKES_NEGATIVE, 10));
					segment.addObjectToSegment(new SkullBalloon(new Point(140, 50), SkullBalloon.SkullType.SKULL_BUCKET, 50));
					// Next(3) yields 0 to 2, so the HealthDot lands at x 70, 270 or 470.
					randomStart = StaticUtilities.getRNG().Next(3);
					segment.addObjectToSegment(new HealthDot(new Point(70 + randomStart * 200, 180)));
					break;
				case 18:
					// All three Scissors start at negative x, from -50 out to -900.
					segment.addObjectToSegment(new Scissors(new Point(-50, 470), 4, 0, 2));
					segment.addObjectToSegment(new Scissors(new Point(-900, 290), 2, 0, 5));
					segment.addObjectToSegment(new Scissors(new Point(-700, 100), 4, 30, 3));
					// Puts the HealthDot at x 120 or 470.
					randomStart = StaticUtilities.getRNG().Next(2);
					segment.addObjectToSegment(new HealthDot(new Point(120 + randomStart * 350, 100)));
					break;
				case 19:
					segment.addObjectToSegment(new BottleShip(new Point(10, 420), 0));
					segment.addObjectToSegment(new BottleShip(new Point(10, 140), 19));
					segment.addObjectToSegment(new HealthDot(new Point(280, 250)));
					break;
				case 20:
					segment.addObjectToSegment(new SkullBalloon(new Point(20, 340), SkullBalloon.SkullType.SKULL_SPIKES_NEGATIVE, 0));
					segment.addObjectToSegment(new SkullBalloon(new Point(130, 360), SkullBalloon.SkullType.NO_SKULL, 30));
					segment.addObjectToSegment(new TrailBall(new Point(380, 130), 30, 0, 0.09f, 70));
					segment.addObjectToSegment(new WallSpikes(new Point(460, 70), 3, false));
					segment.addObjectToSegment(new WallSpikes(new Point(-30, 200), 3, true));
					segment.addObjectToSegment(new HealthDot(new Point(60, 90)));
					break;
				case 21:
					// Each toaster is three objects at one point: ToasterUnder, then the
					// ToastShooter, then ToasterOver; case 22 repeats this order.
					segment.addObjectToSegment(new ToasterUnder(new Point(30, 440)));
					segment.addObjectToSegment(new ToastShooter(new Point(30, 440), 15, 0.4f, 45));
					segment.addObjectToSegment(new ToasterOver(new Point(30, 440)));
					segment.addObjectToSegment(new ToasterUnder(new Point(380, 440)));
					segment.addObjectToSegment(new ToastShooter(new Point(380, 440), 15, 0.4f, 45));
					segment.addObjectToSegment(new ToasterOver(new Point(380, 440)));
					segment.addObjectToSegment(new SkullBalloon(new Point(230, 70), SkullBalloon.SkullType.SKULL_BUCKET, 0));
					// Puts the HealthDot at x 100 or 440.
					randomStart = StaticUtilities.getRNG().Next(2);
					segment.addObjectToSegment(new HealthDot(new Point(100 + randomStart * 340, 130)));
					break;
				case 22:
					segment.addObjectToSegment(new WallSpikes(new Point(450, 100), 5, false));
					segment.addObjectToSegment(new WallSpikes(new Point(-20, 100), 5, true));
					segment.addObjectToSegment(new ToasterUnder(new Point(200, 480)));
					segment.addObjectToSegment(new ToastShooter(new Point(200, 480), 16.5f, 0.3f, 35));
					segment.addObjectToSegment(new ToasterOver(new Point(200, 480)));
					segment.addObjectToSegment(new FruitCannon(new Point(5, 290), 20, 110, 4));
					segment.addObjectToSegment(new HealthDot(new Point(260, 280)));
					break;
				case 23:
					// The lower row of clefs uses 1.4 and spans x -450 to 300; the upper row uses
					// -1.4 and spans x 250 to 1030.
					segment.addObjectToSegment(new TrebleClef(new Point(300, 370), "trebleclef", 1.4f));
					segment.addObjectToSegment(new TrebleClef(new Point(50, 400), "trebleclef2a", 1.4f));
					segment.addObjectToSegment(new TrebleClef(new Point(-220, 400), "trebleclef3a", 1.4f));
					segment.addObjectToSegment(new TrebleClef(new Point(-450, 370), "trebleclef", 1.4f));
					segment.addObjectToSegment(new TrebleClef(new Point(250, 90), "trebleclef2a", -1.4f));
					segment.addObjectToSegment(new TrebleClef(new Point(480, 90), "trebleclef2b", -1.4f));
					segment.addObjectToSegment(new TrebleClef(new Point(780, 60), "trebleclef", -1.4f));
					segment.addObjectToSegment(new TrebleClef(new Point(1030, 90), "trebleclef3a", -1.4f));
					// Puts the HealthDot at x 100 or 440.
					randomStart = StaticUtilities.getRNG().Next(2);
					segment.addObjectToSegment(new HealthDot(new Point(100 + randomStart * 340, 340)));
					break;
				case 24:
					segment.addObjectToSegment(new FanRotor(new Point(30, 200), false));
					segment.addObjectToSegment(new FanRotorWindBlow(new Point(30, 200), false));
					for (int i = 0; i < 2; i++) {
						// Two clefs at x 120 and 400 with 0 as last argument; this layout is only
						// allowed when 23 is at a higher slot.
						segment.addObjectToSegment(new TrebleClef(new Point(120 + i * 280, 300), "trebleclef", 0));
					}
					segment.addObjectToSegment(new TrebleClef(new Point(110, 10), "trebleclef2b", 0));
					segment.addObjectToSegment(new HealthDot(new Point(120, 200)));
					break;
				case 25:
					// The mine is created first so the broom can be given a reference to it.
					MinesweeperMine mine = new MinesweeperMine(new Point(380, 480));
					segment.addObjectToSegment(mine);
					segment.addObjectToSegment(new MinesweeperBroom(new Point(500, 300), -1.3f, mine));
					segment.addObjectToSegment(new HealthDot(new Point(250, 120)));
					break;
				case 26:
					for (int i = 0; i < 4; i++) {
						// The lower row at x 280, 10, -260, -530 casts i (0 to 3) to EmotionType;
						// the upper row at x 150, -120, -390, -660 casts i + 2 (2 to 5).
						segment.addObjectToSegment(new FaceBlock(new Point(280 - i * 270, 450), (FaceBlock.EmotionType)i, false));
						segment.addObjectToSegment(new FaceBlock(new Point(150 - i * 270, 180), (FaceBlock.EmotionType)(i + 2), false));
					}
					// Puts the HealthDot at x 130 or 430; cases 27 and 28 use the same pair of x
					// values.
					randomStart = StaticUtilities.getRNG().Next(2);
					segment.addObjectToSegment(new HealthDot(new Point(130 + randomStart * 300, 320)));
					break;
				case 27:
					segment.addObjectToSegment(new AtariCar(new Point(-200, 400), 2, 8, new Color(230, 80, 80)));
					segment.addObjectToSegment(new AtariCar(new Point(-700, 170), 3, 6, new Color(80, 80, 230)));
					randomStart = StaticUtilities.getRNG().Next(2);
					segment.addObjectToSegment(new HealthDot(new Point(130 + randomStart * 300, 220)));
					break;
				case 28:
					segment.addObjectToSegment(new ClockPendulum(new Point(260, 170)));
					segment.addObjectToSegment(new WallSpikes(new Point(450, 400), 5, false));
					segment.addObjectToSegment(new WallSpikes(new Point(-20, 400), 5, true));
					randomStart = StaticUtilities.getRNG().Next(2);
					segment.addObjectToSegment(new HealthDot(new Point(130 + randomStart * 300, 350)));
					break;
				case 29:
					// One ball gets -1.5 and 0 as its numbers, the other 0 and -9.8.
					segment.addObjectToSegment(new SoccerBall(new Point(520, 390), -1.5f, 0));
					segment.addObjectToSegment(new SoccerBall(new Point(400, 270), 0, -9.8f));
					segment.addObjectToSegment(new HealthDot(new Point(110, 160)));
					break;
				case 30:
					// Like layout 24, this one is only allowed when 23 sits at a higher slot.
					segment.addObjectToSegment(new FanRotor(new Point(500, 410), true));
					segment.addObjectToSegment(new FanRotorWindBlow(new Point(500, 410), true));
					segment.addObjectToSegment(new FruitCannon(new Point(20, 290), 2, 100, 4));
					segment.addObjectToSegment(new TrebleClef(new Point(350, 50), "trebleclef2a", 0));
					segment.addObjectToSegment(new HealthDot(new Point(130, 120)));
					break;
			}
		}

		/// <summary>
		/// Judges a proposed layout index for one slot of segmentArray; it only reads the array,
		/// never writing through the ref, and looks only at slots above segmentIndex.
		/// </summary>
		protected override bool isSegmentAllowedHere(ref byte[] segmentArray, int segmentIndex, byte proposedSegment) {
			// For a 33-slot array, slots 31 and 32 reject layouts 7, 8, 10, 14, 16, 19 and 22,
			// while slot 30 accepts them since 30 < 31; this check runs first, so 8 is refused
			// there even when 7 is present.
			if (segmentIndex >= segmentArray.Length - 2 && (proposedSegment == 7 || proposedSegment == 8 || proposedSegment == 10 || proposedSegment == 14 || proposedSegment == 16 || proposedSegment == 19 || proposedSegment == 22)) { return false; }

			// Scans every slot above segmentIndex and needs both 2 and 17 there; with segmentIndex
			// 10, a 2 at slot 20 and no 17 anywhere above, the result is false.
			if (proposedSegment == 15) {	//Must be following segments 2 and 17
				bool isAfter2 = false;
				bool isAfter17 = false;
				for (int i = segmentArray.Length - 1; i > segmentIndex; i--) {
					if (segmentArray[i] == 2) { isAfter2 = true; }
					else if (segmentArray[i] == 17) { isAfter17 = true; }
				}
				if (!isAfter2) { return false; }
				return isAfter17;
			}

			// Returns true at the first 7 found above segmentIndex; if none is found, 8 is
			// rejected.
			if (proposedSegment == 8) {	//Must be following 7
				for (int i = segmentArray.Length - 1; i > segmentIndex; i--) {
					if (segmentArray[i] == 7) { return true; }
				}
				return false;
			}

			// Same scan as for 8, looking for 23; at the array's last slot no slot lies above, so
			// the loop never runs and the result is false, as it is for 15.
			if (proposedSegment == 24 || proposedSegment == 30) {	//Must be following segment 23
				for (int i = segmentArray.Length - 1; i > segmentIndex; i--) {
					if (segmentArray[i] == 23) { return true; }
				}
				return false;
			}

			// Any layout not named above is accepted at every slot.
			return true;
		}

	}
}
