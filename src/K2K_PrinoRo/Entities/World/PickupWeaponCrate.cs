/*
 * A weapon crate that falls under gravity until it lands and disappears when picked up. Update
 * asks the gravity handler whether the crate is in the air, then applies gravity with that answer.
 * Collisions are passed to a PlayerWallCollisionHandler. PickedUp hides the crate, marks it for
 * removal and tells its WeaponCrateController, while the sprite and box are freed only in Destroy.
 */
using FlatRedBall;
using FlatRedBall.Math.Geometry;
using K2K_PrinoRo.Collision;
using K2K_PrinoRo.Collision.Handlers;
using K2K_PrinoRo.Controllers;
using K2K_PrinoRo.Others;
using K2K_PrinoRo.Screens;
using Microsoft.Xna.Framework;

namespace K2K_PrinoRo.Entities.World
{
    /// <summary>
    /// A weapon crate for players without ammo: it falls to the ground and gives
    /// the player who picks it up another weapon or a shield.
    /// </summary>
    public class PickupWeaponCrate : Entity, ICollidable, IPickable
    {
        #region Constants

        /// <summary>
        /// Scale values are half-extents, so the crate is 24 units wide.
        /// </summary>
        const float CrateSize = 12;     //half of the crate's side
        const float MassFactor = 1.0f;

        #endregion

        #region Fields

        private WeaponCrateController weaponCrateController;
        private Sprite sprite;
        private CollisionShapeRectangle boundingBox;
        private IWallCollisionHandler wallCollisionHandler;
        private IGravityHandler gravityHandler;

        #endregion

        #region Properties

        public ICollisionShape CollisionShape { get { return boundingBox; } }
        public bool IsSolid { get { return false; } }
        public bool IsCollisionEnabled { get { return true; } }
        /// <summary>
        /// This turns false right after a pickup, so callers checking it skip the crate until it is
        /// removed.
        /// </summary>
        public bool IsPickable { get { return !DestroyMe; } }

        #endregion

        public PickupWeaponCrate(ScrGame scrGame, WeaponCrateController weaponCrateController, float x, float y)
            : base(scrGame)
        {
            this.weaponCrateController = weaponCrateController;
            // At Z -1 the crate sits behind entities at 0 and in front of walls at -2.
            this.Position = new Vector3(x, y, -1);

            //Add sprite
            this.sprite = SpriteManager.AddSprite(ContentCentre.texWeaponCrate);
            this.sprite.PixelSize = 0.5f;
            this.sprite.ScaleX = CrateSize;
            this.sprite.ScaleY = CrateSize;
            this.sprite.AttachTo(this, false);

            //Add bounding box
            this.boundingBox = new CollisionShapeRectangle();
            ShapeManager.AddAxisAlignedRectangle(this.boundingBox);
            this.boundingBox.ScaleX = CrateSize;
            this.boundingBox.ScaleY = CrateSize;
            this.boundingBox.AttachTo(this, false);
            this.boundingBox.Color = IsSolid ? Info.CollisionSolidColor : Info.CollisionNonSolidColor;
            this.boundingBox.Visible = false;

            // It uses the same wall handler class as players instead of a bouncing one.
            this.wallCollisionHandler = new PlayerWallCollisionHandler(this);
            this.gravityHandler = new GravityHandler(this, MassFactor);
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

            // InAir is checked fresh each frame before gravity is applied.
            bool inAir = this.gravityHandler.InAir();
            this.gravityHandler.ApplyGravity(inAir);
        }

        #region ICollidable Members

        public void OnCollision(ICollidable other)
        {
            this.wallCollisionHandler.HandleCollision(other);
        }

        public void ForceShapeUpdate()
        {
            this.boundingBox.ForceUpdateDependencies();
        }

        #endregion

        public void PickedUp(IActor actor)
        {
            this.sprite.Visible = false;
            this.DestroyMe = true;

            // The controller is told after DestroyMe is set; the actual removal comes later
            // through Destroy.
            this.weaponCrateController.CrateDestroyed(this);
        }
    }
}
