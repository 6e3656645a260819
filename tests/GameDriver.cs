using System;
using System.IO;
using K2K_PrinoRo;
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
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            SettingsFolder = Path.Combine(Path.GetTempPath(), "k2k-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", SettingsFolder);
            if (settingsXml != null)
            {
                Directory.CreateDirectory(Path.Combine(SettingsFolder, "Kill2Kill"));
                File.WriteAllText(SettingsFile, settingsXml);
            }
            Game = new Kill2KillGame();
        }

        public string SettingsFile { get { return Path.Combine(SettingsFolder, "Kill2Kill", "UserSettings.xml"); } }

        public Screen Screen { get { return ScreenManager.CurrentScreen; } }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Game.RunOneFrame();
        }

        /// <summary>Steps until the condition holds; fails after maxFrames.</summary>
        public void Until(Func<bool> condition, int maxFrames = 600)
        {
            for (int i = 0; i < maxFrames && !condition(); i++)
                Game.RunOneFrame();
            Xunit.Assert.True(condition(), "condition not reached in " + maxFrames + " frames, on " + Screen);
        }

        /// <summary>Presses and lets go of a key, a frame each, as the form does.</summary>
        public void Press(Keys key)
        {
            Keyboard.SetKey(key, true);
            Frames(2);
            Keyboard.SetKey(key, false);
            Frames(2);
        }

        /// <summary>From the start to the main menu.</summary>
        public void ToMainMenu()
        {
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
            try { Directory.Delete(SettingsFolder, true); } catch (IOException) { }
        }
    }
}
