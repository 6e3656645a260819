using System;
using K2K_PrinoRo.Entities;
using K2K_PrinoRo.Entities.Projectiles;
using K2K_PrinoRo.Others;
using FlatRedBall;
using FlatRedBall.Graphics.Animation;
using Microsoft.Xna.Framework;

namespace K2K_PrinoRo.Weaponry
{
    public class Shotgun : WeaponAbstract
    {
        #region Constants

        private const int BulletDamage = 10;
        private const float BulletSpeed = 800;
        private const float BulletAccuracy = 0.95f; // increase for more accuracy
        private const int NumberOfBullets = 5;

        private const float Spread = 0.2f;

        #endregion

        #region IWeapon implementation

        public override float CoolDownTime { get { return 1; } }
        public override bool Automatic { get { return false; } }
        public override float MaxReach { get { return 400; } }
        public override int AmmoMax { get { return 12; } }
        public override int AmmoStart { get { return 12; } }
        public override int AmmoAdd { get { return 6; } }

        #endregion

        private readonly Vector2 BulletOffset;
        
        protected override FlatRedBall.Sprite Sprite { get; set; }

        private readonly float SpriteScaleX;
        private readonly float SpriteScaleY;

        public Shotgun(WeaponManager wm)
            : base(wm, Weapons.Shotgun, 50, 30, 1)
        {
            FlameLifeTime = 0.08f;
            DefaultFlameRelativePosition = new Vector3(80, 5, 0.1f);

            BulletOffset = new Vector2(DefaultRelativePosition.X + 7, 2); // X is muzzle end, Y is slightly down the middle

            // initialize sprite
            Sprite = FlatRedBall.SpriteManager.AddSprite(ContentCentre.aniShotgunReload);
            Sprite.PixelSize = 0.5f;
            Sprite.ScaleX *= SpriteScale;
            Sprite.ScaleY *= SpriteScale;
            // The reload animation sits frozen on its first frame until a shot starts it.
            Sprite.CurrentFrameIndex = 0;
            Sprite.Animate = false;
            Sprite.AttachTo(this);

            // save scales for weapon manager
            SpriteScaleX = Sprite.ScaleX;
            SpriteScaleY = Sprite.ScaleY;
        }

        public override void Destroy()
        {
            FlatRedBall.SpriteManager.RemoveSprite(Sprite);

            base.Destroy();
        }

        public override void Update()
        {
            base.Update();

            // do not reload and don't animate
            if (Sprite.JustCycled)
            {
                // After one full reload cycle the animation is rewound and frozen again, so it
                // plays once per shot.
                Sprite.TimeIntoAnimation = 0; // reset animation to first frame
                Sprite.Animate = false;
            }

            // Forces the scale captured at construction back onto the sprite each frame,
            // overriding any other change to it.
            Sprite.ScaleX = SpriteScaleX;
            Sprite.ScaleY = SpriteScaleY;
        }
        
        public override void Fire()
        {
            base.Fire();

            // shoot bullets
            Vector2 offset = new Vector2(BulletOffset.X, BulletOffset.Y * (WeaponManager.AimingRight ? 1 : -1));
            offset = Helper.RotateVector2(offset, WeaponManager.AimDirection);

            // Pellets fan out from half the spread below the aim. With Spread 0.2 and 5 pellets,
            // the offsets are -0.1, -0.05, 0, 0.05 and 0.1 rad.
            float inaccuracy, aimDir = WeaponManager.AimDirection - Spread / 2;

            // NOTE: gaussian distribution
            // sum 3 results of [0,1) random number generation
			for (int i = 0; i < NumberOfBullets; ++i)
			{
				inaccuracy = (float)(FlatRedBallServices.Random.NextDouble()
					+ FlatRedBallServices.Random.NextDouble()
					+ FlatRedBallServices.Random.NextDouble()) / 3;
				// Same jitter as the Magnum. At 0.95 it reaches about ±0.025 PI (±0.079 rad) per
				// pellet.
				inaccuracy = (inaccuracy * (1 - BulletAccuracy) - 0.5f * (1 - BulletAccuracy)) * (float)Math.PI;

				// The modifier is in [0.8, 1.2) and scales speed and reach together. Speed ranges
				// from 640 to 960 and reach from 320 to 480, so slower pellets also fall short
				// sooner.
				float speedModifier = 0.8f + (float)FlatRedBallServices.Random.NextDouble() * 0.4f;
				// The fan step divides by NumberOfBullets - 1, so the count must stay above 1.
				new Bullet(this.WeaponManager.Carrier.Entity.ScrGame, WeaponManager.Carrier,
					X + offset.X, Y + offset.Y, 8, 8,
					aimDir + (Spread / (NumberOfBullets - 1)) * i + inaccuracy,
					BulletDamage, BulletSpeed * speedModifier, MaxReach * speedModifier, Color.White, Weapons.Shotgun);
			}

            // Starts the reload animation, which Update stops after one cycle.
            Sprite.Animate = true;

            AudioManager.Instance.SoundBank.PlayCue("ShotgunFire");
        }
    }
}
