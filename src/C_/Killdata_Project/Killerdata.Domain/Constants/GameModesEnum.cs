namespace Killerdata.Domain.Constants
{
    /// <summary>
    /// The game modes. The aliases are names the same mode goes by in the callers.
    /// </summary>
    public enum GameModesEnum
    {
        SurvivalMonsters = 0,
        DeathMatch = 1,
        TeamDeathMatch = 2,

        MonsterKill = SurvivalMonsters,
        HeroesAgainstInvaders = SurvivalMonsters,
        Deathmatch = DeathMatch
    }
}
