namespace K2K_PrinoRo.Gui
{
    using System;
    using System.Linq;
    using FlatRedBall.Graphics;
    using FlatRedBall.Input;
    using K2K_PrinoRo.Entities;
    using K2K_PrinoRo.Others;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Input;

    /// <summary>Menu for changing the name of the player, or if null - changing team name.</summary>
    public class ChangeNameMenu : GuiWindow
    {
        /// <summary>Color for description strings.</summary>
        private readonly Color ColorDescription = Color.Red;

        /// <summary>Text for showing title.</summary>
        private Text textTitle;

        /// <summary>Text fro showing currently entered name.</summary>
        private Text textName;

        /// <summary>Player that is changing their name. Or null if changing team name.</summary>
        private Player player;

        /// <summary>Current user-settings of this application.</summary>
        private UserSettings userSettings;

        /// <summary>Name that is currently being entered.</summary>
        private string newName;

        /// <summary>Value representing if cursor flickering is at the on state.</summary>
        private bool showingCursor;

        /// <summary>Time when cursor was in a flicker state for the last time.</summary>
        private DateTime timeCursorFlicker;

        /// <summary>Action to call when name change has finished.</summary>
        private Action nameChangeDone;

        /// <summary>Initializes a new instance of the <see cref="ChangeNameMenu" /> class.</summary>
        /// <param name="guiManager">Gui manager in which this menu is displayed.</param>
        private ChangeNameMenu(GuiManager guiManager)
            : base(guiManager, string.Empty)
        {
            this.Width = 400;
            this.Height = 300;
            this.background.Alpha = 0.9f;
            this.textTitle = TextManager.AddText(string.Empty, ContentCentre.fntMenuItemDescription);
            this.textTitle.RelativePosition = new Vector3(0, 80, 0.1f);
            this.textTitle.AttachTo(this, false);
            this.textTitle.HorizontalAlignment = HorizontalAlignment.Center;
            this.textTitle.VerticalAlignment = VerticalAlignment.Center;

            // Scale and Spacing both get 18, and the line distance of 27 is 1.5 times that. The
            // name text below uses the same ratio, with 32 giving 48.
            this.textTitle.Scale = this.textTitle.Spacing = 18;
            this.textTitle.NewLineDistance = 27;
            this.textName = TextManager.AddText(string.Empty, ContentCentre.fntMenuDescription);
            this.textName.RelativePosition = new Vector3(0, 0, 0.1f);
            this.textName.AttachTo(this, false);
            this.textName.HorizontalAlignment = HorizontalAlignment.Center;
            this.textName.VerticalAlignment = VerticalAlignment.Center;
            // The text color comes from Red/Green/Blue, while the font texture supplies only the
            // alpha.
            this.textName.ColorOperation = FlatRedBall.Graphics.ColorOperation.ColorTextureAlpha;
            // Byte components are scaled to 0–1. Color.Red gives Red 1 with Green and Blue 0.
            this.textName.Red = this.ColorDescription.R / 255f;
            this.textName.Green = this.ColorDescription.G / 255f;
            this.textName.Blue = this.ColorDescription.B / 255f;

            this.textName.Scale = this.textName.Spacing = 32;
            this.textName.NewLineDistance = 48;

            this.AddMenuItem(
                new GuiMenuItem(this, "OK", string.Empty, new Vector2(-70, -90), this.OkClicked));

            // The cursor starts visible, and its first toggle comes half a second after
            // construction.
            this.showingCursor = true;
            this.timeCursorFlicker = DateTime.Now;
        }

