namespace K2K_PrinoRo.Collision
{
    /// <summary>
    /// An entity that takes part in the collision checks of the game screen.
    /// </summary>
    public interface ICollidable
    {
        ICollisionShape CollisionShape { get; }
        bool IsSolid { get; }
        bool IsCollisionEnabled { get; }

        void OnCollision(ICollidable other);
        void ForceShapeUpdate();
    }
}
