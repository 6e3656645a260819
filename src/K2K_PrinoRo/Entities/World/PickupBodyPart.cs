/*
 * A body-part pickup that stays hidden until Explode launches it from a character's position.
 * While exploding it falls under gravity, spins down and bounces off walls. After a short delay it
 * homes toward the nearest player character willing to pick up body parts. The flight ends after a
 * random lifetime or on pickup, hiding the sprite and zeroing motion, but the object stays alive.
 * It flags itself for removal only once it is no longer exploding and DestroyWhenReady is set.
 * Collision and pickup are possible only while it is exploding.
 */
using K2K_PrinoRo.Others;
using K2K_PrinoRo.Screens;
using Microsoft.Xna.Framework;
using System;
using System.Linq;
using FlatRedBall;
using FlatRedBall.Math.Geometry;
using K2K_PrinoRo.Collision;
using FlatRedBall.Graphics;
using K2K_PrinoRo.Collision.Handlers;

namespace K2K_PrinoRo.Entities.World
{
    class PickupBodyPart : Entity, ICollidable, IPickable
    {
        private const float MassFactor = 1.0f;
        private const float PickupDelay = 0.2f;
        /// <summary>
        /// A squared distance: attraction starts within sqrt(5000), about 70.7 units.
        /// </summary>
        private const float AttractedDistSquared = 5000;
        private const float AttractedSpeedStart = 400;
        private const float AttractedSpeedAcc = 3;
        private const float AttractedSpeedMax = 800;

        public ICollisionShape CollisionShape { get { return this.boundingBox; } }
        public bool IsSolid { get { return false; } }
        /// <summary>
        /// Collision is off outside an explosion, so a hidden, stopped part neither bounces nor
        /// gets picked up.
        /// </summary>
        public bool IsCollisionEnabled { get { return !this.DestroyMe && this.isExploding; } }

        /// <summary>
        /// Picking up is blocked for the first 0.2 s after launch, so the part can leave the
        /// character it burst from.
        /// </summary>
        public bool IsPickable { get { return !this.DestroyMe && this.isExploding && this.timeSinceExplosion > PickupDelay; } }
        
        public int Health { get; private set; }
        public bool DestroyWhenReady { get; set; }

        Entity character;
        Sprite sprite;
        CollisionShapeRectangle boundingBox;
        IGravityHandler gravityHandler;
        IWallCollisionHandler wallCollisionHandler;

        bool isExploding;
        float timeSinceExplosion;
        float explosionLifeTime;

        float artificialSpeed;

        public PickupBodyPart(Entity character, int bodypartIndex, int health)
            : base(character.ScrGame)
        {
            this.character = character;
            this.Health = health;
            this.DestroyWhenReady = false;

            this.sprite = SpriteManager.AddSprite(ContentCentre.texBodyparts[bodypartIndex]);
            this.sprite.PixelSize = 0.5f;
            this.sprite.ScaleX *= 2;
            this.sprite.ScaleY *= 2;
            this.sprite.Visible = false;
            this.sprite.AttachTo(this, false);

            this.boundingBox = new CollisionShapeRectangle();
            ShapeManager.AddAxisAlignedRectangle(this.boundingBox);
            // The box's half-size is half the sprite's doubled scale.
            this.boundingBox.ScaleX = this.boundingBox.ScaleY = this.sprite.ScaleX * 0.5f;
            this.boundingBox.AttachTo(this, false);
            this.boundingBox.Color = IsSolid ? Info.CollisionSolidColor : Info.CollisionNonSolidColor;
            this.boundingBox.Visible = false;

            this.gravityHandler = new GravityHandler(this, MassFactor);
            this.wallCollisionHandler = new WallCollisionHandlerBounce(this, 0.6f);

            this.artificialSpeed = 0;
        }

        public override void Destroy(bool forced)
        {
            SpriteManager.RemoveSprite(this.sprite);
            ShapeManager.Remove(this.boundingBox);
            base.Destroy(forced);
        }

