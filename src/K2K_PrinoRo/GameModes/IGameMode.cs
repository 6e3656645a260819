/*
 * Sets the rules a game mode supplies: whom an actor may target and which damagers hurt which
 * actors, reactions to player kills, deaths and coin pickups, the time and kill limits and end
 * state, and the mode's monster controller, highscores, scoreboard and game-end content, info
 * window and spawn elevators.
 */
using System.Collections.Generic;
using K2K_PrinoRo.Controllers.MonsterControllers;
using K2K_PrinoRo.Displays;
using K2K_PrinoRo.Entities;
using K2K_PrinoRo.Entities.Scoreboard;
using K2K_PrinoRo.Entities.World;
using K2K_PrinoRo.Gui;
using Killerdata.Domain.Constants;
using Killerdata.Domain.Entities;

namespace K2K_PrinoRo.GameModes
{
    /// <summary>
    /// The rules of a game mode: targets, damage, kills, deaths, spawning, the end of the game and what is shown for it.
    /// </summary>
    public interface IGameMode
    {
        bool ShowClock { get; }
        float TimeLimit { get; }
        float KillLimit { get; }
        bool GameEnded { get; }

        void Initialize(int playerCount);
        /// <summary>
        /// Returns a fresh list of candidate targets for the given actor under this mode's rules.
        /// </summary>
        List<IActor> GetTargetsForActor(IActor actor);
        bool DoesDamagerAffectActor(IDamager damager, IActor actor);
        void OnPlayerKill(PlayerCharacter player, IActor victim);
        void OnPlayerDeath(PlayerCharacter player);
        void OnPickupKillerCoin(PlayerCharacter player);

        IMonsterController GetMonsterController();
        HighscoreAggregate GetHighscoreAggregate();
        Highscore GetCurrentHighscore();
        IGameEndContent GetGameEndContent(Highscore highscore);
        IScoreboardContent GetScoreboardContent(Scoreboard scoreBoard);
        GuiWindow GetGameModeInfoWindow();
        /// <summary>
        /// The flag separates a player's first spawn from later respawns, so a mode can choose
        /// elevators differently for each.
        /// </summary>
        Elevator GetElevatorForActor(IActor actor, bool initialRespawn);
    }
}
