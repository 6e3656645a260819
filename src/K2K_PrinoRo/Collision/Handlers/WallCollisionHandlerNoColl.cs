/*
 * Wall collision handler that resolves nothing: it keeps the entity and its ICollidable view, and
 * HandleCollision returns false for every other collidable.
 */
using K2K_PrinoRo.Entities;

namespace K2K_PrinoRo.Collision.Handlers
{
    class WallCollisionHandlerNoColl : IWallCollisionHandler
    {
        private Entity entity;
        private ICollidable collidable;

        public WallCollisionHandlerNoColl(Entity entity)
        {
            this.entity = entity;
            // The cast throws InvalidCastException if the entity does not implement ICollidable.
            collidable = (ICollidable)entity;
        }

        public bool HandleCollision(ICollidable other)
        {
            return false;
        }
    }
}
