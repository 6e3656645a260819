namespace K2K_PrinoRo.Collision.Handlers
{
    using System;
    using K2K_PrinoRo.Entities;
    using K2K_PrinoRo.Others;

    /// <summary>Handling gravity affection for objects.</summary>
    internal class GravityHandler : IGravityHandler
    {
        /// <summary>Factor for applying gravity differently for different mass objects.</summary>
        private readonly float massFactor;

        /// <summary>Object that gravity handles.</summary>
        private Entity entity;

        /// <summary>Entity as Collidable.</summary>
        private ICollidable collidable;

        /// <summary>Initializes a new instance of the <see cref="GravityHandler" /> class.
        /// </summary>
        /// <param name="entity"> Object that will be handled.</param>
        /// <param name="massFactor"> Factor for applying gravity differently for different mass objects.</param>
        public GravityHandler(Entity entity, float massFactor)
        {
            this.entity = entity;
            // The entity must also implement ICollidable, or this cast throws at construction.
            this.collidable = (ICollidable)entity;
            this.massFactor = massFactor;
        }

        /// <summary>Returns if the entity is in air (has solid under it).</summary>
        /// <returns> Flag for identification if the entity is in air.</returns>
        public bool InAir()
        {
            // Stays true when moving upward, so a rising entity always counts as airborne.
            bool inAir = true;

            // Only check if the entity can be on the ground if he is not going up fast
            // because flatredball collision detection will push them to the ground otherwise
            if (this.entity.YVelocity <= 0)
            {
                // Test collision with a solid in zero game time
                float old = this.entity.Y;
                // Probes one unit below the entity. The shape must be refreshed after each
                // position change so the solid check sees the moved shape. The position is
                // restored afterwards, so nothing moves.
                this.entity.Y -= 1;
                this.collidable.ForceShapeUpdate();
                inAir = !this.entity.ScrGame.CollisionWithSolid(this.collidable.CollisionShape);
                this.entity.Y = old;
                this.collidable.ForceShapeUpdate();
            }

            return inAir;
        }

        /// <summary>Apply gravity to entity.</summary>
        /// <param name="inAir"> Value representing whether entity is in air or not.</param>
        public void ApplyGravity(bool inAir)
        {
            this.entity.YAcceleration = inAir ? this.massFactor * Info.Gravity : 0;
            // YVelocity is never left below Info.MaxFallSpeed, which bounds the downward speed.
            this.entity.YVelocity = Math.Max(this.entity.YVelocity, Info.MaxFallSpeed);
        }

        /// <summary>Apply zero gravity to entity.</summary>
        public void ApplyZeroGravity()
        {
            this.entity.YAcceleration = 0;
        }
    }
}
