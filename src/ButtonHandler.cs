/*
 * Wraps one XNA gamepad per player: it turns a per-frame snapshot of the pad into "held" queries
 * and one-frame "pressed" edges, and drives timed rumble. ControllerHandler.Update calls each
 * registered handler's Update. That Update first records which inputs were down in the old
 * snapshot and only then takes a new one. Pressed queries made between two Update calls therefore
 * compare the newest snapshot with the one before it. A disconnected pad reads as nothing held and
 * both sticks centred.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace SpaceTennis
{
	public class ButtonHandler
	{
		/// <summary>
		/// Shared by all handlers; while it is false, every ...Pressed query throws instead of
		/// answering.
		/// </summary>
		public static bool stopAssertion = true;
		private PlayerIndex controller;
		/// <summary>
		/// Snapshot that all held queries read; it changes only in the constructor and at the end
		/// of Update, so every query within one frame sees the same state.
		/// </summary>
		private GamePadState padState;

		/// <summary>
		/// Whether each input was down in the snapshot before the current one; Update keeps them in
		/// step and the pressed queries use them to detect edges.
		/// </summary>
		bool isAPressed, isBPressed, isXPressed, isYPressed,
		     isLeftStickPressed,
		     isLeftPressed, isRightPressed, isUpPressed, isDownPressed,
		     isStartPressed;

		public RumbleHandler rumbler;

		/// <summary>
		/// Reads the pad live instead of from a snapshot, so it needs no handler instance.
		/// Guitar-type controllers never count, and with pressStartToo the Start button counts as
		/// A.
		/// </summary>
		public static bool isControllerPressedA(PlayerIndex index, bool pressStartToo)
		{
			GamePadType gpt = GamePad.GetCapabilities(index).GamePadType;
			if (gpt == GamePadType.Guitar || gpt == GamePadType.AlternateGuitar)
			{
				return false;
			}
			GamePadState state = GamePad.GetState(index);
			if (!state.IsConnected)
			{
				return false;
			}
			return state.IsButtonDown(Buttons.A) || (pressStartToo && state.IsButtonDown(Buttons.Start));
		}

		public ButtonHandler(PlayerIndex controllerIndex)
		{
			controller = controllerIndex;
			padState = GamePad.GetState(controllerIndex);
			rumbler = new RumbleHandler(controllerIndex);
		}

		public PlayerIndex getIndex()
		{
			return controller;
		}

		public bool getIsRTDown()
		{
			if (!padState.IsConnected)
			{
				return false;
			}
			return padState.IsButtonDown(Buttons.RightTrigger);
		}

		public bool getIsLTDown()
		{
			if (!padState.IsConnected)
			{
				return false;
			}
			return padState.IsButtonDown(Buttons.LeftTrigger);
		}

		public Vector2 getLeftStick()
		{
			if (!padState.IsConnected)
			{
				return new Vector2(0, 0);
			}
			return padState.ThumbSticks.Left;
		}

		public Vector2 getRightStick()
		{
			if (!padState.IsConnected)
			{
				return new Vector2(0, 0);
			}
			return padState.ThumbSticks.Right;
		}

		/// <summary>
		/// Left counts from the d-pad or from the left stick pushed past 0.86 on X, so X = -0.9 is
		/// held while -0.5 is not; the other three directions use the same threshold on their own
		/// axis, with positive Y as up.
		/// </summary>
		public bool getIsLeftHeld()
		{
			if (!padState.IsConnected)
			{
				return false;
			}
			float pseudoXAxis = padState.ThumbSticks.Left.X;
			return padState.IsButtonDown(Buttons.DPadLeft) || pseudoXAxis < -0.86F;
		}

		public bool getIsRightHeld()
		{
			if (!padState.IsConnected)
			{
				return false;
			}
			float pseudoXAxis = padState.ThumbSticks.Left.X;
			return padState.IsButtonDown(Buttons.DPadRight) || pseudoXAxis > 0.86F;
		}

		public bool getIsUpHeld()
		{
			if (!padState.IsConnected)
			{
				return false;
			}
			float pseudoXAxis = padState.ThumbSticks.Left.Y;
			return padState.IsButtonDown(Buttons.DPadUp) || pseudoXAxis > 0.86F;
		}

		public bool getIsDownHeld()
		{
			if (!padState.IsConnected)
			{
				return false;
			}
			float pseudoXAxis = padState.ThumbSticks.Left.Y;
			return padState.IsButtonDown(Buttons.DPadDown) || pseudoXAxis < -0.86F;
		}

		public bool getIsAHeld()
		{
			if (!padState.IsConnected)
			{
				return false;
			}
			return padState.IsButtonDown(Buttons.A);
		}

		/// <summary>
		/// Back is merged into B, so the B flag and getIsBOrBackPressed treat either button as one
		/// input.
		/// </summary>
		bool getIsBOrBackHeld()
		{
			if (!padState.IsConnected)
			{
				return false;
			}
			return padState.IsButtonDown(Buttons.B) || padState.IsButtonDown(Buttons.Back);
		}

		bool getIsXHeld()
		{
			if (!padState.IsConnected)
			{
				return false;
			}
			return padState.IsButtonDown(Buttons.X);
		}

		public bool getIsYHeld()
		{
			if (!padState.IsConnected)
			{
				return false;
			}
			return padState.IsButtonDown(Buttons.Y);
		}

		bool getIsLeftStickHeld()
		{
			if (!padState.IsConnected)
			{
				return false;
			}
			return padState.IsButtonDown(Buttons.LeftStick);
		}

		bool getIsStartHeld()
		{
			if (!padState.IsConnected)
			{
				return false;
			}
			return padState.IsButtonDown(Buttons.Start);
		}

		/// <summary>
		/// True only in the frame where A is down in the newest snapshot but was up in the one
		/// before; holding A returns false until it is released and pressed again.
		/// </summary>
		public bool getIsAPressed()
		{
			if (!stopAssertion)
			{
				throw new Exception("Not calling getIsAPressed() during the Update stage");
			}
			return !isAPressed && getIsAHeld();
		}

		public bool getIsBOrBackPressed()
		{
			if (!stopAssertion)
			{
				throw new Exception("Not calling getIsBPressed() during the Update stage");
			}
			return !isBPressed && getIsBOrBackHeld();
		}

		public bool getIsXPressed()
		{
			if (!stopAssertion)
			{
				throw new Exception("Not calling getIsXPressed() during the Update stage");
			}
			return !isXPressed && getIsXHeld();
		}

		public bool getIsYPressed()
		{
			if (!stopAssertion)
			{
				throw new Exception("Not calling getIsYPressed() during the Update stage");
			}
			return !isYPressed && getIsYHeld();
		}

		public bool getIsLeftStickPressed()
		{
			if (!stopAssertion)
			{
				throw new Exception("Not calling getIsYPressed() during the Update stage");
			}
			return !isLeftStickPressed && getIsLeftStickHeld();
		}

		public bool getIsLeftPressed()
		{
			if (!stopAssertion)
			{
				throw new Exception("Not calling getIsLeftPressed() during the Update stage");
			}
			return !isLeftPressed && getIsLeftHeld();
		}

		public bool getIsRightPressed()
		{
			if (!stopAssertion)
			{
				throw new Exception("Not calling getIsRightPressed() during the Update stage");
			}
			return !isRightPressed && getIsRightHeld();
		}

		public bool getIsUpPressed()
		{
			if (!stopAssertion)
			{
				throw new Exception("Not calling getIsUpPressed() during the Update stage");
			}
			return !isUpPressed && getIsUpHeld();
		}

		public bool getIsDownPressed()
		{
			if (!stopAssertion)
			{
				throw new Exception("Not calling getIsDownPressed() during the Update stage");
			}
			return !isDownPressed && getIsDownHeld();
		}

		public bool getIsStartPressed()
		{
			if (!stopAssertion)
			{
				throw new Exception("Not calling getIsStartPressed() during the Update stage");
			}
			return !isStartPressed && getIsStartHeld();
		}

		/// <summary>
		/// Each if/else pair just copies the held value into its flag; this must run before
		/// padState is refreshed below, or flag and snapshot would always match and no press would
		/// ever be reported.
		/// </summary>
		public void Update(GameTime gameTime)
		{
			if (isAPressed && !getIsAHeld())
			{
				isAPressed = false;
			}
			else if (!isAPressed && getIsAHeld())
			{
				isAPressed = true;
			}

			if (isBPressed && !getIsBOrBackHeld())
			{
				isBPressed = false;
			}
			else if (!isBPressed && getIsBOrBackHeld())
			{
				isBPressed = true;
			}

			if (isXPressed && !getIsXHeld())
			{
				isXPressed = false;
			}
			else if (!isXPressed && getIsXHeld())
			{
				isXPressed = true;
			}

			if (isYPressed && !getIsYHeld())
			{
				isYPressed = false;
			}
			else if (!isYPressed && getIsYHeld())
			{
				isYPressed = true;
			}

			if (isLeftStickPressed && !getIsLeftStickHeld())
			{
				isLeftStickPressed = false;
			}
			else if (!isLeftStickPressed && getIsLeftStickHeld())
			{
				isLeftStickPressed = true;
			}

			if (isLeftPressed && !getIsLeftHeld())
			{
				isLeftPressed = false;
			}
			else if (!isLeftPressed && getIsLeftHeld())
			{
				isLeftPressed = true;
			}

			if (isRightPressed && !getIsRightHeld())
			{
				isRightPressed = false;
			}
			else if (!isRightPressed && getIsRightHeld())
			{
				isRightPressed = true;
			}

			if (isUpPressed && !getIsUpHeld())
			{
				isUpPressed = false;
			}
			else if (!isUpPressed && getIsUpHeld())
			{
				isUpPressed = true;
			}

			if (isDownPressed && !getIsDownHeld())
			{
				isDownPressed = false;
			}
			else if (!isDownPressed && getIsDownHeld())
			{
				isDownPressed = true;
			}

			if (isStartPressed && !getIsStartHeld())
			{
				isStartPressed = false;
			}
			else if (!isStartPressed && getIsStartHeld())
			{
				isStartPressed = true;
			}
			// Taken last so that the next frame's pressed queries compare this state against the
			// flags set above.
			padState = GamePad.GetState(controller);

			// Rumble counts down once per call here, so its durations are measured in Update
			// calls.
			rumbler.Update(gameTime);
		}

		public bool controllerIsConnected()
		{
			return padState.IsConnected;
		}

		public class RumbleHandler
		{
			PlayerIndex index;
			/// <summary>
			/// Remaining Update calls of vibration; zero means idle, and Update then does nothing.
			/// </summary>
			int framesToRumble;
			float left, right;
			/// <summary>
			/// False after pauseRumble; Update turns the motors back on when the count is nonzero.
			/// </summary>
			bool isActive;

			public RumbleHandler(PlayerIndex index)
			{
				this.index = index;
			}

			/// <summary>
			/// Starts the motors at once. Trace for frames = 3: the first Update drops it to 2, the
			/// second to 1, and the third sees 1 and stops the motors.
			/// </summary>
			public void startRumble(int frames, float leftMotor, float rightMotor)
			{
				framesToRumble = frames;
				left = leftMotor;
				right = rightMotor;
				restartRumble();
			}

			/// <summary>
			/// Silences the motors but keeps the remaining count and strengths, so a pause lasts
			/// only until the next Update, which restarts them and decrements in that same call.
			/// </summary>
			public void pauseRumble()
			{
				if (!isActive)
				{
					return;
				}
				isActive = false;
				GamePad.SetVibration(index, 0, 0);
			}

			void restartRumble()
			{
				isActive = true;
				GamePad.SetVibration(index, left, right);
			}

			public void stopRumble()
			{
				framesToRumble = 0;//update checks for this
				GamePad.SetVibration(index, 0, 0);
			}

			public void Update(GameTime gameTime)
			{
				if (framesToRumble == 0)
				{
					return;
				}
				if (!isActive)
				{
					restartRumble();
				}
				if (framesToRumble == 1)
				{
					stopRumble();
					return;
				}
				framesToRumble--;
			}
		}
	}

	public static class ControllerHandler
	{
		/// <summary>
		/// One slot per player; empty slots stay null and both loops below skip them.
		/// </summary>
		public static ButtonHandler[] players = new ButtonHandler[2];

		public static void Update(GameTime gameTime)
		{
			for (int i = 0; i < players.Length; i++)
			{
				if (players[i] != null)
				{
					players[i].Update(gameTime);
				}
			}
		}

		/// <summary>
		/// Silences rumble on every registered pad without clearing its countdown; the next
		/// ControllerHandler.Update resumes it.
		/// </summary>
		public static void setPaused()
		{
			for (int i = 0; i < players.Length; i++)
			{
				if (players[i] != null)
				{
					players[i].rumbler.pauseRumble();
				}
			}
		}
	}
}
