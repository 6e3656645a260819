/*
 * Rules for a player-against-player match: who may target whom, which damage applies, when the
 * match ends and where actors respawn. Initialize fixes the kill limit from the player count, so
 * it must run before any kill is checked. When a player reaches that limit, OnPlayerKill sets
 * TimeLimit one second past the current play time and raises endGame. GameEnded becomes true once
 * the screen's TimeLeft is zero with that flag set. The mode supplies a no-monster controller,
 * null highscore data and a hidden clock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using K2K_PrinoRo.Controllers.MonsterControllers;
using K2K_PrinoRo.Screens;
using K2K_PrinoRo.Entities;
using K2K_PrinoRo.Entities.Scoreboard;
using K2K_PrinoRo.Gui;
using Killerdata.Domain.Constants;
using Killerdata.Domain.Entities;
using K2K_PrinoRo.Entities.World;
using K2K_PrinoRo.Displays;

namespace K2K_PrinoRo.GameModes
{
    public class DeathMatch : IGameMode
    {
        public GameModesEnum GameMode { get { return GameModesEnum.DeathMatch; } }

        #region Constants

        public const int KillLimitPerPlayer = 5;
        /// <summary>
        /// The value is in seconds: 2.5 * 60 = 150.
        /// </summary>
        public const float StandardTimeLimit = 2.5f * 60;
        public const float RespawnTime = 2;

        #endregion

        #region Fields

        private ScrGame scrGame;
        private bool endGame;
        private Dictionary<IActor, Elevator> lastElevatorOfPlayerSpawn = new Dictionary<IActor, Elevator>();

        #endregion

        #region Properties

        public bool ShowClock { get { return false; } }
        public float TimeLimit { get; private set; }
        public float KillLimit { get; private set; }
        /// <summary>
        /// Both conditions must hold, so TimeLeft reaching zero ends the match only after the kill
        /// limit has been hit.
        /// </summary>
        public bool GameEnded { get { return endGame && scrGame.TimeLeft <= 0; } }

        #endregion

        public DeathMatch(ScrGame scrGame)
        {
            this.scrGame = scrGame;
        }

        public void Initialize(int playerCount)
        {
            // For example, 4 players give a limit of 5 * 4 = 20 kills.
            this.KillLimit = DeathMatch.KillLimitPerPlayer * playerCount;
        }

        public List<IActor> GetTargetsForActor(IActor actor)
        {
            switch (actor.ActorType)
            {
                case ActorTypes.Player:
                    //we attack everybody but us
                    return scrGame.Actors.Where(a => a.AvailableAsTarget && !(a == actor)).ToList();
                case ActorTypes.Monster:
                    //we attack players
                    return scrGame.Actors.Where(p => p.AvailableAsTarget && p.ActorType != ActorTypes.Monster).ToList();
                default:
                    return new List<IActor>();
            }
        }

        public bool DoesDamagerAffectActor(IDamager damager, IActor actor)
        {
            //explosions damage anybody, other damagers spare their owner
            if (damager is Explosion)
                return true;

            // The comparison is by reference, so a damager spares exactly the actor that owns it.
            return damager.Owner != actor;
        }

        public void OnPlayerKill(PlayerCharacter player, IActor victim)
        {
            if (player.Kills >= this.KillLimit)
            {
                // For example, if the 20th kill lands at 95 seconds of play, TimeLimit becomes 96.
                this.TimeLimit = scrGame.TimePlaying + 1;   //end the game in one second
                this.endGame = true;
            }
            else if (player.Kills == KillLimit - 1)
            {
                // The check uses ==, so this announcement fires only when the kill count is
                // exactly one below the limit, such as 19 of 20.
                scrGame.GameInformer.ActivateText("final kill for", player.Player.GetName().ToUpperInvariant(), 1);
            }
        }

        public void OnPlayerDeath(PlayerCharacter player)
        {
            player.ScrGame.WorldController.MonsterController.PlayerGotKilled(player);
            // The monster controller is told about the death before the player is queued to
            // respawn after RespawnTime, 2 seconds.
            player.PrepareRespawn(RespawnTime);
        }

        public void OnPickupKillerCoin(PlayerCharacter player) { }

        public IMonsterController GetMonsterController()
        {
            return new NoMonsterController();
        }

        public HighscoreAggregate GetHighscoreAggregate()
        {
            return null;
        }

        public Highscore GetCurrentHighscore()
        {
            return null;
        }

        public IGameEndContent GetGameEndContent(Highscore highscore)
        {
            return new EndContentDeathMatch(scrGame);
        }

        public IScoreboardContent GetScoreboardContent(Scoreboard scoreBoard)
        {
            return new BoardDeathMatch(scoreBoard);
        }

        public GuiWindow GetGameModeInfoWindow()
        {
            return new DeathMatchInfoMenu(scrGame);
        }

        public Elevator GetElevatorForActor(IActor actor, bool initialRespawn)
        {
            if (actor is PlayerCharacter)
            {
                //if we are spawning the first time, we meet the actor's spawning rules
                if (initialRespawn)
                    return scrGame.LevelBuilder.GetElevatorToSpawn(((PlayerCharacter)actor).Player.PlayerIndex);
                else
                {
                    //if we respawn and have been at a spawn before, we go to another elevator.
                    //nobody should be able to camp at his elevator
                    Elevator elevator;
                    // The level builder is asked again until it returns an elevator different from
                    // this actor's last one. On an actor's first respawn there is no entry, so the
                    // first elevator returned is accepted.
                    do
                    {
                        elevator = scrGame.LevelBuilder.GetElevatorToSpawn();
                    } while (lastElevatorOfPlayerSpawn.ContainsKey(actor) && elevator == lastElevatorOfPlayerSpawn[actor]);

                    // The choice is recorded so the next respawn of the same actor avoids it.
                    lastElevatorOfPlayerSpawn[actor] = elevator;

                    return elevator;
                }
            }
            else  //no rules
            {
                // Actors that are not players take whatever elevator the level builder gives, with
                // no memory of earlier spawns.
                return scrGame.LevelBuilder.GetElevatorToSpawn();
            }
        }
    }
}
