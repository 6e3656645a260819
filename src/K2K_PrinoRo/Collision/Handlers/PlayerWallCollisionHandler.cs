using K2K_PrinoRo.Entities;

namespace K2K_PrinoRo.Collision.Handlers
{
    internal class PlayerWallCollisionHandler : IWallCollisionHandler
    {
        private Entity entity;
        private ICollidable collidable;

        public PlayerWallCollisionHandler(Entity entity)
        {
            this.entity = entity;
            // The entity must also implement ICollidable, or this cast throws at construction.
            this.collidable = (ICollidable)entity;
        }

        #region ICollisionHandler implementation

        public bool HandleCollision(ICollidable other)
        {
            // check if entity is grounded
            if (other.IsSolid && other is Entity)
            {
                Entity otherEntity = (Entity)other;
                // Y is captured before MoveFree so that a vertical push-out can be detected
                // afterwards.
                float oldY = entity.Y;
                entity.ScrGame.MoveFree(collidable);

                // Vertical motion stops only if MoveFree changed Y and the entity was moving along
                // Y toward the other entity. A sideways push keeps the vertical speed.
                if (oldY != entity.Y && ((entity.YVelocity > 0 && otherEntity.Y > entity.Y) || (entity.YVelocity < 0 && otherEntity.Y < entity.Y)))
                {
                    entity.YVelocity = entity.YAcceleration = 0;
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion
    }
}
