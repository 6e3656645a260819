namespace K2K_PrinoRo.Others
{
    using FlatRedBall.Input;
    using K2K_PrinoRo.Localization;
    using Microsoft.Xna.Framework;

    /// <summary>Static class for storing global information.</summary>
    public static class Info
    {
        /// <summary>Game version.</summary>
        public const int Version = 0;

        /// <summary>Backgroudn color.</summary>
        public static readonly Color backgroundColor = Color.Black;

        /// <summary>Value representing if game is shown in fullscreen.</summary>
        public const bool Fullscreen = true;

        /// <summary>Resolution width.</summary>
        public const int ResolutionWidth = 1280;

        /// <summary>Resolution height.</summary>
        public const int ResolutionHeight = 720;

        /// <summary>World width used for all content.</summary>
        public const int WorldWidth = 1280;

        /// <summary>World height used for all content.</summary>
        public const int WorldHeight = 720;

        /// <summary>Current user settings.</summary>
        public static UserSettings userSettings;

        /// <summary>Color for solid objects.</summary>
        public static readonly Color CollisionSolidColor = Color.Red;

        /// <summary>Color for non solid objects.</summary>
        public static readonly Color CollisionNonSolidColor = Color.White;

        // Level
        /// <summary>Level size in horizontal direction.</summary>
        public const int LevelWidth = 41;

        /// <summary>Level size in vertical direction.</summary>
        public const int LevelHeight = 23;

        /// <summary>Grid block size.</summary>
        public const int WallSize = 32;

        /// <summary>Move to wall step.</summary>
        public const float MoveToWallStep = 1;

        /// <summary>Value representing if spli screen mode are used for games with more than 1 player.</summary>
        public const bool SplitScreenMode = false;

        /// <summary>Factor for camera scaling in split screen mode.</summary>
        public const float SplitScreenCameraScale = 0.8f;

        /// <summary>Input configs.</summary>
        public const Xbox360GamePad.Button XboxJump = Xbox360GamePad.Button.A;

        /// <summary>Input configs.</summary>
        public const Xbox360GamePad.Button XboxJumpAlt = Xbox360GamePad.Button.Y;

        /// <summary>Input configs.</summary>
        public const Xbox360GamePad.Button XboxFireAlt = Xbox360GamePad.Button.X;

        /// <summary>Input configs.</summary>
        public const Xbox360GamePad.Button XboxLookBackAlt = Xbox360GamePad.Button.B;

        /// <summary>Input configs - analog buttons min value.</summary>
        public const float XboxAnalogMinValue = 0.2f;

        // Player
        /// <summary>Factor on the speed player is moving.</summary>
        public const float MovingSpeedFactor = 0.75f;

        /// <summary>Player running speed.</summary>
        public const float PlayerRunningSpeed = 450;

        /// <summary>Player's gravity.</summary>
        public const float Gravity = -1125f;

        /// <summary>Player's maximum fall speed.</summary>
        public const float MaxFallSpeed = -1000;

        /// <summary>
        /// Value representing if jumps are controlled by their duration time
        /// </summary>
        public const bool VariableHeightJumps = true;

        /// <summary>
        /// Value representing if weapons are auto aimed.
        /// </summary>
        public const bool AutoAim = true;

        /// <summary>
        /// Value representing if auto aiming is full circled or not.
        /// </summary>
        public const bool AutoAimFullCircle = true;

        /// <summary>
        /// Value representing if players switch level when reaching certain part of it.
        /// </summary>
        public const bool PlayersSwapLevel = false;

        /// <summary>
        /// Value representing if players have unlimited ammo, or it has to be found.
        /// </summary>
        public const bool AmmoRegenerates = false;

        /// <summary>
        /// Value representing a duration in seconds when a regenerating can take place,
        /// </summary>
        public const float AmmoRegenerateDuration = 5;

        /// <summary>Chance of spawning a health pickup rather than ammo pickup.</summary>
        public const float ChanceSpawningHealthOverAmmo = 0.5f;

        /// <summary>Player's shield max duration for player shield spawns.</summary>
        public const float CharacterShieldDuration = 3;

        /// <summary>Player's shield max duration when used as an weapon by players.</summary>
        public const float CharacterShieldDurationAsWeapon = 7;

        /// <summary>Sliding doors in menus.</summary>
        public const float MenusSlidingDoorsSpeed = 700;

        /// <summary>Elevator object in menus.</summary>
        public const float MenusElevatorSpeed = 1000;

        /// <summary>Value representing if Kill by Clicking minigame is active.</summary>
        public const bool KCB = true;

        /// <summary>Maximum mistake in points distributeable to player to get combo.</summary>
        public const int KCBMaxDiffPoints = 15;

        /// <summary> Average number of circles user has to hit to get a combo. </summary>
        public const int KCBAverage = 5;

        /// <summary> Maximum decerease or icrease of clickable circles to get a combo. </summary>
        public const int KCBMaxDeviation = 3;

        /// <summary>Name max length string in letters.</summary>
        public const int NameMaxLength = 6;

        /// <summary>Fixed array length for storing highscore points inside.</summary>
        public const int HighscoresListsLength = 3;

        /// <summary>Duration of highsocres displaying in seconds.</summary>
        public const float HighscoresLifeTime = 30;

        /// <summary>Gets or sets a current culture to change language.</summary>
        public static ICulture CurrentCulture = new Culture_enUS();

        // Debugging
        /// <summary>Value representing if collision shapes are shown.</summary>
        public const bool DebugShowCollisionShapes = false;

        /// <summary>Value representing if menus are shown, or fast game is started.</summary>
        public const bool DebugDiscardMenus = false;

        /// <summary>Default player names.</summary>
        public static readonly string[] DefaultNames = new string[] { "Bob", "Barney", "T-800", "Fred", "Dick", "Duke" };
    }
}
