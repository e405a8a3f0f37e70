using System;

namespace SelneNo
{

    /// <summary>
    /// Represents CMYK color
    /// </summary>
    [Serializable]
    public struct CMYKColor
    {
        /// <summary>
        /// Built as a default struct, so its isNonEmptyColor is false and it reports IsEmpty.
        /// </summary>
        private static readonly CMYKColor empty;
        private readonly bool isNonEmptyColor;

        private readonly long value;

        static CMYKColor()
        {
            empty = new CMYKColor();
        }

        /// <summary>
        /// Only FromParams reaches this constructor, so any color it builds reports IsEmpty false,
        /// even all-zero components; a default(CMYKColor) has the same value 0 but stays empty.
        /// </summary>
        private CMYKColor(long a)
        {
            value = a;
            isNonEmptyColor = true;
        }



        /// <summary>
        /// Gets an empty color
        /// </summary>
        public static CMYKColor Empty
        {
            get { return empty; }
        }

        /// <summary>
        /// Gets the cyan color
        /// </summary>
        public byte Cyan
        {
            // Cyan sits in bits 24..31, the highest byte of the packed 32 bits; Magenta, Yellow
            // and Black follow in the lower bytes in that order.
            get { return (byte) ((value >> 24) & 0xFF); }
        }

        /// <summary>
        /// Gets the magenta color
        /// </summary>
        public byte Magenta
        {
            get { return (byte) ((value >> 16) & 0xFF); }
        }

        /// <summary>
        /// Gets the yellow color
        /// </summary>
        public byte Yellow
        {
            get { return (byte) ((value >> 8) & 0xFF); }
        }

