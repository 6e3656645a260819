/*
 * A post-match window with Restart and End game items that also shows the mode's end content at
 * the window's depth. Creating it removes every GUI input source and records the start time.
 * Update adds all possible input sources back once more than half a second has passed, so input
 * held as the window opens is ignored until then. Both items remove the window before asking the
 * screen to restart or return to the main menu. Dispose destroys the end content before the base
 * cleanup.
 */
using System;
using K2K_PrinoRo.Screens;
using K2K_PrinoRo.Displays;
using K2K_PrinoRo.Others;
using FlatRedBall.Math;
using Microsoft.Xna.Framework;
using K2K_PrinoRo.Gui.GuiInput;

namespace K2K_PrinoRo.Gui
{
    public class GameOverMenu : GuiWindow
    {
        private ScrGame scrGame;
        private IGameEndContent gameEndContent;
        private bool postponingInput;
        private DateTime timeOfStart;

        public GameOverMenu(ScrGame scrGame, IGameEndContent gameEndContent)
            : base(scrGame.Kill2KillGame.GuiManager, "")
        {
            this.scrGame = scrGame;
            this.gameEndContent = gameEndContent;
            this.postponingInput = true;
            this.timeOfStart = DateTime.Now;

            this.GuiManager.RemoveAllInputSources();

            this.Width = 500;
            this.Height = 600;

            float startY = -150;
            float startX = -70;

            AddMenuItem(new GuiMenuItem(this, "Restart", string.Empty, new Vector2(startX, startY), RestartClicked, null, null));
            // The second item sits one standard item height below the first, at the same x.
            AddMenuItem(new GuiMenuItem(this, "End game", string.Empty, new Vector2(startX, startY - GuiMenuItem.StandardItemHeight), ExitClicked, null, null));

            this.gameEndContent.AddContent(this.Z);
        }

        public override void Dispose()
        {
            this.gameEndContent.Destroy();

            base.Dispose();
        }

        public override void Update()
        {
            base.Update();
            this.gameEndContent.Update();

            if (postponingInput)
            {
                // Duration makes the difference positive, so the half-second check still works if
                // the clock reading moves backwards.
                if ((DateTime.Now - timeOfStart).Duration() > TimeSpan.FromSeconds(0.5))
                {
                    this.postponingInput = false;
                    this.GuiManager.AddInputSources(GuiInputSourceFactory.CreateAllPossibleInputSources());
                }
            }
        }

        public override void BackPressed()
        {
            // Back behaves exactly like choosing End game.
            ExitClicked(null);
        }

        private void RestartClicked(GuiMenuItem item)
        {
            this.GuiManager.RemoveWindow(this);
            scrGame.Restart();
        }

        private void ExitClicked(GuiMenuItem item)
        {
            this.GuiManager.RemoveWindow(this);
            scrGame.BackToMainMenu();
        }

        public override void StartPressed() { }
        public override void GainFocus() { }
        public override void LoseFocus() { }
    }
}
