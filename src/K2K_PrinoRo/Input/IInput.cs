namespace K2K_PrinoRo.Input
{
    /// <summary>Player input read from one input device.</summary>
    public interface IInput
    {
        InputTypes InputType { get; }

        bool JumpDown { get; }
        bool FireDown { get; }
        bool FirePressed { get; }
        bool FireReleased { get; }
        bool LeftDown { get; }
        bool RightDown { get; }

        /// <summary>Read the device state for this frame.</summary>
        void Update();

        void SetVibration(float leftMotor, float rightMotor, double duration, bool overRule);
    }
}
