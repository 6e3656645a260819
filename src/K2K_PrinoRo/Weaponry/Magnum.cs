using System;
using K2K_PrinoRo.Entities;
using K2K_PrinoRo.Entities.Projectiles;
using K2K_PrinoRo.Others;
using FlatRedBall;
using Microsoft.Xna.Framework;

namespace K2K_PrinoRo.Weaponry
{
    public class Magnum : WeaponAbstract
    {
        #region Constants

        private const int BulletDamage = 50;
        private const float BulletSpeed = 1200;
        private const float Accuracy = 0.99f; // increase for more accuracy

        #endregion

        #region IWeapon implementation

        public override float CoolDownTime { get { return 0.5f; } }
        public override bool Automatic { get { return false; } }
        public override float MaxReach { get { return 1000; } }
        public override int AmmoMax { get { return 16; } }
        public override int AmmoStart { get { return 16; } }
        public override int AmmoAdd { get { return 6; } }

        #endregion

        private readonly Vector2 BulletOffset;

        protected override FlatRedBall.Sprite Sprite { get; set; }
        
        public Magnum(WeaponManager wm)
            : base(wm, Weapons.Magnum, 40, 30, 1)
        {
            FlameLifeTime = 0.07f;
            DefaultFlameRelativePosition = new Vector3(70, 5, 0.1f);

            // Set after the base constructor has run, so DefaultRelativePosition is available
            // here.
            BulletOffset = new Vector2(DefaultRelativePosition.X + 8, 4); // X is muzzle end, Y is slightly down the middle

            // initialize sprite
            Sprite = FlatRedBall.SpriteManager.AddSprite(ContentCentre.texWeaponMagnum);
            Sprite.PixelSize = 0.5f;
            Sprite.ScaleX *= SpriteScale;
            Sprite.ScaleY *= SpriteScale;
            Sprite.AttachTo(this);
        }

        public override void Destroy()
        {
            SpriteManager.RemoveSprite(Sprite);

            base.Destroy();
        }
        
        public override void Fire()
        {
            base.Fire();

            // shoot bullets
			Vector2 offset = new Vector2(BulletOffset.X, BulletOffset.Y * (WeaponManager.AimingRight ? 1 : -1));
			// Y is mirrored when aiming left so the muzzle stays on the same side of the barrel
			// after rotation.
			offset = Helper.RotateVector2(offset, WeaponManager.AimDirection);

			// NOTE: gaussian distribution
			// sum 3 results of [0,1) random number generation
			float inaccuracy = (float)(FlatRedBallServices.Random.NextDouble()
				+ FlatRedBallServices.Random.NextDouble()
				+ FlatRedBallServices.Random.NextDouble()) / 3;
			// The average of three draws lies in [0, 1) with a peak near 0.5. Centring it and
			// scaling by (1 - Accuracy) * PI gives a deviation within about ±0.005 PI (±0.016 rad)
			// at 0.99. Values near zero are most likely.
			inaccuracy = (inaccuracy * (1 - Accuracy) - 0.5f * (1 - Accuracy)) * (float)Math.PI;

			// The spawn point is the weapon position plus the rotated muzzle offset. The bullet is
			// 12 by 8, and its reach equals MaxReach.
			new Bullet(WeaponManager.Carrier.Entity.ScrGame, WeaponManager.Carrier,
				X + offset.X, Y + offset.Y,
				12, 8,
				WeaponManager.AimDirection + inaccuracy,
				BulletDamage, BulletSpeed, MaxReach, Color.Yellow, Weapons.Magnum);

            AudioManager.Instance.SoundBank.PlayCue("MagnumFire");
        }
    }
}
