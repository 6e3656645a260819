namespace K2K_PrinoRo.Collision.Handlers
{
    /// <summary>
    /// Applies gravity to an entity.
    /// </summary>
    public interface IGravityHandler
    {
        bool InAir();
        void ApplyGravity(bool inAir);
        void ApplyZeroGravity();
    }
}
