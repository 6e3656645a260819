/*
 * A single-shot rocket launcher with a 1.2-second cooldown, a reach of 800, 6 rounds at start and
 * at most, and an AmmoAdd of 2. Fire runs the base weapon's firing first, then spawns a Rocket at
 * the muzzle and plays the firing cue. Destroy removes the sprite that the constructor added, then
 * runs the base clean-up.
 */
using K2K_PrinoRo.Entities;
using K2K_PrinoRo.Entities.Projectiles;
using K2K_PrinoRo.Others;
using FlatRedBall;
using Microsoft.Xna.Framework;

namespace K2K_PrinoRo.Weaponry
{
    public class RPG : WeaponAbstract
    {
        #region Constants

        private const float ExplosionRadius = 25;

        #endregion

        #region IWeapon implementation

        public override float CoolDownTime { get { return 1.2f; } }
        public override bool Automatic { get { return false; } }
        public override float MaxReach { get { return 800; } }
        public override int AmmoMax { get { return 6; } }
        public override int AmmoStart { get { return 6; } }
        public override int AmmoAdd { get { return 2; } }

        #endregion

        private readonly Vector2 RocketOffset;

        protected override FlatRedBall.Sprite Sprite { get; set; }

        public RPG(WeaponManager wm)
            : base(wm, Weapons.RPG, 50, 35, 1)
        {
            FlameLifeTime = 0.1f;
            DefaultFlameRelativePosition = new Vector3(75, 5, 0.1f);

            // This runs after the base constructor, so it uses the DefaultRelativePosition as base
            // left it; the rocket starts 10 units past that X.
            RocketOffset = new Vector2(DefaultRelativePosition.X + 10, 4); // X is muzzle end, Y is slightly down the middle

            // initialize sprite
            Sprite = FlatRedBall.SpriteManager.AddSprite(ContentCentre.texWeaponRPG);
            Sprite.PixelSize = 0.5f;
            // SpriteScale multiplies whatever scale PixelSize left, so PixelSize has to be set
            // first.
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

            // launch a rocket from the muzzle, homing on the current target
            Vector2 offset = new Vector2(RocketOffset.X, RocketOffset.Y * (WeaponManager.AimingRight ? 1 : -1));
            offset = Helper.RotateVector2(offset, WeaponManager.AimDirection);

            // The Rocket receives the carrier and the weapon manager's current Target as they are
            // at the moment of firing.
            new Rocket(WeaponManager.Carrier.Entity.ScrGame, WeaponManager.Carrier,
                X + offset.X, Y + offset.Y,
                WeaponManager.AimDirection,
                ExplosionRadius, Weapons.RPG, WeaponManager.Target);

            AudioManager.Instance.SoundBank.PlayCue("RPGFire");
        }
    }
}
