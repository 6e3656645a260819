// Stand-in for the FlatRedBall engine: FlatRedBall.Input - InputManager with a Keyboard that snapshots XNA's
// keyboard state once per FlatRedBallServices.Update, and four Xbox360GamePads, none connected (a device).
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using XnaKeyboard = Microsoft.Xna.Framework.Input.Keyboard;

namespace FlatRedBall.Input
{
    public static class InputManager
    {
        private static readonly Keyboard keyboard = new Keyboard();
        private static readonly Xbox360GamePad[] xbox360GamePads =
        {
            new Xbox360GamePad(), new Xbox360GamePad(), new Xbox360GamePad(), new Xbox360GamePad()
        };

        public static Keyboard Keyboard
        {
            get { return keyboard; }
        }

        public static Xbox360GamePad[] Xbox360GamePads
        {
            get { return xbox360GamePads; }
        }

        internal static void Update()
        {
            keyboard.Update(XnaKeyboard.GetState());
        }
    }

    public class Keyboard
    {
        private KeyboardState current;
        private KeyboardState last;

        internal void Update(KeyboardState state)
        {
            last = current;
            current = state;
        }

        public bool KeyDown(Keys key)
        {
            return current.IsKeyDown(key);
        }

        /// <summary>Down now and not down at the last update.</summary>
        public bool KeyPushed(Keys key)
        {
            return current.IsKeyDown(key) && !last.IsKeyDown(key);
        }

        /// <summary>Up now and down at the last update.</summary>
        public bool KeyReleased(Keys key)
        {
            return !current.IsKeyDown(key) && last.IsKeyDown(key);
        }

        /// <summary>Letters, digits and spaces pushed this frame (letters upper case while Shift is held).</summary>
        public string GetStringTyped()
        {
            bool shift = KeyDown(Keys.LeftShift) || KeyDown(Keys.RightShift);
            StringBuilder typed = new StringBuilder();
            foreach (Keys key in current.GetPressedKeys())
            {
                if (!KeyPushed(key))
                {
                    continue;
                }
                // Only letters, digits and space give characters here; FlatRedBall's keyboard also
                // turns punctuation keys into their characters.
                if (key >= Keys.A && key <= Keys.Z)
                {
                    char letter = (char)('a' + (key - Keys.A));
                    typed.Append(shift ? char.ToUpperInvariant(letter) : letter);
                }
                else if (key >= Keys.D0 && key <= Keys.D9)
                {
                    typed.Append((char)('0' + (key - Keys.D0)));
                }
                else if (key >= Keys.NumPad0 && key <= Keys.NumPad9)
                {
                    typed.Append((char)('0' + (key - Keys.NumPad0)));
                }
                else if (key == Keys.Space)
                {
                    typed.Append(' ');
                }
            }
            return typed.ToString();
        }
    }

    /// <summary>An Xbox 360 pad slot; this machine has no pad, so it is never connected and reports nothing.</summary>
    public class Xbox360GamePad
    {
        public enum Button
        {
            A,
            B,
            X,
            Y,
            Start,
            Back,
            DPadUp,
            DPadDown,
            DPadLeft,
            DPadRight
        }

        private readonly AnalogStick leftStick = new AnalogStick();
        private readonly AnalogStick rightStick = new AnalogStick();
        private readonly AnalogButton leftTrigger = new AnalogButton();
        private readonly AnalogButton rightTrigger = new AnalogButton();

        public bool IsConnected
        {
            get { return false; }
        }

        public AnalogStick LeftStick
        {
            get { return leftStick; }
        }

        public AnalogStick RightStick
        {
            get { return rightStick; }
        }

        public AnalogButton LeftTrigger
        {
            get { return leftTrigger; }
        }

        public AnalogButton RightTrigger
        {
            get { return rightTrigger; }
        }

        public bool ButtonDown(Button button)
        {
            return false;
        }

        public bool ButtonPushed(Button button)
        {
            return false;
        }

        public bool AnyButtonPushed()
        {
            return false;
        }

        /// <summary>Returns whether the vibration was set: never, as no pad is connected.</summary>
        public bool SetVibration(float leftMotor, float rightMotor)
        {
            return false;
        }
    }

    public class AnalogStick
    {
        public Vector2 Position
        {
            get { return Vector2.Zero; }
        }
    }

    public class AnalogButton
    {
        public float Position
        {
            get { return 0; }
        }
    }
}
