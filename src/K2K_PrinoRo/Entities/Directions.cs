namespace K2K_PrinoRo.Entities
{
    /// <summary>
    /// Horizontal direction; the value is the sign of the x axis.
    /// </summary>
    public enum Directions
    {
        Left = -1,
        Right = 1
    }
}
