using System;
using System.Collections.Generic;

namespace Killerdata.Domain.Entities
{
    /// <summary>
    /// The statistics of one battle (one game screen), posted to the Killerdata API when the game screen closes.
    /// </summary>
    public class BattleDataAggregate
    {
        public Guid InstallGuid { get; set; }

        public string GameMode { get; set; }

        public int Version { get; set; }

        public int LevelNr { get; set; }

        public int PlayerCount { get; set; }

        /// <summary>Duration of the battle in milliseconds.</summary>
        public int Duration { get; set; }

        /// <summary>True when the battle was played to its end (game over).</summary>
        public bool Finished { get; set; }

        /// <summary>The highscore reached in this battle (null in modes without highscores).</summary>
        public Highscore Highscore { get; set; }

        public List<Kill> Kills { get; set; }

        public BattleDataAggregate()
        {
            Kills = new List<Kill>();
        }
    }
}
