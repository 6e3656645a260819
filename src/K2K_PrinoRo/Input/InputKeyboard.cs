/*
 * Reads the shared keyboard into the input flags for one of two players, taking every key from the
 * user settings. Keyboard1 uses its own bindings and any other type uses the Keyboard2 bindings.
 * Fire edges come from the keyboard's pushed and released states, so no previous-frame state is
 * kept here. There is no separate look-back key: holding left and right together counts as looking
 * back.
 */
using FlatRedBall.Input;
using K2K_PrinoRo.Others;

namespace K2K_PrinoRo.Input
{
    public class InputKeyboard : IInput
    {
        #region Properties

        public InputTypes InputType { get; private set; }

        public bool JumpDown { get; private set; }
        public bool FireDown { get; private set; }
        public bool FirePressed { get; private set; }
        public bool FireReleased { get; private set; }
        public bool LeftDown { get; private set; }
        public bool RightDown { get; private set; }
        public bool LookBackDown { get; private set; }

        #endregion

        public InputKeyboard(InputTypes inputType)
        {
            this.InputType = inputType;
        }

        public void Update()
        {
            JumpDown = InputType == InputTypes.Keyboard1 ? InputManager.Keyboard.KeyDown(Info.userSettings.Keyboard1Jump) :
                                                            InputManager.Keyboard.KeyDown(Info.userSettings.Keyboard2Jump);
            FireDown = InputType == InputTypes.Keyboard1 ? InputManager.Keyboard.KeyDown(Info.userSettings.Keyboard1Fire) :
                                                            InputManager.Keyboard.KeyDown(Info.userSettings.Keyboard2Fire);
            // KeyPushed and KeyReleased report the keyboard's per-frame transitions, so each is
            // true for a single frame per press or release.
            FirePressed = InputType == InputTypes.Keyboard1 ? InputManager.Keyboard.KeyPushed(Info.userSettings.Keyboard1Fire) :
                                                                InputManager.Keyboard.KeyPushed(Info.userSettings.Keyboard2Fire);
            FireReleased = InputType == InputTypes.Keyboard1 ? InputManager.Keyboard.KeyReleased(Info.userSettings.Keyboard1Fire) :
                                                                InputManager.Keyboard.KeyReleased(Info.userSettings.Keyboard2Fire);
            LeftDown = InputType == InputTypes.Keyboard1 ? InputManager.Keyboard.KeyDown(Info.userSettings.Keyboard1Left) :
                                                            InputManager.Keyboard.KeyDown(Info.userSettings.Keyboard2Left);
            RightDown = InputType == InputTypes.Keyboard1 ? InputManager.Keyboard.KeyDown(Info.userSettings.Keyboard1Right) :
                                                            InputManager.Keyboard.KeyDown(Info.userSettings.Keyboard2Right);
            // This must come after LeftDown and RightDown are set in the same call; otherwise it
            // would combine the previous frame's direction keys.
            LookBackDown = LeftDown && RightDown;
        }

        /// <summary>
        /// This does nothing, so callers can request vibration from any input without checking its
        /// type.
        /// </summary>
        public void SetVibration(float leftMotor, float rightMotor, double duration, bool overRule) { }
    }
}
