/*
 * Builds a gear-themed level as 40 fixed segment layouts by overriding the LevelGenerator hooks.
 * The segment count, background and song overrides return constants. makeSegment switches on the
 * segment index and adds that layout's objects to the given SpaceRendererSegment: gears, pulleys,
 * strings, wall spikes, firehorns with their orbs, and one health dot. Many gears form chains,
 * where each new gear is passed the previously built gear in place of a float. Most layouts serve
 * two indices, and some are mirrored or varied by index or by a random 0/1 pick.
 */
using Microsoft.Xna.Framework;
using SpaceTennis.FieldOfView;
using SpaceTennis.LevelBackgrounds;
using SpaceTennis.LevelObjects;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelGeneration {
	public class GearsLevel : LevelGenerator {
		
		public GearsLevel() : base() {}
		
		/// <summary>
		/// Returns 40, matching the case labels in makeSegment, which cover every index from 0 to
		/// 39. An index with no case would leave its segment empty, because the switch has no
		/// default.
		/// </summary>
		protected override int getAvailableSegmentsCount() {
			return 40;
		}
		
		/// <summary>
		/// Also 40, so the generate count stays equal to the 40 available layouts.
		/// </summary>
		protected override int getSegmentsToGenerate() {
			return 40;
		}
		
		/// <summary>
		/// temp1 always holds the last gear built, so the next gear in a chain can receive it.
		/// isOnLeft is read only in case 0. Locals declared inside one switch section (temp2,
		/// temp3, loc, locx, l) share the whole switch scope in C#. That lets later sections reuse
		/// temp2 and temp3, and each section assigns them before use.
		/// </summary>
		protected override void makeSegment(SpaceRendererSegment segment, int segmentIndex, bool isOnLeft) {
			GearBase temp1;
			int id;
			switch(segmentIndex) {
				case 0:
					// Only the left-side copy of segment 0 gets this module, and it goes in
					// through addAbsoluteObject rather than addObjectToSegment.
					if(isOnLeft) {
						segment.addAbsoluteObject(new FireHornSoundEffectModule());
					}
					temp1 = new GearBee(new Point(240, 220), 0.2f, 0.02f);
					segment.addObjectToSegment(temp1);
					// The flower's third argument is the bee just built rather than a float, which
					// links the two gears.
					temp1 = new GearFlower(new Point(320, 360), 0.3f, temp1); 
					segment.addObjectToSegment(temp1);
					// Next(2) yields 0 or 1, so the dot lands at x=90 or x=450.
					id = StaticUtilities.getRNG().Next(2);
					segment.addObjectToSegment(new HealthDot(new Point(90+360*id, 190)));
					break;
				
				// Indices 1 to 9 pair with the index 19 higher (1 and 20 ... 9 and 28). Index 10
				// has no partner, and from 11 on the partner is 18 higher (11 and 29 ... 19 and
				// 37).
				case 1:  case 20:
					segment.addObjectToSegment(new PulleyWeight(new Point(286, 190), 320, -0.54f));
					temp1 = new GearPulley(new Point(270, 190), 0.2f, -0.04f);
					segment.addObjectToSegment(temp1);
					// Four pulleys go leftward, each chained to the previous one. For i=0..3 the x
					// values are 200, 130, 60 and -10, and the second argument is 0.4, 1.0, 1.6
					// and 2.2.
					for(int i=0; i<4; i++) {
						temp1 = new GearPulley(new Point(200-i*70, 190), 0.4f + 0.6f*i, temp1);
						segment.addObjectToSegment(temp1);
					}
					// Throughout the file, spikes at x=450 pass false and spikes at x=-20 pass
					// true.
					segment.addObjectToSegment(new WallSpikes(new Point(450, 400), 5, false));
					segment.addObjectToSegment(new WallSpikes(new Point(-20, 400), 5, true)); 

					id = StaticUtilities.getRNG().Next(2);
					// Random pick: the dot goes at x=130 or x=450.
					segment.addObjectToSegment(new HealthDot(new Point(130+320*id, 300)));
					
					break;
				
				case 2:  case 21:
					// A three-gear chain: only the big wood gear gets a float third argument
					// (0.015), and both little gears are chained back through temp1.
					temp1 = new GearBigWood(new Point(390, 380), 0.5f, 0.015f);
					segment.addObjectToSegment(temp1);
					
					temp1 = new GearLittleWood(new Point(250, 270), 0.9f, temp1);
					segment.addObjectToSegment(temp1);
					
					temp1 = new GearLittleWood(new Point(285, 145), 0.8f, temp1);
					segment.addObjectToSegment(temp1);
					
					segment.addObjectToSegment(new WallSpikes(new Point(-20, 410), 5, true));
					segment.addObjectToSegment(new HealthDot(new Point(450, 110)));
					break;
				case 3:  case 22:
					// Two unchained big gears in opposite corners, with third arguments of equal
					// size and opposite sign.
					temp1 = new GearBigWood(new Point(20, 370), 0.5f, -0.02f);
					segment.addObjectToSegment(temp1);
					temp1 = new GearBigWood(new Point(510, 370), 1.2f, 0.02f);
					segment.addObjectToSegment(temp1);
					
					// The firehorn is added first and then handed to its orb, which holds the
					// reference. Every later firehorn follows this same pair pattern.
					Firehorn temp2 = new Firehorn(true);
					segment.addObjectToSegment(temp2);
					segment.addObjectToSegment(new FireHornMechTimedOrb(new Point(420, 170), MathHelper.PiOver2, temp2));
					segment.addObjectToSegment(new HealthDot(new Point(270, 300)));
					break;
				
				case 4:  case 23:
					segment.addObjectToSegment(new WallSpikes(new Point(450, 180), 11, false));
					segment.addObjectToSegment(new WallSpikes(new Point(-20, 180), 11, true));
					
					// Two horn/orb pairs at y=480 with angles 1.25π and 0.75π, placed
					// symmetrically at x=140 and x=390.
					temp2 = new Firehorn(true);
					segment.addObjectToSegment(temp2);
					segment.addObjectToSegment(new FireHornMechTimedOrb(new Point(140, 480), 1.25f*MathHelper.Pi, temp2));
					
					temp2 = new Firehorn(true);
					segment.addObjectToSegment(temp2);
					segment.addObjectToSegment(new FireHornMechTimedOrb(new Point(390, 480), 0.75f*MathHelper.Pi, temp2));
					
					// loc is 0 for index 4 and 1 for index 23, so the gear sits at x=100 or x=430.
					// The two copies differ only in this.
					int loc = segmentIndex == 4 ? 0 : 1;
					temp1 = new GearLittleWood(new Point(100 + 330*loc, 100), 0.5f, 0.02f);
					segment.addObjectToSegment(temp1);
					segment.addObjectToSegment(new HealthDot(new Point(270, 220)));
					break;
				
				case 5:  case 24:
					// The motion variant takes an extra trailing argument (-1 here). The second
					// gear is chained to the first through temp1.
					temp1 = new GearLittleWoodMotion(new Point(500, 340), 0.5f, -0.021f, -1);
					segment.addObjectToSegment(temp1);
					temp1 = new GearLittleWoodMotion(new Point(500, 470), 0.7f, temp1, -1);
					segment.addObjectToSegment(temp1);
					
					segment.addObjectToSegment(new WallSpikes(new Point(450, 80), 5, false));
					
					temp2 = new Firehorn(true);
					segment.addObjectToSegment(temp2);
					// Angles -π/2 and +π/2 point these two orbs in opposite directions.
					segment.addObjectToSegment(new FireHornMechTimedOrb(new Point(40, 130), -MathHelper.PiOver2, temp2));
					
					temp2 = new Firehorn(true);
					segment.addObjectToSegment(temp2);
					segment.addObjectToSegment(new FireHornMechTimedOrb(new Point(350, 80), MathHelper.PiOver2, temp2));
					
					// Random pick: the dot goes at x=90 or x=440.
					id = StaticUtilities.getRNG().Next(2);
					segment.addObjectToSegment(new HealthDot(new Point(90 + 350*id, 480)));
					break;
				
				case 6:  case 25:
					temp1 = new GearLittleWood(new Point(220, 200), 0.5f, -0.1f);
					segment.addObjectToSegment(temp1);
					
					segment.addObjectToSegment(new ClockPendulum(new Point(260, 170), 20, 0.8f));
		
					// temp3 is 0 for index 6 and 1 for index 25. The dot goes at x=70 or x=460.
					// The orb angle becomes π/2−0.1 for index 6 and π/2−0.1−(π−0.2) = −(π/2−0.1)
					// for index 25, so it is negated.
					int temp3 = segmentIndex == 6 ? 0 : 1;
					segment.addObjectToSegment(new HealthDot(new Point(70+390*temp3, 400)));
					
					temp2 = new Firehorn(true);
					segment.addObjectToSegment(temp2);
					segment.addObjectToSegment(new FireHornMechTimedOrb(new Point(260, 40), MathHelper.PiOver2 - 0.1f - temp3*(MathHelper.Pi - 0.2f), temp2));
					
					break;
				
				case 7:  case 26:
					// The string, two silver weights and two pulleys are all created and added
					// before the handler that receives them.
					segment.addObjectToSegment(new PulleyBalanceString(new Point(120, 140), 300));
		
					PulleyWeightSilver temp4 = new PulleyWeightSilver(new Point(120, 150), 0);
					segment.addObjectToSegment(temp4);
					PulleyWeightSilver temp5 = new PulleyWeightSilver(new Point(420, 150), 0);
					segment.addObjectToSegment(temp5);
		
					GearPulley temp6 =  new GearPulley(new Point(130, 150), 1.0f, 0);
					segment.addObjectToSegment(temp6);
					GearPulley temp7 = new GearPulley(new Point(410, 150), 2.2f, 0);
					segment.addObjectToSegment(temp7);
		
					// Argument order is left pulley, right pulley, left weight, right weight, then
					// 0. The handler needs the instances created just above, so it must come after
					// them.
					segment.addObjectToSegment(new PulleyBalanceHandler(temp6, temp7, temp4, temp5, 0));
		
					segment.addObjectToSegment(new WallSpikes(new Point(450, 110), 5, false));
					segment.addObjectToSegment(new WallSpikes(new Point(-20, 110), 5, true));

					// temp3 is reused: the dot sits at x=150 for index 7 or x=390 for index 26.
					temp3 = segmentIndex == 7 ? 0 : 1;
					segment.addObjectToSegment(new HealthDot(new Point(150+240*temp3, 230)));
					
					break;
				
				case 8:  case 27:
					// A metal gear drives two chained moss gears through temp1.
					temp1 = new GearMetal(new Point(220, 390), 0.5f, -0.02f);
					segment.addObjectToSegment(temp1);
		
					temp1 = new GearMoss(new Point(340, 300), 1.3f, temp1);
					segment.addObjectToSegment(temp1);
		
					temp1 = new GearMoss(new Point(300, 180), 0.8f, temp1);
					segment.addObjectToSegment(temp1);
					
					// The dot and the orb share the x from temp3 (70 or 460), so the orb sits
					// under the dot in the same column.
					temp3 = segmentIndex == 8 ? 0 : 1;
					segment.addObjectToSegment(new HealthDot(new Point(70+390*temp3, 160)));
					
					temp2 = new Firehorn(true);
					segment.addObjectToSegment(temp2);
					segment.addObjectToSegment(new FireHornMechTimedOrb(new Point(70+390*temp3, 430), MathHelper.Pi, temp2));
					
					break;
				
				case 9:  case 28:
					segment.addObjectToSegment(new PulleyWeight(new Point(460, 200), 200, 0));
					segment.addObjectToSegment(new PulleyBalanceString(new Point(0, 180), 430));
		
					// The first moss gear gets 0 as its third argument, and the second gets 0.005.
					// Neither is chained.
					temp1 = new GearMoss(new Point(440, 210), 0.3f, 0);
					segment.addObjectToSegment(temp1);
		
					temp1 = new GearMoss(new Point(180, 400), 0.5f, 0.005f);
					segment.addObjectToSegment(temp1);
					segment.addObjectToSegment(new WallSpikes(new Point(-20,380), 5, true));
					
					// Random pick: the dot goes at x=70 or x=460, at the top.
					id = StaticUtilities.getRNG().Next(2);
					segment.addObjectToSegment(new HealthDot(new Point(70 + 390*id,70)));
					break;
				
				// The only layout used by one index. It has the longest spike rows in the file
				// (16) except index 19/37.
				case 10:
					segment.addObjectToSegment(new WallSpikes(new Point(450, 110), 16, false));
					segment.addObjectToSegment(new WallSpikes(new Point(-20, 110), 16, true));
		
					temp1 = new GearPurple(new Point(360, 170), 0.3f, 0.04f);
					segment.addObjectToSegment(temp1);
					temp1 = new GearPurple(new Point(170, 450), 0.4f, -0.04f);
					segment.addObjectToSegment(temp1);
		
					segment.addObjectToSegment(new HealthDot(new Point(170, 150)));
					break;
				
				case 11:  case 29:
					// The first two metal gears are chained. The third, at x=20, stands alone with
					// its own float.
					temp1 = new GearMetal(new Point(310, 410), 0.5f, -0.02f);
					segment.addObjectToSegment(temp1);
					temp1 = new GearMetal(new Point(450, 310), 1.15f, temp1);
					segment.addObjectToSegment(temp1);
					temp1 = new GearMetal(new Point(20, 140), 0.7f, -0.02f);
					segment.addObjectToSegment(temp1);
		
					temp2 = new Firehorn(true);
					segment.addObjectToSegment(temp2);
					segment.addObjectToSegment(new FireHornMechTimedOrb(new Point(310, 280), 0.75f*MathHelper.Pi, temp2));
		
					temp2 = new Firehorn(true);
					segment.addObjectToSegment(temp2);
					segment.addObjectToSegment(new FireHornMechTimedOrb(new Point(490, 50), MathHelper.PiOver2, temp2));
		
					segment.addObjectToSegment(new HealthDot(new Point(120, 420)));
					break;
				
				case 12:  case 30:
					// None of the five pulleys here are chained. Each has its own third argument
					// of ±0.05. Horizontal and vertical strings are added alongside them.
					segment.addObjectToSegment(new PulleyWeightSilver(new Point(40, 400), 10, 0.75f));
					segment.addObjectToSegment(new PulleyBalanceString(new Point(50, 400), 430));
		
					segment.addObjectToSegment(new PulleyBalanceStringVert(new Point(490, 60), 330));
					segment.addObjectToSegment(new PulleyBalanceString(new Point(270, 50), 210));
					segment.addObjectToSegment(new PulleyBalanceStringVert(new Point(260, 60), 240));
					segment.addObjectToSegment(new PulleyBalanceString(new Point(0, 310), 270));
		
					segment.addObjectToSegment(new GearPulley(new Point(50, 410), 1.0f, -0.05f));
					segment.addObjectToSegment(new GearPulley(new Point(480, 390), 0.8f, 0.05f));
					segment.addObjectToSegment(new GearPulley(new Point(480, 60), 0.2f, 0.05f));
					segment.addObjectToSegment(new GearPulley(new Point(270, 60), 0.3f, 0.05f));
					segment.addObjectToSegment(new GearPulley(new Point(250, 300), 1.4f, -0.05f));
					
					segment.addObjectToSegment(new WallSpikes(new Point(-20, 60), 3, true));
					
					// The dot goes at x=150 for index 12 or x=370 for index 30.
					temp3 = segmentIndex == 12 ? 0 : 1;
					segment.addObjectToSegment(new HealthDot(new Point(150+220*temp3, 200)));
					
					break;
				
				case 13:   case 31:
					// Two full-width strings at y=380 and y=130 pair with big gears at their ends
					// (x=70 and x=460).
					segment.addObjectToSegment(new PulleyBalanceString(new Point(70, 380), 460));
					
					segment.addObjectToSegment(new PulleyBalanceString(new Point(0, 130), 460));
					
					temp1 = new GearBigWood(new Point(70, 400), 0.5f, -0.02f);
					segment.addObjectToSegment(temp1);
					
					temp1 = new GearBigWood(new Point(460, 150), 0.8f, 0.02f);
					segment.addObjectToSegment(temp1);
					
					segment.addObjectToSegment(new WallSpikes(new Point(-20, 20), 2, true));
					
					segment.addObjectToSegment(new WallSpikes(new Point(-20, 190), 2, true));
					
					segment.addObjectToSegment(new HealthDot(new Point(30, 130)));
					break;
				
				case 14: case 32:
					// A three-gear lava chain. Only the first gear has a float (0.03), and the
					// others receive temp1.
					temp1 = new GearLava(new Point(-25, 285), 0.15f, 0.03f);
					segment.addObjectToSegment(temp1);
					
					temp1 = new GearLava(new Point(90, 400), 0.5f, temp1);
					segment.addObjectToSegment(temp1);
					
					temp1 = new GearLava(new Point(235, 320), 1.3f, temp1);
					segment.addObjectToSegment(temp1);
					
					temp2 = new Firehorn(true);
					segment.addObjectToSegment(temp2);
					segment.addObjectToSegment(new FireHornMechTimedOrb(new Point(290, 470), -MathHelper.PiOver2, temp2));
					
					temp2 = new Firehorn(true);
					segment.addObjectToSegment(temp2);
					segment.addObjectToSegment(new FireHornMechTimedOrb(new Point(500, 170), MathHelper.PiOver2, temp2));
					
					segment.addObjectToSegment(new HealthDot(new Point(50, 140)));
					break;
				
				case 15:   case 33:
					// locx is 0 for index 15 and 1 for index 33, so l is 80 or 270. The four gears
					// form a 2×2 grid with columns l and l+200 (80/280 or 270/470) and rows y=250
					// and y=420.
					int locx = segmentIndex == 15 ? 0 : 1;
					
					int l = 80+locx*190;
					
					// Each column is a two-gear chain. The columns start with opposite floats
					// (0.014 and -0.014) and alternate lava and metal.
					temp1 = new GearLava(new Point(l, 250), 0.15f, 0.014f);
					segment.addObjectToSegment(temp1);
					
					temp1 = new GearMetal(new Point(l, 420), 0.15f, temp1);
					segment.addObjectToSegment(temp1);
					
					temp1 = new GearMetal(new Point(l+200, 250), 0.15f, -0.014f);
					segment.addObjectToSegment(temp1);
					
					temp1 = new GearLava(new Point(l+200, 420), 0.15f, temp1);
					segment.addObjectToSegment(temp1);
					
					segment.addObjectToSegment(new WallSpikes(new Point(450, 0), 3, false));
					segment.addObjectToSegment(new WallSpikes(new Point(-20, 0), 3, true));
					
					segment.addObjectToSegment(new HealthDot(new Point(260, 70)));
					break;

				case 16:  case 34:
					segment.addObjectToSegment(new PulleyBalanceString(new Point(50, 80), 430));
					
					// For i=0 and 1 this gives pulleys at x=50 and x=480 with second arguments 0.2
					// and 0.4, at both ends of the string above.
					for(int i=0; i<2; i++) {
						temp1 = new GearPulley(new Point(50+i*430, 90), 0.2f + i*0.2f, -0.04f);
						segment.addObjectToSegment(temp1);
					}
					
					// A three-gear lava chain. The big wood gear at x=530 after it starts a new,
					// unchained gear.
					temp1 = new GearLava(new Point(60, 230), 0.15f, 0.02f);
					segment.addObjectToSegment(temp1);
					
					temp1 = new GearLava(new Point(135, 375), 0.47f, temp1);
					segment.addObjectToSegment(temp1);
					
					temp1 = new GearLava(new Point(60, 520), 0.16f, temp1);
					segment.addObjectToSegment(temp1);
					
					temp1 = new GearBigWood(new Point(530, 350), 0.5f, -0.01f);
					segment.addObjectToSegment(temp1);
					
					segment.addObjectToSegment(new HealthDot(new Point(320, 200)));
					break;
				
				case 17:   case 35:
					temp1 = new GearFur(new Point(530, 150), 0.15f, 0.03f);
					segment.addObjectToSegment(temp1);
					
					// For i=1 and 2 the gears go at (385,235) and (240,320), with second arguments
					// 0.34 and 0.15 from i%2, each chained to the one before.
					for(int i=1; i<3; i++) {
						temp1 = new GearFur(new Point(530-145*i, 150+85*i), 0.15f + 0.19f*(i%2), temp1);
						segment.addObjectToSegment(temp1);
					}
					
					temp1 = new GearMoss(new Point(420, 460), 0.3f, 0.01f);
					segment.addObjectToSegment(temp1);
					
					temp2 = new Firehorn(true);
					segment.addObjectToSegment(temp2);
					segment.addObjectToSegment(new FireHornMechTimedOrb(new Point(240, 160), MathHelper.PiOver2+0.1f, temp2));
					
					segment.addObjectToSegment(new HealthDot(new Point(320, 50)));
					break;
				
				case 18:  case 36:
					// Strings at y=430, 500 and 570, plus one more at y=70 below the loop.
					for(int i=0; i<3; i++) {
						segment.addObjectToSegment(new PulleyBalanceString(new Point(0, 430+i*70), 530));
					}
					segment.addObjectToSegment(new PulleyBalanceString(new Point(0, 70), 530));
					
					// Two chained bees, then a third bee at x=560 that starts fresh with its own
					// float.
					temp1 = new GearBee(new Point(70, 240), 0.15f, 0.03f);
					segment.addObjectToSegment(temp1);
					
					temp1 = new GearBee(new Point(225, 285), 0.15f, temp1);
					segment.addObjectToSegment(temp1);
					
					temp1 = new GearBee(new Point(560, 180), 0.3f, 0.03f);
					segment.addObjectToSegment(temp1);

					// The dot goes at x=100 for index 18 or x=430 for index 36.
					id = segmentIndex == 18 ? 0 : 1;
					segment.addObjectToSegment(new HealthDot(new Point(100+330*id, 465)));
					break;
				
				case 19:   case 37:
					// One long left-wall spike row (19), with no right-wall row.
					segment.addObjectToSegment(new WallSpikes(new Point(-20, 70), 19, true));
					
					temp1 = new GearMetal(new Point(230, 140), 0.15f, 0.03f);
					segment.addObjectToSegment(temp1);
					
					temp1 = new GearFur(new Point(400, 430), 0.15f, -0.03f);
					segment.addObjectToSegment(temp1);
					
					segment.addObjectToSegment(new HealthDot(new Point(260, 300)));
					break;
				
				// Indices 38 and 39 build the same layout. Only the random dot position varies
				// between them.
				case 38:  case 39:
					temp1 = new GearMetal(new Point(260, 200), 0.15f, 0.03f);
					segment.addObjectToSegment(temp1);
					
					temp2 = new Firehorn(true);
					segment.addObjectToSegment(temp2);
					// The orbs sit 40 px each side of x=260, at angles +0.75π and -0.75π, forming
					// a mirrored pair.
					segment.addObjectToSegment(new FireHornMechTimedOrb(new Point(220, 350), 0.75f*MathHelper.Pi, temp2));
					
					temp2 = new Firehorn(true);
					segment.addObjectToSegment(temp2);
					segment.addObjectToSegment(new FireHornMechTimedOrb(new Point(300, 350), -0.75f*MathHelper.Pi, temp2));
					
					segment.addObjectToSegment(new PulleyBalanceString(new Point(260, 420), 300));
					
					segment.addObjectToSegment(new PulleyBalanceString(new Point(0, 505), 260));
					
					// Two pulleys stacked on x=260, the lower one chained to the upper through
					// temp1.
					temp1 = new GearPulley(new Point(260, 430), 1.0f, -0.05f);
					segment.addObjectToSegment(temp1);
					
					temp1 = new GearPulley(new Point(260, 495), 0.6f, temp1);
					segment.addObjectToSegment(temp1);
					
					// Random pick: the dot goes at x=100 or x=430.
					id = StaticUtilities.getRNG().Next(2);
					segment.addObjectToSegment(new HealthDot(new Point(100+330*id, 180)));
					break;
					
			}
		}
		
		/// <summary>
		/// isOnLeft is ignored, and each call returns a new GearsBackground.
		/// </summary>
		protected override BackgroundRenderer makeBackground(bool isOnLeft) {
			return  new GearsBackground();
		}
		
		/// <summary>
		/// Always the same song, whatever segment or side is being built.
		/// </summary>
		protected override FieldOfViewHandler.Song getSong() {
			return FieldOfViewHandler.Song.SPACE_ROCK;
		}
		
	}
}
