/*
 * Runs a game mode in which players fight floating monsters, score by total kills and end the
 * match when a player dies. GetTargetsForActor and DoesDamagerAffectActor decide who can hit whom,
 * GetElevatorForActor picks spawn elevators, and the factory methods supply the mode's controller,
 * highscore and screen contents. Initialize must record a baseline of table positions before any
 * OnPlayerKill, because each kill compares fresh positions against that list and then replaces it.
 */
using K2K_PrinoRo.Controllers.MonsterControllers;
using K2K_PrinoRo.Displays;
using K2K_PrinoRo.Entities;
using K2K_PrinoRo.Entities.Monsters;
using K2K_PrinoRo.Entities.Scoreboard;
using K2K_PrinoRo.Entities.World;
using K2K_PrinoRo.Gui;
using K2K_PrinoRo.Levels;
using K2K_PrinoRo.Others;
using K2K_PrinoRo.Screens;
using Killerdata.Domain.Constants;
using Killerdata.Domain.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace K2K_PrinoRo.GameModes
{
    public class MonsterKill : IGameMode
    {
        /// <summary>
        /// Only the top three entries of each highscore list are ranked; a position equal to this
        /// value means the score is outside them.
        /// </summary>
        const int MaxPosition = 3;

        ScrGame scrGame;
        bool endGame;
        Highscore highscore;
        /// <summary>
        /// Fixed for the match; Random.Next gives a value from 0 to ElevatorCount - 1, used as the
        /// starting elevator offset for players.
        /// </summary>
        int randomSpawnIndex;
        /// <summary>
        /// Remembered so the next monster does not spawn from the same elevator twice in a row.
        /// </summary>
        Elevator lastElevatorOfMonsterSpawn;
        List<HighscorePosition> positions;

        #region Properties

        public GameModesEnum GameMode { get { return GameModesEnum.MonsterKill; } }
        public bool ShowClock { get { return false; } }
        public float TimeLimit { get; private set; }
        public float KillLimit { get { return 0; } }
        /// <summary>
        /// Both conditions are needed: endGame is set only by OnPlayerDeath, and the screen's
        /// TimeLeft must also have run out.
        /// </summary>
        public bool GameEnded { get { return endGame && scrGame.TimeLeft <= 0; } }
        #endregion

        #region Output

        public MonsterKill(ScrGame scrGame)
        {
            this.scrGame = scrGame;

            randomSpawnIndex = FlatRedBall.FlatRedBallServices.Random.Next(Level.ElevatorCount);
        }
        #endregion

        #region Logic

        public void Initialize(int playerCount)
        {
            // Must run before any kill, because CheckNewHighscore reads this list as its baseline.
            positions = GetLatestPositions();
        }
        public List<IActor> GetTargetsForActor(IActor actor)
        {
            List<IActor> targets;

            switch (actor.ActorType)
            {
                case ActorTypes.Player:
                    // Players target only monsters, while monsters target every other actor type;
                    // either way only actors with AvailableAsTarget set are included.
                    targets = scrGame.Actors.Where(a => a.AvailableAsTarget && a.ActorType == ActorTypes.Monster).ToList();
                    break;
                case ActorTypes.Monster:
                    targets = scrGame.Actors.Where(p => p.AvailableAsTarget && !(p.ActorType == ActorTypes.Monster)).ToList();
                    break;
                default:
                    targets = new List<IActor>();
                    break;
            }

            return targets;
        }
        public bool DoesDamagerAffectActor(IDamager damager, IActor actor)
        {
            // always
            if (damager is Explosion) return true;

            // never
            if ((damager.Owner is PlayerCharacter && actor is PlayerCharacter) ||
                (damager.Owner is FloatingMonster && actor is FloatingMonster) ||
                damager.Owner == actor)
                return false;

            return true;
        }
        public void OnPlayerDeath(PlayerCharacter player)
        {
            // Besides preparing a respawn, the death sets TimeLimit one second past the current
            // play time and flags endGame, which GameEnded checks.
            player.PrepareRespawn(2f);

            TimeLimit = scrGame.TimePlaying + 1;
            endGame = true;
        }
        public void OnPlayerKill(PlayerCharacter player, IActor victim)
        {
            CheckNewHighscore();
        }
        public void OnPickupKillerCoin(PlayerCharacter player) { }
        #endregion

        #region Factories

        public IMonsterController GetMonsterController()
        {
            return new MonsterController(scrGame);
        }
        public HighscoreAggregate GetHighscoreAggregate()
        {
            return scrGame.Kill2KillGame.GetHighscores(GameModesEnum.MonsterKill);
        }
        public Highscore GetCurrentHighscore()
        {
            // The name is chosen once and cached: a single active player's own name, otherwise the
            // team name from user settings.
            if (highscore == null)
            {
                highscore = new Highscore();

                if (scrGame.Kill2KillGame.Players.Count(p => p != null) == 1)
                {
                    highscore.Name = scrGame.Kill2KillGame.Players.First(p => p != null).GetName();
                }
                else
                {
                    highscore.Name = Info.userSettings.TeamName;
                }
            }

            // The score is refreshed on every call as the total kills of all player characters,
            // for example 4 and 7 kills give 11.
            highscore.Score = scrGame.PlayersCharacters.Sum(p => p.Kills);

            return highscore;
        }
        public IGameEndContent GetGameEndContent(Highscore highscore)
        {
            return new EndContentMonsterKill(scrGame, highscore);
        }
        public IScoreboardContent GetScoreboardContent(Scoreboard scoreBoard)
        {
            return new BoardMonsterKill(scoreBoard);
        }
        public GuiWindow GetGameModeInfoWindow()
        {
            return new MonsterKillInfoMenu(scrGame);
        }
        public Elevator GetElevatorForActor(IActor actor, bool initialRespawn)
        {
            List<Elevator> elevators;

            if (actor is FloatingMonster)
            {
                elevators = new List<Elevator>();

                // Every elevator except the one used for the previous monster spawn is a
                // candidate.
                for (int i = 0; i < Level.ElevatorCount; i++)
                {
                    var elevator = scrGame.LevelBuilder.GetElevatorToSpawn(i);

                    if (lastElevatorOfMonsterSpawn == null || lastElevatorOfMonsterSpawn != elevator)
                    {
                        elevators.Add(elevator);
                    }
                }

                // Sorting descending puts the elevator farthest from its nearest player first, so
                // monsters appear away from players.
                elevators = elevators.OrderByDescending(e => e.ShortestDistanceSquaredToPlayer).ToList();

                lastElevatorOfMonsterSpawn = elevators[0];

                return lastElevatorOfMonsterSpawn;
            }
            else
            {
                // Players are spread from the random offset by their index, wrapping once: with 4
                // elevators, offset 3 and index 2 give 5, which becomes 1.
                int index = randomSpawnIndex + (((PlayerCharacter)actor).Player.PlayerIndex);

                if (index >= Level.ElevatorCount) index -= Level.ElevatorCount;

                return scrGame.LevelBuilder.GetElevatorToSpawn(index);
            }
        }
        #endregion

        void CheckNewHighscore()
        {
            List<HighscorePosition> newPositions = GetLatestPositions();

            // The most important tables are checked first, since the loop stops after the first
            // improved table and only one message is shown per kill.
            newPositions = newPositions.OrderByDescending(p => p.Table.TableImportanceValue()).ToList();

            foreach (var position in newPositions)
            {
                // Casting to nullable lets FirstOrDefault return null for a table with no earlier
                // entry instead of a zeroed struct.
                HighscorePosition? lastPosition = positions.Where(p => p.Table == position.Table).Select(p => (HighscorePosition?)p).FirstOrDefault();

                if (lastPosition == null)
                {
                    // A table not seen before counts as unranked, so any top-three position there
                    // is an improvement.
                    lastPosition = new HighscorePosition { Table = position.Table, Position = MaxPosition };
                }

                if (position.Position < lastPosition.Value.Position)
                {
                    string text = position.Table.ToTypeNameGame() + " ";

                    if (position.Position == 0) text += "1st";
                    else if (position.Position == 1) text += "2nd";
                    else if (position.Position == 2) text += "3rd";

                    scrGame.GameInformer.ActivateText("highscore", text, 1f);

                    break;
                }
            }

            // The new positions become the baseline even when nothing was announced.
            positions = newPositions;
        }
        List<HighscorePosition> GetLatestPositions()
        {
            List<HighscorePosition> positions = new List<HighscorePosition>();

            Highscore highscore = GetCurrentHighscore();
            HighscoreAggregate highscores = GetHighscoreAggregate();

            if (highscore != null && highscores != null)
            {
                foreach (var list in highscores.HighscoreLists)
                {
                    int position = 0;

                    // Position counts the top entries scoring at least the current score, so 0 is
                    // first: against 50, 40, 30 a score of 45 gives 1 (2nd), and 40 gives 2.
                    for (int i = 0; i < Math.Min(list.Highscores.Count, MaxPosition); i++)
                    {
                        if (highscore.Score <= list.Highscores[i].Score) position++;
                    }

                    positions.Add(new HighscorePosition { Table = list.HighscoreListType, Position = position });
                }
            }

            return positions;
        }

        struct HighscorePosition
        {
            public HighscoreListTypes Table;
            public int Position;
        }
    }
}
