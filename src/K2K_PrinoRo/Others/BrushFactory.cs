/*
 * Builds round gradient textures on the graphics device and caches them. A request is answered
 * from the list when size, fuzz and all three colours match exactly. Otherwise a new brush is
 * drawn pixel by pixel and stored. Identical requests therefore share one Texture2D, and cached
 * brushes are never removed.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace K2K_PrinoRo.Others
{
    public class BrushFactory
    {
        private class Brush
        {
            public Color core;
            public Color rim;
            public Color outside;
            public int size;
            public float fuzz;
            public Texture2D texture;

            public static Brush Create(GraphicsDevice graphics, int size, float fuzz, Color core, Color rim, Color outside)
            {
                //create a circle brush
                float radius = size / 2.0f;
                // Pixel centres sit at whole coordinates, so the circle's centre is at radius -
                // 0.5; for size 4 it is (1.5, 1.5).
                Vector2 origin = new Vector2(radius) - new Vector2(0.5f);

                Color[] data = new Color[size * size];

                for (int x = 0; x < size; x++)
                    for (int y = 0; y < size; y++)
                    {
                        Vector2 p = new Vector2(x, y) - origin;
                        // Each pixel is sampled twice, at the corner nearest the centre and at the
                        // corner farthest from it. The two colours are averaged, which softens the
                        // rim.
                        Vector2 pp = new Vector2(p.X < 0 ? p.X + 0.5f : p.X - 0.5f, p.Y < 0 ? p.Y + 0.5f : p.Y - 0.5f);
                        float lengthP = System.Math.Abs(pp.Length());

                        Vector2 pm = new Vector2(p.X < 0 ? p.X - 0.5f : p.X + 0.5f, p.Y < 0 ? p.Y - 0.5f : p.Y + 0.5f);
                        float lengthM = System.Math.Abs(pm.Length());

                        Color colorP = GetColor(radius, fuzz, core, rim, outside, lengthP);
                        Color colorM = GetColor(radius, fuzz, core, rim, outside, lengthM);

                        // Row-major layout, index x + size * y, matches what SetData expects for a
                        // size by size texture.
                        data[x + size * y] = Color.Lerp(colorP, colorM, 0.5f);
                    }

                Texture2D texture = new Texture2D(graphics, size, size, false, SurfaceFormat.Color);
                texture.SetData(data);
                return new Brush { size = size, core = core, fuzz = fuzz, outside = outside, rim = rim, texture = texture };
            }

            /// <summary>
            /// Solid core inside fuzz * radius, a linear blend from core to rim out to radius, and
            /// the outside colour beyond. Example: radius 10, fuzz 0.3 and length 6.5 give alpha
            /// (6.5 - 3) / 7 = 0.5.
            /// </summary>
            private static Color GetColor(float radius, float fuzz, Color core, Color rim, Color outside, float length)
            {
                if (length < fuzz * radius)
                    return core;

                if (length <= radius)
                {
                    float percent = radius - fuzz * radius;
                    // With fuzz 1 the blend band has zero width; the small substitute avoids
                    // dividing by zero.
                    if (percent == 0)
                        percent = 0.01f;
                    float percentLength = length - fuzz * radius;
                    float alpha = percentLength / percent;
                    return Color.Lerp(core, rim, alpha);
                }

                return outside;

            }
        }

        private Microsoft.Xna.Framework.GraphicsDeviceManager graphics;
        private List<Brush> brushes = new List<Brush>();



        public BrushFactory(IServiceProvider services)
        {
            // The service must be a GraphicsDeviceManager, or this cast throws.
            graphics = (GraphicsDeviceManager)services.GetService(typeof(IGraphicsDeviceManager));
        }

        public Texture2D GetRoundBrush(int size)
        {
            return GetRoundBrush(size, 0);
        }
        public Texture2D GetRoundBrush(int size, float fuzz)
        {
            // Default colours: a white core fading to a transparent rim, with a transparent
            // outside.
            return GetRoundBrush(size, fuzz, Color.White, Color.Transparent, Color.Transparent);
        }
        public Texture2D GetRoundBrush(int size, float fuzz, Color core, Color rim, Color outside)
        {
            //search
            Brush brush = brushes.FirstOrDefault(b =>
                b.size == size &&
                b.fuzz == fuzz &&
                b.core == core &&
                b.rim == rim &&
                b.outside == outside);


            //add if not found
            if (brush == null)
            {
                brush = Brush.Create(graphics.GraphicsDevice, size, fuzz, core, rim, outside);
                brushes.Add(brush);
            }

            return brush.texture;
        }
    }
}
