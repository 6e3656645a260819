/*
 * A short-lived, non-moving melee hit zone that damages actors and plays hit effects. On
 * construction it creates a hidden rectangle collision shape, a red light starting at zero alpha,
 * and cloned blood and spark emitters, all attached to it. It counts as effective only until its
 * first Update, which fires sparks and lights the light, then flags it for removal once the
 * light's alpha has fallen to zero. A hit on an actor emits blood and flags it for removal at
 * once. Destroy releases every resource created in the constructor.
 */
using K2K_PrinoRo.Others;
using K2K_PrinoRo.Screens;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using FlatRedBall.Graphics.Particle;
using FlatRedBall.Math.Geometry;
using FlatRedBall;
using K2K_PrinoRo.Collision;
using K2K_PrinoRo.Lighting;
using FlatRedBall.Math;
using K2K_PrinoRo.Weaponry;

namespace K2K_PrinoRo.Entities.Projectiles
{
    class MeleeHit : Entity, ICollidable, IDamager
    {
        public ICollisionShape CollisionShape { get { return this.collisionShape; } }
        public bool IsSolid { get { return false; } }
        public bool IsCollisionEnabled { get { return true; } }

        public DamagerTypes DamagerType { get { return DamagerTypes.Projectile; } }
        public IActor Owner { get; private set; }
        public float Damage { get; private set; }
        public Vector2 OwnerPositionWhenFired { get; private set; }
        public Weapons WeaponType { get; private set; }

        CollisionShapeRectangle collisionShape;
        Light lightSparks;
        Emitter emitterBlood;
        Emitter emitterSparks;
        bool isBeingDestroyed;

        /// <summary>
        /// True only between construction and the first Update, unless HitActor has already set
        /// DestroyMe.
        /// </summary>
        public bool IsEffective { get { return !this.DestroyMe && !this.isBeingDestroyed; } }

        public MeleeHit(ScrGame scrGame, IActor owner, float x, float y, float scaleX, float rotation, int damage, Weapons weaponType) : base(scrGame)
        {
            this.Owner = owner;
            this.Position = new Vector3(x, y, 5);
            this.Damage = damage;
            // Records where the owner stood when the hit was made, as a separate Vector2 that
            // later owner movement does not change.
            this.OwnerPositionWhenFired = new Vector2(this.Owner.Entity.Position.X, this.Owner.Entity.Position.Y);
            this.WeaponType = weaponType;
            this.RotationZ = rotation;

            this.lightSparks = new Light(false, ContentCentre.BrushFactory.GetRoundBrush(25, 0.2f));
            this.lightSparks.ScaleX = 30;
            this.lightSparks.ScaleY = 20;
            this.lightSparks.color = Color.Red;
            // The light starts invisible and is only lit by EmitSparks.
            this.lightSparks.AttachTo(this, false);
            this.lightSparks.Alpha = 0;
            ScrGame.LightEngine.AddLight(this.lightSparks);

            this.collisionShape = new CollisionShapeRectangle();
            ShapeManager.AddAxisAlignedRectangle(this.collisionShape);
            this.collisionShape.ScaleX = scaleX;
            this.collisionShape.ScaleY = 1.0f;
            this.collisionShape.AttachTo(this, false);
            // IsSolid is always false, so the shape always takes the non-solid debug colour.
            this.collisionShape.Color = IsSolid ? Info.CollisionSolidColor : Info.CollisionNonSolidColor;
            this.collisionShape.Visible = false;

            this.emitterBlood = ContentCentre.parGameParticles.FindByName("Blood").Clone();
            this.emitterBlood.AttachTo(this, false);
            SpriteManager.AddPositionedObject(this.emitterBlood);

            this.emitterSparks = ContentCentre.parGameParticles.FindByName("RRODSparks").Clone();
            this.emitterSparks.AttachTo(this, false);
            SpriteManager.AddPositionedObject(this.emitterSparks);

            this.isBeingDestroyed = false;
        }

        /// <summary>
        /// Unregisters the light, shape and both emitters before the base class removes the entity
        /// itself.
        /// </summary>
        public override void Destroy(bool forced)
        {
            ScrGame.LightEngine.RemoveLight(this.lightSparks);
            this.lightSparks.Destroy();
            ShapeManager.Remove(this.collisionShape);
            SpriteManager.RemovePositionedObject(this.emitterBlood);
            SpriteManager.RemovePositionedObject(this.emitterSparks);
            base.Destroy(forced);
        }

        public override void Update()
        {
            base.Update();

            // Runs once: EmitSparks sets isBeingDestroyed, which makes IsEffective false from then
            // on.
            if (this.IsEffective)
            {
                EmitSparks();
                this.isBeingDestroyed = true;
            }

            // The light was just set to alpha 1, so this cannot pass in the same Update that
            // emitted sparks; removal waits until the light's alpha has reached zero.
            if (this.isBeingDestroyed && this.lightSparks.Alpha <= 0)
            {
                this.isBeingDestroyed = false;
                this.DestroyMe = true;
            }
        }

        public void OnCollision(ICollidable other) { }

        /// <summary>
        /// Any actor is affected while the hit is still effective; the actor argument is not
        /// inspected.
        /// </summary>
        public bool AffectsActor(IActor actor)
        {
            return this.IsEffective;
        }

        public void HitActor(IActor actor)
        {
            this.emitterBlood.Emit();
            // Sets DestroyMe directly and skips the light fade-out path in Update.
            this.DestroyMe = true;
        }

        public void ForceShapeUpdate()
        {
            this.collisionShape.ForceUpdateDependencies();
        }

        void EmitSparks()
        {
            // Stops the hit from moving, then places the light 10 units out along the hit's local
            // X and turns it to the hit's rotation.
            this.Velocity = Vector3.Zero;

            this.lightSparks.RelativeX = 10;
            this.lightSparks.RotationZ = this.RotationZ;
            this.lightSparks.Alpha = 1;
            this.lightSparks.AlphaRate = -4;
            this.emitterSparks.Emit();
        }
    }
}