        /// <summary>Initializes a new instance of the <see cref="ChangeNameMenu" /> class.</summary>
        /// <param name="guiManager">Gui manager in which this menu is displayed.</param>
        /// <param name="userSettings">Current user-settings.</param>
        /// <param name="nameChangeDone">Action to call when the name change has finished.</param>
        public ChangeNameMenu(GuiManager guiManager, UserSettings userSettings, Action nameChangeDone)
            : this(guiManager)
        {
            this.userSettings = userSettings;
            this.nameChangeDone = nameChangeDone;

            // Editing starts from the current team name, so the user deletes or appends rather
            // than retyping.
            this.newName = this.userSettings.TeamName;
            this.textTitle.DisplayText = "Enter team name";
            this.textName.DisplayText = this.newName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChangeNameMenu"/> class.</summary>
        /// <param name="guiManager">Gui manager in which this menu is displayed.</param>
        /// <param name="userSettings">Current user-settings.</param>
        /// <param name="player">Player for whom name change is for.</param>
        /// <param name="nameChangeDone">Action to call when the name change has finished.</param>
        public ChangeNameMenu(GuiManager guiManager, UserSettings userSettings, Player player, Action nameChangeDone = null)
            : this(guiManager)
        {
            this.userSettings = userSettings;
            this.player = player;
            this.nameChangeDone = nameChangeDone;

            // A stored name longer than Info.NameMaxLength stays as it is until the first Update
            // cuts it.
            this.newName = this.player.GetName();
            this.textTitle.DisplayText = "Enter player name";
            this.textName.DisplayText = this.newName;
        }

        /// <summary>Call this method for freeing up any left-overs.</summary>
        public override void Dispose()
        {
            // Both texts were added to TextManager in the constructor, so they must be removed
            // here or they stay on screen after the window is gone.
            TextManager.RemoveText(this.textName);
            TextManager.RemoveText(this.textTitle);
            base.Dispose();
        }

        /// <summary>Update the menu.</summary>
        public override void Update()
        {
            base.Update();

            // Get keyboard input
            try
            {
                // This method throws an exception every now and then.
                this.newName += InputManager.Keyboard.GetStringTyped();
            }
            catch (InvalidOperationException)
            {
                // Ignore
            }

            // Remove a character on backspace
            if (InputManager.Keyboard.KeyPushed(Keys.Back))
            {
                // Math.Max keeps the length at zero, so backspace on an empty name leaves it empty
                // instead of throwing.
                this.newName = this.newName.Substring(0, Math.Max(this.newName.Length - 1, 0));
            }

            // Correct name length to inbetween 0 and 6 letters
            this.newName = this.newName.Substring(0, Math.Min(Info.NameMaxLength, this.newName.Length));

            // Animate _ cursor
            if ((DateTime.Now - this.timeCursorFlicker).TotalSeconds > 0.5)
            {
                // Toggles once more than 0.5 s have passed, so a full on/off cycle takes just over
                // one second, in steps of whole frames.
                this.showingCursor = !this.showingCursor;
                this.timeCursorFlicker = DateTime.Now;
            }

            // The cursor exists only in the displayed text and is never part of newName. The space
            // in the off state keeps the string the same length while the cursor blinks.
            this.textName.DisplayText = this.newName + (this.showingCursor ? "_" : " ");
        }

        /// <summary>The back button was pressed. Close this menu.</summary>
        public override void BackPressed()
        {
            // Closing here writes nothing to the settings and never calls nameChangeDone, so edits
            // are discarded.
            this.GuiManager.RemoveWindow(this);
        }

        /// <summary>Ok button was pressed.</summary>
        /// <param name="item">Clicked item.</param>
        private void OkClicked(GuiMenuItem item)
        {
            // An empty name changes no settings and skips the callback, but the window still
            // closes.
            if (this.newName.Length > 0)
            {
                // Correct name length to inbetween 0 and 6 letters
                this.newName = this.newName.Substring(0, Math.Min(Info.NameMaxLength, this.newName.Length));

                // The player branch is checked first, so when a player is given, the team name is
                // never touched. Player names are stored by the index of the player's input type.
                if (this.player != null)
                {
                    // Changing player's name
                    this.userSettings.PlayerNames[(int)this.player.Input.InputType] = this.newName;
                }
                else if (this.userSettings != null)
                {
                    // Changing team's name
                    this.userSettings.TeamName = this.newName;
                }

                if (this.nameChangeDone != null)
                {
                    // Runs only after a non-empty name has been stored.
                    this.nameChangeDone.Invoke();
                }
            }

            this.GuiManager.RemoveWindow(this);
        }

        /// <summary>The start button was pressed.</summary>
        public override void StartPressed()
        {
            //// Do nothing
        }

        /// <summary>This window has gained input focus at the moment.</summary>
        public override void GainFocus()
        {
            //// Do nothing
        }

        /// <summary>This window has lost input focus at the moment.</summary>
        public override void LoseFocus()
        {
            //// Do nothing
        }
    }
}
