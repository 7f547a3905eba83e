// Stand-in for Xbox 360 controllers, which these machines lack: two SDL virtual game controllers that MonoGame's
// GamePad reads as PlayerIndex.One and Two, driven by the keys below or by tests (Press, Release, Set*Stick).
// On when SPACETENNIS_KEYPADS is set, or after Enable(), which must come before the game's first frame.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace SpaceTennis
{
    public static unsafe class KeyboardGamePads
    {
        // Input, player one's key, player two's key (SDL scancodes).
        static readonly (Buttons input, int one, int two)[] keys =
        {
            (Buttons.LeftThumbstickUp, 26, 82),     // W, Up
            (Buttons.LeftThumbstickLeft, 4, 80),    // A, Left
            (Buttons.LeftThumbstickDown, 22, 81),   // S, Down
            (Buttons.LeftThumbstickRight, 7, 79),   // D, Right
            (Buttons.RightThumbstickUp, 12, 96),    // I, Keypad 8
            (Buttons.RightThumbstickLeft, 13, 92),  // J, Keypad 4
            (Buttons.RightThumbstickDown, 14, 93),  // K, Keypad 5
            (Buttons.RightThumbstickRight, 15, 94), // L, Keypad 6
            (Buttons.DPadUp, 23, 74),               // T, Home
            (Buttons.DPadLeft, 9, 76),              // F, Delete
            (Buttons.DPadDown, 10, 77),             // G, End
            (Buttons.DPadRight, 11, 78),            // H, Page Down
            (Buttons.A, 44, 98),                    // Space, Keypad 0
            (Buttons.B, 225, 99),                   // Left Shift, Keypad .
            (Buttons.X, 6, 89),                     // C, Keypad 1
            (Buttons.Y, 25, 90),                    // V, Keypad 2
            (Buttons.Start, 40, 88),                // Enter, Keypad Enter
            (Buttons.Back, 42, 87),                 // Backspace, Keypad +
            (Buttons.LeftTrigger, 20, 95),          // Q, Keypad 7
            (Buttons.RightTrigger, 8, 97),          // E, Keypad 9
            (Buttons.LeftShoulder, 30, 84),         // 1, Keypad /
            (Buttons.RightShoulder, 32, 85),        // 3, Keypad *
            (Buttons.LeftStick, 21, 73),            // R, Insert
            (Buttons.RightStick, 24, 75),           // U, Page Up
        };

        // SDL's game controller button order.
        static readonly Buttons[] order =
        {
            Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.Back, Buttons.BigButton, Buttons.Start,
            Buttons.LeftStick, Buttons.RightStick, Buttons.LeftShoulder, Buttons.RightShoulder,
            Buttons.DPadUp, Buttons.DPadDown, Buttons.DPadLeft, Buttons.DPadRight,
        };

        static readonly IntPtr[] pads = new IntPtr[2];
        // Keys down since the last update count for one update, so a tap shorter than a frame is seen.
        static readonly Buttons[] held = new Buttons[2], tapped = new Buttons[2];
        static readonly Vector2[] leftSticks = new Vector2[2], rightSticks = new Vector2[2];
        static IntPtr lib;

        // SDL_VirtualJoystickDesc, version 1.
        struct Desc
        {
            public ushort version, type, naxes, nbuttons, nhats, vendor, product, padding;
            public uint buttonMask, axisMask;
            public IntPtr name, userdata, update, setPlayerIndex, rumble, rumbleTriggers, setLed, sendEffect;
        }

        [ModuleInitializer]
        internal static void Init()
        {
            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("SPACETENNIS_KEYPADS")))
            {
                Enable();
            }
        }

        static IntPtr Sdl(string name)
        {
            if (lib == IntPtr.Zero)
            {
                // The libSDL2 MonoGame loaded, so both work on one SDL.
                lib = (IntPtr)typeof(Game).Assembly.GetType("Sdl").GetField("NativeLibrary").GetValue(null);
            }
            return NativeLibrary.GetExport(lib, name);
        }

        /// <summary>
        /// Attaches the two pads (all released) and listens to the keyboard. Call it before the game's first frame,
        /// where MonoGame opens them.
        /// </summary>
        public static void Enable()
        {
            fixed (byte* hint = "SDL_JOYSTICK_ALLOW_BACKGROUND_EVENTS\0"u8, on = "1\0"u8)
            {
                ((delegate* unmanaged<byte*, byte*, int>)Sdl("SDL_SetHint"))(hint, on);
            }
            if (((delegate* unmanaged<uint, uint>)Sdl("SDL_WasInit"))(0x200) == 0)
            {
                ((delegate* unmanaged<uint, int>)Sdl("SDL_InitSubSystem"))(0x200);
            }
            var open = (delegate* unmanaged<int, IntPtr>)Sdl("SDL_JoystickOpen");
            int found = 0;
            int count = ((delegate* unmanaged<int>)Sdl("SDL_NumJoysticks"))();
            for (int i = 0; i < count && found < 2; i++)
            {
                if (((delegate* unmanaged<int, int>)Sdl("SDL_JoystickIsVirtual"))(i) != 0)
                {
                    pads[found++] = open(i);
                }
            }
            for (; found < 2; found++)
            {
                delegate* unmanaged<IntPtr, void> update = &Update;
                Desc desc = new Desc { version = 1, type = 1, naxes = 6, nbuttons = 15, userdata = found, update = (IntPtr)update };
                pads[found] = open(((delegate* unmanaged<Desc*, int>)Sdl("SDL_JoystickAttachVirtualEx"))(&desc));
            }
            delegate* unmanaged<IntPtr, IntPtr, int> watch = &OnEvent;
            ((delegate* unmanaged<IntPtr, IntPtr, void>)Sdl("SDL_DelEventWatch"))((IntPtr)watch, IntPtr.Zero);
            ((delegate* unmanaged<IntPtr, IntPtr, void>)Sdl("SDL_AddEventWatch"))((IntPtr)watch, IntPtr.Zero);
            for (int p = 0; p < 2; p++)
            {
                held[p] = tapped[p] = 0;
                leftSticks[p] = rightSticks[p] = Vector2.Zero;
            }
            Refresh();
        }

        public static void Press(PlayerIndex player, Buttons buttons)
        {
            held[(int)player] |= buttons;
            Refresh();
        }

        public static void Release(PlayerIndex player, Buttons buttons)
        {
            held[(int)player] &= ~buttons;
            Refresh();
        }

        public static void SetLeftStick(PlayerIndex player, Vector2 position)
        {
            leftSticks[(int)player] = position;
            Refresh();
        }

        public static void SetRightStick(PlayerIndex player, Vector2 position)
        {
            rightSticks[(int)player] = position;
            Refresh();
        }

        // Key events, seen inside SDL_PollEvent before SDL updates the joysticks.
        [UnmanagedCallersOnly]
        static int OnEvent(IntPtr data, IntPtr ev)
        {
            uint type = *(uint*)ev;
            if (type == 0x300 || type == 0x301)
            {
                int code = *(int*)((byte*)ev + 16);
                foreach (var key in keys)
                {
                    int p = code == key.one ? 0 : code == key.two ? 1 : -1;
                    if (p >= 0 && type == 0x300)
                    {
                        held[p] |= key.input;
                        tapped[p] |= key.input;
                    }
                    else if (p >= 0)
                    {
                        held[p] &= ~key.input;
                    }
                }
            }
            return 1;
        }

        // Tests drive frames without SDL_PollEvent, so the pads are updated here and their events dropped.
        static void Refresh()
        {
            ((delegate* unmanaged<void>)Sdl("SDL_JoystickUpdate"))();
            var flush = (delegate* unmanaged<uint, uint, void>)Sdl("SDL_FlushEvents");
            flush(0x600, 0x604);
            flush(0x650, 0x652);
        }

        static Vector2 Stick(Buttons b, Vector2 set, Buttons up, Buttons down, Buttons left, Buttons right)
        {
            Vector2 v = new Vector2(((b & right) != 0 ? 1 : 0) - ((b & left) != 0 ? 1 : 0),
                ((b & up) != 0 ? 1 : 0) - ((b & down) != 0 ? 1 : 0));
            v += set;
            return v.LengthSquared() > 1 ? Vector2.Normalize(v) : v;
        }

        // SDL calls this for pad p on each joystick update, just before it reads the pad.
        [UnmanagedCallersOnly]
        static void Update(IntPtr p)
        {
            IntPtr pad = pads[(int)p];
            Buttons b = held[(int)p] | tapped[(int)p];
            tapped[(int)p] = 0;
            var button = (delegate* unmanaged<IntPtr, int, byte, int>)Sdl("SDL_JoystickSetVirtualButton");
            var axis = (delegate* unmanaged<IntPtr, int, short, int>)Sdl("SDL_JoystickSetVirtualAxis");
            for (int i = 0; i < order.Length; i++)
            {
                button(pad, i, (byte)((b & order[i]) != 0 ? 1 : 0));
            }
            Vector2 l = Stick(b, leftSticks[(int)p], Buttons.LeftThumbstickUp, Buttons.LeftThumbstickDown,
                Buttons.LeftThumbstickLeft, Buttons.LeftThumbstickRight);
            Vector2 r = Stick(b, rightSticks[(int)p], Buttons.RightThumbstickUp, Buttons.RightThumbstickDown,
                Buttons.RightThumbstickLeft, Buttons.RightThumbstickRight);
            // SDL's stick Y points down; a trigger at rest is at the axis minimum.
            axis(pad, 0, (short)(l.X * 32767));
            axis(pad, 1, (short)(-l.Y * 32767));
            axis(pad, 2, (short)(r.X * 32767));
            axis(pad, 3, (short)(-r.Y * 32767));
            axis(pad, 4, (b & Buttons.LeftTrigger) != 0 ? short.MaxValue : short.MinValue);
            axis(pad, 5, (b & Buttons.RightTrigger) != 0 ? short.MaxValue : short.MinValue);
        }
    }
}
