/*
 * Runs the world map as a single static state machine whose fields are shared by Update and Draw.
 * Each Update advances the animation counters and acts on currentState: input on ON_LEVEL_DOT
 * calls prepareRotationToLevel, which turns the ships (ROTATE_TO_DOT) and then glides them
 * (MOVE_TO_DOT) to a neighbouring dot before returning to ON_LEVEL_DOT. resetOverworld can instead
 * start an unlock sequence: an optional save, a camera pan to the new dot, a glow, then travel to
 * that dot. All positions are world coordinates, and Draw subtracts cameraOffset from every X. The
 * pause menu is checked after the state update on every frame, even while paused.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.Audio;
using SpaceTennis.Misc;
using SpaceTennis.FieldOfView;
using SpaceTennis.MainMenu;

namespace SpaceTennis.Worldmap
{
	public static class WorldMapHandler
	{
		/// <summary>
		/// ON_LEVEL_DOT is the only state that takes map input; once in DONE, the state changes
		/// only when resetOverworld is called again.
		/// </summary>
		public enum State {
			ON_LEVEL_DOT,
			ROTATE_TO_DOT,
			MOVE_TO_DOT,
			PREPARE_PAN_TO_UNLOCKED_LEVEL,
			DO_SAVE_GAME,
			WAIT_SAVE_GAME,
			PAN_TO_UNLOCKED_LEVEL,
			UNLOCK_LEVEL,
			NAG_SCREEN,
			DONE
		}
		
		public static State currentState = State.ON_LEVEL_DOT;
		/// <summary>
		/// Index of the dot the ships rest on, from 0 up to the stored unlocked-levels count.
		/// </summary>
		public static int levelNumber = 0;
		
		/// <summary>
		/// Target dot during ROTATE_TO_DOT and MOVE_TO_DOT; it is copied into levelNumber only when
		/// the move ends.
		/// </summary>
		private static int movingToLevel = 0;
		/// <summary>
		/// Horizontal scroll in pixels, subtracted from world X in Draw; it is clamped at 0 below
		/// but has no upper bound.
		/// </summary>
		private static int cameraOffset = 0;
		
		/// <summary>
		/// Start and end of the unlock pan, interpolated by smoothStepDistance.
		/// </summary>
		private static int cameraSource = 0;
		private static int cameraDestination = 0;
		
		/// <summary>
		/// Angle of the idle orbit, which grows by 0.06 per idle frame and is reset to 0 on
		/// arrival.
		/// </summary>
		private static float shipIdleRotation = 0;
		/// <summary>
		/// Ship heading in radians, kept in [0, 2π) by the turning code.
		/// </summary>
		private static float currentShipRotation = MathHelper.PiOver2;
		private static float destinationRotation = MathHelper.PiOver2;
		
		private static Point leftShipPoint, rightShipPoint;
		private static Point galratecPoint;
		private static State stateAfterSave;
		
		/// <summary>
		/// Start points captured by prepareRotationToLevel, so that MOVE_TO_DOT interpolates from
		/// fixed endpoints rather than from the moving current points.
		/// </summary>
		private static Point sourceShipPointLeft, sourceShipPointRight;
		private static Point sourceGalratecPoint;
		private static Point destinationShipPoint;
		/// <summary>
		/// Signed turn per frame; getStepForRotation sets its sign to take the shorter way round.
		/// </summary>
		private static float rotationStep;
		/// <summary>
		/// Progress from 0 to 1, shared by the ship move and the camera pan.
		/// </summary>
		private static float smoothStepDistance;
		private static bool shouldStartMusic = false;
		
		/// <summary>
		/// Frames spent in UNLOCK_LEVEL; Draw also uses it to fade in the newly unlocked dot.
		/// </summary>
		private static int unlockLevelGlowFrame = 0;
		
		private static int animationsFrame = 0;
		/// <summary>
		/// The black overlay fades out over the first 30 frames after a normal reset.
		/// </summary>
		private static int fadeInFrame = 0;
		private static int starSparkleFrame = 0;
		private static Point[] starSparklePoint = new Point[3];
		
		private static int pauseMenuAnimFrame = 0;
		private static int pauseMenuSelectedIndex = 0;
		/// <summary>
		/// While true, all map state is frozen and only updatePauseMenu runs.
		/// </summary>
		private static bool isPaused = false;
		
		
		
		/// <summary>
		/// Places the ships on the highest unlocked dot and centres the camera on it. The dot's
		/// left edge (350 + 420*level) lands 640 pixels into the screen, so level 2 gives
		/// 350+840-640 = 550; level 0 gives -290, which is clamped to 0.
		/// </summary>
		public static void resetOverworldWithSaveLevel() {
			levelNumber = SaveGameHandler.gameData.getUnlockedLevels(FieldOfViewHandler.isMastermind);
			cameraOffset = 350 + 420*levelNumber - 640;
			if (cameraOffset < 0) {
				cameraOffset = 0;
			}
			resetOverworld(false,false);
		}
		
		/// <summary>
		/// With unlockedNewLevel, the stored count is raised by one and the pan sequence starts,
		/// but only while the new count stays below 8: a count of 6 becomes 7, while a count of 7
		/// falls through to a normal fade-in. With saveGame, the chosen state is saved in
		/// stateAfterSave and the save runs first.
		/// </summary>
		public static void resetOverworld(bool unlockedNewLevel, bool saveGame) {
			shouldStartMusic = true;
			int unlockedLevels = 0;
			if (SaveGameHandler.gameData != null) {
				unlockedLevels = SaveGameHandler.gameData.getUnlockedLevels(FieldOfViewHandler.isMastermind);
			}
			if (unlockedNewLevel && unlockedLevels+1 < 8) {
				currentState = State.PREPARE_PAN_TO_UNLOCKED_LEVEL;
				LevelPreviewHandler.removeLevelDisplay();
				SaveGameHandler.gameData.setUnlockedLevels(FieldOfViewHandler.isMastermind, unlockedLevels+1);
			}
			else {
				LevelPreviewHandler.setActivePreview(levelNumber);
				fadeInFrame = 0;
				currentState = State.ON_LEVEL_DOT;
			}
			if (saveGame) {
				stateAfterSave = currentState;
				currentState = State.DO_SAVE_GAME;
			}
		}
		
		public static void Update(GameTime gameTime) {
			if (!isPaused) {
				animationsFrame++;
				fadeInFrame++;
				updateSparklingStar();
				LevelPreviewHandler.Update(gameTime);
				// Read fresh each frame; it is also the index of the furthest dot the player may
				// move to.
				int unlockedLevels = SaveGameHandler.gameData.getUnlockedLevels(FieldOfViewHandler.isMastermind);
				switch(currentState) {
					case State.ON_LEVEL_DOT:
						updateShipIdle();
						if (shouldStartMusic) {
							MusicHandler.startBackgroundMusic("music-overworld");
							shouldStartMusic = false;
						}
						// Held rather than pressed, so holding a direction keeps stepping dot to
						// dot after each arrival; left is checked first.
						if (ControllerHandler.players[0].getIsLeftHeld() && levelNumber > 0) {
							movingToLevel = levelNumber - 1;
							prepareRotationToLevel();
						}
						else if (ControllerHandler.players[0].getIsRightHeld() && levelNumber < unlockedLevels) {
							movingToLevel = levelNumber + 1;
							prepareRotationToLevel();
						}
						if (ControllerHandler.players[0].getIsAPressed()) {
							// In trial mode, dots from index 3 onwards open the purchase prompt
							// instead of starting the level.
							if (levelNumber >= 3 && GameFlowHandler.inTrial()) {
								MusicHandler.playSoundEffect("andmenuhover");
								currentState = State.NAG_SCREEN;
							}
							else {
								MusicHandler.stopBackgroundSong(false);
								currentState = State.DONE;
							}
						}
						break;
					case State.ROTATE_TO_DOT:
						// Snapping once the heading is within one step keeps it from overshooting
						// and swinging back and forth.
						if (MathHelper.Distance(currentShipRotation, destinationRotation) < Math.Abs(rotationStep)) {
							MusicHandler.playSoundEffect("worldmaptravel");
							currentShipRotation = destinationRotation;
							currentState = State.MOVE_TO_DOT;
						}
						else {
							// Mapping into [0, 2π) before the step keeps the angle in the same
							// range as destinationRotation.
							if (currentShipRotation < 0 ) {
								currentShipRotation += MathHelper.TwoPi;
							}
							currentShipRotation = (currentShipRotation + rotationStep) % MathHelper.TwoPi;
						}
						break;
					case State.MOVE_TO_DOT:
						// At 0.03 per frame the move takes about 34 frames.
						smoothStepDistance += 0.03f;
						// On arrival, progress is clamped to 1 so the interpolation below lands
						// exactly on the dot, and a turn back to π/2 is queued for updateShipIdle
						// to carry out.
						if (smoothStepDistance > 1) {
							currentState = State.ON_LEVEL_DOT;
							levelNumber = movingToLevel;
							smoothStepDistance = 1;
							shipIdleRotation = 0;
							LevelPreviewHandler.setActivePreview(levelNumber);
							rotationStep = 0.13f;
							destinationRotation = MathHelper.PiOver2;
							getStepForRotation(ref currentShipRotation, ref destinationRotation, ref rotationStep);
						}
						// The +9, +129 and +60/+5 offsets equal the idle positions that
						// updateShipIdle computes at shipIdleRotation 0, so nothing jumps when
						// idling resumes.
						int newLeftX = (int)MathHelper.SmoothStep(sourceShipPointLeft.X, destinationShipPoint.X + 9, smoothStepDistance);
						int deltaLeftX = newLeftX - leftShipPoint.X;
						leftShipPoint.X = newLeftX;
						leftShipPoint.Y = (int)MathHelper.SmoothStep(sourceShipPointLeft.Y, destinationShipPoint.Y, smoothStepDistance);
						rightShipPoint.X = (int)MathHelper.SmoothStep(sourceShipPointRight.X, destinationShipPoint.X + 129, smoothStepDistance);
						rightShipPoint.Y = (int)MathHelper.SmoothStep(sourceShipPointRight.Y, destinationShipPoint.Y, smoothStepDistance);
						
						galratecPoint.X = (int)MathHelper.SmoothStep(sourceGalratecPoint.X, destinationShipPoint.X + 60, smoothStepDistance);
						galratecPoint.Y = (int)MathHelper.SmoothStep(sourceGalratecPoint.Y, destinationShipPoint.Y + 5, smoothStepDistance);
						
						// The camera follows the left ship only when it moves right past screen X
						// 840 or left past screen X 320. When deltaLeftX is 0, the two conditions
						// cannot both hold, so the camera stays put.
						if ((newLeftX > cameraOffset+840 || deltaLeftX < 0) && (newLeftX < cameraOffset+320 || deltaLeftX > 0)) {
							cameraOffset += deltaLeftX;
							if (cameraOffset < 0) {
								cameraOffset = 0;
							}
						}
						
						break;
					case State.DO_SAVE_GAME:
						// The save is only started here and polled in WAIT_SAVE_GAME; Draw keeps
						// the screen black in both states.
						SaveGameHandler.asyncSaveOrLoadData(false,false);
						currentState = State.WAIT_SAVE_GAME;
						break;
					case State.WAIT_SAVE_GAME:
						if (SaveGameHandler.inDoneState()) {
							currentState = stateAfterSave;
						}
						break;
					case State.PREPARE_PAN_TO_UNLOCKED_LEVEL:
						cameraSource = cameraOffset;
						// The new dot is brought to screen X 750; for example, unlocked level 3
						// sits at X 1580, giving a camera destination of 830.
						Point newLevelPoint = getShipPositionForLevel(unlockedLevels);
						cameraDestination = Math.Max(0, newLevelPoint.X - 750);
						smoothStepDistance = 0;
						unlockLevelGlowFrame = 0;
						currentState = State.PAN_TO_UNLOCKED_LEVEL;
						break;
					case State.PAN_TO_UNLOCKED_LEVEL:
						updateShipIdle();
						smoothStepDistance += 0.014f;
						// The pan lasts about 72 frames at 0.014 per frame, and it is skipped at
						// once when the camera is already at the destination.
						if (smoothStepDistance > 1 || cameraSource == cameraDestination) {
							currentState = State.UNLOCK_LEVEL;
							MusicHandler.playSoundEffect("levelunlockglitter");
							ControllerHandler.players[0].rumbler.startRumble(100,0.4f,0.4f);
							if (FieldOfViewHandler.isTwoPlayer()) {
								ControllerHandler.players[1].rumbler.startRumble(100,0.4f,0.4f);
							}
						}
						else {
							cameraOffset = (int)MathHelper.SmoothStep(cameraSource, cameraDestination, smoothStepDistance);
						}
						break;
					case State.UNLOCK_LEVEL:
						updateShipIdle();
						unlockLevelGlowFrame++;
						// The glow lasts 120 frames; drawUnlockLevelGlow has faded it to zero by
						// then, and the ships then travel to the new dot.
						if (unlockLevelGlowFrame >= 120) {
							movingToLevel = unlockedLevels;
							prepareRotationToLevel();
						}
						break;
					case State.NAG_SCREEN:
						updateShipIdle();
						// Input is read only after TrialPurchaser reports done. The prompt closes
						// on B/Back or once the game is no longer in trial, and X restarts the
						// purchase offer.
						TrialPurchaser.Update();
						if (TrialPurchaser.isDone()) {
							if (ControllerHandler.players[0].getIsBOrBackPressed() || !GameFlowHandler.inTrial()) {
								MusicHandler.playSoundEffect("andmenuback");
								currentState = State.ON_LEVEL_DOT;
							}
							else if (ControllerHandler.players[0].getIsXPressed()) {
								TrialPurchaser.Reset();
							}
						}
						break;
					case State.DONE:
						updateShipIdle();
						break;
				}
			}
			// Runs outside the isPaused check so that the menu can also be opened and closed.
			updatePauseMenu();
		}
		
		/// <summary>
		/// Finishes any pending turn with the same snap rule as ROTATE_TO_DOT. It then places the
		/// two ships on 9-pixel circles, orbiting in opposite directions, one at the dot's point
		/// and one 120 pixels to its right, with the galratec fixed between them.
		/// </summary>
		private static void updateShipIdle() {
			shipIdleRotation += 0.06f;
			if (currentShipRotation != destinationRotation) {
				if (MathHelper.Distance(currentShipRotation, destinationRotation) < Math.Abs(rotationStep)) {
					currentShipRotation = destinationRotation;
				}
				else {
					if (currentShipRotation < 0) {
						currentShipRotation += MathHelper.TwoPi;
					}
					currentShipRotation = (currentShipRotation + rotationStep) % MathHelper.TwoPi;
				}
			}
			
			Point levelPoint = getShipPositionForLevel(levelNumber);
			
			galratecPoint.X = levelPoint.X + 60; galratecPoint.Y = levelPoint.Y + 5;
			
			Vector2 leftVector = new Vector2(9, 0);
			Vector2 rightVector = leftVector;
			leftVector = Vector2.Transform(leftVector, Matrix.CreateRotationZ(shipIdleRotation));
			rightVector = Vector2.Transform(rightVector, Matrix.CreateRotationZ(-shipIdleRotation));
			leftShipPoint = new Point((int)(levelPoint.X+leftVector.X),(int)(levelPoint.Y+leftVector.Y));
			rightShipPoint = new Point((int)(levelPoint.X+120+rightVector.X),(int)(levelPoint.Y+rightVector.Y));
		}
		
		/// <summary>
		/// Dots are 420 pixels apart and zigzag in height: even levels sit at Y 510 and odd levels
		/// at Y 450, so level 1 is at (740, 450).
		/// </summary>
		private static Point getShipPositionForLevel(int level) {
			return new Point(320 + level * 420,510 - (level % 2) * 60);
		}
		
		/// <summary>
		/// Called from ON_LEVEL_DOT and UNLOCK_LEVEL. It captures the current positions, aims the
		/// heading from the left ship to the target dot using Atan2 mapped into [0, 2π), and hides
		/// the level preview (index -1) while travelling.
		/// </summary>
		private static void prepareRotationToLevel() {
			sourceShipPointLeft = leftShipPoint;
			sourceShipPointRight = rightShipPoint;
			destinationShipPoint = getShipPositionForLevel(movingToLevel);
			sourceGalratecPoint = galratecPoint;
			destinationRotation = (float)Math.Atan2((double)(destinationShipPoint.Y-leftShipPoint.Y), (double)(destinationShipPoint.X-leftShipPoint.X));
			if (destinationRotation < 0) {
				destinationRotation += MathHelper.TwoPi;
			}
			smoothStepDistance = 0;
			currentState = State.ROTATE_TO_DOT;
			LevelPreviewHandler.setActivePreview(-1);
			rotationStep = 0.13f;
			getStepForRotation(ref currentShipRotation, ref destinationRotation, ref rotationStep);
		}
		
		/// <summary>
		/// Both angles are made non-negative first. The cross-product term equals sin(current -
		/// destination): when it is positive, the destination lies at a smaller angle, so the step
		/// is negated. For example, going from π/2 to 0 gives 1, so the step becomes -0.13. Exactly
		/// opposite headings give 0, which also turns the step negative.
		/// </summary>
		private static void getStepForRotation(ref float startRotation, ref float destinationRotation, ref float step) {
			while (startRotation < 0) {
				startRotation += MathHelper.TwoPi;
			}
			while (destinationRotation < 0) {
				destinationRotation += MathHelper.TwoPi;
			}
			Vector2 path1Vector = new Vector2((float)Math.Cos(currentShipRotation), (float)Math.Sin(currentShipRotation));
			Vector2 path2Vector = new Vector2((float)Math.Cos(destinationRotation), (float)Math.Sin(destinationRotation));
			float direction = path1Vector.Y*path2Vector.X - path1Vector.X*path2Vector.Y;
			if (direction >= 0) {
				step = step * -1;
			}
		}
		
		/// <summary>
		/// A level counts as cleared when its stored high score for the current mode is above zero.
		/// </summary>
		public static bool levelPreviouslyCleared() {
			return SaveGameHandler.gameData.getHiScore(FieldOfViewHandler.isMastermind, levelNumber) > 0;
		}

		public static void preDraw(SpriteBatch sb) {
			LevelPreviewHandler.preDraw(sb);
			
		}
		
		/// <summary>
		/// Expects the batch to be begun on entry and leaves it begun with default settings. The
		/// helpers called here end and restart it themselves.
		/// </summary>
		public static void Draw(SpriteBatch sb) {
			// The starfield scrolls at a quarter of the camera speed; two 1280-wide tiles cover
			// the wrap.
			int starShift = (cameraOffset/4) % 1280;
			for (int i = 0; i < 2; i++) {
				sb.Draw(WorldSpriteHashtable.GetSprite("worldmap/starfield"),new Rectangle(-starShift + i*1280,0,1280,720),Color.White);
			}
			
			sb.End();
			sb.Begin(SpriteSortMode.BackToFront, BlendState.Additive);
			
			// Each sparkle rises from 0 to full at about frame 8.8 and falls back near 0 by frame
			// 17, just before updateSparklingStar moves the points.
			float fadeOpacity = (float)(-Math.Cos((float)starSparkleFrame/2.8f))/2 + 0.5f;
			for (int i = 0; i < starSparklePoint.Length; i++) {
				sb.Draw(WorldSpriteHashtable.GetSprite("bullethellglow"),new Rectangle(starSparklePoint[i].X-starShift,starSparklePoint[i].Y,12,12),null,new Color(230, 230, 255)*fadeOpacity,0,new Vector2(46,47),SpriteEffects.None, 0f);
			}
			
			float fadeInOpacity = 1;
			// During the pan and the save, the newly unlocked dot, joiner and preview stay hidden.
			// The factor 0.0222 is roughly 1/45, so opacity is 0 until glow frame 45 and reaches 1
			// at frame 90; frame 60 gives about 0.33.
			if (currentState == State.UNLOCK_LEVEL || currentState == State.PAN_TO_UNLOCKED_LEVEL
			    || currentState == State.WAIT_SAVE_GAME || currentState == State.DO_SAVE_GAME) {
				fadeInOpacity = MathHelper.Clamp(0.0222222227f*unlockLevelGlowFrame - 1,0,1);
			}
			int unlockedLevel = SaveGameHandler.gameData.getUnlockedLevels(FieldOfViewHandler.isMastermind);
			
			// Pulses the red halos between 0.8 and 1.0.
			float fadeStationOpacity = (float)(Math.Sin(animationsFrame/15f))*0.1f + 0.9f;
			// The bound is inclusive, so unlockedLevel + 1 dots are drawn and the last one is the
			// newly unlocked dot.
			for (int i = 0; i <= unlockedLevel; i++) {
				Color thisColor = new Color(255, 40, 40)*fadeStationOpacity;
				if (i == unlockedLevel) {
					thisColor = thisColor*fadeInOpacity;
				}
				sb.Draw(WorldSpriteHashtable.GetSprite("bullethellglow"),new Rectangle(300 + i*420 - cameraOffset,530 - (i % 2) * 60,160,86), thisColor);
			}
			
			// Draw galratec sparkle,
			sb.Draw(WorldSpriteHashtable.GetSprite("galratecglow"),new Rectangle(galratecPoint.X-cameraOffset,galratecPoint.Y,40,40),null,Color.White,0,new Vector2(35,35),SpriteEffects.None, 0f);
			
			sb.End();
			sb.Begin();
			
			LevelPreviewHandler.Draw(sb, new Point(220-cameraOffset,85), SaveGameHandler.gameData.getUnlockedLevels(FieldOfViewHandler.isMastermind), fadeInOpacity);
			
			
			// One joiner links each pair of consecutive dots; its tilt alternates between -0.18
			// and +0.186 to follow the zigzag, and the last joiner fades with the new dot.
			for (int i = 0; i < unlockedLevel; i++) {
				Color thisColor = Color.White;
				if (i == unlockedLevel-1) {
					thisColor = thisColor*fadeInOpacity;
				}
				sb.Draw(WorldSpriteHashtable.GetSprite("worldmap/joiner"),new Rectangle(590 + i*420 - cameraOffset,540,309,47),null,thisColor,-0.18f + i%2 * 0.366f,new Vector2(155,23),SpriteEffects.None, 0f);
			}
			if (currentState == State.UNLOCK_LEVEL) {
				drawUnlockLevelGlow(sb);
			}
			
			float fadeStationColour = (float)(Math.Sin(animationsFrame/15f))*0.5f + 0.5f;
			Color stationColour = StaticUtilities.colourInterpolation(new Color(190, 160, 160), Color.White, fadeStationColour);
			for (int i = 0; i <= unlockedLevel; i++) {
				// stationColour is scaled in place, which is harmless only because the unlocked
				// dot is the last iteration.
				if (i == unlockedLevel) {
					stationColour = stationColour*fadeInOpacity;
				}
				sb.Draw(WorldSpriteHashtable.GetSprite("worldmap/leveldot"),new Rectangle(350 + i*420 - cameraOffset,550 - (i % 2) * 60,60,36),stationColour);
				
			}
			
			drawShip(sb,leftShipPoint,new Color(180, 180, 240),currentShipRotation);
			drawShip(sb,rightShipPoint,new Color(160, 200, 165),currentShipRotation);
			
			// draw the galratec.
			sb.Draw(WorldSpriteHashtable.GetSprite("galratec"),new Rectangle(galratecPoint.X-cameraOffset,galratecPoint.Y,20,20),null,Color.White,animationsFrame*0.09f,new Vector2(18,18),SpriteEffects.None, 0f);
			
			if (currentState == State.NAG_SCREEN) {
				drawNagScreen(sb);
			}
			
			if (isPaused) {
				drawPauseMenu(sb);
			}
			
			// Used after resets that skip the unlock sequence; the unlock path instead stays black
			// until the pan starts.
			if (fadeInFrame < 30) {
				LevelLoadingScreen.DrawBlackScreen(sb, 1 - fadeInFrame/30f);
			}
			
			// A full black screen hides the save, and covers the camera jump before the pan
			// begins.
			if (currentState == State.PREPARE_PAN_TO_UNLOCKED_LEVEL || currentState == State.WAIT_SAVE_GAME || currentState == State.DO_SAVE_GAME) {
				LevelLoadingScreen.DrawBlackScreen(sb, 1);
			}
		}

		/// <summary>
		/// Opacity ramps from 0 to 1 over 15 frames, holds, then falls by 0.05 per frame after
		/// frame 100, reaching 0 at 120; frame 110 gives 0.5. The point (380, 568) is the centre of
		/// the 60x36 dot at (350, 550), shifted for odd levels. The eight beams spin at their own
		/// rates, starting 0.7 radians apart.
		/// </summary>
		private static void drawUnlockLevelGlow(SpriteBatch sb) {
			int unlockedLevels = SaveGameHandler.gameData.getUnlockedLevels(FieldOfViewHandler.isMastermind);
			
			float opacity = 1;
			if (unlockLevelGlowFrame < 15) {
				opacity = 1f/15*unlockLevelGlowFrame;
			}
			else if (unlockLevelGlowFrame > 100) {
				int offsetFrame = unlockLevelGlowFrame - 100;
				opacity = -0.05f*offsetFrame + 1;
			}
			
			Point capshipPoint = new Point(380 + unlockedLevels*420 - cameraOffset,568 - (unlockedLevels % 2) * 60);
			
			// The central glow pulses between 220 and 240 pixels.
			int capshipShift = (int)(Math.Sin(animationsFrame/1.2f)*10 + 230);
			
			sb.End();
			sb.Begin(SpriteSortMode.BackToFront, BlendState.Additive);
			
			for (int i = 0; i < 8; i++) {
				float changeRotation;
				float offsetRotation;
				switch(i) {
					case 0: changeRotation = -0.05f; offsetRotation = 0.7f; break;
					case 1: changeRotation = 0.02f; offsetRotation = 1.4f; break;
					case 2: changeRotation = -0.02f; offsetRotation = 2.1f; break;
					case 3: changeRotation = 0.025f; offsetRotation = 2.8f; break;
					case 4: changeRotation = 0.04f; offsetRotation = 3.5f; break;
					case 5: changeRotation = -0.04f; offsetRotation = 4.2f; break;
					case 6: changeRotation = 0.037f; offsetRotation = 4.9f; break;
					default: changeRotation = -0.06f; offsetRotation = 5.6f; break;
				}
				sb.Draw(WorldSpriteHashtable.GetSprite("worldmap/unlockbeam"),new Rectangle(capshipPoint.X,capshipPoint.Y,200,65),null,new Color(190, 150, 150)*opacity,animationsFrame*changeRotation + offsetRotation,new Vector2(0,32),SpriteEffects.None, 0f);
			}
			
			for (int i = 0; i < 2; i++) {
				sb.Draw(WorldSpriteHashtable.GetSprite("bullethellglow"),new Rectangle(capshipPoint.X,capshipPoint.Y,capshipShift,capshipShift),null,new Color(205, 160, 160)*opacity,0,new Vector2(46,47),SpriteEffects.None, 0f);
			}
			
			sb.End();
			sb.Begin();
		}
			
		/// <summary>
		/// The additive glow is drawn 23 pixels opposite the heading. The base is drawn with the
		/// ship's tint and the cockpit untinted, both rotated about the sprite centre.
		/// </summary>
		private static void drawShip(SpriteBatch sb, Point shipPoint, Color shipTint, float rotation) {
			Vector2 cockpitVector = new Vector2(-23,0);
			cockpitVector = Vector2.Transform(cockpitVector, Matrix.CreateRotationZ(rotation));
			
			int capshipShift = (int)(Math.Sin(animationsFrame/1.3f)*5 + 25);
			sb.End();
			sb.Begin(SpriteSortMode.BackToFront, BlendState.Additive);
			sb.Draw(WorldSpriteHashtable.GetSprite("bullethellglow"),new Rectangle(shipPoint.X+(int)cockpitVector.X-cameraOffset,shipPoint.Y+(int)cockpitVector.Y,capshipShift,capshipShift),null,new Color(210, 210, 255),0,new Vector2(46,47),SpriteEffects.None, 0f);
			sb.End();
			sb.Begin();
			sb.Draw(WorldSpriteHashtable.GetSprite("worldmap/shipbase"),new Rectangle(shipPoint.X-cameraOffset,shipPoint.Y,46,56),null,shipTint,rotation,new Vector2(23,28),SpriteEffects.None, 0f);
			sb.Draw(WorldSpriteHashtable.GetSprite("worldmap/shipcockpit"),new Rectangle(shipPoint.X-cameraOffset,shipPoint.Y,46,56),null,Color.White,rotation,new Vector2(23,28),SpriteEffects.None, 0f);
		}
		
		/// <summary>
		/// The points are re-rolled once every 19 updates. X is chosen within the visible span in
		/// starfield coordinates, matching the starShift that Draw subtracts.
		/// </summary>
		private static void updateSparklingStar() {
			if (starSparkleFrame > 17) {
				starSparkleFrame = 0;
				int starShift = (cameraOffset/4);
				
				for (int i = 0; i < starSparklePoint.Length; i++) {
					starSparklePoint[i].X = StaticUtilities.getRNG().Next(starShift + 100,starShift + 1100);
					starSparklePoint[i].Y = StaticUtilities.getRNG().Next(60,600);
				}
			}
			else {
				starSparkleFrame++;
			}
		}
		
		/// <summary>
		/// X restarts the purchase offer and B declines it, as handled in the NAG_SCREEN state.
		/// </summary>
		private static void drawNagScreen(SpriteBatch sb) {
			FieldOfViewHandler.drawScreenBackground(sb, new Rectangle(350,320,580,250), new Color(10, 10, 10), new Color(30, 30, 30));
			sb.DrawString(FontHandler.smallText, "This level is not available in trial mode.", new Vector2(370,335) ,MainMenuHandler.textColour);
			sb.DrawString(FontHandler.smallText, "Buy Galratec for just 80 MSP and", new Vector2(370,370) ,MainMenuHandler.textColour);
			sb.DrawString(FontHandler.smallText, "play many more levels!", new Vector2(370,405) ,MainMenuHandler.textColour);
			
			sb.Draw(WorldSpriteHashtable.GetSprite("button-x"), new Rectangle(370,450,40,40), MainMenuHandler.textColour);
			sb.DrawString(FontHandler.smallText, "Buy Now!", new Vector2(420,455) ,MainMenuHandler.textColour);
			sb.Draw(WorldSpriteHashtable.GetSprite("button-b"), new Rectangle(370,510,40,40), MainMenuHandler.textColour);
			sb.DrawString(FontHandler.smallText, "No Thanks", new Vector2(420,515) ,MainMenuHandler.textColour);
		}
		
		private static void drawPauseMenu(SpriteBatch sb) {
			int menuXOffset = 500;
			FieldOfViewHandler.drawScreenBackground(sb, new Rectangle(menuXOffset,220,320,200), new Color(10, 10, 10), new Color(30, 30, 30));
			sb.DrawString(FontHandler.smallText, "PAUSED", new Vector2(menuXOffset+100,235) ,MainMenuHandler.textColour);
			sb.DrawString(FontHandler.smallText, "Continue", new Vector2(menuXOffset+70,295) ,MainMenuHandler.textColour);
			sb.DrawString(FontHandler.smallText, "Quit", new Vector2(menuXOffset+70,330) ,MainMenuHandler.textColour);
			sb.Draw(WorldSpriteHashtable.GetSprite("mainmenu/selectarrow"), new Rectangle((int)(menuXOffset+27+Math.Sin(pauseMenuAnimFrame/10f)*7),300 + pauseMenuSelectedIndex*35,21,21), MainMenuHandler.textColour);
		}
		
		/// <summary>
		/// Only the first controller is read. Start opens the menu with Continue selected, and
		/// Start or B closes it. Up and down wrap between the two items, and Quit unpauses before
		/// calling Game1.softReset.
		/// </summary>
		private static void updatePauseMenu() {
			if (isPaused) {
				pauseMenuAnimFrame++;
				if (ControllerHandler.players[0].getIsStartPressed() || ControllerHandler.players[0].getIsBOrBackPressed()) {
					MusicHandler.playSoundEffect("andmenuback");
					isPaused = false;
				}
				else if (ControllerHandler.players[0].getIsDownPressed()) {
					MusicHandler.playSoundEffect("andmenuhover");
					pauseMenuSelectedIndex = (pauseMenuSelectedIndex + 1) % 2;
				}
				else if (ControllerHandler.players[0].getIsUpPressed()) {
					MusicHandler.playSoundEffect("andmenuhover");
					pauseMenuSelectedIndex--;
					if (pauseMenuSelectedIndex < 0) {
						pauseMenuSelectedIndex = 1;
					}
				}
				else if (ControllerHandler.players[0].getIsAPressed()) {
					switch(pauseMenuSelectedIndex) {
						case 0:
							MusicHandler.playSoundEffect("andmenuback");
							isPaused = false;
							break;
						case 1: 
							isPaused = false;
							Game1.softReset();
							break;
					}
				}
			}
			else if (ControllerHandler.players[0].getIsStartPressed()) {
				MusicHandler.playSoundEffect("andmenuhover");
				pauseMenuSelectedIndex = 0;
				isPaused = true;
			}
		}
	}
}
