using K2K_PrinoRo.Screens;
using FlatRedBall.Input;
using Killerdata.Domain.Constants;

namespace K2K_PrinoRo.Gui
{
    public class GameModeMenu : GuiWindowFullScreen
    {
        private ScrMenus scrMenus;

        public GameModeMenu(GuiManager guiManager, ScrMenus scrMenus)
            : base(guiManager, "choose a game mode")
        {
            this.scrMenus = scrMenus;

            AddMenuItem(0, "Monster kill", "players vs. computer", (item) => GameModeClicked(item, GameModesEnum.MonsterKill));
            AddMenuItem(1, "Deathmatch", "player vs. players", (item) => GameModeClicked(item, GameModesEnum.DeathMatch));

            AddMenuItem(7, "Back", "", BackClicked);
        }

        void GameModeClicked(GuiMenuItem item, GameModesEnum gameMode)
        {
            // The mode is stored before the login window opens. That window is added on top, and
            // this menu stays open.
            scrMenus.Kill2KillGame.SetGameMode(gameMode);
            GuiManager.AddWindow(new LoginMenu(GuiManager, scrMenus));
        }

        void BackClicked(GuiMenuItem item)
        {
            // Back only closes this window.
            GuiManager.RemoveWindow(this);
        }
    }
}
