/*
 * A health pickup that flies toward a target actor at increasing speed, or fades out and removes
 * itself once it has no target. The constructor builds a green round sprite and a hidden circle,
 * then sets the first velocity. Update grows homeInSpeed, re-aims, and flags DestroyMe once the
 * target is gone and the sprite has faded. PickedUp hides and flags the pickup, which also makes
 * IsPickable false. Destroy removes the sprite and the circle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using K2K_PrinoRo.Collision;
using FlatRedBall;
using K2K_PrinoRo.Others;
using Microsoft.Xna.Framework;
using FlatRedBall.Graphics;
using K2K_PrinoRo.Screens;

namespace K2K_PrinoRo.Entities.World
{
    public class PickupHealth : Entity, ICollidable, IPickable
    {
        /// <summary>
        /// The speed starts at 200 and grows by homeInSpeed * 2 per second, roughly e^(2t), up to
        /// 1500. It reaches the cap after about ln(7.5) / 2 ≈ 1.0 s.
        /// </summary>
        private const float HomeInSpeedStart = 200;
        private const float HomeInSpeedMax = 1500;
        private const float HomeInSpeedAcc = 2;

        private Sprite sprite;
        private CollisionShapeCircle boundingSphere;

        private readonly Color Color = new Color(0f, 1f, 0f);
        private IActor target;

        private float homeInSpeed;

        public ICollisionShape CollisionShape
        {
            get
            {
                return boundingSphere;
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

        public bool IsPickable
        {
            get
            {
                return !DestroyMe;
            }
        }

        public PickupHealth(ScrGame scrGame, float x, float y, IActor target)
            : base(scrGame)
        {
            Position = new Vector3(x, y, -1);

            this.target = target;

            sprite = SpriteManager.AddSprite(ContentCentre.BrushFactory.GetRoundBrush(20, 1));
            sprite.PixelSize = .5f;
            sprite.Red = Color.R / 255f;
            sprite.Green = Color.G / 255f;
            sprite.Blue = Color.B / 255f;
            sprite.ColorOperation = ColorOperation.ColorTextureAlpha;
            sprite.AttachTo(this, false);

            boundingSphere = new CollisionShapeCircle();
            ShapeManager.AddCircle(boundingSphere);
            // ScaleX is the sprite's half-width, so the circle matches the round sprite's size.
            boundingSphere.Radius = sprite.ScaleX;
            boundingSphere.AttachTo(this, false);
            boundingSphere.Color = (IsSolid) ? Info.CollisionSolidColor : Info.CollisionNonSolidColor;
            boundingSphere.Visible = false;

            homeInSpeed = HomeInSpeedStart;
            // Velocity is set here, so the pickup moves from its first frame.
            HomeInOnTarget();
        }

        public override void Destroy(bool forced)
        {
            SpriteManager.RemoveSprite(sprite);
            ShapeManager.Remove(boundingSphere);

            base.Destroy(forced);
        }

        public override void Update()
        {
            base.Update();

            // For example, at 60 fps: 200 + 200 * 2 * 0.0167 ≈ 206.7 after the first frame.
            homeInSpeed = Math.Min(homeInSpeed + homeInSpeed * HomeInSpeedAcc * TimeManager.SecondDifference, HomeInSpeedMax);

            HomeInOnTarget();

            // After the target is lost, AlphaRate -2 takes the alpha from 1 to 0 in about 0.5 s.
            // Alpha and its rate are then pinned at zero and the pickup is flagged.
            if (target == null && sprite.Alpha <= 0)
            {
                sprite.Alpha = sprite.AlphaRate = 0;
                DestroyMe = true;
            }
        }

        /// <summary>
        /// Collisions cause no reaction here; collection goes through PickedUp.
        /// </summary>
        public void OnCollision(ICollidable other)
        {
        }


        public void PickedUp(IActor actor)
        {
            sprite.Visible = false;
            DestroyMe = true;
        }

        public void ForceShapeUpdate()
        {
            boundingSphere.ForceUpdateDependencies();
        }

        private void HomeInOnTarget()
        {
            if (target != null && target.AvailableAsTarget)
            {
                // The direction includes any Z difference between the pickup and the target.
                Velocity = Vector3.Normalize(target.Entity.Position - Position) * homeInSpeed;
            }
            else
            {
                // Clearing the target makes this branch permanent, which starts the fade checked
                // in Update.
                target = null;
                sprite.AlphaRate = -2;
            }
        }
    }
}
