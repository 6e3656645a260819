using System;

namespace K2K_PrinoRo.Screens
{
    /// <summary>Runs the current screen and moves from one screen to the next.</summary>
    public static class ScreenManager
    {
        #region Fields

        private static bool firstActivityCall;

        #endregion

        #region Properties

        public static Screen CurrentScreen { get; private set; }

        #endregion

        #region Public Methods

        /// <summary>Create the screen of the given full type name and make it the current screen.</summary>
        public static void Start(string screenType)
        {
            CurrentScreen = LoadScreen(screenType);
        }

        /// <summary>Run the current screen; when it has moved on, destroy it and start the next one.</summary>
        public static void Activity()
        {
            if (!CurrentScreen.IsActivityFinished)
            {
                bool firstTimeCalled = firstActivityCall;
                firstActivityCall = false;
                CurrentScreen.Activity(firstTimeCalled);
            }

            if (CurrentScreen.IsActivityFinished)
            {
                string nextScreen = CurrentScreen.NextScreen;
                CurrentScreen.Destroy();
                CurrentScreen = LoadScreen(nextScreen);
            }
        }

        #endregion

        #region Private Methods

        private static Screen LoadScreen(string screenType)
        {
            Type type = typeof(ScreenManager).Assembly.GetType(screenType, true);
            Screen screen = (Screen)Activator.CreateInstance(type);
            firstActivityCall = true;
            screen.Initialize(true);
            return screen;
        }

        #endregion
    }
}
