/*
 * A message window that tells the player to kill the cyborgs, with one menu item that closes it.
 * The constructor sizes a 500 by 250 black background at 0.9 alpha and adds centred grey text and
 * the item. Choosing the item or pressing Back removes the window from the GuiManager. Dispose
 * removes the text before the base cleanup.
 */
using FlatRedBall;
using FlatRedBall.Graphics;
using Microsoft.Xna.Framework;
using K2K_PrinoRo.Screens;
using K2K_PrinoRo.Others;

namespace K2K_PrinoRo.Gui
{
    public class MonsterKillInfoMenu : GuiWindow
    {
        private ScrGame scrGame;

        Text text;

        public MonsterKillInfoMenu(ScrGame scrGame)
            : base(scrGame.Kill2KillGame.GuiManager, "", Color.Black, Color.Black)
        {
            this.scrGame = scrGame;

            Width = 500;
            Height = 250;

            background.Alpha = 0.9f;

            text = TextManager.AddText("Kill the cyborgs.\nDon't get killed yourself.", ContentCentre.fntMenuMessage);

            text.AttachTo(this, false);
            // The text sits 45 units above the window centre, 0.1 in Z from the background.
            text.RelativePosition = new Vector3(0, 45, background.RelativeZ + 0.1f);
            text.HorizontalAlignment = HorizontalAlignment.Center;
            text.Scale = text.Spacing = 15.5f;
            text.NewLineDistance = 25;
            text.ColorOperation = ColorOperation.ColorTextureAlpha;
            // With ColorTextureAlpha, the grey set here gives the text its colour.
            text.SetColor(.7f, .7f, .7f);

            // The handler ignores its item argument and takes the same close path as Back.
            AddMenuItem(new GuiMenuItem(this, "No problemo", "", new Vector2(-70, -50), item => BackPressed()));
        }

        public override void Dispose()
        {
            TextManager.RemoveText(text);

            base.Dispose();
        }

        public override void BackPressed()
        {
            GuiManager.RemoveWindow(this);
        }

        /// <summary>
        /// Start and focus changes have no effect on this window.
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
    }
}
