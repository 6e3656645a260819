/*
 * Plays the real game through GameDriver with key presses, as a user would, and checks Monster
 * kill and deathmatch rounds, team naming, firing a weapon empty, and pausing. Each test makes its
 * own GameDriver in a using block, so its temporary settings folder goes away afterwards.
 * StartRound walks the menus into a ScrGame, and StartRunningRound also closes the info window and
 * waits for the Running state. Damage comes from a Hit passed straight to an actor's OnCollision,
 * with no bullets aimed. Non-public members such as TextManager's text list, the HUD's ammo bar
 * and the light engine's list are read by reflection, so renaming any of them breaks these tests
 * only at run time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FlatRedBall;
using FlatRedBall.Graphics;
using K2K_PrinoRo.Collision;
using K2K_PrinoRo.Displays;
using K2K_PrinoRo.Entities;
using K2K_PrinoRo.Entities.Monsters;
using K2K_PrinoRo.Entities.World;
using K2K_PrinoRo.Gui;
using K2K_PrinoRo.Others;
using K2K_PrinoRo.Screens;
using K2K_PrinoRo.Weaponry;
using Killerdata.Domain.Constants;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace K2K_PrinoRo.Tests
{
    /// <summary>Monster kill, deathmatch, weapons and pause: rounds started through the menus with key presses, as a user starts them.</summary>
    public class GameJobTests
    {
        [Fact]
        public void MonsterKillRoundRunsFromInfoWindowToGameOverWithTheHighscoreLists()
        {
            using (var driver = new GameDriver())
            {
                // False picks Monster kill, so StartRound also presses OK in the name window.
                // Right Shift is the only key a player joins with here.
                ScrGame game = StartRound(driver, false, Keys.RightShift);
                driver.Frames(30);
                // Thirty frames in, the round still waits in Initializing with the info window's
                // text shown. Only the Enter below moves it on.
                Assert.Equal(ScrGame.GameStates.Initializing, game.State);
                Assert.Contains("Kill the cyborgs.\nDon't get killed yourself.", ShownTexts());

                driver.Press(Keys.Enter);
                driver.Until(() => game.State == ScrGame.GameStates.Running);
                driver.Frames(1);
                PlayerCharacter player = driver.Game.Players[0].PlayerCharacter;
                var spawns = game.Entities.OfType<Elevator>().Select(e => e.SpawnPosition).ToList();
                // The player must stand at one of the elevators' spawn points, within 1 unit
                // across and 4 up or down.
                Assert.Contains(spawns, s => Math.Abs(s.X - player.X) < 1 && Math.Abs(s.Y - player.Y) < 4);

                // A monster steps out of an elevator; in sight of the player (askew, no straight line) it comes for him
                driver.Until(() => game.Entities.OfType<FloatingMonster>().Any(), 180);
                // Single also asserts that exactly one monster is out at this point.
                FloatingMonster monster = game.Entities.OfType<FloatingMonster>().Single();
                Assert.Contains(spawns, s => Vector2.Distance(s, new Vector2(monster.X, monster.Y)) < 4);
                // The monster goes to (320, -32) and the player to (-320, -320): 640 apart across
                // and 288 down, about 701.8 in x and y. Since they share no row or column, the
                // monster has to move askew.
                monster.Position = new Vector3(320, -32, monster.Z);
                player.Position = new Vector3(-320, -320, player.Z);
                float distance = Vector3.Distance(monster.Position, player.Position);
                driver.Frames(60);
                Vector3 toPlayer = Vector3.Normalize(player.Position - monster.Position), heading = Vector3.Normalize(monster.Velocity);
                // A dot product above 0.98 puts the velocity within about 11.5 degrees of the
                // straight line to the player.
                Assert.True(Vector3.Dot(toPlayer, heading) > 0.98f, "the monster does not head for the player");
                Assert.True(Vector3.Distance(monster.Position, player.Position) < distance - 50, "the monster does not come closer");

                // A kill scores; the last death ends the game
                monster.OnCollision(new Hit(player, 100));
                Assert.Equal(1, player.Kills);
                // Waits until the round's only Shield is no longer enabled before the player is
                // hurt.
                driver.Until(() => !game.Entities.OfType<Shield>().Single().ShieldEnabled);
                // A Hit with no owner kills the player and credits nobody. With the only player
                // dead, GameOver must come within 120 frames.
                player.OnCollision(new Hit(null, 100));
                Assert.False(player.Alive);
                driver.Until(() => game.State == ScrGame.GameStates.GameOver, 120);

                // Only texts at GuiManager.GuiZ or higher are read, so texts drawn below the gui
                // depth do not count.
                List<string> shown = ShownTexts(driver.Game.GuiManager.GuiZ);
                Assert.Contains("GAME OVER", shown);
                Assert.Contains("Dick", shown);
                Assert.Contains("local", shown);
                Assert.Contains("1. Dick", shown);
                var local = driver.Game.GetHighscores(GameModesEnum.MonsterKill).HighscoreLists.Single(l => l.HighscoreListType == HighscoreListTypes.Local);
                // Score 1 is the single kill above. The list holds nothing else because every
                // driver starts with a new settings folder.
                Assert.Equal(new[] { "Dick 1" }, local.Highscores.Select(h => h.Name + " " + h.Score));
                // Same, not Equal: the local list is the very list kept in the user settings.
                Assert.Same(local.Highscores, Info.userSettings.MonsterKillHighscores);
            }
        }

        [Fact]
        public void TwoPlayersNameTheirTeamAtMonsterKillStartAndTheScoreGoesByIt()
        {
            using (var driver = new GameDriver())
            {
                MenuJobTests.ToMainMenu(driver);
                // The same path as StartRound takes: Enter, Enter for Monster kill, two join keys,
                // then Enter on the players screen.
                driver.Press(Keys.Enter);
                driver.Press(Keys.Enter);
                driver.Press(Keys.RightShift);
                driver.Press(Keys.LeftShift);
                driver.Press(Keys.Enter);
                // With two players, Start opens the team name window. Its field shows Team plus
                // trailing underscore or space characters, which TrimEnd strips.
                Assert.IsType<ChangeNameMenu>(driver.TopWindow);
                Assert.Contains("Enter team name", driver.TopWindowTexts);
                Assert.Contains(driver.TopWindowTexts, t => t.TrimEnd('_', ' ') == "Team");

                // OK on an emptied name closes the window and starts nothing
                for (int i = 0; i < 4; i++)
                    driver.Press(Keys.Back);
                // Four Back presses cleared the four letters of Team. OK then goes back to
                // LoginMenu, and 30 frames later the screen is still the menus.
                driver.Press(Keys.Enter);
                Assert.IsType<LoginMenu>(driver.TopWindow);
                driver.Frames(30);
                Assert.IsType<ScrMenus>(driver.Screen);

                driver.Press(Keys.Enter);
                Assert.IsType<ChangeNameMenu>(driver.TopWindow);
                for (int i = 0; i < 4; i++)
                    driver.Press(Keys.Back);
                // The letter keys type lower case, which gives the "wolves" checked in the score
                // texts and the saved file.
                foreach (Keys key in new[] { Keys.W, Keys.O, Keys.L, Keys.V, Keys.E, Keys.S })
                    driver.Press(key);
                driver.Press(Keys.Enter);
                driver.Until(() => driver.Screen is ScrGame);
                ScrGame game = (ScrGame)driver.Screen;
                driver.Frames(2);
                driver.Press(Keys.Enter);
                driver.Until(() => game.State == ScrGame.GameStates.Running);
                driver.Frames(1);
                PlayerCharacter player = driver.Game.Players[0].PlayerCharacter;
                driver.Until(() => !game.Entities.OfType<Shield>().Single(s => s.Parent == player).ShieldEnabled);
                player.OnCollision(new Hit(null, 100));
                driver.Until(() => game.State == ScrGame.GameStates.GameOver, 120);
                // The single death ends the round even with two players joined, and the score is
                // shown under the team name.
                Assert.Contains("wolves", ShownTexts(driver.Game.GuiManager.GuiZ));

                // End game (the game over menu takes keys after half a second), then Quit saves the settings
                System.Threading.Thread.Sleep(600);
                // The sleep is 100 ms longer than the half second, and the two frames run after
                // it, before Escape is pressed.
                driver.Frames(2);
                driver.Press(Keys.Escape);
                driver.Until(() => driver.TopWindow is MainMenu);
                driver.Frames(2);
                // Two Downs from the first item reach Quit.
                driver.Press(Keys.Down);
                driver.Press(Keys.Down);
                driver.Press(Keys.Enter);
                // After Quit the game is no longer active, and the settings file in the temporary
                // folder must hold the team name.
                driver.Until(() => !driver.Game.IsActive);
                Assert.Contains("<TeamName>wolves</TeamName>", System.IO.File.ReadAllText(driver.SettingsFile));
            }
        }

        [Fact]
        public void DeathmatchEndsAtFiveKillsAPlayerAndShowsEachPlayersKills()
        {
            using (var driver = new GameDriver())
            {
                ScrGame game = StartRunningRound(driver, true, Keys.RightShift, Keys.LeftShift);
                PlayerCharacter killer = driver.Game.Players[0].PlayerCharacter;
                PlayerCharacter victim = driver.Game.Players[1].PlayerCharacter;
                Shield victimShield = game.Entities.OfType<Shield>().Single(s => s.Parent == victim);

                // The state must still be Running before each of the ten kills, so the round goes
                // on past nine kills. GameOver is only awaited after the loop.
                for (int kill = 1; kill <= 10; kill++)
                {
                    Assert.Equal(ScrGame.GameStates.Running, game.State);
                    // Each kill waits up to 400 frames for the victim to be back and unshielded.
                    driver.Until(() => victim.Alive && !victimShield.ShieldEnabled, 400);
                    victim.OnCollision(new Hit(killer, 100));
                    Assert.False(victim.Alive);
                    Assert.Equal(kill, killer.Kills);
                    if (kill == 1)
                    {
                        float diedAt = game.TimePlaying;
                        driver.Until(() => victim.Alive, 200);
                        // The victim returns between 1.95 and 2.1 seconds of TimePlaying after
                        // dying.
                        Assert.InRange(game.TimePlaying - diedAt, 1.95f, 2.1f);

                        // The body parts fly off, then lie still where they are hidden
                        var parts = game.Entities.Where(e => e.GetType().Name == "PickupBodyPart").ToList();
                        // Parts are found by type name. Once all have collision off, their
                        // positions are compared across 10 frames, and any movement fails the
                        // Equal.
                        driver.Until(() => parts.All(p => !((ICollidable)p).IsCollisionEnabled), 400);
                        var hiddenAt = parts.Select(p => p.Position).ToList();
                        driver.Frames(10);
                        Assert.Equal(hiddenAt, parts.Select(p => p.Position));
                    }
                }

                // Each player respawns away from his own last elevator, whoever spawned in between
                Elevator killersLast = null;
                for (int i = 0; i < 30; i++)
                {
                    // The calls alternate between killer and victim 30 times. The killer's
                    // elevator must differ from his previous one, even with the victim served in
                    // between.
                    Elevator elevator = game.GameMode.GetElevatorForActor(killer, false);
                    Assert.NotSame(killersLast, elevator);
                    killersLast = elevator;
                    game.GameMode.GetElevatorForActor(victim, false);
                }

                driver.Until(() => game.State == ScrGame.GameStates.GameOver, 120);
                List<string> shown = ShownTexts(driver.Game.GuiManager.GuiZ);
                Assert.Contains("GAME OVER", shown);
                Assert.Contains("Dick", shown);
                // 10 is the killer's kill count, and 0 is the victim's.
                Assert.Contains("10", shown);
                Assert.Contains("Duke", shown);
                Assert.Contains("0", shown);
            }
        }

        [Fact]
        public void FireKeyShootsTheWeaponEmptyWithAmmoWarningsThenTheRrod()
        {
            using (var driver = new GameDriver())
            {
                // SpriteManager's non-public static sprite list, read by reflection.
                var sprites = (List<Sprite>)typeof(SpriteManager).GetProperty("Sprites", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                var earlierLights = sprites.OfType<Lighting.Light>().ToList();   // the sprite list is static: earlier tests' rounds leave theirs
                ScrGame game = StartRunningRound(driver, true, Keys.RightShift);
                PlayerCharacter player = driver.Game.Players[0].PlayerCharacter;
                player.Position = new Vector3(-512, -320, player.Z);   // bottom left, the long way to the right
                WeaponManager weapons = player.WeaponManager;
                int ammoStart = weapons.Weapon.AmmoStart;
                object hud = typeof(PlayerCharacter).GetField("playerHUD", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(player);
                Sprite ammoBar = (Sprite)typeof(PlayerHUD).GetField("AmmoBar", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(hud);
                Assert.True(ammoBar.Visible);
                Assert.NotEqual(Weapons.RROD, weapons.Weapon.WeaponType);
                Assert.Equal(ammoStart, weapons.Ammo);

                driver.Frames(20);
                // One press, held for two frames, fires exactly one shot.
                driver.Press(Keys.RightControl);
                Assert.Equal(ammoStart - 1, weapons.Ammo);

                bool warned50 = false, warned20 = false;
                // Alternating down and up each frame gives a fresh press every other frame. That
                // allows up to 600 shots to empty the weapon and switch to the RROD.
                for (int i = 0; i < 1200 && weapons.Weapon.WeaponType != Weapons.RROD; i++)
                {
                    Keyboard.SetKey(Keys.RightControl, i % 2 == 0);
                    driver.Frames(1);
                    List<string> shown = ShownTexts();
                    warned50 |= shown.Contains("ammo 50%");
                    warned20 |= shown.Contains("low ammo");
                }
                // Keyboard's key set is static, so a key left down would still be held in the next
                // test.
                Keyboard.SetKey(Keys.RightControl, false);

                Assert.True(player.Alive);
                Assert.Equal(Weapons.RROD, weapons.Weapon.WeaponType);
                Assert.True(warned50, "no 50% ammo warning");
                Assert.True(warned20, "no low ammo warning");
                Assert.Contains("rrod", ShownTexts());
                Assert.False(ammoBar.Visible);   // the RROD has no ammo

                // The lights of each shot and of the emptied weapon leave the sprite manager with the light engine
                var lit = (List<Lighting.Light>)typeof(Lighting.LightEngine).GetField("lights", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game.LightEngine);
                // The wait ends when every Light in the sprite list that was not there before this
                // test is also in the light engine's private list.
                driver.Until(() => sprites.OfType<Lighting.Light>().Except(earlierLights).All(lit.Contains));
            }
        }

        [Fact]
        public void EscapePausesTheRoundAndContinueResumesIt()
        {
            using (var driver = new GameDriver())
            {
                ScrGame game = StartRunningRound(driver, true, Keys.RightShift);
                PlayerCharacter player = driver.Game.Players[0].PlayerCharacter;
                player.Position = new Vector3(-512, -320, player.Z);
                driver.Frames(10);
                // Right stays held through the pause. The finally releases it, because Keyboard's
                // static set would otherwise carry it into the next test.
                Keyboard.SetKey(Keys.Right, true);
                try
                {
                    driver.Frames(5);
                    driver.Press(Keys.Escape);
                    Assert.Contains("paused", ShownTexts());
                    // While paused, both the play clock and the player's x stay fixed, even though
                    // Right is still held.
                    float time = game.TimePlaying, x = player.X;
                    driver.Frames(30);
                    Assert.Equal(time, game.TimePlaying);
                    Assert.Equal(x, player.X);

                    // Enter on the pause window continues the round.
                    driver.Press(Keys.Enter);
                    Assert.DoesNotContain("paused", ShownTexts());
                    driver.Frames(10);
                    Assert.True(game.TimePlaying > time);
                    // Right is still held, so x grows once play resumes.
                    Assert.True(player.X > x);
                }
                finally
                {
                    Keyboard.SetKey(Keys.Right, false);
                }
            }
        }

        #region Helpers for the game's tests

        /// <summary>From the start through the main menu, the game mode menu and the players screen (a key a player joins with) into a round.</summary>
        internal static ScrGame StartRound(GameDriver driver, bool deathmatch, params Keys[] joinKeys)
        {
            driver.ToMainMenu();
            driver.Press(Keys.Enter);
            if (deathmatch)
                driver.Press(Keys.Down);
            driver.Press(Keys.Enter);
            // Each join key is pressed and released, and each key joins one player.
            foreach (Keys key in joinKeys)
                driver.Press(key);
            driver.Press(Keys.Enter);
            if (!deathmatch)
                driver.Press(Keys.Enter);   // OK in the name window Start opens in Monster kill
            // Waits up to GameDriver's default 600 frames for the round screen.
            driver.Until(() => driver.Screen is ScrGame);
            return (ScrGame)driver.Screen;
        }

        /// <summary>StartRound, then the info window closed with Enter and the doors opened.</summary>
        internal static ScrGame StartRunningRound(GameDriver driver, bool deathmatch, params Keys[] joinKeys)
        {
            ScrGame game = StartRound(driver, deathmatch, joinKeys);
            driver.Frames(2);
            driver.Press(Keys.Enter);
            driver.Until(() => game.State == ScrGame.GameStates.Running);
            driver.Frames(1);
            return game;
        }

        /// <summary>The texts on the screen from the depth minZ up (the renderer stand-in keeps them in TextManager's internal list).</summary>
        internal static List<string> ShownTexts(float minZ = float.MinValue)
        {
            // TextManager's non-public static text list, read by reflection.
            var texts = (List<Text>)typeof(TextManager).GetProperty("Texts", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Hidden and empty texts are skipped. The default minZ of float.MinValue keeps every
            // depth.
            return texts.Where(t => t.Visible && t.Z >= minZ && !string.IsNullOrEmpty(t.DisplayText)).Select(t => t.DisplayText).ToList();
        }

        /// <summary>A hit (as a bullet lands it) by an owner, for the actors' OnCollision.</summary>
        internal sealed class Hit : IDamager, ICollidable
        {
            /// <summary>
            /// Only the owner and the damage vary; every other member returns a fixed value.
            /// </summary>
            public Hit(IActor owner, float damage)
            {
                Owner = owner;
                Damage = damage;
            }

            /// <summary>
            /// Every hit looks like a Magnum projectile fired from the origin.
            /// </summary>
            public DamagerTypes DamagerType { get { return DamagerTypes.Projectile; } }
            public IActor Owner { get; private set; }
            public float Damage { get; private set; }
            public Vector2 OwnerPositionWhenFired { get { return Vector2.Zero; } }
            public Weapons WeaponType { get { return Weapons.Magnum; } }
            /// <summary>
            /// No collision shape, so the Hit reaches an actor only through a direct OnCollision
            /// call in these tests.
            /// </summary>
            public ICollisionShape CollisionShape { get { return null; } }
            public bool IsSolid { get { return false; } }
            public bool IsCollisionEnabled { get { return true; } }

            /// <summary>
            /// The Hit affects every actor and does nothing of its own on a hit or a collision.
            /// What happens is left to the actor's OnCollision.
            /// </summary>
            public bool AffectsActor(IActor actor) { return true; }
            public void HitActor(IActor actor) { }
            public void OnCollision(ICollidable other) { }
            public void ForceShapeUpdate() { }
        }

        #endregion
    }
}
