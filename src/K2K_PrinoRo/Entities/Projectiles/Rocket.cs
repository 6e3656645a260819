/*
 * A homing rocket projectile. The constructor builds a red sprite, a light registered with the
 * game's light engine and a hidden square bounding box, launches the rocket along the firing
 * rotation and runs one collision check straight away. Every HomingInterval seconds, Update
 * re-aims a fixed-size acceleration: toward the target while it is available, otherwise with a
 * small random drift. Update also keeps the rocket facing its velocity and flags it for removal
 * once it leaves a fixed rectangle. Hitting a wall, a shield that blocks it, or an actor makes it
 * spawn an Explosion, play a sound and set DestroyMe; Destroy releases the sprite, light and box.
 */
using System;
using System.Collections.Generic;
using K2K_PrinoRo.Collision;
using FlatRedBall;
using K2K_PrinoRo.Lighting;
using Microsoft.Xna.Framework;
using K2K_PrinoRo.Others;
using FlatRedBall.Graphics;
using K2K_PrinoRo.Screens;
using Microsoft.Xna.Framework.Graphics;

namespace K2K_PrinoRo.Entities.Projectiles
{
    class Rocket : Entity, ICollidable, IDamager
    {
        private const float StartSpeed = 300;
        private const float AccelerationFactor = 1000;
        /// <summary>
        /// The starting acceleration is the launch velocity times this factor: 300 * 5 = 1500 along
        /// the heading, the same magnitude Update later uses.
        /// </summary>
        private const float AccelerationStartFactor = 5;
        private const float HomingInterval = 0.1f;
        private const float HomingStrength = 0.8f;

        private Sprite sprite;

        private CollisionShapeRectangle boundingBox;

        /// <summary>
        /// Inside this class, Color.R and the like refer to this field, not to the Xna Color type.
        /// </summary>
        private readonly Color Color = Color.Red;
        private Light light;

        private float explosionRadius;
        private IActor target;

        /// <summary>
        /// Seconds since the acceleration was last re-aimed; Update resets it to zero each time it
        /// re-aims.
        /// </summary>
        private double timeSinceLastDirectionChange;

        public ICollisionShape CollisionShape
        {
            get
            {
                return boundingBox;
            }
        }

        public bool IsSolid
        {
            get
            {
                return false;
            }
        }

        public bool IsCollisionEnabled
        {
            get
            {
                return true;
            }
        }

        public DamagerTypes DamagerType
        {
            get
            {
                return DamagerTypes.Projectile;
            }
        }

        public IActor Owner { get; private set; }

        public float Damage
        {
            get
            {
                return 20;
            }
        }

        public Vector2 OwnerPositionWhenFired { get; private set; }
        public Weaponry.Weapons WeaponType { get; private set; }

        public Rocket(ScrGame scrGame, IActor owner, float x, float y, float rotation, float explosionRadius, Weaponry.Weapons weaponType, IActor target = null)
            : base(scrGame)
        {
            Owner = owner;

            Position = new Vector3(x, y, 5);

            this.explosionRadius = explosionRadius;
            this.target = target;

            // The owner's position at launch is captured here and passed on to the Explosion.
            OwnerPositionWhenFired = new Vector2(Owner.Entity.Position.X, Owner.Entity.Position.Y);

            WeaponType = weaponType;
            
            sprite = SpriteManager.AddSprite(ContentCentre.texSinglePixel);
            sprite.PixelSize = .5f;
            sprite.ScaleX = 15;
            sprite.ScaleY = 8;
            sprite.Red = Color.R / 255f;
            sprite.Green = Color.G / 255f;
            sprite.Blue = Color.B / 255f;
            sprite.ColorOperation = ColorOperation.ColorTextureAlpha;
            sprite.AttachTo(this, false);

            light = new Light(false, ContentCentre.BrushFactory.GetRoundBrush(5, HomingInterval));
            light.ScaleX = sprite.ScaleX * 2;
            light.ScaleY = sprite.ScaleY * 2;
            light.color = Color;
            light.AttachTo(this, false);
            ScrGame.LightEngine.AddLight(light);

            boundingBox = new CollisionShapeRectangle();
            ShapeManager.AddAxisAlignedRectangle(boundingBox);
            // The box is a square whose half-size equals the sprite's ScaleY (8), so it is shorter
            // than the sprite's half-length of 15.
            boundingBox.ScaleX = boundingBox.ScaleY = sprite.ScaleY;
            boundingBox.AttachTo(this, false);
            boundingBox.Color = (IsSolid) ? Info.CollisionSolidColor : Info.CollisionNonSolidColor;
            boundingBox.Visible = false;

            RotationZ = rotation;

            // Velocity points along the firing rotation at StartSpeed.
            Velocity = new Vector3(Helper.RotateVector2(Vector2.UnitX, rotation), 0) * StartSpeed;
            Acceleration = Velocity * AccelerationStartFactor;

            timeSinceLastDirectionChange = 0;

            // The box is placed at the launch point directly, so the collision check below uses
            // the correct position before any attachment update has run.
            boundingBox.Position = Position;

            ScrGame.CheckAndHandleCollision(this);
        }

