namespace K2K_PrinoRo.Displays
{
    /// <summary>
    /// What the game over window shows for a game mode.
    /// </summary>
    public interface IGameEndContent
    {
        /// <summary>
        /// baseZ is the depth the window content should use.
        /// </summary>
        void AddContent(float baseZ);
        void Update();
        void Destroy();
    }
}
