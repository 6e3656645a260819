namespace K2K_PrinoRo.Entities.Scoreboard
{
    /// <summary>
    /// What a scoreboard shows for a game mode.
    /// </summary>
    public interface IScoreboardContent
    {
        /// <summary>
        /// Called every frame by the owning Scoreboard while set.
        /// </summary>
        void Update();
        /// <summary>
        /// Called by the owning Scoreboard when it is destroyed.
        /// </summary>
        void Destroy();
    }
}
