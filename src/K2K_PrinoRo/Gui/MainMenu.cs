/*
 * Full-screen main menu with a logo above three items. Kill opens the game mode menu and Keys
 * opens the input options menu. Quit, or the back button, asks the menu screen to quit the game.
 * Sub-menus are added to the same GuiManager without removing this window.
 */
using FlatRedBall;
using FlatRedBall.Graphics;
using FlatRedBall.Input;
using K2K_PrinoRo.Screens;
using K2K_PrinoRo.Others;
using Microsoft.Xna.Framework;

namespace K2K_PrinoRo.Gui
{
    public class MainMenu : GuiWindowFullScreen
    {
        ScrMenus scrMenus;

        Sprite spriteLogo;

        #region CTOR
        public MainMenu(GuiManager guiManager, ScrMenus scrMenus)
            : base(guiManager, "")
        {
            this.scrMenus = scrMenus;

            // The logo is added to SpriteManager on its own, so Dispose must remove it before the
            // base cleanup.
            this.spriteLogo = SpriteManager.AddSprite(ContentCentre.texMenuLogo);
            this.spriteLogo.PixelSize = 0.5f;
            this.spriteLogo.AttachTo(this, false);
            // Placed 250 units above the window's origin and 0.1 forward along Z.
            this.spriteLogo.RelativePosition = new Vector3(0, 250, 0.1f);

            this.AddMenuItem(2, "Kill", "start new game", StartGameClicked, null, null);
            this.AddMenuItem(3, "Keys", "input settings", OptionsClicked, null, null);
            this.AddMenuItem(4, "Quit", "", QuitClicked, null, null);
        } 
        #endregion


        #region IGuiWindow members
        public override void Dispose()
        {
            SpriteManager.RemoveSprite(spriteLogo);

            base.Dispose();
        }

        public override void BackPressed()
        {
            this.QuitClicked(null);
        }
        #endregion


        private void StartGameClicked(GuiMenuItem item)
        {
            base.GuiManager.AddWindow(new GameModeMenu(this.GuiManager, scrMenus));
        }

        private void OptionsClicked(GuiMenuItem item)
        {
            base.GuiManager.AddWindow(new OptionsMenu(this.GuiManager));
        }

        private void QuitClicked(GuiMenuItem item)
        {
            scrMenus.QuitGame();
        }
    }
}
