using System;
using System.IO;
using System.Linq;
using FlatRedBall;
using K2K_PrinoRo.Gui;
using K2K_PrinoRo.Others;
using K2K_PrinoRo.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace K2K_PrinoRo.Tests
{
    /// <summary>The rules the menus rest on: menu movement, settings load, screen fit, time format.</summary>
    public class MenuRuleTests
    {
        /// <summary>A menu with a row of items, '1' enabled and '0' disabled.</summary>
        private sealed class RowMenu : GuiWindowFullScreen
        {
            public RowMenu(GuiManager guiManager, string enabled)
                : base(guiManager, string.Empty)
            {
                for (int i = 0; i < enabled.Length; i++)
                {
                    AddMenuItem(i, "item " + i, string.Empty, null).IsEnabled = enabled[i] == '1';
                }
            }

            public int[] SelectedIndices
            {
                get { return Enumerable.Range(0, menuItems.Count).Where(i => menuItems[i].IsSelected).ToArray(); }
            }

            public GuiMenuItem Item(int index)
            {
                return menuItems[index];
            }
        }

        /// <summary>
        /// Digital moves go one enabled item per call. Analog moves add up to whole rows: 0.5 alone
        /// stays on item 0, two 0.5s reach item 1, and 3 reaches item 3.
        /// </summary>
        [Theory]
        [InlineData("11111", true, 4, -1f)]                 // up from the first wraps to the last
        [InlineData("11111", true, 0, 1f, 1f, 1f, 1f, 1f)]  // down from the last wraps to the first
        [InlineData("10001", true, 4, 1f)]                  // disabled items are skipped
        [InlineData("10001", true, 0, 1f, -1f)]
        [InlineData("01111", true, 4, -1f)]                 // the first enabled item is selected; up skips and wraps
        [InlineData("11110", true, 0, 1f, 1f, 1f, 1f)]      // down skips and wraps
        [InlineData("00100", true, 2, 1f, -1f)]             // a single enabled item keeps the selection
        [InlineData("11111", false, 0, 0.5f)]               // analog movement selects by whole rows
        [InlineData("11111", false, 1, 0.5f, 0.5f)]
        [InlineData("11111", false, 3, 3f)]
        public void MenuMovementWrapsAtBothEndsAndSkipsDisabledItems(string enabled, bool digital, int expected, params float[] moves)
        {
            using (var driver = new GameDriver())
            {
                driver.Frames(1);
                driver.Until(() => driver.Screen is ScrStart);
                var menu = new RowMenu(driver.Game.GuiManager, enabled);
                // One Update before any move, as a frame would run it, puts the selection on the
                // first enabled item.
                menu.Update();
                foreach (float move in moves)
                {
                    menu.VerticalMovement(move, digital);
                }
                Assert.Equal(new[] { expected }, menu.SelectedIndices);
                menu.Dispose();
            }
        }

        [Theory]
        [InlineData("011", 2, 1)]   // the selected last item: the first enabled item is selected
        [InlineData("111", 0, 1)]   // an item above the selected last one: the selection stays on its item
        public void RemovingAnItemKeepsTheSelectionInsideTheMenu(string enabled, int removed, int expected)
        {
            using (var driver = new GameDriver())
            {
                driver.Frames(1);
                driver.Until(() => driver.Screen is ScrStart);
                var menu = new RowMenu(driver.Game.GuiManager, enabled);
                menu.Update();
                menu.VerticalMovement(-1f, true);   // up from the first enabled item wraps to the last
                menu.RemoveMenuItem(menu.Item(removed));
                // Update after the removal settles the selection. With "111", removing item 0
                // moves the selected item from index 2 to index 1.
                menu.Update();
                Assert.Equal(new[] { expected }, menu.SelectedIndices);
                menu.Dispose();
            }
        }

        [Theory]
        [InlineData(null, true, Keys.Left)]  // no file: the defaults
        [InlineData("<UserSettings><Keyboard1Left>Q</Keyboard1Left></UserSettings>", true, Keys.Q)]
        [InlineData("", false, Keys.Left)]
        [InlineData("not xml", false, Keys.Left)]
        [InlineData("<UserSettings><Keyboard1Left>Q</Keyboard1Left>", false, Keys.Left)]  // cut short
        [InlineData("<UserSettings><Keyboard1Left>NoSuchKey</Keyboard1Left></UserSettings>", false, Keys.Left)]
        public void LoadingSettingsGivesTheDefaultsWhenTheFileIsMissingOrUnreadable(string fileXml, bool expectedOk, Keys expectedLeft)
        {
            // Each case gets a fresh folder as XDG_CONFIG_HOME, so no case reads another case's
            // settings file.
            string folder = Path.Combine(Path.GetTempPath(), "k2k-rules-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
            try
            {
                if (fileXml != null)
                {
                    Directory.CreateDirectory(Path.Combine(folder, "Kill2Kill"));
                    File.WriteAllText(Path.Combine(folder, "Kill2Kill", "UserSettings.xml"), fileXml);
                }
                UserSettings settings;
                // The result is false for a bad file, but defaults are still handed out, so the
                // values below are checked in every case.
                Assert.Equal(expectedOk, UserSettings.LoadUserSettings(out settings));
                Assert.Equal(expectedLeft, settings.Keyboard1Left);
                // No case's file sets names, so the default names are expected even when loading
                // succeeds.
                Assert.Equal(Info.DefaultNames, settings.PlayerNames);
            }
            finally
            {
                // The folder is removed even when an assertion fails.
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
        }

        /// <summary>
        /// The screen is the display's (the XNA stand-in reads it, as XNA does): this checks the one aspect ratio the
        /// test display has (xvfb-run: 1280x1024, bars on top and bottom).
        /// </summary>
        [Fact]
        public void TheDestinationRectangleIsTheLargestCentred16To9PartOfTheScreen()
        {
            using (var driver = new GameDriver())
            {
                driver.Frames(1);
                var screen = driver.Game.GraphicsDevice.Adapter.CurrentDisplayMode;
                Rectangle r = driver.Game.GetProperDestinationRectangle();
                Assert.Equal(r, SpriteManager.Camera.DestinationRectangle);
                Assert.True((r.X == 0 && r.Width == screen.Width) || (r.Y == 0 && r.Height == screen.Height), r + " fills neither way");
                // The slack of 1 allows for the bars being one pixel unequal when the leftover is
                // odd. For 1280x1024: 1280x720 at Y 152, and 1024 - (152*2 + 720) = 0.
                Assert.InRange(screen.Width - (r.X * 2 + r.Width), 0, 1);
                Assert.InRange(screen.Height - (r.Y * 2 + r.Height), 0, 1);
                // Exactly 16:9 gives 1280*9 - 720*16 = 0. The slack of 16 allows the height to be
                // rounded by one pixel.
                Assert.InRange(r.Width * 9 - r.Height * 16, -16, 16);
            }
        }

        /// <summary>
        /// Seconds are cut, not rounded: 59.9 gives 00:59. Minutes do not roll into hours: 3725
        /// gives 62:05. Centiseconds always take two digits: 5.5 gives 05.50.
        /// </summary>
        [Theory]
        [InlineData(0, false, "00:00")]
        [InlineData(59.9, false, "00:59")]
        [InlineData(65, false, "01:05")]
        [InlineData(3725, false, "62:05")]
        [InlineData(65.25, true, "01:05.25")]
        [InlineData(5.5, true, "00:05.50")]
        public void TimeIsShownAsMinutesAndSecondsWithCentisecondsOnRequest(double seconds, bool showCentiSeconds, string expected)
        {
            Assert.Equal(expected, Helper.ConvertTimeToString(seconds, showCentiSeconds));
        }
    }
}
