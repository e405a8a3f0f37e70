namespace Aspose.PSD.FileFormats.Psd.Core.RawColor
{
    /// <summary>
    /// Provides extension methods for working with <see cref="RawColor"/>.
    /// </summary>
    public class RawColorHelper
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RawColorHelper"/> class.
        /// </summary>
        public RawColorHelper()
        {
        }

        /// <summary>
        /// Creates an ARGB color with specified component values.
        /// </summary>
        /// <param name="a">Alpha component value (0-255).</param>
        /// <param name="r">Red component value (0-255).</param>
        /// <param name="g">Green component value (0-255).</param>
        /// <param name="b">Blue component value (0-255).</param>
        /// <returns>A new RawColor instance with specified ARGB values.</returns>
        public static RawColor CreateArgb8BitColor(byte a, byte r, byte g, byte b)
        {
            RawColor rawColor = new RawColor(PixelDataFormat.Rgba32Bpp);
            // Packs A, R, G, B from the high byte down, and SetAsInt gives the top byte to the
            // first component. An alpha of 128 or more makes the int negative, and each 8-bit
            // component still receives only its own byte.
            int value = (a << 24) | (r << 16) | (g << 8) | b;
            rawColor.SetAsInt(value);
            return rawColor;
        }

        /// <summary>
        /// Creates an ARGB color from a standard System.Drawing.Color.
        /// </summary>
        /// <param name="drawingColor">The System.Drawing.Color to convert.</param>
        /// <returns>A new RawColor instance representing the specified ARGB color.</returns>
        public static RawColor CreateArgb8BitColor(Color drawingColor)
        {
            RawColor rawColor = new RawColor(PixelDataFormat.Rgba32Bpp);
            // ToArgb gives one int that SetAsInt splits from the top byte down, as in the byte
            // overload.
            int value = drawingColor.ToArgb();
            rawColor.SetAsInt(value);
            return rawColor;
        }

        /// <summary>
        /// Creates an ARGB color with 16-bit depth per component.
        /// </summary>
        /// <param name="a">Alpha component value (0-65535).</param>
        /// <param name="r">Red component value (0-65535).</param>
        /// <param name="g">Green component value (0-65535).</param>
        /// <param name="b">Blue component value (0-65535).</param>
        /// <returns>A new RawColor instance with specified 16-bit ARGB values.</returns>
        public static RawColor CreateArgb16BitColor(ushort a, ushort r, ushort g, ushort b)
        {
            RawColor rawColor = new RawColor(PixelDataFormat.Rgba64Bpp);
            // Cast to long before shifting, since an int shift by 32 or 48 would wrap. Example: a
            // = 0xFFFF, r = g = 0, b = 1 gives 0xFFFF000000000001.
            long value = ((long)a << 48) | ((long)r << 32) | ((long)g << 16) | b;
            rawColor.SetAsLong(value);
            return rawColor;
        }

        /// <summary>
        /// Creates a CMYK color with 16-bit depth per component.
        /// </summary>
        /// <param name="c">Cyan component value (0-65535).</param>
        /// <param name="m">Magenta component value (0-65535).</param>
        /// <param name="y">Yellow component value (0-65535).</param>
        /// <param name="k">Black component value (0-65535).</param>
        /// <returns>A new RawColor instance with specified 16-bit CMYK values.</returns>
        public static RawColor CreateCmyk16BitBitColor(ushort c, ushort m, ushort y, ushort k)
        {
            // Four explicit 16-bit components make 64 bits in total, the most SetAsLong accepts.
            RawColor rawColor = new RawColor(new ColorComponent[]
            {
                new ColorComponent(16, ColorComponentId.Cyan),
                new ColorComponent(16, ColorComponentId.Magenta),
                new ColorComponent(16, ColorComponentId.Yellow),
                new ColorComponent(16, ColorComponentId.Black),
            });

            long value = ((long)c << 48) | ((long)m << 32) | ((long)y << 16) | k;
            rawColor.SetAsLong(value);

            return rawColor;
        }

        /// <summary>
        /// Creates a CMYK color with 8-bit depth per component.
        /// </summary>
        /// <param name="c">Cyan component value (0-255).</param>
        /// <param name="m">Magenta component value (0-255).</param>
        /// <param name="y">Yellow component value (0-255).</param>
        /// <param name="k">Black component value (0-255).</param>
        /// <returns>A new RawColor instance with specified 8-bit CMYK values.</returns>
        public static RawColor CreateCmyk8BitColor(byte c, byte m, byte y, byte k)
        {
            RawColor rawColor = new RawColor(PixelDataFormat.GetCmyk(8));
            // Cyan takes the top byte and black the lowest, since SetAsInt hands the top byte to
            // the first component.
            int value = (c << 24) | (m << 16) | (y << 8) | k;
            rawColor.SetAsInt(value);

            return rawColor;
        }
    }
}
