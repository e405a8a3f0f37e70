/*
 * Stores a 32-bit color as four bytes (alpha, red, green, blue) that share their storage with one
 * int. It converts to and from packed ARGB ints, Rgb24Color, HSL components and CSS-style
 * "rgb(...)"/"rgba(...)" strings. The static factories all funnel into the private byte
 * constructor, and the readonly fields keep each instance unchanged afterwards. Every equality
 * path hands off to ColorEquality.Equals, while the hash code is the overlapping int.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
namespace GalnoRas.Viewer.Drawing
{
    /// <summary>
    /// Explicit layout puts alpha, red, green and blue in bytes 0 to 3 and overlays the int value
    /// on the same four bytes, so writing the bytes also defines value.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 1, CharSet = CharSet.Unicode)]
    [DebuggerDisplay("{this.ToString()}")]
    [ComVisible(false)]
    public struct Argb32Color : IEquatable<Argb32Color>, IEquatable<Rgb24Color>, IColorValue, IEquatable<IColorValue>
    {
        [FieldOffset(0)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly byte alpha;
        [FieldOffset(1)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly byte red;
        [FieldOffset(2)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly byte green;
        [FieldOffset(3)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly byte blue;
        /// <summary>
        /// Because alpha sits at the lowest address, the int's numeric value depends on the
        /// platform's byte order. On a little-endian machine it is alpha | red &lt;&lt; 8 | green
        /// &lt;&lt; 16 | blue &lt;&lt; 24, which differs from what ToArgb returns.
        /// </summary>
        [FieldOffset(0)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int value;
        private Argb32Color(byte a, byte r, byte g, byte b)
        {
            // A struct constructor must assign every field, so value is zeroed first; assigning it
            // after the bytes would overwrite all four of them with zero.
            this.value = 0;
            this.alpha = a;
            this.red = r;
            this.green = g;
            this.blue = b;
        }
        /// <summary>
        /// The default struct with all bytes zero (alpha 0, black); Transparent is the same value.
        /// </summary>
        public static readonly Argb32Color Empty = new Argb32Color();
        public static readonly Argb32Color Transparent = Argb32Color.Empty;
        public static Argb32Color FromRgba(byte red, byte green, byte blue, byte alpha)
        {
            return new Argb32Color(alpha, red, green, blue);
        }
        public static Argb32Color FromArgb(int argb)
        {
            // Casting the int to ulong sign-extends it and the mask keeps the low 32 bits, so each
            // shift extracts one byte; 0x80FF0000 gives alpha 128, red 255, green 0, blue 0.
            long longValue = (long)((ulong)argb & 4294967295uL);
            byte red = (byte)(longValue >> 16);
            byte green = (byte)(longValue >> 8);
            byte blue = (byte)longValue;
            return new Argb32Color((byte)(longValue >> 24), red, green, blue);
        }
        public static Argb32Color FromRgb(byte red, byte green, byte blue)
        {
            return new Argb32Color(255, red, green, blue);
        }
        public static Argb32Color FromSingleValueRgb(byte value)
        {
            return new Argb32Color(255, value, value, value);
        }
        public static Argb32Color FromOtherWithAlpha(Argb32Color other, byte newAlpha)
        {
            return new Argb32Color(newAlpha, other.R, other.G, other.B);
        }
        public static Argb32Color FromOtherWithAlpha(Rgb24Color other, byte newAlpha)
        {
            return new Argb32Color(newAlpha, other.R, other.G, other.B);
        }
        public int Value
        {
            get { return this.value; }
        }
        public byte AlphaByte
        {
            get { return this.alpha; }
        }
        public double Alpha
        {
            get { return (double)this.alpha / 255; }
        }
        public byte R
        {
            get { return this.red; }
        }
        public byte G
        {
            get { return this.green; }
        }
        public byte B
        {
            get { return this.blue; }
        }
        /// <summary>
        /// True only when all four bytes are zero, matching Empty; alpha 0 with non-zero RGB is
        /// fully transparent yet not empty.
        /// </summary>
        public bool IsEmpty
        {
            get { return alpha == 0 && red == 0 && green == 0 && blue == 0; }
        }
        public bool GetEmptyState()
        {
            return this.IsEmpty;
        }
        public bool IsFullyTransparent
        {
            get { return alpha == 0; }
        }
        public bool IsTranslucent
        {
            get { return alpha > 0 && alpha < 255; }
        }
        public bool IsFullyOpaque
        {
            get { return alpha == 255; }
        }
        /// <summary>
        /// HSL lightness, the average of the largest and smallest normalized channels; pure red
        /// (255, 0, 0) gives (1 + 0) / 2 = 0.5.
        /// </summary>
        public float GetBrightness()
        {
            float red = ((float)R / 255f);
            float green = ((float)G / 255f);
            float blue = ((float)B / 255f);
            float max = red;
            float min = red;
            if (green > max)
                max = green;
            if (blue > max)
                max = blue;
            if (green < min)
                min = green;
            if (blue < min)
                min = blue;
            return ((max + min) / 2f);
        }
        public float GetHue()
        {
            // Gray has no hue and returns 0 early, which also keeps delta below from being zero.
            if (R == G && G == B)
                return 0f;
            float hue;
            float r = (float)R / 255f;
            float g = (float)G / 255f;
            float b = (float)B / 255f;
            hue = 0f;
            float max = r;
            float min = r;
            if (g > max)
                max = g;
            if (b > max)
                max = b;
            if (g < min)
                min = g;
            if (b < min)
                min = b;
            float delta = max - min;
            // The largest channel picks the sector, giving sixths of the circle that are then
            // scaled to degrees; for (0, 0, 255) blue is max, so hue = 4 * 60 = 240.
            if (r == max)
                hue = (g - b) / delta;
            else if (g == max)
                hue = 2f + (b - r) / delta;
            else if (b == max)
                hue = 4f + (r - g) / delta;
            hue *= 60f;
            // Only the red branch can go negative; (255, 0, 128) gives about -30.1, which wraps to
            // about 329.9.
            if (hue < 0f)
                hue += 360f;
            return hue;
        }
        public float GetSaturation()
        {
            float saturation;
            float r = (float)R / 255f;
            float g = (float)G / 255f;
            float b = (float)B / 255f;
            saturation = 0f;
            float max = r;
            float min = r;
            if (g > max)
                max = g;
            if (b > max)
                max = b;
            if (g < min)
                min = g;
            if (b < min)
                min = b;
            if (max != min)
            {
                // HSL saturation divides the range by max + min when lightness is at most 0.5,
                // otherwise by 2 - max - min; for (255, 0, 0) lightness is 0.5, so saturation = 1
                // / 1 = 1.
                if ((max + min) / 2f <= 0.5f)
                    saturation = (max - min) / (max + min);
                else
                    saturation = (max - min) / (2f - max - min);
            }
            return saturation;
        }
        public int ToArgb()
        {
            // Packs alpha << 24 | red << 16 | green << 8 | blue regardless of byte order. With
            // alpha of 128 or more the top bit is set, and unchecked lets the result be a negative
            // int, which FromArgb reads back to the same color.
            return unchecked((int)(((uint)((this.R << 16) | (this.G << 8) | (this.B) | (this.AlphaByte << 24)))));
        }
        public override int GetHashCode()
        {
            return this.value;
        }
        /// <summary>
        /// Serializes the color as "rgba(r, g, b, a)" string.
        /// </summary>
        public string ToRGBA()
        {
            // Alpha is rounded to five decimals and formatted with the invariant culture, so the
            // separator is always a period; red at alpha 128 gives "rgba(255, 0, 0, 0.50196)".
            return string.Format("rgba({0}, {1}, {2}, {3})", R, G, B, Math.Round(Alpha, 5, MidpointRounding.AwayFromZero)
                .ToString(CultureInfo.InvariantCulture));
        }
        /// <summary>
        /// Serializes the color as "rgb(r, g, b)" string.
        /// </summary>
        public string ToRGB()
        {
            return string.Format("rgb({0}, {1}, {2})", R, G, B);
        }
        public override string ToString()
        {
            // Only the all-zero color prints "transparent"; other alpha-0 colors fall through to
            // the rgba form with alpha 0.
            if (this.IsEmpty)
                return "transparent";
            if (IsFullyOpaque)
                return ToRGB();
            else
                return ToRGBA();
        }
        /// <summary>
        /// Every operator and Equals overload here delegates to ColorEquality.Equals, so the
        /// comparison rules live there.
        /// </summary>
        public static bool operator ==(Argb32Color left, Argb32Color right)
        {
            return ColorEquality.Equals(left, right);
        }
        public static bool operator !=(Argb32Color left, Argb32Color right)
        {
            return !ColorEquality.Equals(left, right);
        }
        public static bool operator ==(Argb32Color left, Rgb24Color right)
        {
            return ColorEquality.Equals(left, right);
        }
        public static bool operator !=(Argb32Color left, Rgb24Color right)
        {
            return !ColorEquality.Equals(left, right);
        }
        public bool Equals(Argb32Color other)
        {
            return ColorEquality.Equals(this, other);
        }
        public bool Equals(Rgb24Color other)
        {
            return ColorEquality.Equals(this, other);
        }
        public override bool Equals(object other)
        {
            return ColorEquality.Equals(this, other);
        }
        bool IEquatable<IColorValue>.Equals(IColorValue other)
        {
            return this.Equals((object)other);
        }
        /// <summary>
        /// Explicit because the alpha byte is dropped, while the implicit conversion below loses
        /// nothing and yields alpha 255.
        /// </summary>
        public static explicit operator Rgb24Color(Argb32Color argbColor)
        {
            return Rgb24Color.FromRgb(argbColor.R, argbColor.G, argbColor.B);
        }
        public static implicit operator Argb32Color(Rgb24Color rgbColor)
        {
            return FromRgb(rgbColor.R, rgbColor.G, rgbColor.B);
        }
    }
}
