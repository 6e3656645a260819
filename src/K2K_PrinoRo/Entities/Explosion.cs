/*
 * A short-lived blast entity. It first travels briefly with a small collision circle, bouncing off
 * walls. It then stops, widens its circle to the sprite size, flashes its sprite and light in and
 * out, and marks itself for removal. On leaving the moving state it can spawn up to two child
 * blasts with a decremented budget, so one explosion fans out into a chain. It damages each actor
 * at most once, only in the first moments of exploding, and HitActor records the actor and sprays
 * blood.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FlatRedBall;
using FlatRedBall.Graphics;
using FlatRedBall.Math.Geometry;
using K2K_PrinoRo.Collision;
using K2K_PrinoRo.Collision.Handlers;
using K2K_PrinoRo.Lighting;
using K2K_PrinoRo.Weaponry;
using K2K_PrinoRo.Others;
using K2K_PrinoRo.Screens;

namespace K2K_PrinoRo.Entities
{
    public class Explosion : Entity, ICollidable, IDamager
    {
        private readonly Color Color = Color.Yellow;

        /// <summary>
        /// Seconds after entering Exploding during which AffectsActor can return true.
        /// </summary>
        private const float HarmfulDuration = 0.05f;
        private const float ExplosionDuration = 0.8f;

        enum States { Moving, Exploding, Done } //moving = moving to position before actually exploding

        private const float MovingDuration = 0.045f, MovingSpeed = 1500f;
        private const float CollisionRadiusFactor = 0.95f;
        /// <summary>
        /// Radius used while moving; once exploding it is replaced by the sprite's ScaleX times
        /// CollisionRadiusFactor.
        /// </summary>
        private const float CollisionRadiusInMovingState = 8f;

        Sprite sprite;
        CollisionShapeCircle boundingCircle;
        Light light;
        States state;
        float timeInCurrentState;
        int explosionsLeft;
        IWallCollisionHandler wallCollisionHandler;
        
        /// <summary>
        /// Actors already hit, so each one takes damage from this blast only once.
        /// </summary>
        List<IActor> affectedActors;

        FlatRedBall.Graphics.Particle.Emitter emitterBlood;


        #region CTOR
        public Explosion(ScrGame scrGame, IActor owner, Vector3 position, Vector3 velocity, float radius, int explosionsLeft, bool initialExplosion, Vector2 ownerPositionWhenFired, Weapons weaponType)
            : base(scrGame)
        {
            this.Owner = owner;
            // Z is forced to 15, whatever the Z of the given position.
            this.Position = new Vector3(position.X, position.Y, 15);
            this.Velocity = velocity;
            this.explosionsLeft = explosionsLeft;
            this.OwnerPositionWhenFired = ownerPositionWhenFired;
            this.WeaponType = weaponType;

            // The brush diameter is twice the radius. The sprite's ScaleX is later read back as
            // this blast's radius, both for children and for the collision circle.
            sprite = SpriteManager.AddSprite(ContentCentre.BrushFactory.GetRoundBrush((int)(radius * 2), 0.3f));
            sprite.PixelSize = 0.5f;
            sprite.Red = Color.R / 255f;
            sprite.Green = Color.G / 255f;
            sprite.Blue = Color.B / 255f;
            sprite.ColorOperation = ColorOperation.ColorTextureAlpha;
            sprite.AttachTo(this, false);

            light = new Light(false, ContentCentre.BrushFactory.GetRoundBrush((int)(radius * 6), 0.2f));
            light.color = Color;
            light.AttachTo(this, false);
            ScrGame.LightEngine.AddLight(light);

            boundingCircle = new CollisionShapeCircle();
            ShapeManager.AddCircle(boundingCircle);
            boundingCircle.Radius = CollisionRadiusInMovingState;
            boundingCircle.AttachTo(this, false);
            boundingCircle.Color = IsSolid ? Info.CollisionSolidColor : Info.CollisionNonSolidColor;
            boundingCircle.Visible = false;


            emitterBlood = ContentCentre.parGameParticles.FindByName("Blood").Clone();
            emitterBlood.AttachTo(this, false);
            SpriteManager.AddPositionedObject(emitterBlood);

            this.wallCollisionHandler = new WallCollisionHandlerBounce(this, ExplosionDuration);

            // Sprite and light start invisible and only fade in after the moving phase.
            sprite.Alpha = light.Alpha = 0;
            SwitchState(States.Moving);

            affectedActors = new List<IActor>();

            if (initialExplosion)
            {
                // An initial blast starts with its moving time already used up, so its first
                // Update explodes at once.
                this.timeInCurrentState = MovingDuration;

                Velocity.Normalize();
                Velocity *= MovingSpeed;
            }
        } 
        #endregion


        public override void Destroy(bool forced)
        {
            SpriteManager.RemoveSprite(sprite);
            ScrGame.LightEngine.RemoveLight(light);
            light.Destroy();
            ShapeManager.Remove(boundingCircle);

            SpriteManager.RemovePositionedObject(emitterBlood);

            base.Destroy(forced);
        }

        public override void Update()
        {
            base.Update();

            timeInCurrentState += TimeManager.SecondDifference;

            switch (state)
            {
                case States.Moving:
                    if (timeInCurrentState > MovingDuration)
                    {
                        // Each CreateExplosion decrements explosionsLeft and hands the new value
                        // to the child. Example: with 3 left, the first child gets 2 and the
                        // second gets 1. The child with 2 spawns two more, the one with 1 spawns
                        // one, and the chain ends at 0.
                        if (explosionsLeft > 0)
                        {
                            CreateExplosion();
                            if (explosionsLeft > 0)
                                CreateExplosion();
                        }

                        Velocity = Vector3.Zero;

                        // A rate of 8 per second brings alpha from 0 to 1 in about 0.125 s.
                        sprite.AlphaRate = light.AlphaRate = 8;
                        boundingCircle.Radius = sprite.ScaleX * CollisionRadiusFactor;

                        SwitchState(States.Exploding);
                    }
                    break;

                
                case States.Exploding:
                    // Once fully faded in, the rate is set so alpha reaches 0 exactly at
                    // ExplosionDuration. Example: at 0.125 s the rate becomes -1/0.675, about
                    // -1.48 per second.
                    if (sprite.AlphaRate > 0 && sprite.Alpha >= 1)
                    {
                        sprite.Alpha = light.Alpha = 1;
                        sprite.AlphaRate = light.AlphaRate = -1 / (ExplosionDuration - timeInCurrentState);
                    }

                    // Clamps any overshoot below zero and stops the fade.
                    if (sprite.AlphaRate < 0 && sprite.Alpha <= 0)
                        sprite.Alpha = light.Alpha = sprite.AlphaRate = light.AlphaRate = 0;

                    if (timeInCurrentState > ExplosionDuration)
                    {
                        SwitchState(States.Done);
                        DestroyMe = true;
                    }
                    break;
            }
                
        }


        private void CreateExplosion()
        {
            explosionsLeft--;
            // The child starts one frame's travel behind this position. Its velocity is this
            // velocity rotated by a random angle between -0.25π and 0.25π, and this sprite's
            // ScaleX is its radius.
            new Explosion(ScrGame, Owner, Position - Velocity * TimeManager.SecondDifference, Helper.RotateVector3(Velocity, (-0.25f + (float)FlatRedBallServices.Random.NextDouble() * 0.50f) * MathHelper.Pi), sprite.ScaleX, explosionsLeft, false, OwnerPositionWhenFired, WeaponType);
        }


        #region ICollidable members
        public ICollisionShape CollisionShape
        {
            get { return boundingCircle; }
        }

        public void OnCollision(ICollidable other)
        {
            // Wall bouncing applies only while moving; an exploding blast stays in place.
            if (state == States.Moving)
                this.wallCollisionHandler.HandleCollision(other);
        }

        public bool IsSolid { get { return false; } }

        public bool IsCollisionEnabled { get { return true; } }
        #endregion


        #region IDamager members
        public DamagerTypes DamagerType { get { return DamagerTypes.Explosion; } }

        public IActor Owner { get; private set; }

        public float Damage { get { return 12; } }

        public Vector2 OwnerPositionWhenFired { get; private set; }

        public Weapons WeaponType { get; private set; }

        /// <summary>
        /// HitActor fills affectedActors, so a repeat contact in the harmful window is refused.
        /// </summary>
        public bool AffectsActor(IActor actor)
        {
            return state == States.Exploding &&
                timeInCurrentState < HarmfulDuration &&
                !affectedActors.Contains(actor);
        }

        public void HitActor(IActor actor)
        {
            affectedActors.Add(actor);

            // Each hit sprays blood in a random direction.
            emitterBlood.RelativeRotationZ = (float)FlatRedBallServices.Random.NextDouble() * MathHelper.TwoPi;
            emitterBlood.Emit();
        }
        #endregion


        public void ForceShapeUpdate()
        {
            boundingCircle.ForceUpdateDependencies();
        }

        private void SwitchState(States newState)
        {
            state = newState;
            timeInCurrentState = 0;
        }

    }
}
