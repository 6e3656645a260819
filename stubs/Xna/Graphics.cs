// Stand-in for XNA 4 (Microsoft.Xna.Framework): the graphics device and resources. A device here is a
// renderer that draws nothing: textures keep their size and data, SpriteBatch checks its Begin/Draw/End
// order, render targets are textures. The adapter's display mode is the primary screen's size.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum SurfaceFormat
    {
        Color = 0,
    }

    public enum TextureFilter
    {
        Point = 1,
    }

    public enum SpriteSortMode
    {
        Deferred = 0,
    }

    public sealed class DisplayMode
    {
        internal DisplayMode(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
    }

    public sealed class GraphicsAdapter
    {
        private static readonly GraphicsAdapter defaultAdapter = new GraphicsAdapter();

        private GraphicsAdapter()
        {
        }

        public static GraphicsAdapter DefaultAdapter { get { return defaultAdapter; } }

        /// <summary>The primary screen's current size.</summary>
        public DisplayMode CurrentDisplayMode
        {
            get
            {
                System.Drawing.Rectangle bounds = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
                return new DisplayMode(bounds.Width, bounds.Height);
            }
        }
    }

    public sealed class GraphicsDevice : IDisposable
    {
        internal GraphicsDevice(GraphicsAdapter adapter)
        {
            Adapter = adapter;
        }

        public GraphicsAdapter Adapter { get; private set; }
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// This method does nothing in this stub. XNA makes the given target, or the back buffer
        /// for null, the destination of later drawing.
        /// </summary>
        public void SetRenderTarget(RenderTarget2D renderTarget)
        {
        }

        /// <summary>
        /// This method does nothing here, whereas XNA fills the current render target with the
        /// colour.
        /// </summary>
        public void Clear(Color color)
        {
        }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }

    public abstract class GraphicsResource : IDisposable
    {
        /// <summary>
        /// This method releases and records nothing here. XNA's GraphicsResource frees the resource
        /// and reports that through IsDisposed, which this stub lacks.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class Texture2D : GraphicsResource
    {
        private Array data;

        public Texture2D(GraphicsDevice graphicsDevice, int width, int height)
            : this(graphicsDevice, width, height, false, SurfaceFormat.Color)
        {
        }

        /// <summary>
        /// This constructor ignores the device, mipMap and format. A null device is not rejected
        /// here, whereas XNA throws ArgumentNullException, and no mip levels are made.
        /// </summary>
        public Texture2D(GraphicsDevice graphicsDevice, int width, int height, bool mipMap, SurfaceFormat format)
        {
            if (width <= 0)
            {
                throw new ArgumentOutOfRangeException("width");
            }
            if (height <= 0)
            {
                throw new ArgumentOutOfRangeException("height");
            }
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }

        /// <summary>Keeps a copy of the pixel data (one 4-byte texel per pixel, row by row).</summary>
        public void SetData<T>(T[] data) where T : struct
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            if (data.Length * Marshal.SizeOf(typeof(T)) != Width * Height * 4)
            {
                throw new ArgumentException("The size of the data passed in is not the size of the texture (" + Width + "x" + Height + ").", "data");
            }
            this.data = (T[])data.Clone();
        }

        /// <summary>Copies the data last set into the array (zeros if none was set).</summary>
        public void GetData<T>(T[] data) where T : struct
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            if (data.Length * Marshal.SizeOf(typeof(T)) != Width * Height * 4)
            {
                throw new ArgumentException("The size of the data passed in is not the size of the texture (" + Width + "x" + Height + ").", "data");
            }
            if (this.data == null)
            {
                Array.Clear(data, 0, data.Length);
                return;
            }
            // This stub reads the data back only as the element type it was last set with. XNA
            // accepts any struct type whose total size matches.
            T[] stored = this.data as T[];
            if (stored == null)
            {
                throw new InvalidOperationException("The texture's data was set as " + this.data.GetType().GetElementType().Name + ", not " + typeof(T).Name + ".");
            }
            Array.Copy(stored, data, data.Length);
        }
    }

    public class RenderTarget2D : Texture2D
    {
        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height)
            : base(graphicsDevice, width, height)
        {
        }
    }

    public enum Blend
    {
        One = 0,
        Zero = 1,
        SourceAlpha = 4,
        DestinationColor = 6,
    }

    /// <summary>How a drawing is blended with what is under it (result = source x source blend + destination x destination blend).</summary>
    public class BlendState
    {
        public static readonly BlendState Additive = new BlendState(Blend.SourceAlpha, Blend.One);

        private readonly bool isBuiltIn;
        private Blend colorSourceBlend;
        private Blend colorDestinationBlend;

        public BlendState()
        {
            colorSourceBlend = Blend.One;
            colorDestinationBlend = Blend.Zero;
        }

        private BlendState(Blend sourceBlend, Blend destinationBlend)
        {
            colorSourceBlend = sourceBlend;
            colorDestinationBlend = destinationBlend;
            isBuiltIn = true;
        }

        public Blend ColorSourceBlend
        {
            get { return colorSourceBlend; }
            set { ThrowIfBuiltIn(); colorSourceBlend = value; }
        }

        public Blend ColorDestinationBlend
        {
            get { return colorDestinationBlend; }
            set { ThrowIfBuiltIn(); colorDestinationBlend = value; }
        }

        private void ThrowIfBuiltIn()
        {
            if (isBuiltIn)
            {
                throw new InvalidOperationException("The built-in state objects cannot be changed.");
            }
        }
    }

    /// <summary>Draws nothing; keeps XNA's rules (Begin before Draw, End after Begin, no nested Begin).</summary>
    public class SpriteBatch : GraphicsResource
    {
        private bool inBeginEnd;

        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
            if (graphicsDevice == null)
            {
                throw new ArgumentNullException("graphicsDevice");
            }
        }

        /// <summary>
        /// The sort mode and blend state are ignored here; only the pairing with End is tracked.
        /// </summary>
        public void Begin(SpriteSortMode sortMode, BlendState blendState)
        {
            if (inBeginEnd)
            {
                throw new InvalidOperationException("End must be called before Begin can be called again.");
            }
            inBeginEnd = true;
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
        {
            if (texture == null)
            {
                throw new ArgumentNullException("texture");
            }
            if (!inBeginEnd)
            {
                throw new InvalidOperationException("Begin must be called successfully before a Draw can be called.");
            }
        }

        public void End()
        {
            if (!inBeginEnd)
            {
                throw new InvalidOperationException("Begin must be called before calling End.");
            }
            inBeginEnd = false;
        }
    }
}
