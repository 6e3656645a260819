namespace K2K_PrinoRo.Entities
{
    using K2K_PrinoRo.Input;
    using K2K_PrinoRo.Others;
    using K2K_PrinoRo.Screens;
    using K2K_PrinoRo.Weaponry;

    /// <summary>Representing a game player.</summary>
    public class Player
    {
        /// <summary>Gets or sets values representing type of input used.</summary>
        public IInput Input { get; private set; }

        /// <summary>Gets a value indicating whether a player is playing.</summary>
        public bool IsPlaying { get; private set; }

        /// <summary>Gets or sets a reference to current player character.</summary>
        public PlayerCharacter PlayerCharacter { get; private set; }

        /// <summary>Gets or sets index of the player in gamers array.</summary>
        public int PlayerIndex { get; private set; }

        /// <summary>Gets player number shown on HUD.</summary>
        public int PlayerNumber
        {
            // 1-based number derived from the 0-based index.
            get { return this.PlayerIndex + 1; }
        }

        /// <summary>
        /// Initializes a new instance of the Player class.
        /// </summary>
        /// <param name="playerIndex">Index of player in player list.</param>
        /// <param name="inputType">Input used by player.</param>
        public Player(int playerIndex, InputTypes inputType)
        {
            this.PlayerIndex = playerIndex;
            // Any other input type leaves Input null.
            switch (inputType)
            {
                case InputTypes.Controller1:
                case InputTypes.Controller2:
                case InputTypes.Controller3:
                case InputTypes.Controller4:
                    this.Input = new InputController(inputType);
                    break;
                case InputTypes.Keyboard1:
                case InputTypes.Keyboard2:
                    this.Input = new InputKeyboard(inputType);
                    break;
            }

            // Not playing until AddCharacterToGame is called.
            this.IsPlaying = false;
        }

        /// <summary>
        /// Destroy this player.
        /// </summary>
        public void Destroy()
        {
            // Without a character in play there is nothing to destroy.
            if (this.IsPlaying)
            {
                this.PlayerCharacter.SetDestroyMe(true);
            }
        }

        /// <summary>
        /// Add this player to game level.
        /// </summary>
        /// <param name="scrGame">Reference to game level screen.</param>
        /// <param name="startingWeapon">Identifier of a weapon taken on level start.</param>
        public void AddCharacterToGame(ScrGame scrGame, Weapons startingWeapon)
        {
            // Each call creates a new character; the previous one is not destroyed here.
            this.PlayerCharacter = new PlayerCharacter(this, scrGame, startingWeapon);

            this.IsPlaying = true;
        }

        /// <summary>
        /// Remove this player from game level.
        /// </summary>
        /// <param name="scrGame">Reference to game level screen.</param>
        public void RemoveCharacterFromGame(ScrGame scrGame)
        {
            // Expects a character to have been added. The reference is kept after removal.
            this.PlayerCharacter.SetDestroyMe(true);

            this.IsPlaying = false;
        }

        /// <summary>
        /// Get a name of this player.
        /// </summary>
        /// <returns>Name of this player based on the input type.</returns>
        public string GetName()
        {
            // Names are indexed by input device, not by player index.
            return Info.userSettings.PlayerNames[(int)this.Input.InputType];
        }
    }
}
