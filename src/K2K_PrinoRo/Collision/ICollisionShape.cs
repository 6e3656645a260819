namespace K2K_PrinoRo.Collision
{
    /// <summary>
    /// A shape that can test a collision against any other collision shape.
    /// </summary>
    public interface ICollisionShape
    {
        bool CollideAgainst(ICollisionShape objCollisionShape);
    }
}
