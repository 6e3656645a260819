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

        /// <summary>In milliseconds.</summary>
        public int Duration { get; set; }

        public bool Finished { get; set; }

        public Highscore Highscore { get; set; }

        public List<Kill> Kills { get; set; }
    }
}
