/*
 * Checks single game rules against the real game classes. Aim rounding and the random weapon pick
 * are called directly. The ammo, highscore, landing, damage and shield tests each open their own
 * GameDriver, mostly bring a round to running through GameJobTests.StartRunningRound, and then act
 * on the entities it made. ToXml turns settings into the XML a driver is started with. The nested
 * Carrier logs, with the current shot number, each weapon switch and ammo warning a WeaponManager
 * reports to it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using K2K_PrinoRo.Entities;
using K2K_PrinoRo.Entities.Monsters;
using K2K_PrinoRo.GameModes;
using K2K_PrinoRo.Levels;
using K2K_PrinoRo.Others;
using K2K_PrinoRo.Screens;
using K2K_PrinoRo.Weaponry;
using Killerdata.Domain.Constants;
using Killerdata.Domain.Entities;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace K2K_PrinoRo.Tests
{
    /// <summary>The rules the game rests on: aiming, weapons and ammo, highscores, landing, damage.</summary>
    public class GameRuleTests
    {
        /// <summary>
        /// The expected value is the angle of (x, y) in units of 180 degrees, rounded to the
        /// nearest quarter and kept in 0 to 2. For example, (1, 0.6) is about 31 degrees, which is
        /// 0.69 of an eighth, so it rounds up to 0.25. (1, -0.1) is about -6 degrees, which rounds
        /// to 0 and not to 2.
        /// </summary>
        [Theory]
        [InlineData(1, 0, 0)]
        [InlineData(1, 0.3, 0)]         // 17 degrees: rounds down to straight ahead
        [InlineData(1, 0.6, 0.25)]      // 31 degrees: rounds up to the diagonal
        [InlineData(0, 1, 0.5)]
        [InlineData(-1, 1, 0.75)]
        [InlineData(-1, 0, 1)]
        [InlineData(-1, -0.01, 1)]      // just under the left: -180 degrees is 1, not -1
        [InlineData(0, -1, 1.5)]
        [InlineData(1, -1, 1.75)]
        [InlineData(1, -0.1, 0)]        // just under the right: 0, not 2
        public void AimingDirectionIsRoundedToAnEighthOfTheCircleBetween0And2(double x, double y, double expected)
        {
            // The precision of 4 compares both values at four decimals, so float error in the
            // result does not fail an exact quarter.
            Assert.Equal(expected, WeaponManager.GetNormalizedAimingDirectionFromDelta(new Vector3((float)x, (float)y, 0)), 4);
        }

        [Theory]
        [InlineData(new[] { Weapons.RROD })]
        [InlineData(new[] { Weapons.RROD, Weapons.RPG })]
        [InlineData(new[] { Weapons.RROD, Weapons.Magnum, Weapons.Machinegun, Weapons.Shotgun })]
        public void RandomWeaponIsNeverBlacklistedAndEveryOtherWeaponComes(Weapons[] blackList)
        {
            // Every enum value not on the blacklist, sorted so it can be compared with the sorted
            // set of picks.
            var allowed = Enum.GetValues(typeof(Weapons)).Cast<Weapons>().Except(blackList).OrderBy(w => w).ToList();
            var picked = new HashSet<Weapons>();
            // The picks run on their own background thread so that a pick that never returns fails
            // the Join below instead of hanging the run. Being a background thread, it does not
            // keep the process alive.
            var picking = new Thread(() =>
            {
                for (int i = 0; i < 300; i++)
                    picked.Add(WeaponManager.PickRandomWeapon(blackList));
            }) { IsBackground = true };
            picking.Start();

            // Join gives false after 5 seconds if the 300 picks have not finished.
            Assert.True(picking.Join(5000), "PickRandomWeapon does not return");
            // Set equality checks both sides: no blacklisted weapon was drawn, and every allowed
            // one came at least once in 300 draws.
            Assert.Equal(allowed, picked.OrderBy(w => w).ToList());
        }

        [Theory]
        [InlineData(Weapons.Magnum, 8, 13)]
        [InlineData(Weapons.Shotgun, 6, 10)]
        [InlineData(Weapons.RPG, 3, 5)]
        [InlineData(Weapons.Machinegun, 40, 64)]
        public void AmmoWarningsComeAtHalfAndAFifthAndAnEmptyWeaponTurnsIntoTheRrod(Weapons weapon, int shotOfHalf, int shotOfFifth)
        {
            using (var driver = new GameDriver())
            {
                ScrGame game = GameJobTests.StartRunningRound(driver, true, Keys.RightShift);
                var carrier = new Carrier(game, LevelBuilder.FromGridToActual(new Vector2(20, 12)));
                var weapons = new WeaponManager(carrier, weapon);
                // Read from the manager, so the loop below fires one shot more than the weapon
                // holds and ends with a shot on an empty weapon.
                int ammoStart = weapons.Ammo;
                // Events logged while the manager was built are dropped, so only what firing
                // reports is compared.
                carrier.Events.Clear();

                for (int shot = 1; shot <= ammoStart + 1; shot++)
                {
                    // Each shot waits until the weapon is ready, so every Fire counts rather than
                    // falling into the weapon's wait between shots.
                    while (!weapons.Weapon.ReadyToFire)
                        weapons.Weapon.Update();
                    // Set before Fire so any warning Fire reports is logged with this shot's
                    // number, as in "8 Ammo50Percent".
                    carrier.Shot = shot;
                    weapons.Fire();
                }
                Assert.Equal(0, weapons.Ammo);
                Assert.Equal(new[] { shotOfHalf + " Ammo50Percent", shotOfFifth + " Ammo20Percent" }, carrier.Events);
                // Running dry alone does not switch the weapon; the switch comes from later
                // manager updates.
                Assert.Equal(weapon, weapons.Weapon.WeaponType);

                // At most 120 updates, so the loop ends even if the switch never comes; the assert
                // below then fails.
                for (int i = 0; i < 120 && weapons.Weapon.WeaponType != Weapons.RROD; i++)
                    weapons.Update();
                Assert.Equal(Weapons.RROD, weapons.Weapon.WeaponType);
                // Only the names after the two warnings are compared, since all later events carry
                // the last shot number.
                Assert.Equal(new[] { "AmmoFull", "RROD" }, carrier.Events.Skip(2).Select(e => e.Split(' ')[1]));
            }
        }

        [Theory]
        [InlineData("10 5 3", 7, "10 7 5")]     // in the middle, the last one drops out
        [InlineData("10 5 3", 11, "11 10 5")]
        [InlineData("10 5", 3, "10 5 3")]       // at the end of a short list
        [InlineData("", 4, "4")]
        [InlineData("10 5 3", 2, "10 5 3")]     // lower than all three
        [InlineData("10 5 3", 3, "10 5 3")]     // a tie does not push out
        [InlineData("10 5", 0, "10 5")]         // no kills, no entry
        public void HighscoreEntersTheLocalTopThree(string before, int score, string after)
        {
            var settings = new UserSettings();
            // Turns the space-separated scores into highscores named "Old"; an empty string gives
            // an empty list.
            settings.MonsterKillHighscores = before.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(s => new Highscore { Name = "Old", Score = int.Parse(s) }).ToList();
            using (var driver = new GameDriver(ToXml(settings)))
            {
                driver.Frames(1);
                var entry = new Highscore { Name = "New", Score = score };
                driver.Game.SaveEntryIntoCachedHighscores(GameModesEnum.MonsterKill, entry);

                // Single also checks that there is exactly one local list.
                var local = driver.Game.GetHighscores(GameModesEnum.MonsterKill).HighscoreLists.Single(l => l.HighscoreListType == HighscoreListTypes.Local);
                Assert.Equal(after, string.Join(" ", local.Highscores.Select(h => h.Score)));
                // The new list must appear both in the game's cached highscores and in the user
                // settings.
                Assert.Equal(after, string.Join(" ", Info.userSettings.MonsterKillHighscores.Select(h => h.Score)));
                // The entry object is in the list only when the scores changed. For "10 5 3" with
                // a tie at 3, the list stays the same and the entry is absent.
                Assert.Equal(after != before, local.Highscores.Contains(entry));
            }
        }

        [Fact]
        public void InformerTellsEachNewPlaceInTheLocalList()
        {
            var settings = new UserSettings();
            settings.MonsterKillHighscores = new[] { 3, 2, 1 }.Select(s => new Highscore { Name = "Old", Score = s }).ToList();
            using (var driver = new GameDriver(ToXml(settings)))
            {
                ScrGame game = GameJobTests.StartRunningRound(driver, false, Keys.RightShift);
                PlayerCharacter player = driver.Game.Players[0].PlayerCharacter;
                // With old scores 3 2 1, one kill only ties the third score and shows nothing. Two
                // kills beat 1 and give 3rd, three kills tie the top and give 2nd, four give 1st.
                string[] expected = { null, "local 3rd", "local 2nd", "local 1st" };
                for (int kill = 0; kill < expected.Length; kill++)
                {
                    // A fresh monster for each kill; a hit of 100 from the player must kill it,
                    // which the Kills count checks.
                    var monster = new FloatingMonster(game, game.WorldController.MonsterController, 320, -32, 0);
                    monster.OnCollision(new GameJobTests.Hit(player, 100));
                    Assert.Equal(kill + 1, player.Kills);
                    // 65 frames are run before the shown texts are read.
                    driver.Frames(65);
                    if (expected[kill] == null)
                        Assert.DoesNotContain(GameJobTests.ShownTexts(), t => t.StartsWith("local"));
                    else
                        Assert.Contains(expected[kill], GameJobTests.ShownTexts());
                }
            }
        }

        [Theory]
        [InlineData(4, 22, 0.5, 0)]        // from just above the floor
        [InlineData(4, 22, 150, 0)]        // falling from a height
        [InlineData(24, 22, 100, -1000)]   // at the highest fall speed
        [InlineData(12, 18, 60, -400)]     // onto a platform
        public void FallingCharacterLandsOnTheWallAndDoesNotSinkIn(int gridX, int wallGridY, float height, float yVelocity)
        {
            using (var driver = new GameDriver())
            {
                GameJobTests.StartRunningRound(driver, true, Keys.RightShift);
                PlayerCharacter player = driver.Game.Players[0].PlayerCharacter;
                Vector2 wall = LevelBuilder.FromGridToActual(new Vector2(gridX, wallGridY));
                // The wall's position is its centre, so its top is half a wall above it.
                float wallTop = wall.Y + Info.WallSize / 2f;
                // The player's bottom is Y minus PlayerSize, so this puts the feet exactly height
                // units above the wall top.
                player.Position = new Vector3(wall.X, wallTop + PlayerCharacter.PlayerSize + height, player.Z);
                player.Velocity = new Vector3(0, yVelocity, 0);

                // The check runs on every one of 90 frames, with a 0.01 tolerance, so sinking in
                // for even one frame fails.
                for (int i = 0; i < 90; i++)
                {
                    driver.Frames(1);
                    Assert.True(player.Y - PlayerCharacter.PlayerSize >= wallTop - 0.01f, "sunk into the wall at frame " + i + ": " + player.Y);
                }
                // At the end the feet rest within one unit above the top, with no vertical speed
                // and no sideways shift.
                Assert.InRange(player.Y - PlayerCharacter.PlayerSize - wallTop, 0, 1);
                Assert.Equal(0, player.YVelocity);
                Assert.Equal(wall.X, player.X);
            }
        }

        [Theory]
        [InlineData(false, "p1", "p1", false, false)]   // Deathmatch: own shot spares
        [InlineData(false, "p2", "p1", false, true)]    // the other player's shot hits
        [InlineData(false, "m", "p1", false, true)]
        [InlineData(false, "p1", "m", false, true)]
        [InlineData(false, "p1", "p1", true, true)]     // own explosion hits
        [InlineData(true, "p1", "p1", false, false)]    // Monster kill: own shot spares
        [InlineData(true, "p2", "p1", false, false)]    // players spare each other
        [InlineData(true, "m", "p1", false, true)]
        [InlineData(true, "p1", "m", false, true)]
        [InlineData(true, "m2", "m", false, false)]     // monsters spare each other
        [InlineData(true, "p2", "p1", true, true)]      // explosions hit everybody
        public void GameModeDecidesWhomADamagerHurts(bool monsterKill, string owner, string actor, bool explosion, bool expected)
        {
            using (var driver = new GameDriver())
            {
                // The second argument true gives a DeathMatch round, which the first assert below
                // confirms; two shift keys join two players.
                ScrGame game = GameJobTests.StartRunningRound(driver, !monsterKill, Keys.RightShift, Keys.LeftShift);
                var actors = new Dictionary<string, IActor>
                {
                    { "p1", driver.Game.Players[0].PlayerCharacter },
                    { "p2", driver.Game.Players[1].PlayerCharacter },
                    { "m", new FloatingMonster(game, game.WorldController.MonsterController, 320, -32, 0) },
                    { "m2", new FloatingMonster(game, game.WorldController.MonsterController, -320, -32, 0) }
                };
                // The damager belongs to the owner; an explosion is centred between the two
                // monsters.
                IDamager damager = explosion
                    ? (IDamager)new Explosion(game, actors[owner], new Vector3(0, -32, 0), Vector3.Zero, 10, 0, false, Vector2.Zero, Weapons.RPG)
                    : new GameJobTests.Hit(actors[owner], 10);

                Assert.Equal(monsterKill ? typeof(MonsterKill) : typeof(DeathMatch), game.GameMode.GetType());
                Assert.Equal(expected, game.GameMode.DoesDamagerAffectActor(damager, actors[actor]));
            }
        }

        [Fact]
        public void ShieldBlocksOtherPlayersShotsOnlyWhileItIsOn()
        {
            using (var driver = new GameDriver())
            {
                ScrGame game = GameJobTests.StartRunningRound(driver, true, Keys.RightShift, Keys.LeftShift);
                PlayerCharacter p1 = driver.Game.Players[0].PlayerCharacter, p2 = driver.Game.Players[1].PlayerCharacter;
                // Single finds the one shield whose parent is player 1.
                Shield shield = game.Entities.OfType<Shield>().Single(s => s.Parent == p1);

                Assert.True(shield.ShieldEnabled);
                Assert.True(shield.ShieldBlocksThisDamager(new GameJobTests.Hit(p2, 40)));
                Assert.False(shield.ShieldBlocksThisDamager(new GameJobTests.Hit(p1, 40)));
                p1.OnCollision(new GameJobTests.Hit(p2, 40));
                // The other player's 40 damage was blocked while the shield was on.
                Assert.Equal(100, p1.Health);

                // Waits up to 240 frames for the shield to turn itself off.
                driver.Until(() => !shield.ShieldEnabled, 240);
                Assert.False(shield.ShieldBlocksThisDamager(new GameJobTests.Hit(p2, 40)));
                p1.OnCollision(new GameJobTests.Hit(p2, 40));
                // With the shield off, the same hit takes health from 100 to 60.
                Assert.Equal(60, p1.Health);
            }
        }

        /// <summary>
        /// Serializes into memory and decodes the bytes as UTF-8, giving the text a GameDriver
        /// takes as its settings file.
        /// </summary>
        private static string ToXml(UserSettings settings)
        {
            using (var stream = new MemoryStream())
            {
                new XmlSerializer(typeof(UserSettings)).Serialize(stream, settings);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>An armed actor in the round that records what its weapon manager tells it.</summary>
        private sealed class Carrier : Entity, IArmedActor
        {
            /// <summary>
            /// One entry per report, as "shot name", for example "13 Ammo20Percent".
            /// </summary>
            public readonly List<string> Events = new List<string>();
            /// <summary>
            /// Set by the test before each Fire; stays at its last value for events reported
            /// afterwards.
            /// </summary>
            public int Shot;

            public Carrier(ScrGame game, Vector2 position) : base(game)
            {
                Position = new Vector3(position, 0);
            }

            public ActorTypes ActorType { get { return ActorTypes.Monster; } }
            public Entity Entity { get { return this; } }
            /// <summary>
            /// Reported as a monster that can't be targeted.
            /// </summary>
            public bool AvailableAsTarget { get { return false; } }
            public Directions Direction { get { return Directions.Right; } }

            public void ReportKill(IActor actor) { }
            public void SwitchedWeapon(Weapons weaponType) { Events.Add(Shot + " " + weaponType); }
            public void AmmoWarning(AmmoWarnings warning) { Events.Add(Shot + " " + warning); }
        }
    }
}
