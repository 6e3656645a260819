/*
 * A 600 by 230 window that shows a centred grey message with a single OK item below it. OK closes
 * the window and then runs the optional callback. Back closes it without the callback, and start
 * presses and focus changes are ignored.
 */
using System;
using FlatRedBall;
using FlatRedBall.Graphics;
using FlatRedBall.Input;
using Microsoft.Xna.Framework;
using K2K_PrinoRo.Others;

namespace K2K_PrinoRo.Gui
{
    public class MessageMenu : GuiWindow
    {

        Text text;
        Action callOnOK;

        public MessageMenu(GuiManager guiManager, string message, Action callOnOK = null)
            : base(guiManager, string.Empty)
        {
            this.callOnOK = callOnOK;

            this.Width = 600;
            this.Height = 230;

            // custom stuff
            this.text = TextManager.AddText(message, K2K_PrinoRo.Others.ContentCentre.fntMenuMessage);
            this.text.AttachTo(this, false);
            this.text.RelativePosition = new Vector3(0, 45, 0.1f);
            this.text.HorizontalAlignment = HorizontalAlignment.Center;
            // Scale and spacing share one value. NewLineDistance sets the gap between the lines of
            // a multi-line message.
            this.text.Scale = this.text.Spacing = 15.5f;
            this.text.NewLineDistance = 23;
            this.text.ColorOperation = ColorOperation.ColorTextureAlpha;
            this.text.SetColor(0.7f, 0.7f, 0.7f);

            this.AddMenuItem(new GuiMenuItem(this, K2K_PrinoRo.Others.Info.CurrentCulture.Ok, "", new Vector2(0, -45), OKItemClicked, null, null));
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

        public override void StartPressed() { }

        public override void GainFocus() { }

        public override void LoseFocus() { }

        private void OKItemClicked(GuiMenuItem item)
        {
            // The window is removed before the callback runs, so the callback sees it already gone
            // from the GuiManager.
            GuiManager.RemoveWindow(this);

            if (callOnOK != null)
                callOnOK();
        }
    }
}
