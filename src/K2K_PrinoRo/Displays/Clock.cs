/*
 * Shows the game screen's remaining time as a centred text label. The constructor creates and
 * places the label, Update rewrites its text from the screen's TimeLeft, and Destroy removes it
 * from the text manager.
 */
using FlatRedBall;
using K2K_PrinoRo.Screens;
using FlatRedBall.Graphics;
using K2K_PrinoRo.Others;

namespace K2K_PrinoRo.Displays
{
    public class Clock
    {
        private const float ZBase = -4;

        private ScrGame scrGame;
        private FlatRedBall.Graphics.Text labelClock;

        public Clock(ScrGame scrGame, float x, float y)
        {
            this.scrGame = scrGame;

            this.labelClock = TextManager.AddText("0:00", ContentCentre.fntClock);
            this.labelClock.Position = new Microsoft.Xna.Framework.Vector3(x, y, Clock.ZBase);
            this.labelClock.Red = this.labelClock.Green = this.labelClock.Blue = 1;
            this.labelClock.Alpha = 0.8f;
            this.labelClock.HorizontalAlignment = HorizontalAlignment.Center;
            // Visibility is set once here from the game mode; Update changes only the text and
            // never shows or hides the label.
            this.labelClock.Visible = this.scrGame.GameMode.ShowClock;
        }

        public void Destroy()
        {
            TextManager.RemoveText(this.labelClock);
        }

        public void Update()
        {
            this.labelClock.DisplayText = Helper.ConvertTimeToString(scrGame.TimeLeft, false);
        }
    }
}
