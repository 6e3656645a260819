/*
 * Elevator scenery entity that plays its door animation once on request and reports the squared
 * distance from its spawn point to the nearest player. Its sprite is tinted by subtraction,
 * doubled in size and attached to the entity. Update stops the animation after one full cycle and
 * puts back the scale captured at construction on every frame.
 */
#region Using Statements

#endregion //Using Statements

using FlatRedBall;
using FlatRedBall.Graphics;
using Microsoft.Xna.Framework;
using K2K_PrinoRo.Behaviours;
using K2K_PrinoRo.Others;
using K2K_PrinoRo.Screens;

namespace K2K_PrinoRo.Entities.World
{
    public class Elevator : Entity
    {
        #region Fields
        
        Sprite sprite;

        /// <summary>
        /// Scale after doubling, kept so Update can restore it each frame.
        /// </summary>
        readonly float SpriteScaleX;
        readonly float SpriteScaleY;

        #endregion //Fields

        #region Properties

        /// <summary>
        /// Point tied to this elevator that player distances are measured from; it is separate from
        /// the entity's own Position.
        /// </summary>
        public Vector2 SpawnPosition
        {
            get;
            private set;
        }

        public float ShortestDistanceSquaredToPlayer
        {
            get
            {
                // With no players the result stays float.MaxValue.
                float shortestDistanceSquared = float.MaxValue;
                float distanceSquared;
                foreach (PlayerCharacter playerCharacter in ScrGame.PlayersCharacters)
                {
                    // Calculate the distance from the player to this elevator
                    distanceSquared = (new Vector2(playerCharacter.X, playerCharacter.Y) - SpawnPosition).LengthSquared();
                    // Squared lengths allow the comparison without a square root; a player 3
                    // across and 4 up from the spawn point gives 25.
                    if (distanceSquared < shortestDistanceSquared)
                    {
                        shortestDistanceSquared = distanceSquared;
                    }
                }

                return shortestDistanceSquared;
            }
        }

        #endregion //Properties

        #region Initialization

        public Elevator(ScrGame scrGame, float x, float y, Vector2 spawnPosition, Color color) : base(scrGame)
        {
            Position = new Vector3(x, y, -1);
            SpawnPosition = spawnPosition;

            #region Create Sprite

            sprite = SpriteManager.AddSprite(ContentCentre.aniElevatorOpenAndClose);
            sprite.PixelSize = 0.5f;
            sprite.ScaleX *= 2; sprite.ScaleY *= 2; // Make them blocky

            sprite.CurrentFrameIndex = 0;
            sprite.Animate = false;
            // Subtract darkens the texture by the given color, whose channels are each scaled from
            // a byte to 0–1.
            sprite.ColorOperation = ColorOperation.Subtract;
            sprite.Red = color.R / 255f;
            sprite.Green = color.G / 255f;
            sprite.Blue = color.B / 255f;
            sprite.AttachTo(this, false);

            this.SpriteScaleX = sprite.ScaleX;
            this.SpriteScaleY = sprite.ScaleY;
            #endregion //Create Sprite
        }

        public override void Destroy(bool forced)
        {
            SpriteManager.RemoveSprite(sprite);

            base.Destroy(forced);
        }

        #endregion //Initialization

        #region Public Methods

        public override void Update()
        {
            base.Update();
            // After one full cycle the animation is rewound to its first frame and stopped, so
            // each OpenAndCloseDoors call plays it once.
            if (sprite.JustCycled)
            {
                // Stop on last frame: reset
                sprite.TimeIntoAnimation = 0;
                sprite.Animate = false;
            }
            // Reapplied every frame so the doubled size holds whatever size the animation frames
            // set.
            sprite.ScaleX = SpriteScaleX;
            sprite.ScaleY = SpriteScaleY;
        }
            
        public void OpenAndCloseDoors()
        {
            sprite.Animate = true;
        }

        #endregion //Public Methods
    }
}
