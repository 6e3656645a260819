// Stand-in for XNA 4 (Microsoft.Xna.Framework): the math and value types (Vector2, Vector3, Color,
// MathHelper, Rectangle) with XNA's names and semantics, as far as the game and the other stand-ins use them.
using System;
using System.Globalization;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Unlike XNA's Vector2, this stub has no unary minus and no static Normalize.
    /// </summary>
    public struct Vector2
    {
        public float X;
        public float Y;

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public Vector2(float value)
        {
            X = value;
            Y = value;
        }

        public static Vector2 Zero { get { return new Vector2(0f, 0f); } }
        public static Vector2 UnitX { get { return new Vector2(1f, 0f); } }

        public float Length()
        {
            return (float)Math.Sqrt(X * X + Y * Y);
        }

        public float LengthSquared()
        {
            return X * X + Y * Y;
        }

        public void Normalize()
        {
            float inverse = 1f / Length();
            X *= inverse;
            Y *= inverse;
        }

        public static float Distance(Vector2 value1, Vector2 value2)
        {
            return (value1 - value2).Length();
        }

        public static float Dot(Vector2 value1, Vector2 value2)
        {
            return value1.X * value2.X + value1.Y * value2.Y;
        }

        public static Vector2 Lerp(Vector2 value1, Vector2 value2, float amount)
        {
            return new Vector2(value1.X + (value2.X - value1.X) * amount, value1.Y + (value2.Y - value1.Y) * amount);
        }

        public static Vector2 operator +(Vector2 value1, Vector2 value2) { return new Vector2(value1.X + value2.X, value1.Y + value2.Y); }
        public static Vector2 operator -(Vector2 value1, Vector2 value2) { return new Vector2(value1.X - value2.X, value1.Y - value2.Y); }
        public static Vector2 operator *(Vector2 value, float scaleFactor) { return new Vector2(value.X * scaleFactor, value.Y * scaleFactor); }
        public static Vector2 operator *(float scaleFactor, Vector2 value) { return new Vector2(value.X * scaleFactor, value.Y * scaleFactor); }
        public static Vector2 operator /(Vector2 value, float divider) { return new Vector2(value.X / divider, value.Y / divider); }
        public static bool operator ==(Vector2 value1, Vector2 value2) { return value1.X == value2.X && value1.Y == value2.Y; }
        public static bool operator !=(Vector2 value1, Vector2 value2) { return !(value1 == value2); }

        public override bool Equals(object obj) { return obj is Vector2 && this == (Vector2)obj; }
        public override int GetHashCode() { return X.GetHashCode() ^ (Y.GetHashCode() * 397); }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "{{X:{0} Y:{1}}}", X, Y);
        }
    }

    /// <summary>
    /// Unlike XNA's Vector3, this stub has no ToString override, so it prints the type name. It
    /// also has no unary minus, no Cross and no float-times-vector operator.
    /// </summary>
    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Vector3(Vector2 value, float z)
        {
            X = value.X;
            Y = value.Y;
            Z = z;
        }

        public static Vector3 Zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 Up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 Down { get { return new Vector3(0f, -1f, 0f); } }
        public static Vector3 Right { get { return new Vector3(1f, 0f, 0f); } }
        public static Vector3 Left { get { return new Vector3(-1f, 0f, 0f); } }

        public float Length()
        {
            return (float)Math.Sqrt(X * X + Y * Y + Z * Z);
        }

        public float LengthSquared()
        {
            return X * X + Y * Y + Z * Z;
        }

        public void Normalize()
        {
            float inverse = 1f / Length();
            X *= inverse;
            Y *= inverse;
            Z *= inverse;
        }

        public static Vector3 Normalize(Vector3 value)
        {
            value.Normalize();
            return value;
        }

        public static float Distance(Vector3 value1, Vector3 value2)
        {
            return (value1 - value2).Length();
        }

        public static float Dot(Vector3 vector1, Vector3 vector2)
        {
            return vector1.X * vector2.X + vector1.Y * vector2.Y + vector1.Z * vector2.Z;
        }

        public static Vector3 Lerp(Vector3 value1, Vector3 value2, float amount)
        {
            return new Vector3(
                value1.X + (value2.X - value1.X) * amount,
                value1.Y + (value2.Y - value1.Y) * amount,
                value1.Z + (value2.Z - value1.Z) * amount);
        }

        public static Vector3 operator +(Vector3 value1, Vector3 value2) { return new Vector3(value1.X + value2.X, value1.Y + value2.Y, value1.Z + value2.Z); }
        public static Vector3 operator -(Vector3 value1, Vector3 value2) { return new Vector3(value1.X - value2.X, value1.Y - value2.Y, value1.Z - value2.Z); }
        public static Vector3 operator *(Vector3 value, float scaleFactor) { return new Vector3(value.X * scaleFactor, value.Y * scaleFactor, value.Z * scaleFactor); }
        public static Vector3 operator /(Vector3 value, float divider) { return new Vector3(value.X / divider, value.Y / divider, value.Z / divider); }
        public static bool operator ==(Vector3 value1, Vector3 value2) { return value1.X == value2.X && value1.Y == value2.Y && value1.Z == value2.Z; }
        public static bool operator !=(Vector3 value1, Vector3 value2) { return !(value1 == value2); }

        public override bool Equals(object obj) { return obj is Vector3 && this == (Vector3)obj; }
        public override int GetHashCode() { return X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Z.GetHashCode() * 7919); }
    }

    /// <summary>A byte RGBA colour (XNA 4 packs it as R in the lowest byte, then G, B, A).</summary>
    public struct Color
    {
        private uint packedValue;

        public Color(int r, int g, int b)
            : this(r, g, b, 255)
        {
        }

        public Color(int r, int g, int b, int a)
        {
            packedValue = Pack(ClampByte(r), ClampByte(g), ClampByte(b), ClampByte(a));
        }

        public Color(float r, float g, float b)
            : this(r, g, b, 1f)
        {
        }

        public Color(float r, float g, float b, float a)
        {
            packedValue = Pack(FromFloat(r), FromFloat(g), FromFloat(b), FromFloat(a));
        }

        public byte R { get { return (byte)packedValue; } set { packedValue = (packedValue & 0xFFFFFF00) | value; } }
        public byte G { get { return (byte)(packedValue >> 8); } set { packedValue = (packedValue & 0xFFFF00FF) | ((uint)value << 8); } }
        public byte B { get { return (byte)(packedValue >> 16); } set { packedValue = (packedValue & 0xFF00FFFF) | ((uint)value << 16); } }
        public byte A { get { return (byte)(packedValue >> 24); } set { packedValue = (packedValue & 0x00FFFFFF) | ((uint)value << 24); } }

        public static Color Transparent { get { return new Color(0, 0, 0, 0); } }
        public static Color White { get { return new Color(255, 255, 255); } }
        public static Color Black { get { return new Color(0, 0, 0); } }
        public static Color Red { get { return new Color(255, 0, 0); } }
        public static Color Green { get { return new Color(0, 128, 0); } }
        public static Color Lime { get { return new Color(0, 255, 0); } }
        public static Color Yellow { get { return new Color(255, 255, 0); } }
        public static Color Orange { get { return new Color(255, 165, 0); } }
        public static Color Magenta { get { return new Color(255, 0, 255); } }
        public static Color Aqua { get { return new Color(0, 255, 255); } }
        public static Color Gray { get { return new Color(128, 128, 128); } }

        public Vector3 ToVector3()
        {
            return new Vector3(R / 255f, G / 255f, B / 255f);
        }

        /// <summary>Linear interpolation per channel (amount clamped to 0..1), as XNA 4 computes it.</summary>
        public static Color Lerp(Color value1, Color value2, float amount)
        {
            int amountFixed = (int)(MathHelper.Clamp(amount, 0f, 1f) * 65536f);
            Color result = new Color();
            result.packedValue = Pack(
                LerpByte(value1.R, value2.R, amountFixed),
                LerpByte(value1.G, value2.G, amountFixed),
                LerpByte(value1.B, value2.B, amountFixed),
                LerpByte(value1.A, value2.A, amountFixed));
            return result;
        }

        /// <summary>Scales all four channels (alpha too: XNA 4 colours are premultiplied).</summary>
        public static Color operator *(Color value, float scale)
        {
            Color result = new Color();
            result.packedValue = Pack(
                ClampByte((int)(value.R * scale)),
                ClampByte((int)(value.G * scale)),
                ClampByte((int)(value.B * scale)),
                ClampByte((int)(value.A * scale)));
            return result;
        }

        public static bool operator ==(Color a, Color b) { return a.packedValue == b.packedValue; }
        public static bool operator !=(Color a, Color b) { return a.packedValue != b.packedValue; }

        /// <summary>
        /// ToString is not overridden in this stub, so a Color prints its type name, whereas XNA
        /// prints the four channel values.
        /// </summary>
        public override bool Equals(object obj) { return obj is Color && ((Color)obj).packedValue == packedValue; }
        public override int GetHashCode() { return packedValue.GetHashCode(); }

        private static uint Pack(byte r, byte g, byte b, byte a)
        {
            return r | ((uint)g << 8) | ((uint)b << 16) | ((uint)a << 24);
        }

        private static byte ClampByte(int value)
        {
            return (byte)(value < 0 ? 0 : (value > 255 ? 255 : value));
        }

        private static byte FromFloat(float value)
        {
            return (byte)Math.Round(MathHelper.Clamp(value, 0f, 1f) * 255f);
        }

        private static byte LerpByte(byte from, byte to, int amountFixed)
        {
            return (byte)(from + (((to - from) * amountFixed) >> 16));
        }
    }

    public static class MathHelper
    {
        public const float Pi = (float)Math.PI;
        public const float TwoPi = (float)(Math.PI * 2.0);

        public static float Clamp(float value, float min, float max)
        {
            value = value > max ? max : value;
            value = value < min ? min : value;
            return value;
        }

        public static float Lerp(float value1, float value2, float amount)
        {
            return value1 + (value2 - value1) * amount;
        }

        /// <summary>Cubic (Hermite) interpolation with zero tangents; amount clamped to 0..1.</summary>
        public static float SmoothStep(float value1, float value2, float amount)
        {
            float t = Clamp(amount, 0f, 1f);
            return Lerp(value1, value2, t * t * (3f - 2f * t));
        }

        public static float Max(float value1, float value2)
        {
            return Math.Max(value1, value2);
        }

        public static float Min(float value1, float value2)
        {
            return Math.Min(value1, value2);
        }
    }

    /// <summary>
    /// Only Equals compares by value here. XNA's Rectangle also has == and !=,
    /// Left/Right/Top/Bottom, Contains, Intersects and Offset, none of which this stub has.
    /// </summary>
    public struct Rectangle
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;

        public Rectangle(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public override bool Equals(object obj) { return obj is Rectangle && X == ((Rectangle)obj).X && Y == ((Rectangle)obj).Y && Width == ((Rectangle)obj).Width && Height == ((Rectangle)obj).Height; }
        public override int GetHashCode() { return X ^ (Y << 8) ^ (Width << 16) ^ (Height << 24); }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "{{X:{0} Y:{1} Width:{2} Height:{3}}}", X, Y, Width, Height);
        }
    }
}
