using System;
using K2K_PrinoRo.Collision;
using K2K_PrinoRo.Entities.World;
using K2K_PrinoRo.Lighting;
using K2K_PrinoRo.Others;
using K2K_PrinoRo.Screens;
using K2K_PrinoRo.Weaponry;
using FlatRedBall;
using FlatRedBall.Graphics;
using FlatRedBall.Graphics.Particle;
using FlatRedBall.Math.Geometry;
using Microsoft.Xna.Framework;

namespace K2K_PrinoRo.Entities.Projectiles
{
    /// <summary>
    /// Straight-flying projectile. Running out of reach, or hitting a wall or a blocking shield,
    /// turns it into a spark flash that must fade before removal. Hitting an actor removes it at
    /// once with blood.
    /// </summary>
    class Bullet : Entity, ICollidable, IDamager
    {
        private const float FadeDuration = 0.1f; // seconds

        private readonly Color Color;

        private Sprite sprite;
        private CollisionShapeRectangle boundingBox;
        private Light light;
        private Light lightSparks;
        private Emitter emitterBlood;
        private Emitter emitterSparks;

        private float timeUntilEnd;

        private bool isBeingDestroyed;

        #region ICollidable implementation

        // position, velocity and acceleration are already defined in Entity (implements PositionedObject)
        public ICollisionShape CollisionShape { get { return boundingBox; } }
        public bool IsSolid { get { return false; } }
        public bool IsCollisionEnabled { get { return true; } }

        #endregion

        #region IDamager implementation

        public DamagerTypes DamagerType { get { return DamagerTypes.Projectile; } }
        public IActor Owner { get; private set; }
        public float Damage { get; private set; }
        /// <summary>
        /// False from the moment the spark fade starts, so a fading bullet neither damages actors
        /// nor starts its sparks a second time.
        /// </summary>
        public bool IsEffective { get { return !DestroyMe && !isBeingDestroyed; } }

        #endregion

        public Vector2 OwnerPositionWhenFired { get; private set; }
        public Weapons WeaponType { get; private set; }

		public Bullet(ScrGame scrGame, IActor owner, float x, float y, float rotation, float damage, float speed, float reach,
			Weapons weaponType)
			: this(scrGame, owner, x, y, 7, 3, rotation, damage, speed, reach, Color.White, weaponType) { }

        public Bullet(ScrGame scrGame, IActor owner, float x, float y, float scaleX, float scaleY, float rotation, float damage, float speed, float reach, Color color, Weapons weaponType)
            : base(scrGame)
        {
            Owner = owner;
            Position = new Vector3(x, y, 5);
            Damage = damage;
            Color = color;
            OwnerPositionWhenFired = new Vector2(Owner.Entity.Position.X, Owner.Entity.Position.Y);
            WeaponType = weaponType;

            // setup sprite
            sprite = SpriteManager.AddSprite(ContentCentre.texSinglePixel);
            sprite.PixelSize = 0.5f;
            sprite.ScaleX = scaleX;
            sprite.ScaleY = scaleY;
            sprite.Red = Color.R / 255f;
            sprite.Green = Color.G / 255f;
            sprite.Blue = Color.B / 255f;
            sprite.ColorOperation = ColorOperation.Add;
            sprite.AttachTo(this);

            // setup light
            light = new Light(false, ContentCentre.BrushFactory.GetRoundBrush(5, FadeDuration));
            light.ScaleX = sprite.ScaleX * 2;
            light.ScaleY = sprite.ScaleY * 2;
            light.color = Color;
            light.AttachTo(this);
            ScrGame.LightEngine.AddLight(light);

            // setup light for sparks
            lightSparks = new Light(false, ContentCentre.BrushFactory.GetRoundBrush(25, FadeDuration * 2)) {
                ScaleX = 30,
                ScaleY = 20,
                color = Color.Yellow
            };
            lightSparks.AttachTo(this);
            // The spark light stays invisible until EmitSparks. Its alpha reaching zero is also
            // what ends the fade in Update.
            lightSparks.Alpha = 0;
            ScrGame.LightEngine.AddLight(lightSparks);

            // setup bounding box
            boundingBox = new CollisionShapeRectangle();
            ShapeManager.AddAxisAlignedRectangle(boundingBox);
            // The box is square, sized by the sprite's ScaleY on both axes. With the default 7 x 3
            // sprite, the box is 3 x 3.
            boundingBox.ScaleX = boundingBox.ScaleY = sprite.ScaleY;
            boundingBox.AttachTo(this);
            boundingBox.Color = IsSolid ? Info.CollisionSolidColor : Info.CollisionNonSolidColor;
            boundingBox.Visible = false;

            // load emitters
            emitterBlood = ContentCentre.parGameParticles.FindByName("Blood").Clone();
            emitterBlood.AttachTo(this);
            SpriteManager.AddPositionedObject(emitterBlood);

            emitterSparks = ContentCentre.parGameParticles.FindByName("Sparks").Clone();
            emitterSparks.AttachTo(this);
            SpriteManager.AddPositionedObject(emitterSparks);

            // setup sprite and speed
            RotationZ = rotation;
            Velocity = new Vector3(Helper.RotateVector2(Vector2.UnitX, rotation), 0) * speed;

            // setup destroy conditions
            timeUntilEnd = reach / speed;

            // status
            isBeingDestroyed = false;

            // setup collision immediately
            boundingBox.Position = Position;
            // Checking at once lets a bullet fired into a wall or an actor react before its first
            // move.
            ScrGame.CheckAndHandleCollision(this);
        }

