namespace K2K_PrinoRo.Screens
{
    /// <summary>
    /// One screen of the game (loading, start, credits, menus, game), run by the ScreenManager.
    /// </summary>
    public class Screen
    {
        #region Properties

        /// <summary>Set by MoveToScreen: the ScreenManager then destroys this screen and starts NextScreen.</summary>
        public bool IsActivityFinished { get; private set; }

        /// <summary>Full type name of the screen to start after this one.</summary>
        public string NextScreen { get; private set; }

        /// <summary>Whether the game updates the gui while this screen is running.</summary>
        public bool ShouldUpdateGui { get; protected set; }

        #endregion

        public Screen(string contentManagerName)
        {
            IsActivityFinished = false;
            NextScreen = null;
            ShouldUpdateGui = true;
        }

        #region Public Methods

        /// <summary>Called once by the ScreenManager right after the screen is created.</summary>
        public virtual void Initialize(bool addToManagers)
        {
        }

        /// <summary>Called every frame while this screen is the current screen.</summary>
        public virtual void Activity(bool firstTimeCalled)
        {
        }

        /// <summary>Called by the ScreenManager when the screen is left: remove what it added.</summary>
        public virtual void Destroy()
        {
        }

        /// <summary>Leave this screen for the screen of the given full type name.</summary>
        public void MoveToScreen(string screenClass)
        {
            IsActivityFinished = true;
            NextScreen = screenClass;
        }

        #endregion
    }
}