        public override void Destroy(bool forced)
        {
            SpriteManager.RemoveSprite(sprite);

            ScrGame.LightEngine.RemoveLight(light);
            // The light is removed from the light engine before it is destroyed.
            light.Destroy();

            ShapeManager.Remove(boundingBox);

            base.Destroy(forced);
        }

        public override void Update()
        {
            base.Update();

            timeSinceLastDirectionChange += TimeManager.SecondDifference;

            // Re-aiming happens only after more than 0.1 s has built up; between re-aims the last
            // acceleration stays in effect.
            if (timeSinceLastDirectionChange > HomingInterval)
            {
                Vector2 newDir = new Vector2();

                if (target != null && target.AvailableAsTarget)
                {
                    // Lerp(a, b, 0.8) gives 0.2 * velocity + 0.8 * offset to the target. The two
                    // vectors are not normalized first, so the longer one pulls harder; only the
                    // direction of the result is kept below.
                    newDir = Vector2.Lerp(new Vector2(XVelocity, YVelocity), new Vector2(target.Entity.Position.X - Position.X, target.Entity.Position.Y - Position.Y), HomingStrength);
                }
                else
                {
                    // Once the target is unavailable it is cleared, so the rocket never homes
                    // again and only drifts.
                    target = null;
                    // NextDouble() * 0.03 - 0.015 lies in [-0.015, 0.015) turns. Multiplied by 2π,
                    // that is about ±0.094 radians (roughly ±5.4°) of drift per re-aim.
                    newDir = Helper.RotateVector2(new Vector2(XVelocity, YVelocity), ((float)FlatRedBallServices.Random.NextDouble() * .03f - .015f) * (float)Math.PI * 2);
                }

                // Normalizing a zero vector yields NaN, so a zero blend leaves the previous
                // acceleration in place.
                if (newDir != Vector2.Zero)
                {
                    newDir.Normalize();
                    // Only the direction changes; the acceleration magnitude is always 1500, and
                    // velocity is not capped here.
                    newDir *= 1500;
                    XAcceleration = newDir.X;
                    YAcceleration = newDir.Y;
                }

                timeSinceLastDirectionChange = 0;
            }

            // Atan2 turns the velocity into the facing angle, so the sprite points where the
            // rocket is moving.
            RotationZ = (float)Math.Atan2(Velocity.Y, Velocity.X);

            int maxX = 656;
            int maxY = 368;

            // The rocket is flagged once it leaves the ±656 by ±368 rectangle around the origin.
            if(Position.X > maxX || Position.X < -maxX || Position.Y > maxY || Position.Y < -maxY)
            {
                DestroyMe = true;
            }
        }

        public void OnCollision(ICollidable other)
        {
            if (!DestroyMe)
            {
                // Only walls, and shields whose ShieldBlocksThisDamager returns true, trigger an
                // explosion; the rocket passes through every other collidable.
                if (other is Entities.World.Wall || (other is Shield && ((Shield)other).ShieldBlocksThisDamager(this)))
                {
                    Explode();
                }
            }
        }

        /// <summary>
        /// Once flagged for removal, the rocket no longer affects any actor.
        /// </summary>
        public bool AffectsActor(IActor actor)
        {
            return !DestroyMe;
        }

        public void HitActor(IActor actor)
        {
            if (!DestroyMe)
            {
                Explode();
            }
        }

        public void ForceShapeUpdate()
        {
            boundingBox.ForceUpdateDependencies();
        }

        /// <summary>
        /// Explode is called only behind the !DestroyMe guards in OnCollision and HitActor, and it
        /// sets DestroyMe, so a rocket produces at most one explosion.
        /// </summary>
        private void Explode()
        {
            new Explosion(ScrGame, Owner, Position, Velocity, explosionRadius, 3, true, OwnerPositionWhenFired, WeaponType);
            DestroyMe = true;
            AudioManager.Instance.SoundBank.PlayCue("ExplosionRocket");
        }
    }
}
