/*
 * Defines an ammo-free melee weapon. On Fire, it spawns a MeleeHit 40 units along the aim
 * direction that deals 10 damage, and plays its fire cue. The same reach distance sets the
 * blowback offset, and the sprite it creates is removed in Destroy.
 */
using FlatRedBall;
using Microsoft.Xna.Framework;
using FlatRedBall.Graphics;
using K2K_PrinoRo.Entities.Projectiles;
using K2K_PrinoRo.Others;

namespace K2K_PrinoRo.Weaponry
{
    public class RROD : WeaponAbstract
    {
        /// <summary>
        /// Used both as the blowback offset and as the offset at which the hit spawns.
        /// </summary>
        private readonly float ReachDistance = 40;

        public RROD(WeaponManager wm)
            : base(wm, Weapons.RROD, 0f, 0f, 0f)
        {
            BlowbackPosition = new Vector3(ReachDistance, 0, DefaultRelativePosition.Z);
            BlowbackDuration = .5f;
            Sprite = SpriteManager.AddSprite(Others.ContentCentre.texWeaponRROD);
            Sprite.PixelSize = .5f;
            Sprite.ScaleX *= SpriteScale;
            Sprite.ScaleY *= SpriteScale;
            Sprite.AttachTo(this);
        }

        /// <summary>
        /// Created in the constructor and removed in Destroy.
        /// </summary>
        protected override Sprite Sprite { get; set; }

        public override float CoolDownTime
        {
            get { return 1f; }
        }

        public override bool Automatic
        {
            get { return false; }
        }

        public override float MaxReach
        {
            get { return 250; }
        }

        /// <summary>
        /// All three ammo values are zero.
        /// </summary>
        public override int AmmoMax
        {
            get { return 0; }
        }

        public override int AmmoStart
        {
            get { return 0; }
        }

        public override int AmmoAdd
        {
            get { return 0; }
        }

        public override void Destroy()
        {
            SpriteManager.RemoveSprite(Sprite);
            base.Destroy();
        }

        /// <summary>
        /// Rotates the (40, 0) step by AimDirection; an aim of 0 keeps it at (40, 0), putting the
        /// hit 40 units to the right of the weapon's X.
        /// </summary>
        public override void Fire()
        {
            base.Fire();
            var launchStep = new Vector2(ReachDistance, 0);
            launchStep = launchStep.RotateVector2(WeaponManager.AimDirection);

            // The carrier is passed as owner, which is the value FloatingMonster.TakeDamage
            // credits as the shooter.
            new MeleeHit(WeaponManager.Carrier.Entity.ScrGame, 
                WeaponManager.Carrier, 
                X + launchStep.X, 
                Y + launchStep.Y, 
                damage: 10,
                rotation: WeaponManager.AimDirection, 
                scaleX: 100,
                weaponType: Weapons.RROD);

            Others.AudioManager.Instance.SoundBank.PlayCue("RRODFire");
        }
    }
}
