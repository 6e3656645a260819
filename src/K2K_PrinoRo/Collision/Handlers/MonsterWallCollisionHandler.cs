/*
 * Handles a monster entity hitting a solid entity. The game screen's MoveFree is asked to move the
 * monster clear. If that shifted it along one axis only, its whole speed is redirected along the
 * other axis, so it slides instead of stopping.
 */
using K2K_PrinoRo.Entities;
using System;

namespace K2K_PrinoRo.Collision.Handlers
{
    class MonsterWallCollisionHandler : IWallCollisionHandler
    {
        #region CTOR
        public MonsterWallCollisionHandler(Entity entity)
        {
            this.entity = entity;
            // The entity passed in must also implement ICollidable, or this cast throws.
            this.collidable = (ICollidable)entity;
        }
        #endregion


        #region methods from IWallCollisionHandler
        public bool HandleCollision(ICollidable other)
        {
            if (other.IsSolid)
            {
                if (other is Entity)
                {
                    float oldX = entity.X, oldY = entity.Y;

                    if (entity.ScrGame.MoveFree(collidable))
                    {
                        // Example: velocity (3, 4) with only Y changed gives XVelocity 3/3*5 = 5
                        // and YVelocity 0. The non-zero velocity check keeps the sign division
                        // from dividing by zero.
                        if (oldY != entity.Y && oldX == entity.X && entity.XVelocity != 0)
                        {
                            entity.XVelocity = entity.XVelocity / Math.Abs(entity.XVelocity) * entity.Velocity.Length();
                            entity.YVelocity = 0;
                        }
                        else if (oldY == entity.Y && oldX != entity.X && entity.YVelocity != 0)
                        {
                            entity.YVelocity = entity.YVelocity / Math.Abs(entity.YVelocity) * entity.Velocity.Length();
                            entity.XVelocity = 0;
                        }
                    }

                    // Any solid entity counts as handled, whether or not MoveFree moved the
                    // monster.
                    return true;
                }
            }

            return false;
        }
        #endregion


        #region members
        private Entity entity;
        private ICollidable collidable;
        #endregion
    }
}
