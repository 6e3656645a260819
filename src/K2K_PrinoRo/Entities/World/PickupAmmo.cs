/*
 * An ammo pickup that stays hidden until a timer runs out, then appears at its start point with an
 * upward launch, falls under gravity and can be collected. While it is not pickable, Update counts
 * down timeUntilAppear; when the timer expires it resets the position, shows the sprite and marks
 * the pickup pickable. Gravity runs every frame whether the pickup is shown or not. PickedUp hides
 * it and restarts the countdown at RespawnTime; a one-shot pickup also flags itself for
 * destruction.
 */
using System;
using System.Collections.Generic;
using K2K_PrinoRo.Collision;
using K2K_PrinoRo.Collision.Handlers;
using Microsoft.Xna.Framework;
using FlatRedBall;
using K2K_PrinoRo.Screens;
using K2K_PrinoRo.Others;
using FlatRedBall.Math.Geometry;

namespace K2K_PrinoRo.Entities.World
{
    public class PickupAmmo : Entity, ICollidable, IPickable
    {
        #region Constants

        const int RespawnTime = 15;     //in seconds
        const float MassFactor = 1.0f;
        private readonly Color Color = Color.Green;

        #endregion

        #region Fields

        private readonly bool Repeat;
        private Vector3 startPosition;
        private FlatRedBall.Sprite sprite;
        private CollisionShapeRectangle boundingBox;
        private IWallCollisionHandler wallCollisionHandler;
        private IGravityHandler gravityHandler;
        private float timeUntilAppear;
        private bool touchedGround;

        #endregion

        #region Properties

        public ICollisionShape CollisionShape { get { return boundingBox; } }
        public bool IsSolid { get { return false; } }
        public bool IsCollisionEnabled { get { return true; } }
        public bool IsPickable { get; private set; }
        /// <summary>
        /// True only for a one-shot pickup that is collected before it has ever landed.
        /// </summary>
        public bool SuperCatch { get { return !touchedGround && !Repeat; } }

        #endregion

        public PickupAmmo(ScrGame scrGame, float x, float y, bool repeat)
            : base(scrGame)
        {
            // The start point is stored so that every appearance launches from the same place.
            this.Position = this.startPosition = new Vector3(x, y, -1); 
            
            //Add sprite
            this.sprite = SpriteManager.AddSprite(ContentCentre.texSinglePixel);
            this.sprite.PixelSize = 0.5f;
            this.sprite.ScaleX = 3 * 2;
            this.sprite.ScaleY = 5 * 2;
            this.sprite.Red = Color.R / 255f;
            this.sprite.Green = Color.G / 255f;
            this.sprite.Blue = Color.B / 255f;
            this.sprite.ColorOperation = FlatRedBall.Graphics.ColorOperation.ColorTextureAlpha;
            this.sprite.Visible = false;
            this.sprite.AttachTo(this, false);

            //Add bounding box
            boundingBox = new CollisionShapeRectangle();
            ShapeManager.AddAxisAlignedRectangle(this.boundingBox);
            // The box copies the sprite's half-extents, so the collision area matches the drawn
            // rectangle.
            this.boundingBox.ScaleX = this.sprite.ScaleX;
            this.boundingBox.ScaleY = this.sprite.ScaleY;
            this.boundingBox.AttachTo(this, false);
            this.boundingBox.Color = IsSolid ? Info.CollisionSolidColor : Info.CollisionNonSolidColor;
            this.boundingBox.Visible = false;

            this.wallCollisionHandler = new PlayerWallCollisionHandler(this);
            this.gravityHandler = new GravityHandler(this, MassFactor);

            this.Repeat = repeat;
            this.IsPickable = false;
            this.touchedGround = false;
            // A repeating pickup waits a whole number of seconds from 0 to 6 before it first
            // appears. A one-shot pickup starts at 0 and appears on the first Update that advances
            // time.
            this.timeUntilAppear = Repeat ? FlatRedBallServices.Random.Next(7) : 0;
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

            if (!IsPickable)
            {
                this.timeUntilAppear -= TimeManager.SecondDifference;
                // The test is strictly below zero, so even a delay of 0 needs some elapsed frame
                // time before the pickup shows.
                if (this.timeUntilAppear < 0)
                {
                    this.Position = this.startPosition;
                    // Each appearance launches it upward at 500 units per second from the start
                    // point; gravity then brings it back down.
                    YVelocity = 500;
                    this.sprite.Visible = true;
                    this.IsPickable = true;
                }
            }

            bool inAir = this.gravityHandler.InAir();
            this.gravityHandler.ApplyGravity(inAir);

            // touchedGround only ever changes from false to true, so once a one-shot pickup has
            // landed it can no longer give a SuperCatch.
            if (!inAir)
                this.touchedGround = true;
        }

        #region ICollidable Members

        public void OnCollision(ICollidable other)
        {
            this.wallCollisionHandler.HandleCollision(other);
        }

        #endregion

        public void PickedUp(IActor actor)
        {
            this.sprite.Visible = false;
            this.IsPickable = false;
            this.timeUntilAppear = RespawnTime;

            // The respawn timer is set for every pickup, but only a repeating one stays alive to
            // use it.
            if (!Repeat)
                this.DestroyMe = true;
        }

        public void ForceShapeUpdate()
        {
            this.boundingBox.ForceUpdateDependencies();
        }
    }
}
