/*
 * Runs the per-frame world update for a game screen, monsters first and then weapon crates.
 */
using K2K_PrinoRo.Screens;
using K2K_PrinoRo.GameModes;
using K2K_PrinoRo.Controllers.MonsterControllers;
using K2K_PrinoRo.Entities;
using K2K_PrinoRo.Others;
using K2K_PrinoRo.Entities.World;
using K2K_PrinoRo.Gui;

namespace K2K_PrinoRo.Controllers
{
    public class WorldController
    {
        ScrGame scrGame;
        WeaponCrateController weaponCrateController;
        IGameMode gameMode;

        public IMonsterController MonsterController { get; private set; }

        public WorldController(ScrGame scrGame, IGameMode gameMode)
        {
            this.scrGame = scrGame;
            this.gameMode = gameMode;

            // The game mode decides which monster controller is used, so each mode can supply its
            // own monster behaviour.
            MonsterController = this.gameMode.GetMonsterController();
            weaponCrateController = new WeaponCrateController(this.scrGame);
        }

        public void Update()
        {
            MonsterController.Update();

            weaponCrateController.Update();
        }
        public void Destroy() { }
    }
}
