using System.Collections.Generic;
using FlatRedBall;
using FlatRedBall.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace K2K_PrinoRo.Lighting
{
    /// <summary>
    /// Lights the scene: a lightmap of the ambient colour plus every light that is on,
    /// laid over the scene (multiplied with it) at the engine's Z.
    /// </summary>
    public class LightEngine : IDrawableBatch
    {
        #region Fields

        private readonly Camera camera;
        private readonly Color ambient;
        private readonly List<Light> lights;

        private GraphicsDevice graphicsDevice;
        private SpriteBatch spriteBatch;
        private RenderTarget2D lightmap;
        private BlendState multiplyBlend;

        #endregion

        #region Properties

        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }

        public bool UpdateEveryFrame { get { return false; } }

        #endregion

        #region Initialization

        public LightEngine(Camera camera, Color ambient)
        {
            this.camera = camera;
            this.ambient = ambient;
            this.lights = new List<Light>();

            graphicsDevice = FlatRedBallServices.GraphicsDevice;
            spriteBatch = new SpriteBatch(graphicsDevice);
            lightmap = new RenderTarget2D(graphicsDevice, camera.DestinationRectangle.Width, camera.DestinationRectangle.Height);

            // result = scene colour x lightmap colour
            multiplyBlend = new BlendState();
            multiplyBlend.ColorSourceBlend = Blend.DestinationColor;
            multiplyBlend.ColorDestinationBlend = Blend.Zero;
        }

        #endregion

        #region Public Methods

        public void AddLight(Light light)
        {
            lights.Add(light);
        }

        public void RemoveLight(Light light)
        {
            lights.Remove(light);
        }

        /// <summary>Draws the ambient colour and every light that is on into the lightmap.</summary>
        public void PrepareLightmap()
        {
            int width = lightmap.Width;
            int height = lightmap.Height;
            float scaleX = width / camera.OrthogonalWidth;
            float scaleY = height / camera.OrthogonalHeight;

            graphicsDevice.SetRenderTarget(lightmap);
            graphicsDevice.Clear(ambient);

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
            foreach (Light light in lights)
            {
                if (!light.IsOn || light.Alpha <= 0)
                    continue;

                // world (y up, camera in the centre) to lightmap pixels (y down, corner at the origin)
                var destination = new Rectangle(
                    (int)((light.X - light.ScaleX - camera.X) * scaleX + width / 2f),
                    (int)(height / 2f - (light.Y + light.ScaleY - camera.Y) * scaleY),
                    (int)(light.ScaleX * 2 * scaleX),
                    (int)(light.ScaleY * 2 * scaleY));

                spriteBatch.Draw(light.Texture, destination, light.color * light.Alpha);
            }
            spriteBatch.End();

            graphicsDevice.SetRenderTarget(null);
        }

        /// <summary>Lays the lightmap over the scene drawn so far.</summary>
        public void Draw(Camera camera)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, multiplyBlend);
            spriteBatch.Draw(lightmap, camera.DestinationRectangle, Color.White);
            spriteBatch.End();
        }

        public void Update()
        {
        }

        public void Destroy()
        {
            lightmap.Dispose();
            spriteBatch.Dispose();
        }

        #endregion
    }
}
