/*
 * Builds a nearly opaque black window that states the deathmatch goal with the game mode's kill
 * limit, plus one menu item that closes it; the window owns its Text object and removes it in
 * Dispose.
 */
using K2K_PrinoRo.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using FlatRedBall.Graphics;
using K2K_PrinoRo.Others;

namespace K2K_PrinoRo.Gui
{
    public class DeathMatchInfoMenu: GuiWindow
    {
        private ScrGame scrGame;
        private FlatRedBall.Graphics.Text text;

        public DeathMatchInfoMenu(ScrGame scrGame)
            : base(scrGame.Kill2KillGame.GuiManager, "", Color.Black, Color.Black)
        {
            this.scrGame = scrGame;

            Width = 500;
            Height = 250;
            background.Alpha = 0.9f;

            // The kill limit is read once here, so a later change to it isn't shown.
            text = TextManager.AddText(
                    string.Format("Kill the others.\nFirst one to make {0} kills wins.", scrGame.GameMode.KillLimit),
                    ContentCentre.fntMenuMessage);
            text.AttachTo(this);
            text.RelativePosition = new Vector3(0, 45, .1f);
            text.HorizontalAlignment = HorizontalAlignment.Center;
            // Scale and Spacing share one value.
            text.Scale = text.Spacing = 15.5f;
            text.NewLineDistance = 25;
            text.ColorOperation = ColorOperation.ColorTextureAlpha;
            text.SetColor(.7f, .7f, .7f);
            // The item's action calls BackPressed, so confirming and pressing back both close the
            // window.
            AddMenuItem(new GuiMenuItem(this, "Let's blow", string.Empty, new Vector2(-50, -50), item => BackPressed()));
        }

        public override void Dispose()
        {
            // The text was added to TextManager separately, so it has to be removed here before
            // base disposal.
            TextManager.RemoveText(text);
            base.Dispose();
        }

        public override void BackPressed()
        {
            GuiManager.RemoveWindow(this);
        }


        /// <summary>
        /// Start and focus changes do nothing in this window.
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


        private void BackClicked(GuiMenuItem item)
        {
            BackPressed();
        }
    }
}
