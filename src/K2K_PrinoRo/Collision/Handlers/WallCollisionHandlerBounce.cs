/*
 * Resolves a hit on a solid entity by moving the bouncing entity free of it and sending its
 * velocity back, scaled by bounciness. The constructor casts the entity to ICollidable, so the
 * entity must implement that interface or the cast throws. HandleCollision returns whether it
 * acted, and it only acts on others that are both solid and an Entity.
 */
using K2K_PrinoRo.Entities;
using K2K_PrinoRo.Entities.World;
using Microsoft.Xna.Framework;

namespace K2K_PrinoRo.Collision.Handlers
{
    /// <summary>
    /// Bounces the entity off solids: moves it free and turns its velocity back from the side it hit.
    /// </summary>
    internal class WallCollisionHandlerBounce : IWallCollisionHandler
    {
        private Entity entity;
        private ICollidable collidable;
        private float bounciness;

        public WallCollisionHandlerBounce(Entity entity, float bounciness = 1)
        {
            this.entity = entity;
            this.collidable = (ICollidable)entity;
            this.bounciness = bounciness;
        }

        #region IWallCollisionHandler implementation

        public bool HandleCollision(ICollidable other)
        {
            if (other.IsSolid && other is Entity)
            {
                entity.ScrGame.MoveFree(collidable);

                Vector2 velocity = new Vector2(entity.XVelocity, entity.YVelocity);

                // For a Wall, the velocity is mirrored on the normal of the side that was hit. For
                // example, velocity (3, -4) against a top side with normal (0, 1) gives dot -4 and
                // becomes (3, 4). When dot is 0 or positive the entity already moves away, and the
                // velocity stays as it is.
                if (other is Wall)
                {
                    // reflect the velocity on the normal of the side that was hit
                    Vector2 normal = entity.ScrGame.DetermineCollisionSide((Wall)other, entity.Position, entity.Velocity);
                    float dot = Vector2.Dot(velocity, normal);
                    if (dot < 0)
                    {
                        velocity -= 2 * dot * normal;
                    }
                }
                else
                {
                    // Any other solid entity turns the whole velocity around, whatever angle it
                    // came in at.
                    velocity *= -1;
                }

                // Bounciness 1 keeps the speed; 0.5 halves each component after the reflection.
                entity.XVelocity = velocity.X * bounciness;
                entity.YVelocity = velocity.Y * bounciness;

                return true;
            }

            return false;
        }

        #endregion
    }
}
