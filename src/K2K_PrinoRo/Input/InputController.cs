/*
 * Reads one Xbox 360 gamepad into the input flags, using the numeric value of the input type as
 * the pad index. FirePressed and FireReleased come from comparing this call's FireDown with the
 * value stored at the end of the previous call, so Update should run once per frame. Each action
 * accepts either an analog reading past Info.XboxAnalogMinValue or an alternative button.
 * Vibration goes to VibrationManager for the same pad index.
 */
using FlatRedBall.Input;
using K2K_PrinoRo.Others;

namespace K2K_PrinoRo.Input
{
    public class InputController : IInput
    {
        #region Fields

        private int controllerIndex;
        private bool fireDownLastFrame;

        #endregion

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

        public InputController(InputTypes inputType)
        {
            this.InputType = inputType;

            // The enum value is used unchanged as the index into InputManager.Xbox360GamePads.
            this.controllerIndex = (int)InputType;
            this.fireDownLastFrame = false;
        }

        public void Update()
        {
            JumpDown = InputManager.Xbox360GamePads[controllerIndex].ButtonDown(Info.XboxJump) ||
                       InputManager.Xbox360GamePads[controllerIndex].ButtonDown(Info.XboxJumpAlt);
            FireDown = InputManager.Xbox360GamePads[controllerIndex].RightTrigger.Position > Info.XboxAnalogMinValue ||
                       InputManager.Xbox360GamePads[controllerIndex].ButtonDown(Info.XboxFireAlt);
            // These are edge flags. For a trigger held over frames 1 to 3, FirePressed is true on
            // frame 1 only and FireReleased on frame 4 only.
            FirePressed = !fireDownLastFrame && FireDown;
            FireReleased = fireDownLastFrame && !FireDown;
            // Left needs stick X below the negative threshold and right needs it above the
            // positive one, so a small tilt around centre gives neither direction.
            LeftDown = InputManager.Xbox360GamePads[controllerIndex].LeftStick.Position.X < -Info.XboxAnalogMinValue ||
                       InputManager.Xbox360GamePads[controllerIndex].ButtonDown(Xbox360GamePad.Button.DPadLeft);
            RightDown = InputManager.Xbox360GamePads[controllerIndex].LeftStick.Position.X > Info.XboxAnalogMinValue ||
                       InputManager.Xbox360GamePads[controllerIndex].ButtonDown(Xbox360GamePad.Button.DPadRight);
            // This update must stay after the two edge lines above; moved earlier, FirePressed and
            // FireReleased would never be true.
            fireDownLastFrame = FireDown;
            LookBackDown = InputManager.Xbox360GamePads[controllerIndex].LeftTrigger.Position > Info.XboxAnalogMinValue ||
                       InputManager.Xbox360GamePads[controllerIndex].ButtonDown(Info.XboxLookBackAlt);
        }

        public void SetVibration(float leftMotor, float rightMotor, double duration, bool overRule)
        {
            VibrationManager.Instance.SetVibration(controllerIndex, leftMotor, rightMotor, duration, overRule);
        }
    }
}