        /// <summary>
        /// Gets the black color
        /// </summary>
        public byte Black
        {
            get { return (byte) (value & 0xFF); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is empty.
        /// </summary>
        /// <value><c>true</c> if this instance is empty; otherwise, <c>false</c>.</value>
        public bool IsEmpty
        {
            get { return !isNonEmptyColor; }
        }

        /// <summary>
        /// Creates a new CMYK color
        /// </summary>
        /// <param name="cyan">Cyan color</param>
        /// <param name="magenta">Magenta color</param>
        /// <param name="yellow">Yellow color</param>
        /// <param name="black">Black color</param>
        /// <returns>CMYK color</returns>
        public static CMYKColor FromParams(int cyan, int magenta, int yellow, int black)
        {
            CheckValue(cyan, "cyan");
            CheckValue(magenta, "magenta");
            CheckValue(yellow, "yellow");
            CheckValue(black, "black");

            // All four components are checked before packing, so no partial color is made when any
            // of them is out of range.
            return new CMYKColor(GetHashValue(cyan, magenta, yellow, black));
        }

        /// <summary>
        /// Gets the hash code for the current color
        /// </summary>
        /// <returns>current color hash code</returns>
        public override int GetHashCode()
        {
            // The empty flag is mixed in because an empty color and a non-empty all-zero color
            // share the same value and must be told apart.
            return value.GetHashCode() ^ isNonEmptyColor.GetHashCode();
        }

        private static void CheckValue(int a, string b)
        {
            // The range is inclusive at both ends, so 0 and 255 are accepted and only values
            // outside them throw.
            if ((a < 0) || (a > 255))
            {
                // The component name in b is not put into the message, so the '{0}' placeholder is
                // left as written.
                throw new ArgumentOutOfRangeException("Color component '{0}' is not in range [0..255]");
            }
        }

        private static long GetHashValue(int a, int b, int c, int g)
        {
            // Each component is 0..255 after CheckValue, so the packed result fits in 32 bits; the
            // mask keeps the long positive when cyan is 128 or more, since a << 24 then sets the
            // int sign bit. Example: (200, 10, 20, 30) packs to 0xC80A141E.
            return ((a << 24) | (b << 16) | (c << 8) | g) & 0xFFFFFFFFL;
        }

        /// <summary>
        /// Converts array of ARGB pixels into array of CMYK pixels
        /// </summary>
        /// <param name="argbPixels">Array of ARGB pixels</param>
        /// <returns>Array of CMYK pixels</returns>
        public static CMYKColor[] ToCMYK(int[] argbPixels)
        {
            return ColorConverter.ToCMYK(argbPixels);
        }

        /// <summary>
        /// Converts array of CMYK pixels into array of ARGB pixels
        /// </summary>
        /// <param name="cmykPixels">Array of CMYK pixels</param>
        /// <returns>Array of ARGB pixels</returns>
        public static Color[] ToColor(CMYKColor[] cmykPixels)
        {
            return ColorConverter.ToColor(cmykPixels);
        }

        /// <summary>
        /// Returns the ARGB result as packed 32-bit integers rather than Color values.
        /// </summary>
        public static int[] ToArgb32(CMYKColor[] cmykPixels)
        {
            return ColorConverter.ToArgb(cmykPixels);
        }

        /// <summary>
        /// Converts ARGB pixel into CMYK pixel
        /// </summary>
        /// <param name="argbPixel">ARGB pixel</param>
        /// <returns>CMYK pixel</returns>
        public static CMYKColor ToCMYK(int argbPixel)
        {
            return ColorConverter.ToCMYK(argbPixel);
        }

        /// <summary>
        /// Converts CMYK pixel into ARGB pixel
        /// </summary>
        /// <param name="cmykPixel">CMYK pixel</param>
        /// <returns>ARGB pixel</returns>
        public static Color ToColor(CMYKColor cmykPixel)
        {
            return ColorConverter.ToColor(cmykPixel);
        }

        /// <summary>
        /// Converts CMYK pixels to ARGB pixels using predefined ICC color profiles (cmyk.icc and normalized RGB)
        /// </summary>
        /// <param name="cmykPixels">CMYK pixels.</param>
        public static Color[] ToColorIcc(CMYKColor[] cmykPixels)
        {
            // The overloads without streams use the built-in profiles; the stream overloads use
            // caller-supplied CMYK and RGB profiles.
            return ColorConverter.ToColorRgb(cmykPixels);
        }

        /// <summary>
        /// Converts CMYK pixel to ARGB pixel using predefined ICC color profiles (cmyk.icc and normalized RGB)
        /// </summary>
        /// <param name="cmykPixel">CMYK pixel.</param>
        public static Color ToColorIcc(CMYKColor cmykPixel)
        {
            return ColorConverter.ToColorRgb(cmykPixel);
        }

        /// <summary>
        /// Converts CMYK pixels to RGB color using user-specified predefined ICC color profiles
        /// </summary>
        /// <param name="cmykPixels">The CMYK pixels.</param>
        /// <param name="cmykIccStream">The CMYK ICC stream.</param>
        /// <param name="rgbIccStream">The RGB ICC stream.</param>
        public static Color[] ToColorIcc(CMYKColor[] cmykPixels, System.IO.Stream cmykIccStream, System.IO.Stream rgbIccStream)
        {
            return ColorConverter.ToColorRgb(cmykPixels, cmykIccStream, rgbIccStream);
        }

        /// <summary>
        /// Converts CMYK pixel to RGB color using user-specified predefined ICC color profiles
        /// </summary>
        /// <param name="cmykPixel">The CMYK pixel.</param>
        /// <param name="cmykIccStream">The CMYK ICC stream.</param>
        /// <param name="rgbIccStream">The RGB ICC stream.</param>
        public static Color ToColorIcc(CMYKColor cmykPixel, System.IO.Stream cmykIccStream, System.IO.Stream rgbIccStream)
        {
            return ColorConverter.ToColorRgb(cmykPixel, cmykIccStream, rgbIccStream);
        }

        /// <summary>
        /// Converts color to int64 value
        /// </summary>	
        /// <returns>Value</returns>
        public long ToValue()
        {
            // Returns the packed components without the empty flag, so the Empty color and a color
            // made from four zeros both give 0.
            return value;
        }
    }
}
