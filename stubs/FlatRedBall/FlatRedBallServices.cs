// Stand-in for the FlatRedBall engine: FlatRedBallServices (initialization on the game's Form, the
// per-frame Update of time, input and managed objects, Draw, Random and content loading) and TimeManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using FlatRedBall.Graphics;
using FlatRedBall.Graphics.Animation;
using FlatRedBall.Graphics.Particle;
using FlatRedBall.Input;
using FlatRedBall.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FlatRedBall
{
    public static class FlatRedBallServices
    {
        #region Fields

        private static readonly Random random = new Random();
        private static readonly Dictionary<string, object> loadedContent = new Dictionary<string, object>(StringComparer.Ordinal);

        #endregion

        #region Properties

        public static Game Game { get; private set; }

        public static GraphicsDevice GraphicsDevice { get; private set; }

        /// <summary>The game's window (a Form).</summary>
        public static Control Owner { get; private set; }

        internal static GraphicsOptions GraphicsOptions { get; private set; }

        public static Random Random
        {
            get { return random; }
        }

        #endregion

        #region Public Methods

        public static void InitializeFlatRedBall(Game game, GraphicsDeviceManager graphics, GraphicsOptions graphicsOptions)
        {
            // The graphics argument is ignored here, whereas FlatRedBall uses the
            // GraphicsDeviceManager to set up the device.
            Game = game;
            GraphicsDevice = game.GraphicsDevice;
            Owner = Control.FromHandle(game.Window.Handle);
            GraphicsOptions = graphicsOptions ?? new GraphicsOptions();
            GraphicsOptions.ApplyToOwner();
        }

        /// <summary>One engine frame: time, input snapshot, then every managed object and its attachments.</summary>
        public static void Update(GameTime gameTime)
        {
            TimeManager.Update(gameTime);
            InputManager.Update();

            float secondDifference = TimeManager.SecondDifference;
            SpriteManager.Update(secondDifference);
            TextManager.Update(secondDifference);
            ShapeManager.Update(secondDifference);

            double currentTime = TimeManager.CurrentTime;
            SpriteManager.UpdateDependencies(currentTime);
            TextManager.UpdateDependencies(currentTime);
            ShapeManager.UpdateDependencies(currentTime);
        }

        public static void Draw()
        {
            Renderer.Draw();
        }

        /// <summary>
        /// Loads a Texture2D (.png), AnimationChainList (.achx) or EmitterList (.emix) from
        /// FileManager.RelativeDirectory + assetName; each file is loaded once.
        /// </summary>
        public static T Load<T>(string assetName, string contentManagerName)
        {
            // contentManagerName plays no part in this stub: each file is cached once for the
            // whole run in loadedContent. FlatRedBall keeps content per content manager so that it
            // can be unloaded by name, and it also loads many more types than these three.
            string extension;
            if (typeof(T) == typeof(Texture2D))
            {
                extension = ".png";
            }
            else if (typeof(T) == typeof(AnimationChainList))
            {
                extension = ".achx";
            }
            else if (typeof(T) == typeof(EmitterList))
            {
                extension = ".emix";
            }
            else
            {
                throw new NotSupportedException("Cannot load content of type " + typeof(T).Name);
            }

            string path = FileManager.MakeAbsolute(assetName);
            if (!Path.HasExtension(path))
            {
                path += extension;
            }
            return LoadFromPath<T>(path, contentManagerName);
        }

        #endregion

        #region Private Methods

        private static T LoadFromPath<T>(string path, string contentManagerName)
        {
            object content;
            if (!loadedContent.TryGetValue(path, out content))
            {
                if (!File.Exists(path))
                {
                    throw new FileNotFoundException("Content file not found: " + path, path);
                }
                if (typeof(T) == typeof(Texture2D))
                {
                    content = LoadTexture(path);
                }
                else if (typeof(T) == typeof(AnimationChainList))
                {
                    content = LoadAnimationChainList(path, contentManagerName);
                }
                else
                {
                    content = LoadEmitterList(path);
                }
                loadedContent[path] = content;
            }
            return (T)content;
        }

        /// <summary>A texture of the PNG's size (width and height from the IHDR chunk).</summary>
        private static Texture2D LoadTexture(string path)
        {
            // Only the PNG's width and height are read, so the texture carries no pixel data;
            // FlatRedBall loads the image itself.
            byte[] header = new byte[24];
            using (FileStream stream = File.OpenRead(path))
            {
                if (stream.Read(header, 0, header.Length) < header.Length || header[1] != 'P' || header[2] != 'N' || header[3] != 'G')
                {
                    throw new InvalidDataException("Not a PNG file: " + path);
                }
            }
            int width = (header[16] << 24) | (header[17] << 16) | (header[18] << 8) | header[19];
            int height = (header[20] << 24) | (header[21] << 16) | (header[22] << 8) | header[23];
            return new Texture2D(GraphicsDevice, width, height);
        }

        /// <summary>
        /// &lt;AnimationChainList&gt;&lt;AnimationChain Name="X"&gt;&lt;Frame Texture="file.png" FrameLength="0.1" /&gt;...
        /// Frame textures are relative to the .achx file's folder.
        /// </summary>
        private static AnimationChainList LoadAnimationChainList(string path, string contentManagerName)
        {
            XmlDocument document = new XmlDocument();
            document.Load(path);
            string directory = path.Substring(0, path.LastIndexOf('/') + 1);

            AnimationChainList list = new AnimationChainList();
            foreach (XmlElement chainElement in document.DocumentElement.GetElementsByTagName("AnimationChain"))
            {
                AnimationChain chain = new AnimationChain();
                foreach (XmlElement frameElement in chainElement.GetElementsByTagName("Frame"))
                {
                    string texturePath = directory + frameElement.GetAttribute("Texture").Replace('\\', '/');
                    Texture2D texture = LoadFromPath<Texture2D>(texturePath, contentManagerName);
                    float frameLength = float.Parse(frameElement.GetAttribute("FrameLength"), System.Globalization.CultureInfo.InvariantCulture);
                    chain.Add(new AnimationFrame(texture, frameLength));
                }
                list.Add(chain);
            }
            return list;
        }

        /// <summary>&lt;EmitterList&gt;&lt;Emitter Name="Blood" /&gt;...&lt;/EmitterList&gt;</summary>
        private static EmitterList LoadEmitterList(string path)
        {
            XmlDocument document = new XmlDocument();
            document.Load(path);

            EmitterList list = new EmitterList();
            foreach (XmlElement emitterElement in document.DocumentElement.GetElementsByTagName("Emitter"))
            {
                // Only each emitter's Name is read; FlatRedBall's emitter files also set the
                // particles' texture, rates and movement.
                Emitter emitter = new Emitter();
                emitter.Name = emitterElement.GetAttribute("Name");
                list.Add(emitter);
            }
            return list;
        }

        #endregion
    }

    public static class TimeManager
    {
        static TimeManager()
        {
            TimeFactor = 1;
        }

        /// <summary>Game speed: 1 normal, 0 paused.</summary>
        public static double TimeFactor { get; set; }

        /// <summary>Seconds of game time since the last update (elapsed time x TimeFactor).</summary>
        public static float SecondDifference { get; private set; }

        /// <summary>Game time in seconds, the sum of all SecondDifferences.</summary>
        public static double CurrentTime { get; private set; }

        public static GameTime LastUpdateGameTime { get; private set; }

        internal static void Update(GameTime gameTime)
        {
            LastUpdateGameTime = gameTime;
            SecondDifference = (float)(gameTime.ElapsedGameTime.TotalSeconds * TimeFactor);
            CurrentTime += SecondDifference;
        }
    }
}
