namespace K2K_PrinoRo.Weaponry
{
    using System;
    using K2K_PrinoRo.Entities;
    using K2K_PrinoRo.Entities.Projectiles;
    using K2K_PrinoRo.Others;
    using Killerdata.Domain;
    using Microsoft.Xna.Framework;

    /// <summary>Machinegun weapon that fires authomatically.</summary>
    public class Machinegun : WeaponAbstract
    {
        /// <summary>Damage done by a bullet.</summary>
        private const int BulletDamage = 14;

        /// <summary>Speed of a bullet fired by this weapon.</summary>
        private const float BulletSpeed = 1000;

        /// <summary>Accuracy of the weapon (1 is 100% meaning precise; 0 is scattering bullets everywhere).</summary>
        private const float Accuracy = 0.85f;

        /// <summary>Offset of the bullet origin position relative to the weapon base position.</summary>
        private readonly Vector2 BulletOffset;

        /// <summary>Gets time needed for the weapon to cool down.</summary>
        public override float CoolDownTime
        {
            get { return 0.12f; }
        }

        /// <summary>Gets a value indicating whether bullets are shot automaticaly.</summary>
        public override bool Automatic
        {
            get { return true; }
        }

        /// <summary>Gets a distance that bullet can flyby before disappearing, measured in pixels.</summary>
        public override float MaxReach
        {
            get { return 600; }
        }

        /// <summary>Gets a maximum ammo capacity this weapon can have.</summary>
        public override int AmmoMax
        {
            get { return 80; }
        }

        /// <summary>Gets a default ammo capacity in start of level.</summary>
        public override int AmmoStart
        {
            get { return 80; }
        }

        /// <summary>Gets how many ammo will be added when ammo pickup is taken.</summary>
        public override int AmmoAdd
        {
            get { return 30; }
        }

        /// <summary>Gets or sets an object that represents an attachment of this weapon to the world.</summary>
        protected override FlatRedBall.Sprite Sprite { get; set; }

        /// <summary>
        /// Initializes a new instance of the Machinegun class.
        /// </summary>
        /// <param name="wm"> Weapon manager for this weapon.</param>
        public Machinegun(WeaponManager wm)
            : base(wm, Weapons.Machinegun, 25, 15, 1)
        {
            this.FlameLifeTime = 0.05f; // Duration of visible weapon flame in seconds.
            this.BulletOffset = new Vector2(this.DefaultRelativePosition.X + 6, 2);

            this.Sprite = FlatRedBall.SpriteManager.AddSprite(ContentCentre.texWeaponMachinegun);
            this.Sprite.PixelSize = 0.5f;
            this.Sprite.ScaleX *= SpriteScale;
            this.Sprite.ScaleY *= SpriteScale;
            this.Sprite.AttachTo(this, false);
        }

        /// <summary>Call this method for freeing up any left-overs.</summary>
        public override void Destroy()
        {
            FlatRedBall.SpriteManager.RemoveSprite(this.Sprite);
            base.Destroy();
        }

        /// <summary>Fire a bullet from this weapon.</summary>
        public override void Fire()
        {
            bool looksRight = this.WeaponManager.AimingRight;

            // Play a weapon flame sprite over the weapon
            base.Fire();

            // Calculate rotated bullet origin offset
            Vector2 bulletOriginOffset = new Vector2(this.BulletOffset.X, this.BulletOffset.Y * (looksRight ? 1 : -1));
            bulletOriginOffset = Helper.RotateVector2(bulletOriginOffset, this.WeaponManager.AimDirection);

            // Randomly generate an error to be added to the aiming angle
            float aimError = (float)(FlatRedBall.FlatRedBallServices.Random.NextDouble() + FlatRedBall.FlatRedBallServices.Random.NextDouble() + FlatRedBall.FlatRedBallServices.Random.NextDouble()) / 3F;
            aimError = ((aimError * (1 - Machinegun.Accuracy)) - ((1 - Machinegun.Accuracy) / 2)) * (float)Math.PI;

            // Create a bullet at weapons' position firing to the aiming direction
            new Bullet(
                this.WeaponManager.Carrier.Entity.ScrGame,
                this.WeaponManager.Carrier,
                this.X + bulletOriginOffset.X,
                this.Y + bulletOriginOffset.Y,
                this.WeaponManager.AimDirection + aimError,
                Machinegun.BulletDamage,
                Machinegun.BulletSpeed,
                this.MaxReach,
                Weapons.Machinegun);

            // Play a weapon fire sound
            AudioManager.Instance.SoundBank.PlayCue("MachinegunFire");
        }
    }
}
