/*
 * Starts the game through GameDriver and checks the screens it moves through at startup: loading,
 * start, credits and the main menu. It also checks that a settings file that cannot be read shows
 * an error message and then leaves the default settings in use.
 */
using K2K_PrinoRo.Gui;
using K2K_PrinoRo.Others;
using K2K_PrinoRo.Screens;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace K2K_PrinoRo.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartGoesThroughLoadingStartScreenAndCreditsToTheMainMenu()
        {
            using (var driver = new GameDriver())
            {
                driver.Frames(1);
                Assert.IsType<ScrLoad>(driver.Screen);
                driver.ToMainMenu();
            }
        }

        [Fact]
        public void UnreadableSettingsShowAMessageAndOkGoesOnWithTheDefaults()
        {
            // The XML has no closing tag, so the settings cannot be deserialized.
            using (var driver = new GameDriver("<UserSettings><Keyboard1Left>Q</Keyboard1Left>"))
            {
                driver.Frames(1);
                driver.Until(() => driver.Screen is ScrStart);
                driver.Frames(2);
                Assert.IsType<MessageMenu>(driver.TopWindow);
                Assert.Contains(Info.CurrentCulture.ErrorLoadingSettings, driver.TopWindowTexts);
                // Space closes the message, and the game stays on the start screen.
                driver.Press(Keys.Space);
                Assert.IsType<ScrStart>(driver.Screen);

                driver.Press(Keys.Enter);
                Assert.Null(driver.TopWindow);
                Assert.IsType<ScrStart>(driver.Screen);
                // Keys.Left is the default value, not the Q from the unreadable file.
                Assert.Equal(Keys.Left, Info.userSettings.Keyboard1Left);
                driver.Press(Keys.Space);
                driver.Until(() => driver.Screen is ScrCredits);
            }
        }
    }
}
