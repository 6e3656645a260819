namespace K2K_PrinoRo.Collision.Handlers
{
    /// <summary>
    /// Handles the collision of an entity with solids.
    /// </summary>
    public interface IWallCollisionHandler
    {
        /// <summary>Handles the collision with other; returns whether it was handled (other is a solid).</summary>
        bool HandleCollision(ICollidable other);
    }
}
