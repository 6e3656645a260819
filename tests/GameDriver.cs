using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using FlatRedBall.Graphics;
using K2K_PrinoRo;
using K2K_PrinoRo.Gui;
using K2K_PrinoRo.Screens;
using Microsoft.Xna.Framework.Input;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace K2K_PrinoRo.Tests
{
    /// <summary>The real game as Program starts it, stepped frame by frame, with its settings in a temporary folder.</summary>
    public sealed class GameDriver : IDisposable
    {
        public readonly Kill2KillGame Game;
        public readonly string SettingsFolder;

        public GameDriver(string settingsXml = null)
        {
            // Relative paths then resolve against the test binaries' folder, whatever folder the
            // runner starts in.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            // A new folder per driver, so no test sees another test's settings.
            SettingsFolder = Path.Combine(Path.GetTempPath(), "k2k-tests-" + Guid.NewGuid().ToString("N"));
            // Set before the game is built. This variable and the current directory are
            // process-wide, which is why the assembly turns off parallel tests.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", SettingsFolder);
            // With no XML, no file is written and the game starts without saved settings.
            if (settingsXml != null)
            {
                Directory.CreateDirectory(Path.Combine(SettingsFolder, "Kill2Kill"));
                File.WriteAllText(SettingsFile, settingsXml);
            }
            Game = new Kill2KillGame();
        }

        public string SettingsFile { get { return Path.Combine(SettingsFolder, "Kill2Kill", "UserSettings.xml"); } }

        public Screen Screen { get { return ScreenManager.CurrentScreen; } }

        /// <summary>The gui window on top (the one getting the input), or null. GuiManager keeps its stack private.</summary>
        public GuiWindow TopWindow
        {
            get
            {
                var windows = (List<GuiWindow>)typeof(GuiManager).GetField("windows", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game.GuiManager);
                // The last entry of the private list is the top window; an empty list gives null.
                return windows.Count == 0 ? null : windows[windows.Count - 1];
            }
        }

        /// <summary>The texts the top window shows (its title, items and their descriptions).</summary>
        public string[] TopWindowTexts
        {
            // Throws when no window is open, since TopWindow is then null.
            get { return TopWindow.Children.OfType<Text>().Select(t => t.DisplayText).ToArray(); }
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Game.RunOneFrame();
        }

        /// <summary>Steps until the condition holds; fails after maxFrames.</summary>
        public void Until(Func<bool> condition, int maxFrames = 600)
        {
            // The condition is checked before each frame, so one that already holds costs no
            // frame.
            for (int i = 0; i < maxFrames && !condition(); i++)
                Game.RunOneFrame();
            // Checked once more, so a condition reached on the last allowed frame still passes.
            Xunit.Assert.True(condition(), "condition not reached in " + maxFrames + " frames, on " + Screen);
        }

        /// <summary>Presses and lets go of a key, a frame each, as the form does.</summary>
        public void Press(Keys key)
        {
            // Two frames down and two up, so each press is seen going down and then up before the
            // next key.
            Keyboard.SetKey(key, true);
            Frames(2);
            Keyboard.SetKey(key, false);
            Frames(2);
        }

        /// <summary>From the start to the main menu.</summary>
        public void ToMainMenu()
        {
            Frames(1); // the screen is static: until the first frame it is the last game's
            Until(() => Screen is ScrStart);
            Frames(2);
            Press(Keys.Space);
            Until(() => Screen is ScrCredits);
            Press(Keys.Space);
            Until(() => Screen is ScrMenus);
        }

        public void Dispose()
        {
            Game.Dispose();
            // The folder may be missing or still in use. The IOException, which also covers
            // DirectoryNotFoundException, is swallowed, and the folder may stay behind.
            try { Directory.Delete(SettingsFolder, true); } catch (IOException) { }
        }
    }
}
