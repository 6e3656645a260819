/*
 * A fixed, solid block of the level, one grid cell in size. Grid coordinates are turned into a
 * world position by LevelBuilder. The sprite and box are placed at that position instead of
 * attached, since a wall never moves. For that reason Update is not overridden and
 * ForceShapeUpdate does nothing. Walls are always solid and collidable, and bounce handling asks
 * the game screen which of their sides was hit.
 */
using FlatRedBall;
using FlatRedBall.Graphics;
using FlatRedBall.Math.Geometry;
using K2K_PrinoRo.Collision;
using K2K_PrinoRo.Levels;
using K2K_PrinoRo.Others;
using K2K_PrinoRo.Screens;
using Microsoft.Xna.Framework;

namespace K2K_PrinoRo.Entities.World
{
    /// <summary>A solid block of the level, one grid cell big.</summary>
    public class Wall : Entity, ICollidable
    {
        #region Constants

        /// <summary>
        /// This gray tint is applied to the sprite as 0–1 factors, each byte divided by 255.
        /// </summary>
        private readonly Color Color = new Color(90, 90, 100);

        #endregion

        #region Fields

        private Sprite sprite;
        private CollisionShapeRectangle boundingBox;

        #endregion

        #region Properties

        public int GridX { get; private set; }
        public int GridY { get; private set; }

        public ICollisionShape CollisionShape { get { return boundingBox; } }
        public bool IsSolid { get { return true; } }
        public bool IsCollisionEnabled { get { return true; } }

        #endregion

        public Wall(ScrGame scrGame, int gridX, int gridY)
            : base(scrGame)
        {
            GridX = gridX;
            GridY = gridY;

            Vector2 position = LevelBuilder.FromGridToActual(new Vector2(gridX, gridY));
            // At Z -2 walls sit behind the crates and entities.
            Position = new Vector3(position, -2);

            //Add sprite
            sprite = SpriteManager.AddSprite(ContentCentre.texSinglePixel);
            sprite.PixelSize = 0.5f;
            // Scale is a half-extent, so half of WallSize makes the block one full cell wide.
            sprite.ScaleX = Info.WallSize / 2f;
            sprite.ScaleY = Info.WallSize / 2f;
            sprite.Red = Color.R / 255f;
            sprite.Green = Color.G / 255f;
            sprite.Blue = Color.B / 255f;
            sprite.ColorOperation = ColorOperation.ColorTextureAlpha;
            sprite.Position = Position;

            //Add bounding box (walls never move)
            boundingBox = new CollisionShapeRectangle();
            ShapeManager.AddAxisAlignedRectangle(boundingBox);
            boundingBox.ScaleX = Info.WallSize / 2f;
            boundingBox.ScaleY = Info.WallSize / 2f;
            boundingBox.Position = Position;
            // IsSolid is always true here, so the box always uses the solid debug colour.
            boundingBox.Color = IsSolid ? Info.CollisionSolidColor : Info.CollisionNonSolidColor;
            boundingBox.Visible = false;
        }

        public override void Destroy(bool forced)
        {
            SpriteManager.RemoveSprite(sprite);
            ShapeManager.Remove(boundingBox);

            base.Destroy(forced);
        }

        #region ICollidable Members

        public void OnCollision(ICollidable other)
        {
        }

        public void ForceShapeUpdate()
        {
        }

        #endregion
    }
}
