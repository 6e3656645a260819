/*
 * Runs the Monster kill spawning and the breadcrumb trail that monsters follow. Update, called
 * each frame, first keeps one breadcrumb dropper per live player character and drops expired
 * breadcrumbs. It then forgets destroyed monsters and, while any player character is alive, counts
 * down a timer that spawns a FloatingMonster at an elevator when fewer than the cap are alive.
 * Kills counted by MonsterGotKilled raise a difficulty level, which raises the cap, shortens the
 * spawn interval and speeds up new monsters. Breadcrumbs are kept newest first, one per x/y
 * position, at most 60, and are cleared when a player dies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FlatRedBall;
using K2K_PrinoRo.Behaviours;
using K2K_PrinoRo.Entities;
using K2K_PrinoRo.Entities.Monsters;
using K2K_PrinoRo.Entities.World;
using K2K_PrinoRo.Others;
using K2K_PrinoRo.Screens;
using Microsoft.Xna.Framework;

namespace K2K_PrinoRo.Controllers.MonsterControllers
{
    /// <summary>
    /// Monster kill: sends FloatingMonsters out of the elevators, more of them and faster the higher the difficulty,
    /// and keeps the breadcrumbs the player characters leave behind.
    /// </summary>
    public class MonsterController : IMonsterController
    {
        #region Constants

        /// <summary>
        /// Every three kills add one level, because the division is integer: 7 kills give level 2.
        /// </summary>
        private const int KillsPerDifficultyLevel = 3;
        private const float FirstSpawnDelay = 2;
        /// <summary>
        /// The interval is 4 - 0.3 × level seconds, floored at 1, which it reaches around level 10.
        /// </summary>
        private const float SpawnIntervalStart = 4;
        private const float SpawnIntervalDecrease = .3f;
        private const float SpawnIntervalMin = 1;
        /// <summary>
        /// The cap is 2 + level and stops at 12, from level 10 (30 kills) on.
        /// </summary>
        private const int MonstersAliveStart = 2;
        private const int MonstersAliveMax = 12;
        /// <summary>
        /// New monsters get 120 + 10 × level speed, up to 260 from level 14 on. Monsters already
        /// alive keep the speed they spawned with.
        /// </summary>
        private const float MonsterSpeedStart = 120;
        private const float MonsterSpeedIncrease = 10;
        private const float MonsterSpeedMax = 260;
        /// <summary>
        /// This is measured against scrGame.TimePlaying, in seconds.
        /// </summary>
        private const float BreadcrumbLifeTime = 10;
        private const int BreadcrumbsMax = 60;

        #endregion //Constants

        #region Fields

        private ScrGame scrGame;
        private List<FloatingMonster> monsters;
        private Dictionary<PlayerCharacter, BvrBreadcrumbDropper> breadcrumbDroppers;
        private float timeUntilSpawn;
        private int monstersKilled;

        #endregion //Fields

        #region Properties

        public float BreadcrumbDropInterval { get { return .2f; } }

        public List<Breadcrumb> Breadcrumbs { get; private set; }

        #endregion //Properties

        #region Initialization

        public MonsterController(ScrGame scrGame)
        {
            this.scrGame = scrGame;

            monsters = new List<FloatingMonster>();
            breadcrumbDroppers = new Dictionary<PlayerCharacter, BvrBreadcrumbDropper>();
            Breadcrumbs = new List<Breadcrumb>();

            monstersKilled = 0;
            // The first monster comes 2 seconds in, before any interval applies.
            timeUntilSpawn = FirstSpawnDelay;
        }

        #endregion //Initialization

        #region Public Methods

        public void Update()
        {
            UpdateBreadcrumbDroppers();
            ForgetOldBreadcrumbs();

            // Destroyed monsters are removed first so they no longer count against the cap.
            monsters.RemoveAll(m => m.DestroyMe);

            // With no player characters the spawn timer pauses. The dropper and breadcrumb upkeep
            // above still runs, so droppers of vanished players are destroyed.
            if (scrGame.PlayersCharacters.Count == 0)
            {
                return;
            }

            timeUntilSpawn -= TimeManager.SecondDifference;
            if (timeUntilSpawn <= 0)
            {
                // The timer resets even when the cap blocks the spawn, so after a kill under a
                // full cap the next spawn can wait up to a full interval. Time overshooting below
                // zero is not carried over.
                if (monsters.Count < MonstersAlive)
                {
                    SpawnMonster();
                }

                timeUntilSpawn = SpawnInterval;
            }
        }

        public void MonsterGotKilled(Entity monster, IActor killer)
        {
            // Every kill counts toward difficulty, whoever made it. A null or non-player killer
            // always leaves ammo; only player kills can roll for health.
            monstersKilled++;

            // Leave a pickup where the monster died
            PlayerCharacter killerCharacter = killer as PlayerCharacter;
            if (killerCharacter != null && FlatRedBallServices.Random.NextDouble() < Info.ChanceSpawningHealthOverAmmo)
            {
                new PickupHealth(scrGame, monster.X, monster.Y, killerCharacter);
            }
            else
            {
                new PickupAmmo(scrGame, monster.X, monster.Y, false);
            }
        }

        public void AddBreadcrumb(Vector3 position)
        {
            // One breadcrumb a place: the newest one, newest first
            Breadcrumbs.RemoveAll(b => b.position.X == position.X && b.position.Y == position.Y);
            Breadcrumbs.Insert(0, new Breadcrumb(position, scrGame.TimePlaying));

            if (Breadcrumbs.Count > BreadcrumbsMax)
            {
                // Only the 60 newest survive, since new ones are inserted at index 0.
                Breadcrumbs.RemoveRange(BreadcrumbsMax, Breadcrumbs.Count - BreadcrumbsMax);
            }
        }

        public void PlayerGotKilled(PlayerCharacter player)
        {
            // The trail led to a dead player
            Breadcrumbs.Clear();
        }

        #endregion //Public Methods

        #region Private Methods

        private int DifficultyLevel
        {
            get { return monstersKilled / KillsPerDifficultyLevel; }
        }

        private int MonstersAlive
        {
            get { return Math.Min(MonstersAliveStart + DifficultyLevel, MonstersAliveMax); }
        }

        private float SpawnInterval
        {
            get { return Math.Max(SpawnIntervalStart - DifficultyLevel * SpawnIntervalDecrease, SpawnIntervalMin); }
        }

        private float MonsterSpeed
        {
            get { return Math.Min(MonsterSpeedStart + DifficultyLevel * MonsterSpeedIncrease, MonsterSpeedMax); }
        }

        private void SpawnMonster()
        {
            // The monster is created at the origin and then moved to the spawn point of the
            // elevator the game mode picks.
            FloatingMonster monster = new FloatingMonster(scrGame, this, 0, 0, MonsterSpeed);

            Elevator elevator = scrGame.GameMode.GetElevatorForActor(monster, true);
            monster.X = elevator.SpawnPosition.X;
            monster.Y = elevator.SpawnPosition.Y;
            elevator.OpenAndCloseDoors();

            monsters.Add(monster);
        }

        private void UpdateBreadcrumbDroppers()
        {
            // The keys are copied with ToList because the dictionary cannot be changed while it is
            // being enumerated.
            foreach (PlayerCharacter playerCharacter in breadcrumbDroppers.Keys.Where(p => !scrGame.PlayersCharacters.Contains(p)).ToList())
            {
                breadcrumbDroppers[playerCharacter].Destroy();
                breadcrumbDroppers.Remove(playerCharacter);
            }

            foreach (PlayerCharacter playerCharacter in scrGame.PlayersCharacters)
            {
                BvrBreadcrumbDropper breadcrumbDropper;
                if (!breadcrumbDroppers.TryGetValue(playerCharacter, out breadcrumbDropper))
                {
                    breadcrumbDropper = new BvrBreadcrumbDropper(playerCharacter, this);
                    breadcrumbDroppers.Add(playerCharacter, breadcrumbDropper);
                }

                breadcrumbDropper.Update();
            }
        }

        private void ForgetOldBreadcrumbs()
        {
            // For example, a breadcrumb made at 5 s is dropped once TimePlaying passes 15 s (15.1
            // − 5 = 10.1 > 10).
            Breadcrumbs.RemoveAll(b => scrGame.TimePlaying - b.timeCreated > BreadcrumbLifeTime);
        }

        #endregion //Private Methods
    }
}
