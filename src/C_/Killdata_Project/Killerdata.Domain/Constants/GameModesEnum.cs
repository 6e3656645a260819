namespace Killerdata.Domain.Constants
{
    /// <summary>
    /// The game modes. One value per mode; the other names are the names the mode was known by.
    /// </summary>
    public enum GameModesEnum
    {
        /// <summary>Players against the monsters (Monster kill).</summary>
        SurvivalMonsters = 0,

        /// <summary>Players against each other (Deathmatch).</summary>
        DeathMatch = 1,

        /// <summary>Teams of players against each other.</summary>
        TeamDeathMatch = 2,

        /// <summary>Same mode as <see cref="SurvivalMonsters"/>.</summary>
        MonsterKill = SurvivalMonsters,

        /// <summary>Same mode as <see cref="SurvivalMonsters"/>.</summary>
        HeroesAgainstInvaders = SurvivalMonsters,

        /// <summary>Same mode as <see cref="DeathMatch"/>.</summary>
        Deathmatch = DeathMatch
    }
}
