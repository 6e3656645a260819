namespace Killerdata.Domain.Constants
{
    /// <summary>
    /// The game modes. The aliases are names the same mode goes by in the callers.
    /// </summary>
    public enum GameModesEnum
    {
        SurvivalMonsters = 0,
        DeathMatch = 1,

        MonsterKill = SurvivalMonsters,
        TeamDeathMatch = SurvivalMonsters,
        HeroesAgainstInvaders = SurvivalMonsters,
        Deathmatch = DeathMatch
    }
}
