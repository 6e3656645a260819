using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Killerdata.Domain.Entities;
using Microsoft.Xna.Framework.Input;

namespace K2K_PrinoRo.Others
{
    /// <summary>Settings of the user, kept in an XML file in the user's application-data folder.</summary>
    public class UserSettings
    {
        #region Properties

        // Keyboard bindings
        public Keys Keyboard1Left { get; set; }
        public Keys Keyboard1Right { get; set; }
        public Keys Keyboard1Jump { get; set; }
        public Keys Keyboard1Fire { get; set; }
        public Keys Keyboard2Left { get; set; }
        public Keys Keyboard2Right { get; set; }
        public Keys Keyboard2Jump { get; set; }
        public Keys Keyboard2Fire { get; set; }

        /// <summary>Player name for every input type, indexed by (int)InputTypes.</summary>
        public string[] PlayerNames { get; set; }

        public string TeamName { get; set; }

        /// <summary>Local monster kill highscores (top 3).</summary>
        public List<Highscore> MonsterKillHighscores { get; set; }

        public bool SoundOn { get; set; }

        /// <summary>Identifies this installation in the battle data sent online.</summary>
        public Guid InstallGUID { get; set; }

        /// <summary>Full path of the settings file.</summary>
        private static string FilePath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Kill2Kill", "UserSettings.xml");
            }
        }

        #endregion

        /// <summary>Creates the default settings.</summary>
        public UserSettings()
        {
            Keyboard1Left = Keys.Left;
            Keyboard1Right = Keys.Right;
            Keyboard1Jump = Keys.Up;
            Keyboard1Fire = Keys.RightControl;
            Keyboard2Left = Keys.A;
            Keyboard2Right = Keys.D;
            Keyboard2Jump = Keys.W;
            Keyboard2Fire = Keys.LeftControl;

            PlayerNames = (string[])Info.DefaultNames.Clone();
            TeamName = "Team";
            MonsterKillHighscores = new List<Highscore>();
            SoundOn = true;
            InstallGUID = Guid.NewGuid();
        }

        #region Public Methods

        /// <summary>
        /// Read the settings file. No file gives the defaults and true; a file that cannot be read gives the defaults and false.
        /// </summary>
        public static bool LoadUserSettings(out UserSettings settings)
        {
            string filePath = FilePath;
            if (!File.Exists(filePath))
            {
                settings = new UserSettings();
                return true;
            }

            try
            {
                using (FileStream stream = File.OpenRead(filePath))
                {
                    settings = (UserSettings)new XmlSerializer(typeof(UserSettings)).Deserialize(stream);
                }
                return true;
            }
            catch (Exception)
            {
                settings = new UserSettings();
                return false;
            }
        }

        /// <summary>Write the settings file.</summary>
        public void SaveUserSettings()
        {
            string filePath = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            using (FileStream stream = File.Create(filePath))
            {
                new XmlSerializer(typeof(UserSettings)).Serialize(stream, this);
            }
        }

        #endregion
    }
}