        public override void Update()
        {
            base.Update();

            if(this.isExploding) {

                if (timeSinceExplosion > PickupDelay)
                {
                    bool isAttracted = false;
                    var pcWillPickup = ScrGame.PlayersCharacters.Where(pc => pc.WillPickupBodypart);
                    // Orders the willing characters by squared distance to this part;
                    // FirstOrDefault gives null when none are willing.
                    var nearest = pcWillPickup.OrderBy(a => new Vector2(a.X - X, a.Y - Y).LengthSquared()).FirstOrDefault();
                    if(nearest != null) {
                        var difference = new Vector2(nearest.X - X, nearest.Entity.Y - Y);
                        var distSquared = difference.LengthSquared();
                        
                        if (distSquared < AttractedDistSquared)
                        {
                            // A zero speed marks the start of a new attraction, which begins at
                            // 400.
                            if (artificialSpeed == 0)
                            {
                                artificialSpeed = AttractedSpeedStart;
                            }
                            else
                            {
                                // Speed grows by three times itself per second, capped at 800; at
                                // dt = 1/60, 400 becomes 420, then 441, and so on.
                                artificialSpeed = Math.Min(artificialSpeed + artificialSpeed * AttractedSpeedAcc * TimeManager.SecondDifference, AttractedSpeedMax);
                            }

                            // Velocity is replaced each frame with a vector aimed at the
                            // character, and depth movement is cancelled.
                            this.Velocity = Vector3.Normalize(nearest.Position - this.Position) * artificialSpeed;
                            this.ZVelocity = 0;
                            isAttracted = true;
                        }
                    }

                    // Resets the speed whenever nobody is in range, so the next attraction starts
                    // again from 400 and gravity comes back.
                    if (!isAttracted)
                    {
                        artificialSpeed = 0;
                    }
                }

                // Gravity applies only while the part is not being pulled toward a character,
                // including the whole pickup delay.
                if (artificialSpeed == 0)
                {
                    gravityHandler.ApplyGravity(true);
                }

                // Damps spin by 2 per second; at dt = 1/60 the rotation speed is multiplied by
                // about 0.967 each frame.
                this.RotationZVelocity *= 1 - 2 * TimeManager.SecondDifference;

                timeSinceExplosion += TimeManager.SecondDifference;
                if (timeSinceExplosion > explosionLifeTime) {
                    StopExplosion();
                }
            }
            else if(this.DestroyWhenReady) {
                DestroyMe = true;
            }
        }

        public void Explode(float explosionPower)
        {
            // Starts from the owning character's current position with no rotation or spin.
            this.Position = this.character.Position;
            this.RotationZ = this.RotationZVelocity = 0;
            // Base speed is 500 to 699 (Random.Next(200) returns 0..199), scaled by the explosion
            // power.
            this.Velocity = new Vector3(500 + FlatRedBallServices.Random.Next(200), 0, 0) * explosionPower;
            // Turns the launch vector by 0.35π to 0.65π radians, about 63° to 117°.
            this.Velocity = Helper.RotateVector3(this.Velocity, (0.35f + (float)FlatRedBallServices.Random.NextDouble() * 0.3f) * MathHelper.Pi);
            // Spin is set against the horizontal velocity; for XVelocity 600 it is -300.
            this.RotationZVelocity = this.XVelocity * -0.5f;
            this.sprite.Visible = true;
            this.timeSinceExplosion = 0;
            // Lifetime is 3 to 5 seconds.
            this.explosionLifeTime = 3 + (float)FlatRedBallServices.Random.NextDouble() * 2;
            this.isExploding = true;
        }

        void StopExplosion()
        {
            this.Velocity = this.Acceleration = Vector3.Zero;
            this.RotationZVelocity = 0;
            this.sprite.Visible = false;
            isExploding = false;
        }

        public void ForceShapeUpdate()
        {
            this.boundingBox.ForceUpdateDependencies();
        }

        public void OnCollision(ICollidable other)
        {
            // The bounce sound plays only when the wall handler reports it handled a collision
            // during flight.
            if (this.isExploding && this.wallCollisionHandler.HandleCollision(other)) {
                AudioManager.Instance.SoundBank.PlayCue("BodyPartBounce");
            }
        }

        /// <summary>
        /// Ends the flight at once; the part is removed only once DestroyWhenReady is set.
        /// </summary>
        public void PickedUp(IActor actor)
        {
            StopExplosion();
            AudioManager.Instance.SoundBank.PlayCue("PickupBodyPart");
        }
    }
}
