/*
 * A circle around a player character that blocks damagers of other actors while it is on.
 * EnableShield starts a countdown, and Update counts it down, fades the sprite over the last
 * second and turns the shield off at zero. Collision is enabled only while the shield is on and it
 * is never solid. OnCollision does nothing, so blocking happens only where ShieldBlocksThisDamager
 * is asked. Destroy works in two steps, so an unforced call only hides and marks the shield.
 */
using FlatRedBall;
using FlatRedBall.Math.Geometry;
using K2K_PrinoRo.Collision;
using K2K_PrinoRo.Others;
using Microsoft.Xna.Framework;

namespace K2K_PrinoRo.Entities
{
    /// <summary>
    /// A shield around a player character. While it is on, it blocks the other actors' damagers.
    /// </summary>
    public class Shield : Entity, ICollidable
    {
        #region Constants

        private const float Radius = 24;
        /// <summary>
        /// The alpha is timeLeft / FadeOutDuration capped at 1. At 2.5 s left it is 1; at 0.4 s
        /// left it is 0.4.
        /// </summary>
        private const float FadeOutDuration = 1;    //in seconds, at the end of the shield's time

        #endregion

        #region Fields

        private PlayerCharacter playerCharacter;
        private Sprite sprite;
        private CollisionShapeCircle boundingCircle;
        private float timeLeft;

        #endregion

        #region Properties

        public bool ShieldEnabled { get; private set; }

        public ICollisionShape CollisionShape { get { return boundingCircle; } }
        public bool IsSolid { get { return false; } }
        public bool IsCollisionEnabled { get { return ShieldEnabled; } }

        #endregion

        public Shield(PlayerCharacter playerCharacter)
            : base(playerCharacter.ScrGame)
        {
            this.playerCharacter = playerCharacter;

            // The shield follows the player through the attachment, half a unit in front of it on
            // Z.
            Position = playerCharacter.Position;
            AttachTo(playerCharacter, false);
            RelativePosition = new Vector3(0, 0, 0.5f);

            sprite = SpriteManager.AddSprite(ContentCentre.texCharShield);
            sprite.PixelSize = 0.5f;
            sprite.ScaleX = Radius;
            sprite.ScaleY = Radius;
            // The sprite is tinted with its player's colour.
            sprite.Red = playerCharacter.Color.R / 255f;
            sprite.Green = playerCharacter.Color.G / 255f;
            sprite.Blue = playerCharacter.Color.B / 255f;
            sprite.ColorOperation = FlatRedBall.Graphics.ColorOperation.Modulate;
            sprite.Visible = false;
            sprite.AttachTo(this, false);

            boundingCircle = new CollisionShapeCircle();
            ShapeManager.AddCircle(boundingCircle);
            boundingCircle.Radius = Radius;
            boundingCircle.AttachTo(this, false);
            boundingCircle.Color = IsSolid ? Info.CollisionSolidColor : Info.CollisionNonSolidColor;
            boundingCircle.Visible = false;

            ShieldEnabled = false;
            timeLeft = 0;
        }

        /// <summary>
        /// forced: the game screen destroys everything. Not forced (the player character goes):
        /// the shield leaves with the game's next removal of destroyed entities.
        /// </summary>
        public override void Destroy(bool forced)
        {
            // The first unforced call only disables, hides and marks the shield for removal. A
            // later call, forced or made once DestroyMe is set, frees the sprite and circle.
            if (!forced && !DestroyMe)
            {
                ShieldEnabled = false;
                sprite.Visible = false;
                DestroyMe = true;
                return;
            }

            SpriteManager.RemoveSprite(sprite);
            ShapeManager.Remove(boundingCircle);

            base.Destroy(forced);
        }

        public override void Update()
        {
            base.Update();

            if (ShieldEnabled)
            {
                timeLeft -= TimeManager.SecondDifference;

                if (timeLeft <= 0)
                {
                    ShieldEnabled = false;
                    sprite.Visible = false;
                }
                else
                {
                    sprite.Alpha = MathHelper.Min(timeLeft / FadeOutDuration, 1);
                }
            }
        }

        /// <summary>Turns the shield on for some seconds.</summary>
        public void EnableShield(float seconds)
        {
            timeLeft = seconds;
            // Calling this while the shield is on resets the time left instead of adding to it.
            ShieldEnabled = true;
            sprite.Alpha = 1;
            sprite.Visible = true;
        }

        /// <summary>Whether the shield is on and the damager is not its own player's.</summary>
        public bool ShieldBlocksThisDamager(IDamager damager)
        {
            // Damagers owned by the shield's own player are never blocked.
            return ShieldEnabled && damager.Owner != playerCharacter;
        }

        #region ICollidable Members

        public void OnCollision(ICollidable other)
        {
        }

        public void ForceShapeUpdate()
        {
            // The entity is updated before the circle so that the circle takes its parent's
            // current position.
            ForceUpdateDependencies();
            boundingCircle.ForceUpdateDependencies();
        }

        #endregion
    }
}
