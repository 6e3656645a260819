/*
 * Pause overlay on the running game, with items to continue, restart, open input settings or
 * return to the main menu. Continue and Back just remove the window; Restart and To menu remove it
 * and then call into ScrGame. Kill2KillGame freezes game time while any window is open on ScrGame,
 * so having this window open is what pauses play.
 */
using K2K_PrinoRo.Others;
using K2K_PrinoRo.Screens;
using Microsoft.Xna.Framework;

namespace K2K_PrinoRo.Gui
{
    public class PauseMenu : GuiWindow
    {
        public PauseMenu(ScrGame scrGame) : base(scrGame.Kill2KillGame.GuiManager, "paused")
        {
            float yStart = 5;
            float xStart = -80;

            this.scrGame = scrGame;
            this.Width = 450f;
            this.Height = 450f;
            this.background.Alpha = 0.9f;

            #region Add MenuItems

            // Items stack downward from yStart. The second steps down by StandardItemHeight, and
            // the last two use fixed offsets of 110 and 165.
            this.AddMenuItem(new GuiMenuItem(this, "Continue", string.Empty, new Vector2(xStart, yStart), new GuiMenuItem.GuiItemDelegate((item) => this.BackPressed()), null, null));
            this.AddMenuItem(new GuiMenuItem(this, "Restart", string.Empty, new Vector2(xStart, yStart - GuiMenuItem.StandardItemHeight), new GuiMenuItem.GuiItemDelegate(this.RestartClicked), null, null));
            this.AddMenuItem(new GuiMenuItem(this, "Input settings", string.Empty, new Vector2(xStart, yStart - 110), new GuiMenuItem.GuiItemDelegate(this.InputSettingsClicked), null, null));
            this.AddMenuItem(new GuiMenuItem(this, "To menu", string.Empty, new Vector2(xStart, yStart - 165), new GuiMenuItem.GuiItemDelegate(this.ExitClicked), null, null));

            #endregion

            AudioManager.Instance.SoundBank.PlayCue("PauseMenuShow");
        }

        #region Private Fields

        private ScrGame scrGame;

        #endregion

        #region Public Methods

        public override void BackPressed()
        {
            this.GuiManager.RemoveWindow(this);
        }

        /// <summary>
        /// Start and focus changes are given empty overrides, so they do nothing here.
        /// </summary>
        public override void StartPressed()
        {
        }

        public override void GainFocus()
        {
        }

        public override void LoseFocus()
        {
        }

        #endregion

        #region Private Methods
        private void RestartClicked(GuiMenuItem item)
        {
            this.GuiManager.RemoveWindow(this);
            this.scrGame.Restart();
        }
        private void InputSettingsClicked(GuiMenuItem item)
        {
            // The options menu is added on top and the pause window is not removed, so closing the
            // options returns to the pause menu.
            this.GuiManager.AddWindow(new OptionsMenu(this.GuiManager));
        }
        private void ExitClicked(GuiMenuItem item)
        {
            // The window is removed before ScrGame is told to go back to the main menu.
            this.GuiManager.RemoveWindow(this);
            this.scrGame.BackToMainMenu();
        }

        #endregion
    }
}