        public override void Destroy(bool forced)
        {
            SpriteManager.RemoveSprite(sprite);
            ScrGame.LightEngine.RemoveLight(light);
            light.Destroy();
            ScrGame.LightEngine.RemoveLight(lightSparks);
            lightSparks.Destroy();
            ShapeManager.Remove(boundingBox);
            SpriteManager.RemovePositionedObject(emitterBlood);
            SpriteManager.RemovePositionedObject(emitterSparks);

            base.Destroy(forced);
        }

        public override void Update()
        {
            base.Update();

            // destroy out of map
            int maxX = 656;
            int maxY = 368;
            // Leaving the +-656 x +-368 area removes the bullet outright, without sparks.
            if (Position.X > maxX || Position.X < -maxX || Position.Y > maxY || Position.Y < -maxY)
                DestroyMe = true;

            // destroy after reached maximum reach and emit sparks
            if (timeUntilEnd > 0 && IsEffective)
            {
                timeUntilEnd -= TimeManager.SecondDifference;
                if (timeUntilEnd <= 0)
                {
                    // Bullet and its light are hidden, but the entity stays alive until the spark
                    // light has faded.
                    sprite.Alpha = light.Alpha = 0;
                    EmitSparks();
                    isBeingDestroyed = true;
                }
            }

            // finalize destruction
            if (isBeingDestroyed && lightSparks.Alpha <= 0)
            {
                isBeingDestroyed = false;
                DestroyMe = true;
            }
        }

        public void OnCollision(ICollidable other)
        {
            // hacky way to determine if it is finished, and don't emit the sparks
            if (IsEffective)
            {
                // collides with a wall or a blocking shield
                if (other is Wall || (other is Shield && ((Shield)other).ShieldBlocksThisDamager(this)))
                {
                    if (other is Wall)
                    {
                        // only for walls the sparks should be in a certain direction
                        // fake reflection
                        Vector2 n = ScrGame.DetermineCollisionSide((Wall)other, Position, Velocity);
                        Vector2 ivel = new Vector2(XVelocity, YVelocity);
                        Vector2 reflection = Vector2.Dot(n, ivel) * n;
                        Vector2 parallel = ivel - reflection;
                        Vector2 result = parallel - reflection;
                        // Only the rotation changes, to aim the sparks. EmitSparks then stops the
                        // bullet.
                        RotationZ = (float)Math.Atan2(result.Y, result.X);
                    }

                    sprite.Alpha = light.Alpha = 0;
                    EmitSparks();
                    isBeingDestroyed = true;
                }
            }
        }

        public bool AffectsActor(IActor actor)
        {
            return IsEffective;
        }

        public void HitActor(IActor actor)
        {
            // Stops the bullet so the blood is emitted at the hit point. No sparks and no fade on
            // actor hits.
            Velocity = Vector3.Zero;
            emitterBlood.Emit();
            DestroyMe = true;
        }

        public void ForceShapeUpdate()
        {
            boundingBox.ForceUpdateDependencies();
        }

        private void EmitSparks()
        {
            Velocity = Vector3.Zero;
            lightSparks.RelativeX = 10;
            lightSparks.RotationZ = RotationZ;
            lightSparks.Alpha = 1;
            lightSparks.AlphaRate = -4;
            emitterSparks.Emit();
            AudioManager.Instance.SoundBank.PlayCue("Ricochet");
        }
    }
}
