/*
 * Maps each GUI action to a set of keys. An action counts as pressed when any of its keys was
 * pushed this frame; holding a key does not repeat it. Keyboards give no analog movement, so
 * GetAnalogVerticalMovement always returns 0. All seven arrays are kept as passed and must be
 * non-null.
 */
using FlatRedBall.Input;
using Microsoft.Xna.Framework.Input;

namespace K2K_PrinoRo.Gui.GuiInput
{
    public class GuiInputKeyboard : IGuiInputSource
    {
        private Keys[] backKeys;
        private Keys[] okKeys;
        private Keys[] upKeys;
        private Keys[] downKeys;
        private Keys[] startKeys;
        private Keys[] nextKeys;
        private Keys[] prevKeys;

        public GuiInputKeyboard(Keys[] backKeys, Keys[] okKeys, Keys[] upKeys, Keys[] downKeys, Keys[] startKeys, Keys[] nextKeys, Keys[] prevKeys)
        {
            this.backKeys = backKeys;
            this.okKeys = okKeys;
            this.upKeys = upKeys;
            this.downKeys = downKeys;
            this.startKeys = startKeys;
            this.nextKeys = nextKeys;
            this.prevKeys = prevKeys;
        }

        #region IGuiInputSource implementation

        public int GetDigitalVerticalMovement()
        {
            // When up and down are pushed in the same frame, up wins: -1 means up and 1 means
            // down.
            if (AnyKeyPushed(this.upKeys))
            {
                return -1;
            }
            if (AnyKeyPushed(this.downKeys))
            {
                return 1;
            }
            return 0;
        }

        public float GetAnalogVerticalMovement()
        {
            return 0;
        }

        public bool WasOKPressed()
        {
            return AnyKeyPushed(this.okKeys);
        }

        public bool WasBackPressed()
        {
            return AnyKeyPushed(this.backKeys);
        }

        public bool WasStartPressed()
        {
            return AnyKeyPushed(this.startKeys);
        }

        public bool WasNextPressed()
        {
            return AnyKeyPushed(this.nextKeys);
        }

        public bool WasPrevPressed()
        {
            return AnyKeyPushed(this.prevKeys);
        }

        #endregion

        /// <summary>
        /// This stops at the first pushed key. An empty array always gives false.
        /// </summary>
        private static bool AnyKeyPushed(Keys[] keys)
        {
            for (int i = 0; i < keys.Length; i++)
            {
                if (InputManager.Keyboard.KeyPushed(keys[i]))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
