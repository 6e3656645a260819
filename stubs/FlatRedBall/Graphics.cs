// Stand-in for the FlatRedBall engine: FlatRedBall.Graphics - Text, TextManager, BitmapFont, GraphicsOptions,
// IDrawableBatch, the colour/alignment enums, and the plain renderer used by FlatRedBallServices.Draw
// (background colour, sprites as coloured rectangles, texts in a plain font, on the game's Form).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using FlatRedBall.IO;
using Microsoft.Xna.Framework.Graphics;
using XnaColor = Microsoft.Xna.Framework.Color;
using XnaRectangle = Microsoft.Xna.Framework.Rectangle;

namespace FlatRedBall.Graphics
{
    public enum ColorOperation
    {
        Texture,
        Add,
        Subtract,
        Modulate,
        Multiply,
        ColorTextureAlpha
    }

    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right
    }

    public enum VerticalAlignment
    {
        Top,
        Center,
        Bottom
    }

    /// <summary>An object that draws itself; Draw is called during FlatRedBallServices.Draw.</summary>
    public interface IDrawableBatch
    {
        float Z { get; set; }

        bool UpdateEveryFrame { get; }

        void Draw(Camera camera);

        void Update();
    }

    public class GraphicsOptions
    {
        private int fullScreenWidth;
        private int fullScreenHeight;
        private bool isFullScreen;

        public GraphicsOptions()
        {
            BackgroundColor = XnaColor.Black;
        }

        public XnaColor BackgroundColor { get; set; }

        public TextureFilter TextureFilter { get; set; }

        public bool UseMultiSampling { get; set; }

        /// <summary>
        /// Both are empty here, whereas FlatRedBall's GraphicsOptions holds back graphics device
        /// resets between these two calls and applies them on resume.
        /// </summary>
        public void SuspendDeviceReset()
        {
        }

        public void ResumeDeviceReset()
        {
        }

        /// <summary>Makes the game's window fill a width x height screen.</summary>
        public void SetFullScreen(int width, int height)
        {
            // This stub only moves the window to the top left and resizes it to width x height;
            // FlatRedBall switches the graphics device itself to full-screen mode.
            isFullScreen = true;
            fullScreenWidth = width;
            fullScreenHeight = height;
            if (FlatRedBallServices.GraphicsOptions == this)
            {
                ApplyToOwner();
            }
        }

        internal void ApplyToOwner()
        {
            Form form = FlatRedBallServices.Owner as Form;
            if (form != null && isFullScreen && fullScreenWidth > 0 && fullScreenHeight > 0)
            {
                form.StartPosition = FormStartPosition.Manual;
                form.Location = new System.Drawing.Point(0, 0);
                form.ClientSize = new Size(fullScreenWidth, fullScreenHeight);
            }
        }
    }

    public class BitmapFont
    {
        private const int DefaultLineHeightInPixels = 32;

        /// <summary>Loads the font's texture (png) and its .fnt description, both relative to FileManager.RelativeDirectory.</summary>
        public BitmapFont(string textureFile, string fontFile, string contentManagerName)
        {
            // The texture is loaded into the cache and not kept. Of the .fnt file only lineHeight
            // is read; its glyphs are never used, and texts are drawn in a system sans-serif font
            // rather than the bitmap font.
            FlatRedBallServices.Load<Texture2D>(textureFile, contentManagerName);

            LineHeightInPixels = DefaultLineHeightInPixels;
            string fontText = File.ReadAllText(FileManager.MakeAbsolute(fontFile));
            Match match = Regex.Match(fontText, @"lineHeight=(\d+)");
            if (match.Success)
            {
                LineHeightInPixels = int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
            }
        }

        internal int LineHeightInPixels { get; private set; }
    }

    public class Text : PositionedObject
    {
        private float alpha = 1;

        public Text()
        {
            DisplayText = string.Empty;
            Scale = 16;
            Spacing = 16;
            NewLineDistance = 24;
            Red = 1;
            Green = 1;
            Blue = 1;
            Visible = true;
            ColorOperation = ColorOperation.Texture;
            HorizontalAlignment = HorizontalAlignment.Left;
            VerticalAlignment = VerticalAlignment.Center;
        }

        public string DisplayText { get; set; }

        /// <summary>Half the height of a letter, in world units.</summary>
        public float Scale { get; set; }

        public float Spacing { get; set; }

        public float NewLineDistance { get; set; }

        public float MaxWidth { get; set; }

        public BitmapFont Font { get; set; }

        public float Red { get; set; }
        public float Green { get; set; }
        public float Blue { get; set; }

        public float Alpha
        {
            get { return alpha; }
            set { alpha = System.Math.Max(0, System.Math.Min(1, value)); }
        }

        public ColorOperation ColorOperation { get; set; }

        public bool Visible { get; set; }

        public HorizontalAlignment HorizontalAlignment { get; set; }

        public VerticalAlignment VerticalAlignment { get; set; }

        public void SetColor(float red, float green, float blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
        }
    }

    public static class TextManager
    {
        private static readonly List<Text> texts = new List<Text>();

        internal static List<Text> Texts
        {
            get { return texts; }
        }

        public static Text AddText(string displayText)
        {
            return AddText(displayText, null);
        }

        /// <summary>A managed text; with a font its size matches the font's line height in pixels.</summary>
        public static Text AddText(string displayText, BitmapFont font)
        {
            Text text = new Text();
            text.DisplayText = displayText ?? string.Empty;
            text.Font = font;
            if (font != null)
            {
                text.Scale = font.LineHeightInPixels / 2f;
                text.Spacing = text.Scale;
                text.NewLineDistance = text.Scale * 1.5f;
            }
            texts.Add(text);
            return text;
        }

        public static void RemoveText(Text text)
        {
            if (text == null)
            {
                return;
            }
            texts.Remove(text);
            text.Detach();
        }

        internal static void Update(float secondDifference)
        {
            foreach (Text text in texts.ToArray())
            {
                text.TimedActivity(secondDifference);
            }
        }

        internal static void UpdateDependencies(double currentTime)
        {
            foreach (Text text in texts.ToArray())
            {
                text.UpdateDependencies(currentTime);
            }
        }
    }

    /// <summary>
    /// Plain renderer: draws into a back buffer the size of the Form and copies it onto the Form.
    /// World units are camera pixels (origin at the camera, y up), scaled into Camera.DestinationRectangle.
    /// </summary>
    internal static class Renderer
    {
        private static Bitmap backBuffer;
        private static readonly Dictionary<int, Font> fonts = new Dictionary<int, Font>();

        /// <summary>
        /// FlatRedBall draws through the XNA GraphicsDevice with the objects' textures. This stub
        /// paints on the Form with System.Drawing instead, so sprites are plain rectangles and only
        /// one-pixel textures show their own colour.
        /// </summary>
        internal static void Draw()
        {
            Camera camera = SpriteManager.Camera;
            Control owner = FlatRedBallServices.Owner;
            bool canDraw = owner != null && !owner.IsDisposed && owner.Visible && owner.ClientSize.Width > 0 && owner.ClientSize.Height > 0;

            // Everything drawn back to front (lower Z first), drawable batches in between
            List<object> drawables = new List<object>();
            drawables.AddRange(SpriteManager.Sprites.Where(s => s.Visible));
            drawables.AddRange(TextManager.Texts.Where(t => t.Visible));
            drawables.AddRange(SpriteManager.DrawableBatches);
            List<object> ordered = drawables.OrderBy(ZOf).ToList();

            // Without a drawable window, only the drawable batches still get their Draw calls;
            // sprites and texts are skipped for that frame.
            if (!canDraw)
            {
                foreach (IDrawableBatch batch in ordered.OfType<IDrawableBatch>())
                {
                    batch.Draw(camera);
                }
                return;
            }

            Size size = owner.ClientSize;
            if (backBuffer == null || backBuffer.Width != size.Width || backBuffer.Height != size.Height)
            {
                if (backBuffer != null)
                {
                    backBuffer.Dispose();
                }
                backBuffer = new Bitmap(size.Width, size.Height);
            }

            using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(backBuffer))
            {
                XnaColor background = FlatRedBallServices.GraphicsOptions != null ? FlatRedBallServices.GraphicsOptions.BackgroundColor : XnaColor.Black;
                graphics.Clear(System.Drawing.Color.FromArgb(255, background.R, background.G, background.B));

                XnaRectangle destination = camera.DestinationRectangle;
                if (destination.Width <= 0 || destination.Height <= 0)
                {
                    destination = new XnaRectangle(0, 0, size.Width, size.Height);
                }
                graphics.SetClip(new System.Drawing.Rectangle(destination.X, destination.Y, destination.Width, destination.Height));
                View view = new View(camera, destination);

                foreach (object drawable in ordered)
                {
                    if (drawable is Sprite)
                    {
                        DrawSprite(graphics, view, (Sprite)drawable);
                    }
                    else if (drawable is Text)
                    {
                        DrawText(graphics, view, (Text)drawable);
                    }
                    else
                    {
                        ((IDrawableBatch)drawable).Draw(camera);
                    }
                }
            }

            using (System.Drawing.Graphics formGraphics = owner.CreateGraphics())
            {
                formGraphics.DrawImageUnscaled(backBuffer, 0, 0);
            }
        }

        private static float ZOf(object drawable)
        {
            if (drawable is PositionedObject)
            {
                return ((PositionedObject)drawable).Z;
            }
            return ((IDrawableBatch)drawable).Z;
        }

        private static void DrawSprite(System.Drawing.Graphics graphics, View view, Sprite sprite)
        {
            float width = 2 * sprite.ScaleX * view.ScaleX;
            float height = 2 * sprite.ScaleY * view.ScaleY;
            if (sprite.Alpha <= 0 || width == 0 || height == 0)
            {
                return;
            }
            PointF centre = view.ToScreen(sprite.X, sprite.Y);
            System.Drawing.Color color = ColorOf(sprite.ColorOperation, sprite.Red, sprite.Green, sprite.Blue, sprite.Alpha);
            if (sprite.ColorOperation == ColorOperation.Texture && sprite.Texture != null && sprite.Texture.Width * sprite.Texture.Height == 1)
            {
                // A one-pixel texture filled by SetData (the menus' backgrounds) shows its pixel's colour
                Microsoft.Xna.Framework.Color[] texel = new Microsoft.Xna.Framework.Color[1];
                sprite.Texture.GetData(texel);
                color = System.Drawing.Color.FromArgb(ToByte(sprite.Alpha * texel[0].A / 255f), texel[0].R, texel[0].G, texel[0].B);
            }
            using (SolidBrush brush = new SolidBrush(color))
            {
                graphics.TranslateTransform(centre.X, centre.Y);
                graphics.RotateTransform(-sprite.RotationZ * 180f / (float)System.Math.PI);
                graphics.FillRectangle(brush, -System.Math.Abs(width) / 2, -System.Math.Abs(height) / 2, System.Math.Abs(width), System.Math.Abs(height));
                graphics.ResetTransform();
            }
        }

        private static void DrawText(System.Drawing.Graphics graphics, View view, Text text)
        {
            if (text.Alpha <= 0 || string.IsNullOrEmpty(text.DisplayText) || text.Scale <= 0)
            {
                return;
            }
            int pixelSize = System.Math.Max(1, (int)System.Math.Round(text.Scale * 1.5f * view.ScaleY));
            Font font;
            if (!fonts.TryGetValue(pixelSize, out font))
            {
                font = new Font(FontFamily.GenericSansSerif, pixelSize, GraphicsUnit.Pixel);
                fonts[pixelSize] = font;
            }

            // Lines come only from explicit line breaks. Spacing is not used; letters are placed
            // by the system font, unlike FlatRedBall's per-letter layout of the bitmap font.
            string[] lines = text.DisplayText.Replace("\r", string.Empty).Split('\n');
            float blockHeight = (lines.Length - 1) * text.NewLineDistance;
            float firstLineY;
            switch (text.VerticalAlignment)
            {
                case VerticalAlignment.Top:
                    firstLineY = text.Y - text.Scale;
                    break;
                case VerticalAlignment.Bottom:
                    firstLineY = text.Y + text.Scale + blockHeight;
                    break;
                default:
                    firstLineY = text.Y + blockHeight / 2;
                    break;
            }

            using (SolidBrush brush = new SolidBrush(ColorOf(text.ColorOperation, text.Red, text.Green, text.Blue, text.Alpha)))
            using (StringFormat format = new StringFormat())
            {
                format.LineAlignment = StringAlignment.Center;
                format.Alignment = text.HorizontalAlignment == HorizontalAlignment.Center ? StringAlignment.Center :
                    text.HorizontalAlignment == HorizontalAlignment.Right ? StringAlignment.Far : StringAlignment.Near;
                for (int i = 0; i < lines.Length; i++)
                {
                    PointF point = view.ToScreen(text.X, firstLineY - i * text.NewLineDistance);
                    graphics.DrawString(lines[i], font, brush, point, format);
                }
            }
        }

        /// <summary>The object's colour where the colour operation uses it, white otherwise.</summary>
        private static System.Drawing.Color ColorOf(ColorOperation colorOperation, float red, float green, float blue, float alpha)
        {
            // Add and Subtract also come out white here, whereas FlatRedBall adds or subtracts the
            // object's colour with the texture in those modes.
            bool usesColor = colorOperation == ColorOperation.ColorTextureAlpha || colorOperation == ColorOperation.Modulate ||
                colorOperation == ColorOperation.Multiply;
            if (!usesColor)
            {
                red = green = blue = 1;
            }
            return System.Drawing.Color.FromArgb(ToByte(alpha), ToByte(red), ToByte(green), ToByte(blue));
        }

        private static int ToByte(float value)
        {
            return (int)System.Math.Round(System.Math.Max(0, System.Math.Min(1, value)) * 255);
        }

        private struct View
        {
            private readonly float cameraX;
            private readonly float cameraY;
            private readonly float centreX;
            private readonly float centreY;

            public View(Camera camera, XnaRectangle destination) : this()
            {
                cameraX = camera.X;
                cameraY = camera.Y;
                ScaleX = destination.Width / camera.OrthogonalWidth;
                ScaleY = destination.Height / camera.OrthogonalHeight;
                centreX = destination.X + destination.Width / 2f;
                centreY = destination.Y + destination.Height / 2f;
            }

            public float ScaleX { get; private set; }
            public float ScaleY { get; private set; }

            public PointF ToScreen(float x, float y)
            {
                return new PointF(centreX + (x - cameraX) * ScaleX, centreY - (y - cameraY) * ScaleY);
            }
        }
    }
}
