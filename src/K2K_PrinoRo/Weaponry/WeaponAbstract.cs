/*
 * Base for weapons carried by a WeaponManager's carrier. The weapon attaches itself to the carrier
 * entity and, each Update, points along the manager's aim, flipping its sprite when aiming left.
 * After Fire it is drawn back to a blowback point and slides back to its resting offset. A muzzle
 * flame sprite and an attached light show briefly. Subclasses supply the sprite, cooldown, reach
 * and ammo figures. The flame and light are created here and released in Destroy.
 */
using FlatRedBall;
using FlatRedBall.Math;
using K2K_PrinoRo.Others;
using K2K_PrinoRo.Screens;
using Microsoft.Xna.Framework;
using System;
using System.Linq;
using FlatRedBall.Graphics;
using K2K_PrinoRo.Lighting;

namespace K2K_PrinoRo.Weaponry
{
    public abstract class WeaponAbstract : PositionedObject
    {
        protected const float SpriteScale = 1.7f;

        public readonly Weapons WeaponType;
        public WeaponManager WeaponManager { get; private set; }

        protected Vector3 DefaultRelativePosition { get; set; }
        protected Vector3 DefaultFlameRelativePosition { get; set; }
        protected Vector3 BlowbackPosition { get; set; }
        protected float BlowbackDuration { get; set; }
        protected float FlameLifeTime { get; set; }

        public abstract float CoolDownTime { get; }
        /// <summary>
        /// Strictly greater than: firing is allowed only once more than CoolDownTime seconds have
        /// passed since the last Fire.
        /// </summary>
        public bool ReadyToFire { get { return this.timeSinceLastFire > CoolDownTime; } }

        public abstract bool Automatic { get; }

        public abstract float MaxReach { get; }

        public abstract int AmmoMax { get; }
        public abstract int AmmoStart { get; }
        public abstract int AmmoAdd { get; }

        protected abstract Sprite Sprite { get; set; }
        Sprite flame;
        Light flameLight;

        float lastFlameAimDirection;
        double timeSinceLastFire;

        protected WeaponAbstract(WeaponManager wm, Weapons weaponType, float flameSizeX, float flameSizeY, float flameAlpha)
        {
            this.WeaponManager = wm;
            this.WeaponType = weaponType;

            this.DefaultRelativePosition = new Vector3(15, 0, 0.1f);
            this.DefaultFlameRelativePosition = new Vector3(50, 5, 0.1f);
            this.BlowbackPosition = new Vector3(-15, 0, this.DefaultRelativePosition.Z);
            this.BlowbackDuration = 0.1f;
            this.FlameLifeTime = 0.1f;

            // Attaches to the carrier entity before setting the relative offset, so the offset is
            // measured from the carrier.
            this.AttachTo(this.WeaponManager.Carrier.Entity, false);
            this.RelativePosition = this.DefaultRelativePosition;
            SpriteManager.AddPositionedObject(this);

            // The flame is a round brush in pale yellow scaled by flameAlpha, fading to
            // transparent; it is not attached, and Update places it in world space each frame.
            flame = SpriteManager.AddSprite(ContentCentre.BrushFactory.GetRoundBrush(30, 0.8f, new Color(1.0f, 1.0f, 0.5f) * flameAlpha, Color.Transparent, Color.Transparent));
            this.flame.ScaleX = flameSizeX;
            this.flame.ScaleY = flameSizeY;
            this.flame.Alpha = 0;
            this.flame.Visible = false;
            this.flame.RelativePosition = this.DefaultFlameRelativePosition;

            this.flameLight = new Light(false, ContentCentre.BrushFactory.GetRoundBrush(50, 0.0f, Color.White * flameAlpha, Color.Transparent, Color.Transparent));
            // The light is five times the flame's size and follows the flame through attachment.
            this.flameLight.ScaleX = this.flame.ScaleX * 5;
            this.flameLight.ScaleY = this.flame.ScaleY * 5;
            this.flameLight.AttachTo(this.flame, false);
            this.flameLight.Alpha = 0;
            this.WeaponManager.Carrier.Entity.ScrGame.LightEngine.AddLight(this.flameLight);

            // Starts 0.1 s short of the cooldown, so the weapon becomes ready just over 0.1 s
            // after creation.
            this.timeSinceLastFire = this.CoolDownTime - 0.1f;
            this.BlowbackPosition = Vector3.Zero;
        }

        public virtual void Destroy()
        {
            SpriteManager.RemovePositionedObject(this);
            SpriteManager.RemoveSprite(this.flame);
            this.WeaponManager.Carrier.Entity.ScrGame.LightEngine.RemoveLight(this.flameLight);
            this.flameLight.Destroy();
        }

        public virtual void Update()
        {
            // When aiming left the sprite is mirrored, and π is taken off the rotation so the
            // mirrored sprite stays upright; NormalizeAngle keeps the result in range.
            this.Sprite.FlipHorizontal = !WeaponManager.AimingRight;
            this.RelativeRotationZ = WeaponManager.AimDirection;
            if(!WeaponManager.AimingRight) {
                this.RelativeRotationZ = MathFunctions.NormalizeAngle(this.RelativeRotationZ - MathHelper.Pi);
            }

            this.timeSinceLastFire += TimeManager.SecondDifference;
            // Interpolates from the blowback point to the resting offset over BlowbackDuration,
            // clamped at 1, then rotates by the aim; 0.05 s after firing with a 0.1 s duration,
            // the weapon is halfway back.
            this.RelativePosition = Helper.RotateVector3(
                                        Vector3.Lerp(this.BlowbackPosition,
                                                    this.DefaultRelativePosition,
                                                    (float)Math.Min(this.timeSinceLastFire / this.BlowbackDuration, 1)
                                        ), this.WeaponManager.AimDirection);
            // The flame shows at full alpha for FlameLifeTime after a shot, then switches off with
            // no fade.
            this.flame.Alpha = this.timeSinceLastFire < this.FlameLifeTime ? 1 : 0;
            // The light fades linearly to zero over FlameLifeTime; at 0.05 s of a 0.1 s lifetime
            // it is at 0.5.
            this.flameLight.Alpha = MathHelper.Max(1.0f - (float)(this.timeSinceLastFire / this.FlameLifeTime), 0) * 1.0f;
            // Uses the aim saved at the last Fire, so the flame stays on the firing line even if
            // the aim changes.
            this.flame.Position = Position + Helper.RotateVector3(this.DefaultFlameRelativePosition, this.lastFlameAimDirection);
            // While the flame is hidden its rotation keeps following the weapon.
            if(this.flame.Alpha <= 0) {
                this.flame.RotationZ = this.RotationZ;
                this.flame.Visible = false;
            }
        }

        public virtual void Fire()
        {
            // Resetting the timer restarts the cooldown, the blowback slide, the flame and the
            // light fade all at once.
            this.timeSinceLastFire = 0;
            this.flame.Visible = true;
            this.lastFlameAimDirection = this.WeaponManager.AimDirection;
        }
    }
}
