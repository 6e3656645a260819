/*
 * Drives the menus with key presses from the real start screen. Each test opens a GameDriver and
 * uses ToMainMenu to reach a main menu that takes keys. After each press it checks the top window,
 * its texts, the players or Info.userSettings. The settings test runs two drivers one after the
 * other: the file the first one writes on quit is handed to the second one, so saving and loading
 * are checked together.
 */
using System;
using System.IO;
using FlatRedBall;
using K2K_PrinoRo.Gui;
using K2K_PrinoRo.Input;
using K2K_PrinoRo.Others;
using K2K_PrinoRo.Screens;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace K2K_PrinoRo.Tests
{
    /// <summary>The menus, input settings, players and settings, driven by keys from the real start.</summary>
    public class MenuJobTests
    {
        [Fact]
        public void MainMenuOpensGameModesAndInputSettingsAndQuitSavesAndEnds()
        {
            using (var driver = new GameDriver())
            {
                ToMainMenu(driver);
                // Enter on the first item opens the game modes, and Escape goes back to the main
                // menu.
                driver.Press(Keys.Enter);
                Assert.IsType<GameModeMenu>(driver.TopWindow);
                driver.Press(Keys.Escape);
                driver.Press(Keys.Down);
                driver.Press(Keys.Enter);
                Assert.IsType<OptionsMenu>(driver.TopWindow);
                driver.Press(Keys.Escape);
                Assert.IsType<MainMenu>(driver.TopWindow);
                // Changing windows writes no settings file; the file only appears after quitting.
                Assert.False(File.Exists(driver.SettingsFile));

                driver.Press(Keys.Down);
                driver.Press(Keys.Enter);
                // Right after choosing Quit the game is still running, and it ends only later.
                Assert.True(driver.Game.IsActive, "the elevator goes up before the game ends");
                driver.Until(() => !driver.Game.IsActive);
                // The camera has moved above 700 by the time the game ends, showing that the
                // elevator went up.
                Assert.True(SpriteManager.Camera.Y > 700, "elevator at " + SpriteManager.Camera.Y);
                Assert.True(File.Exists(driver.SettingsFile));
            }
        }

        [Fact]
        public void InputSettingsRebindKeyboardKeysAndShowControllerBindings()
        {
            using (var driver = new GameDriver())
            {
                ToMainMenu(driver);
                driver.Press(Keys.Down);
                driver.Press(Keys.Enter);
                // The second Enter opens the first entry of the options, the bindings for keyboard
                // 1.
                driver.Press(Keys.Enter);
                Assert.IsType<InputBindingsMenu>(driver.TopWindow);
                Assert.Contains("Left", driver.TopWindowTexts);
                // Enter on Left starts listening, and the next key pressed becomes the binding.
                driver.Press(Keys.Enter);
                driver.Press(Keys.Q);
                Assert.Equal(Keys.Q, Info.userSettings.Keyboard1Left);
                Assert.Contains("Q", driver.TopWindowTexts);

                // Escape while listening cancels: the binding and the window stay
                driver.Press(Keys.Down);
                driver.Press(Keys.Enter);
                driver.Press(Keys.Escape);
                Assert.IsType<InputBindingsMenu>(driver.TopWindow);
                // Right still has its default, showing that Escape cancelled the listening.
                Assert.Equal(Keys.Right, Info.userSettings.Keyboard1Right);
                Assert.Contains("Right", driver.TopWindowTexts);

                driver.Press(Keys.Escape);
                driver.Press(Keys.Down);
                // Down from the keyboard 1 entry opens the second keyboard's bindings, where Left
                // is rebound to X.
                driver.Press(Keys.Enter);
                driver.Press(Keys.Enter);
                driver.Press(Keys.X);
                Assert.Equal(Keys.X, Info.userSettings.Keyboard2Left);
                // Rebinding keyboard 2 leaves keyboard 1's Q in place.
                Assert.Equal(Keys.Q, Info.userSettings.Keyboard1Left);

                // Controller bindings are shown, not rebound: Enter does not listen, so Escape closes the window
                driver.Press(Keys.Escape);
                driver.Press(Keys.Down);
                driver.Press(Keys.Enter);
                Assert.Contains("Left stick / D-pad", driver.TopWindowTexts);
                driver.Press(Keys.Enter);
                driver.Press(Keys.Escape);
                Assert.IsType<OptionsMenu>(driver.TopWindow);
            }
        }

        [Fact]
        public void PlayersJoinLeaveRenameAndStart()
        {
            using (var driver = new GameDriver())
            {
                ToMainMenu(driver);
                driver.Press(Keys.Enter);
                driver.Press(Keys.Enter);
                Assert.IsType<LoginMenu>(driver.TopWindow);
                var players = driver.Game.Players;
                // Each shift key joins one player, with that keyboard as its input.
                driver.Press(Keys.RightShift);
                driver.Press(Keys.LeftShift);
                Assert.Equal(InputTypes.Keyboard1, players[0].Input.InputType);
                Assert.Equal(InputTypes.Keyboard2, players[1].Input.InputType);
                // Pressing the same shift key again makes that player leave, which empties its
                // slot.
                driver.Press(Keys.LeftShift);
                Assert.Null(players[1]);

                // Start got the selection when the first player joined; Up goes to that player
                driver.Press(Keys.Up);
                driver.Press(Keys.Enter);
                Assert.IsType<ChangeNameMenu>(driver.TopWindow);
                // Keyboard 1's default name "Dick": Back, then k, e, r, s; at most 6 letters
                driver.Press(Keys.Back);
                foreach (Keys key in new[] { Keys.K, Keys.E, Keys.R, Keys.S })
                    driver.Press(key);
                // The cursor and padding are trimmed before the name is compared.
                Assert.Contains(driver.TopWindowTexts, t => t.TrimEnd('_', ' ') == "Dicker");
                driver.Press(Keys.Enter);
                Assert.Equal("Dicker", players[0].GetName());

                // An empty name keeps the old one
                driver.Press(Keys.Enter);
                // Six Backs clear a name of up to six letters, so Enter then confirms an empty
                // name.
                for (int i = 0; i < 6; i++)
                    driver.Press(Keys.Back);
                driver.Press(Keys.Enter);
                Assert.IsType<LoginMenu>(driver.TopWindow);
                Assert.Equal("Dicker", players[0].GetName());

                // Down from the player's entry reaches Start, and the round screen must follow.
                driver.Press(Keys.Down);
                driver.Press(Keys.Enter);
                driver.Until(() => driver.Screen is ScrGame);
            }
        }

        [Fact]
        public void SettingsChangedInTheMenusAreSavedOnQuitAndLoadedOnTheNextStart()
        {
            string savedXml;
            Guid installGuid;
            using (var driver = new GameDriver())
            {
                ToMainMenu(driver);
                // Kept so the second start can show that the saved GUID is read back and not made
                // anew.
                installGuid = Info.userSettings.InstallGUID;
                driver.Press(Keys.Down);
                driver.Press(Keys.Enter);
                // Keyboard 1 bindings, listen on Left, Q; then two Escapes back to the main menu,
                // and Down and Enter to quit.
                driver.Press(Keys.Enter);
                driver.Press(Keys.Enter);
                driver.Press(Keys.Q);
                driver.Press(Keys.Escape);
                driver.Press(Keys.Escape);
                driver.Press(Keys.Down);
                driver.Press(Keys.Enter);
                driver.Until(() => !driver.Game.IsActive);
                savedXml = File.ReadAllText(driver.SettingsFile);
            }

            // The second start reads the file the first one saved.
            using (var driver = new GameDriver(savedXml))
            {
                driver.Frames(1);
                Assert.False(driver.Game.errorOnLoadingSettings);
                Assert.Equal(Keys.Q, Info.userSettings.Keyboard1Left);
                Assert.Equal(installGuid, Info.userSettings.InstallGUID);
            }
        }

        /// <summary>To the main menu, once it takes keys (a new window gets no input in its first frame).</summary>
        internal static void ToMainMenu(GameDriver driver)
        {
            driver.ToMainMenu();
            // After the menu is on top, two frames are run so that the first Press the caller
            // makes is taken.
            driver.Until(() => driver.TopWindow is MainMenu);
            driver.Frames(2);
        }
    }
}
