// Stand-in for the FlatRedBall engine: Sprite (texture, scale, colour, alpha rate, animation chains),
// Camera (pixel coordinates, destination rectangle) and SpriteManager (managed sprites, positioned objects,
// drawable batches and cameras, updated every frame by FlatRedBallServices.Update).
using System.Collections.Generic;
using FlatRedBall.Graphics;
using FlatRedBall.Graphics.Animation;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FlatRedBall
{
    /// <summary>
    /// The default Camera's orthogonal size and DestinationRectangle are fixed at 1280 by 720
    /// however large the window is, whereas FlatRedBall sizes a new camera to the window's
    /// resolution; UsePixelCoordinates later changes the orthogonal size here but never the
    /// destination rectangle.
    /// </summary>
    public class Sprite : PositionedObject
    {
        #region Fields

        private Texture2D texture;
        private float pixelSize;
        private float alpha = 1;
        private AnimationChain currentChain;
        private int currentFrameIndex;
        private double timeIntoAnimation;

        #endregion

        #region Properties

        /// <summary>The texture; with a PixelSize above 0 the scale follows the texture's size.</summary>
        public Texture2D Texture
        {
            get { return texture; }
            set
            {
                texture = value;
                UpdateScaleToTexture();
            }
        }

        /// <summary>Setting it above 0 sets ScaleX/ScaleY to the texture's width/height times this value.</summary>
        public float PixelSize
        {
            get { return pixelSize; }
            set
            {
                pixelSize = value;
                UpdateScaleToTexture();
            }
        }

        public float ScaleX { get; set; }
        public float ScaleY { get; set; }

        public float Red { get; set; }
        public float Green { get; set; }
        public float Blue { get; set; }

        /// <summary>Opacity, kept between 0 and 1.</summary>
        public float Alpha
        {
            get { return alpha; }
            set { alpha = System.Math.Max(0, System.Math.Min(1, value)); }
        }

        /// <summary>Change of Alpha per second.</summary>
        public float AlphaRate { get; set; }

        public ColorOperation ColorOperation { get; set; }

        public bool FlipHorizontal { get; set; }

        public bool Visible { get; set; }

        public bool Animate { get; set; }

        /// <summary>True on the frame in which the animation wrapped around to its start.</summary>
        public bool JustCycled { get; private set; }

        public int CurrentFrameIndex
        {
            get { return currentFrameIndex; }
            set
            {
                currentFrameIndex = value;
                timeIntoAnimation = 0;
                if (currentChain != null)
                {
                    for (int i = 0; i < value && i < currentChain.Count; i++)
                    {
                        timeIntoAnimation += currentChain[i].FrameLength;
                    }
                }
                UpdateToCurrentAnimationFrame();
            }
        }

        public double TimeIntoAnimation
        {
            get { return timeIntoAnimation; }
            set
            {
                timeIntoAnimation = value;
                currentFrameIndex = FrameIndexAt(timeIntoAnimation);
                UpdateToCurrentAnimationFrame();
            }
        }

        #endregion

        public Sprite()
        {
            ScaleX = 1;
            ScaleY = 1;
            Red = 1;
            Green = 1;
            Blue = 1;
            Visible = true;
            ColorOperation = ColorOperation.Texture;
        }

        internal void SetAnimationChain(AnimationChain chain)
        {
            currentChain = chain;
            currentFrameIndex = 0;
            timeIntoAnimation = 0;
            UpdateToCurrentAnimationFrame();
        }

        #region Activity

        /// <summary>Alpha rate and animation for one frame.</summary>
        internal void SpriteActivity(float secondDifference)
        {
            if (AlphaRate != 0)
            {
                Alpha += AlphaRate * secondDifference;
            }

            JustCycled = false;
            if (Animate && currentChain != null && currentChain.Count > 0)
            {
                double totalLength = currentChain.TotalLength;
                timeIntoAnimation += secondDifference;
                if (totalLength > 0 && timeIntoAnimation >= totalLength)
                {
                    timeIntoAnimation %= totalLength;
                    JustCycled = true;
                }
                currentFrameIndex = FrameIndexAt(timeIntoAnimation);
                UpdateToCurrentAnimationFrame();
            }
        }

        private int FrameIndexAt(double time)
        {
            if (currentChain == null || currentChain.Count == 0)
            {
                return 0;
            }
            double frameEnd = 0;
            for (int i = 0; i < currentChain.Count; i++)
            {
                frameEnd += currentChain[i].FrameLength;
                if (time < frameEnd)
                {
                    return i;
                }
            }
            return currentChain.Count - 1;
        }

        private void UpdateToCurrentAnimationFrame()
        {
            if (currentChain != null && currentFrameIndex >= 0 && currentFrameIndex < currentChain.Count)
            {
                Texture = currentChain[currentFrameIndex].Texture;
            }
        }

        private void UpdateScaleToTexture()
        {
            if (texture != null && pixelSize > 0)
            {
                ScaleX = texture.Width * pixelSize;
                ScaleY = texture.Height * pixelSize;
            }
        }

        #endregion
    }

    public class Camera : PositionedObject
    {
        public Camera()
        {
            Z = 40;
            OrthogonalWidth = 1280;
            OrthogonalHeight = 720;
            DestinationRectangle = new Rectangle(0, 0, 1280, 720);
        }

        /// <summary>Where on the window the camera draws, in window pixels.</summary>
        public Rectangle DestinationRectangle { get; set; }

        public float OrthogonalWidth { get; private set; }
        public float OrthogonalHeight { get; private set; }

        /// <summary>One world unit = one pixel of a width x height view; origin in the centre unless moveCornerToOrigin.</summary>
        public void UsePixelCoordinates(bool moveCornerToOrigin, int width, int height)
        {
            OrthogonalWidth = width;
            OrthogonalHeight = height;
            if (moveCornerToOrigin)
            {
                X = width / 2f;
                Y = height / 2f;
            }
        }
    }

    public static class SpriteManager
    {
        #region Fields

        private static readonly List<Camera> cameras = new List<Camera> { new Camera() };
        private static readonly List<Sprite> sprites = new List<Sprite>();
        private static readonly List<PositionedObject> managedPositionedObjects = new List<PositionedObject>();
        private static readonly List<IDrawableBatch> drawableBatches = new List<IDrawableBatch>();

        #endregion

        #region Properties

        public static Camera Camera
        {
            get { return cameras[0]; }
        }

        public static List<Camera> Cameras
        {
            get { return cameras; }
        }

        internal static List<Sprite> Sprites
        {
            get { return sprites; }
        }

        internal static List<IDrawableBatch> DrawableBatches
        {
            get { return drawableBatches; }
        }

        #endregion

        #region Public Methods

        public static Sprite AddSprite(Texture2D texture)
        {
            Sprite sprite = new Sprite();
            sprite.Texture = texture;
            AddSprite(sprite);
            return sprite;
        }

        /// <summary>Adds an animated sprite showing the chain's first frame.</summary>
        public static Sprite AddSprite(AnimationChain animationChain)
        {
            Sprite sprite = new Sprite();
            sprite.SetAnimationChain(animationChain);
            sprite.Animate = true;
            AddSprite(sprite);
            return sprite;
        }

        public static void AddSprite(Sprite sprite)
        {
            if (sprite != null && !sprites.Contains(sprite))
            {
                sprites.Add(sprite);
            }
        }

        public static void RemoveSprite(Sprite sprite)
        {
            if (sprite == null)
            {
                return;
            }
            sprites.Remove(sprite);
            managedPositionedObjects.Remove(sprite);
            sprite.Detach();
        }

        public static void AddPositionedObject(PositionedObject positionedObject)
        {
            if (positionedObject != null && !managedPositionedObjects.Contains(positionedObject))
            {
                managedPositionedObjects.Add(positionedObject);
            }
        }

        public static void RemovePositionedObject(PositionedObject positionedObject)
        {
            managedPositionedObjects.Remove(positionedObject);
        }

        public static void AddDrawableBatch(IDrawableBatch drawableBatch)
        {
            if (drawableBatch != null && !drawableBatches.Contains(drawableBatch))
            {
                drawableBatches.Add(drawableBatch);
            }
        }

        public static void RemoveDrawableBatch(IDrawableBatch drawableBatch)
        {
            drawableBatches.Remove(drawableBatch);
        }

        /// <summary>Particles are not shown by this stand-in, so there are none to remove.</summary>
        public static void RemoveAllParticleSprites()
        {
        }

        #endregion

        #region Internal Methods

        /// <summary>Movement, alpha and animation of cameras, managed objects and sprites.</summary>
        internal static void Update(float secondDifference)
        {
            foreach (Camera camera in cameras.ToArray())
            {
                camera.TimedActivity(secondDifference);
            }
            foreach (PositionedObject positionedObject in managedPositionedObjects.ToArray())
            {
                // A sprite that is also in the sprite list moves once, with the sprites
                if (!(positionedObject is Sprite && sprites.Contains((Sprite)positionedObject)))
                {
                    positionedObject.TimedActivity(secondDifference);
                }
            }
            foreach (Sprite sprite in sprites.ToArray())
            {
                sprite.TimedActivity(secondDifference);
                sprite.SpriteActivity(secondDifference);
            }
            foreach (IDrawableBatch drawableBatch in drawableBatches.ToArray())
            {
                if (drawableBatch.UpdateEveryFrame)
                {
                    drawableBatch.Update();
                }
            }
        }

        internal static void UpdateDependencies(double currentTime)
        {
            foreach (Camera camera in cameras.ToArray())
            {
                camera.UpdateDependencies(currentTime);
            }
            foreach (PositionedObject positionedObject in managedPositionedObjects.ToArray())
            {
                positionedObject.UpdateDependencies(currentTime);
            }
            foreach (Sprite sprite in sprites.ToArray())
            {
                sprite.UpdateDependencies(currentTime);
            }
        }

        #endregion
    }
}
