namespace Killerdata.Domain.Constants
{
    /// <summary>
    /// The game modes.
    /// </summary>
    public enum GameModesEnum
    {
        MonsterKill = 0,
        DeathMatch = 1
    }
}
