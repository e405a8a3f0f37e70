using System;
using System.IO;
using System.Linq;

/// <summary>
/// Every method here reads or writes a colour as one int, one channel per byte, so shifts by 24,
/// 16, 8 and 0 pick the channels. The built-in profile wrappers open new lookup-table streams and
/// build a new ColorTransform on every call, so calling the single-pixel variants in a loop repeats
/// that work for each pixel.
/// </summary>
internal static class ColorConversion
{
    /// <summary>
    /// Get A from ARGB32.
    /// </summary>
    /// <param name="color">color.</param>
    /// <returns>Alpha channel part.</returns>
    public static int GetAlpha(int color)
    {
        // Masking after the shift drops the sign bits an arithmetic shift copies in, so an alpha
        // of 255 gives 255 rather than -1.
        return ((color >> 24) & (255));
    }

    /// <summary>
    /// Get R from ARGB32.
    /// </summary>
    /// <param name="color">color.</param>
    /// <returns>Red channel part.</returns>
    public static int GetRed(int color)
    {
        return ((color >> 16) & (255));
    }

    /// <summary>
    /// Get G from ARGB32.
    /// </summary>
    /// <param name="color">color.</param>
    /// <returns>Green channel part.</returns>
    public static int GetGreen(int color)
    {
        return ((color >> 8) & (255));
    }

    /// <summary>
    /// Get B from ARGB32.
    /// </summary>
    /// <param name="color">color.</param>
    /// <returns>Blue channel part.</returns>
    public static int GetBlue(int color)
    {
        return ((color) & (255));
    }

    /// <summary>
    /// Packs 4 channels into a 32-bit integer, the first one in the highest byte.
    /// </summary>
    /// <param name="r">Channel stored in bits 24-31.</param>
    /// <param name="g">Channel stored in bits 16-23.</param>
    /// <param name="b">Channel stored in bits 8-15.</param>
    /// <param name="a">Channel stored in bits 0-7.</param>
    /// <returns>Packed integer.</returns>
    public static int Compose(int r, int g, int b, int a)
    {
        // Each channel must fit in one byte; otherwise a channel would spill into its neighbour's
        // bits.
        CheckByteRange(r, "r");
        CheckByteRange(g, "g");
        CheckByteRange(b, "b");
        CheckByteRange(a, "a");

        // The fields do not overlap, so adding them gives the same bits as OR. When r is 128 or
        // more, bit 31 is set and the result is negative, e.g. Compose(255, 0, 0, 0) gives
        // 0xFF000000 as a negative int.
        return (r << 24) + (g << 16) + (b << 8) + a;
    }

    /// <summary>
    /// Converts an array of ARGB values to CMYK values packed as C, M, Y, K from the highest byte to the lowest.
    /// </summary>
    /// <param name="argb">ARGB-values to convert.</param>
    /// <returns>An array of packed CMYK values.</returns>
    public static int[] ArgbToCmyk(int[] argb)
    {
        int x;
        int[] result = new int[argb.Length];
        for (x = 0; x < argb.Length; x++)
        {
            // The low byte is read into r and bits 16-23 into b. The packing below puts the value
            // derived from b in the highest byte and the value derived from r in bits 8-15.
            int r = argb[x] & 0xff;
            int g = argb[x] >> 8 & 0xff;
            int b = argb[x] >> 16 & 0xff;
            // This is the largest of the three inverted channels, stored as the last byte.
            // Example: low byte 255, bits 8-15 0 and bits 16-23 0 give min(0, 255, 255) = 0.
            int transparency = Math.Min(Math.Min(255 - r, 255 - g), 255 - b);

            // When all three channels are 0, the divisor below would be 0. That pixel is stored as
            // 255 alone, with the other three bytes left 0.
            if (transparency < 255)
            {
                int transColor = 255 - transparency;
                // Integer division truncates. Continuing the example, transColor 255 gives h = 255
                // * (255 - 0) / 255 = 255, g1 = 255 and f = 0, which packs as 0xFFFF0000.
                int h = 255 * (transColor - b) / transColor;
                int g1 = 255 * (transColor - g) / transColor;
                int f = 255 * (transColor - r) / transColor;
                result[x] = (h << 24) | (g1 << 16) | (f << 8) | (transparency);
            }
            else
            {
                result[x] = transparency;
            }
        }

        return result;
    }

    /// <summary>
    /// Converts an array of ARGB32 pixels to CMYK bytes.
    /// </summary>
    /// <param name="argb">ARGB32 pixels to convert.</param>
    /// <param name="index">Start position of converting.</param>
    /// <param name="len">How many pixels to convert.</param>
    /// <returns>Converted bytes.</returns>
    public static byte[] ToCmykBytes(int[] argb, int index, int len)
    {
        // This rejects a range that runs past the end of the source, so the result below always
        // holds exactly len pixels of 4 bytes.
        CheckArrayRange(argb, index, len);

        byte[] result = new byte[len * 4];

        WriteCmyk(argb, index, len, result, 0);

        return result;
    }

    /// <summary>
    /// Converts an array of ARGB32 pixels to CMYK bytes followed by the original alpha-channel.
    /// </summary>
    /// <param name="argb">ARGB32 pixels to convert.</param>
    /// <param name="index">Start position of converting.</param>
    /// <param name="len">How many pixels to convert.</param>
    /// <returns>Converted bytes.</returns>
    public static byte[] ToCmykAlphaBytes(int[] argb, int index, int len)
    {
        CheckArrayRange(argb, index, len);

        // Each pixel takes 5 bytes: four colour bytes followed by alpha.
        byte[] result = new byte[len * 5];

        WriteCmykAlpha(argb, index, len, result, 0);

        return result;
    }

    /// <summary>
    /// Converts a 32-bit ARGB color to a packed CMYK value.
    /// </summary>
    /// <param name="color">ARGB color.</param>
    /// <returns>Packed CMYK.</returns>
    public static int ArgbToCmykPixel(int color)
    {
        // This uses the same byte assignment as ArgbToCmyk, and the same single-byte result for an
        // all-zero colour.
        int r = color & 0xff;
        int g = color >> 8 & 0xff;
        int b = color >> 16 & 0xff;
        int transparency = Math.Min(Math.Min(255 - r, 255 - g), 255 - b);

        // Returning here avoids a division by zero when all three channels are 0. The result is
        // then just 255 in the low byte.
        if (transparency >= 255)
        {
            return transparency;
        }
        int transColor = 255 - transparency;
        int h = 255 * (transColor - b) / transColor;
        int g1 = 255 * (transColor - g) / transColor;
        int f = 255 * (transColor - r) / transColor;
        return (h << 24) | (g1 << 16) | (f << 8) | (transparency);
    }

    /// <summary>
    /// Converts a color to a packed CMYK value.
    /// </summary>
    /// <param name="color">Color to convert.</param>
    /// <returns>Packed CMYK.</returns>
    public static int ToCmykPixel(Color2 color)
    {
        return ArgbToCmykPixel(color.ToArgb());
    }

    /// <summary>
    /// Converts an array of colors to packed CMYK values.
    /// </summary>
    /// <param name="array">Array of colors.</param>
    /// <returns>An array of packed CMYK values.</returns>
    public static int[] ColorsToCmyk(Color2[] array)
    {
        int x;
        int[] result = new int[array.Length];

        for (x = 0; x < array.Length; x++)
        {
            result[x] = ToCmykPixel(array[x]);
        }

        return result;
    }

    /// <summary>
    /// Converts packed CMYK values to opaque colors.
    /// </summary>
    /// <param name="cmyk">Packed CMYK values.</param>
    /// <returns>Array of opaque colors.</returns>
    public static Color2[] CmykToColors(int[] cmyk)
    {
        int x;
        Color2[] result = new Color2[cmyk.Length];

        for (x = 0; x < cmyk.Length; x++)
        {
            int item = cmyk[x];
            // The alpha of the result is always 255, whatever the input holds.
            int c = (item >> 24) & 0xff;
            int m = (item >> 16) & 0xff;
            int y = (item >> 8) & 0xff;
            int k = item & 0xff;
            // Example: C, M and Y of 0 with K of 128 give r = 255 * 127 / 255 = 127, and likewise
            // for g and b. Integer division truncates.
            int r = (255 - c) * (255 - k) / 255;
            int g = (255 - m) * (255 - k) / 255;
            int b = (255 - y) * (255 - k) / 255;
            int pixel = (0xff) << 24 | (r << 16) | (g << 8) | b;

            result[x] = Color2.FromArgb(pixel);
        }

        return result;
    }

    /// <summary>
    /// Converts a packed CMYK value to an opaque color.
    /// </summary>
    /// <param name="cmyk">Packed CMYK value.</param>
    /// <returns>Opaque color.</returns>
    public static Color2 CmykToColor(int cmyk)
    {
        int c = (cmyk >> 24) & 0xff;
        int m = (cmyk >> 16) & 0xff;
        int y = (cmyk >> 8) & 0xff;
        int k = cmyk & 0xff;
        int r = (255 - c) * (255 - k) / 255;
        int g = (255 - m) * (255 - k) / 255;
        int b = (255 - y) * (255 - k) / 255;
        return Color2.FromArgb((0xff) << 24 | (r << 16) | (g << 8) | b);
    }

    /// <summary>
    /// Converts packed CMYK values to opaque ARGB values.
    /// </summary>
    /// <param name="cmyk">Packed CMYK values.</param>
    /// <returns>An array of opaque ARGB values.</returns>
    public static int[] CmykToArgb(int[] cmyk)
    {
        int x;
        int[] result = new int[cmyk.Length];

        for (x = 0; x < cmyk.Length; x++)
        {
            int item = cmyk[x];
            int c = (item >> 24) & 0xff;
            int m = (item >> 16) & 0xff;
            int y = (item >> 8) & 0xff;
            int k = item & 0xff;
            int r = (255 - c) * (255 - k) / 255;
            int g = (255 - m) * (255 - k) / 255;
            int b = (255 - y) * (255 - k) / 255;
            // Bit 31 is set, so every value in the result is negative as an int.
            result[x] = (0xff) << 24 | (r << 16) | (g << 8) | b;
        }

        return result;
    }

    /// <summary>
    /// Converts packed CMYK values to colors with the built-in color profiles.
    /// </summary>
    /// <param name="cmyk">Packed CMYK values.</param>
    /// <returns>Array of opaque colors.</returns>
    public static Color2[] ProfiledToColors(int[] cmyk)
    {
        // In this direction the primary table goes in the first slot. The RGB-to-four-channel
        // wrappers below pass the two tables the other way round.
        return TransformToColors(cmyk, LutResources.LoadPrimaryLut().ToStream(), LutResources.LoadSecondaryLut().ToStream());
    }

    /// <summary>
    /// Converts packed CMYK values to colors with custom color profiles.
    /// </summary>
    /// <param name="cmyk">Packed CMYK values.</param>
    /// <param name="neutralTosRGB_lut">Color profile lookup table.</param>
    /// <param name="sRGBToNeutral_lut">Color profile lookup table.</param>
    /// <returns>Array of opaque colors.</returns>
    public static Color2[] TransformToColors(int[] cmyk, Stream neutralTosRGB_lut, Stream sRGBToNeutral_lut)
    {
        double[] outCompressed, outLut;

        // One transform is built and then reused for every pixel in the array.
        ColorTransform lut = new ColorTransform(neutralTosRGB_lut, sRGBToNeutral_lut);

        outLut = new double[3];
        outCompressed = new double[4];

        Color2[] result = new Color2[cmyk.Length];

        int x;
        for (x = 0; x < cmyk.Length; x++)
        {
            int item = cmyk[x];
            // Each byte is scaled to 0..1 before the lookup. For example, 255 becomes 1.0 and 0
            // becomes 0.0.
            outCompressed[0] = ((item >> 24) & 0xff) / 255.0;
            outCompressed[1] = ((item >> 16) & 0xff) / 255.0;
            outCompressed[2] = ((item >> 8) & 0xff) / 255.0;
            outCompressed[3] = ((item) & 0xff) / 255.0;

            lut.Transform(outCompressed, outLut);

            // The value is cast to byte with no clamping. The Clamped and Inverted variants clamp
            // to 0..255 before the cast.
            int r = (byte)(outLut[0] * 255);
            int g = (byte)(outLut[1] * 255);
            int b = (byte)(outLut[2] * 255);
            int transparency = (0xff) << 24 | (r << 16) | (g << 8) | b;

            result[x] = Color2.FromArgb(transparency);
        }

        return result;
    }

    /// <summary>
    /// Converts a packed CMYK value to a color with the built-in color profiles.
    /// </summary>
    /// <param name="cmyk">Packed CMYK value.</param>
    /// <returns>Opaque color.</returns>
    public static Color2 TransformToColor(int cmyk)
    {
        return TransformPixelToColor(cmyk, LutResources.LoadPrimaryLut().ToStream(), LutResources.LoadSecondaryLut().ToStream());
    }

    /// <summary>
    /// Converts a packed CMYK value to a color with custom color profiles.
    /// </summary>
    /// <param name="cmyk">Packed CMYK value.</param>
    /// <param name="neutralTosRGB_lut">Color profile lookup table.</param>
    /// <param name="sRGBToNeutral_lut">Color profile lookup table.</param>
    /// <returns>Opaque color.</returns>
    public static Color2 TransformPixelToColor(int cmyk, Stream neutralTosRGB_lut, Stream sRGBToNeutral_lut)
    {
        ColorTransform lut = new ColorTransform(neutralTosRGB_lut, sRGBToNeutral_lut);
        double[] outLut = new double[3];
        double[] outCompressed = new double[4];

        outCompressed[0] = ((cmyk >> 24) & 0xff) / 255.0;
        outCompressed[1] = ((cmyk >> 16) & 0xff) / 255.0;
        outCompressed[2] = ((cmyk >> 8) & 0xff) / 255.0;
        outCompressed[3] = ((cmyk) & 0xff) / 255.0;

        lut.Transform(outCompressed, outLut);

        int r = (byte)(outLut[0] * 255);
        int g = (byte)(outLut[1] * 255);
        int b = (byte)(outLut[2] * 255);
        return Color2.FromArgb((0xff) << 24 | (r << 16) | (g << 8) | b);
    }

    /// <summary>
    /// Converts an array of colors to packed four-channel values with custom color profiles.
    /// </summary>
    /// <param name="array">Array of colors.</param>
    /// <param name="neutralTosRGB_lut">Color profile lookup table.</param>
    /// <param name="sRGBToNeutral_lut">Color profile lookup table.</param>
    /// <returns>An array of packed values.</returns>
    public static int[] TransformToArgb(Color2[] array, Stream neutralTosRGB_lut, Stream sRGBToNeutral_lut)
    {
        // This direction takes three inputs and returns four outputs, the reverse of the array
        // sizes used in TransformToColors.
        double[] outCompressed = new double[3];
        double[] outLut = new double[4];

        ColorTransform lut = new ColorTransform(neutralTosRGB_lut, sRGBToNeutral_lut);
        int[] result = new int[array.Length];

        int x;
        for (x = 0; x < array.Length; x++)
        {
            // The alpha of the colour is ignored, and it does not appear in the result.
            int item = array[x].ToArgb();
            outCompressed[0] = ((item >> 16) & 0xff) / 255.0;
            outCompressed[1] = ((item >> 8) & 0xff) / 255.0;
            outCompressed[2] = ((item) & 0xff) / 255.0;

            lut.Transform(outCompressed, outLut);

            int c = (byte)(outLut[0] * 255);
            int m = (byte)(outLut[1] * 255);
            int y = (byte)(outLut[2] * 255);
            int k = (byte)(outLut[3] * 255);

            result[x] = (c << 24) | (m << 16) | (y << 8) | k;
        }
        return result;
    }

    /// <summary>
    /// Converts ARGB values to packed four-channel values with custom color profiles, clamping each channel.
    /// </summary>
    /// <param name="argb">ARGB to convert.</param>
    /// <param name="neutralTosRGB_lut">Color profile lookup table.</param>
    /// <param name="sRGBToNeutral_lut">Color profile lookup table.</param>
    /// <returns>An array of packed values.</returns>
    public static int[] TransformArgbClamped(int[] argb, Stream neutralTosRGB_lut, Stream sRGBToNeutral_lut)
    {
        double[] outCompressed = new double[3];
        double[] outLut = new double[4];

        ColorTransform lut = new ColorTransform(neutralTosRGB_lut, sRGBToNeutral_lut);
        int[] result = new int[argb.Length];

        int x;
        for (x = 0; x < argb.Length; x++)
        {
            int item = argb[x];
            outCompressed[0] = ((item >> 16) & 0xff) / 255.0;
            outCompressed[1] = ((item >> 8) & 0xff) / 255.0;
            outCompressed[2] = ((item) & 0xff) / 255.0;

            lut.Transform(outCompressed, outLut);

            // Clamping keeps a lookup result outside 0..1 inside 0..255 before the byte cast.
            int c = (byte)GeometryMath.Clamp(outLut[0] * 255, 0.0, 255.0);
            int m = (byte)GeometryMath.Clamp(outLut[1] * 255, 0.0, 255.0);
            int y = (byte)GeometryMath.Clamp(outLut[2] * 255, 0.0, 255.0);
            int k = (byte)GeometryMath.Clamp(outLut[3] * 255, 0.0, 255.0);

            result[x] = (c << 24) | (m << 16) | (y << 8) | k;
        }

        return result;
    }

    /// <summary>
    /// Converts ARGB values with custom color profiles, inverting each clamped channel and placing the last one in the highest byte.
    /// </summary>
    /// <param name="argb">ARGB to convert.</param>
    /// <param name="neutralTosRGB_lut">Color profile lookup table.</param>
    /// <param name="sRGBToNeutral_lut">Color profile lookup table.</param>
    /// <returns>An array of packed values.</returns>
    public static int[] TransformArgbInverted(int[] argb, Stream neutralTosRGB_lut, Stream sRGBToNeutral_lut)
    {
        double[] outCompressed = new double[3];
        double[] outLut = new double[4];

        ColorTransform lut = new ColorTransform(neutralTosRGB_lut, sRGBToNeutral_lut);
        int[] result = new int[argb.Length];

        int x;
        for (x = 0; x < argb.Length; x++)
        {
            int item = argb[x];
            outCompressed[0] = ((item >> 16) & 0xff) / 255.0;
            outCompressed[1] = ((item >> 8) & 0xff) / 255.0;
            outCompressed[2] = ((item) & 0xff) / 255.0;

            lut.Transform(outCompressed, outLut);

            // Each clamped channel is subtracted from 255. For example, a lookup result of 0.2
            // gives (byte)51, so the stored value is 204.
            int r = 255 - (byte)GeometryMath.Clamp(outLut[0] * 255, 0.0, 255.0);
            int g = 255 - (byte)GeometryMath.Clamp(outLut[1] * 255, 0.0, 255.0);
            int b = 255 - (byte)GeometryMath.Clamp(outLut[2] * 255, 0.0, 255.0);
            int a = 255 - (byte)GeometryMath.Clamp(outLut[3] * 255, 0.0, 255.0);

            // The fourth lookup output goes in the top byte, where ARGB keeps alpha, and the first
            // three fill bits 16-23, 8-15 and 0-7.
            result[x] = (a << 24) | (r << 16) | (g << 8) | b;
        }

        return result;
    }

    /// <summary>
    /// Converts an array of ARGB32 pixels to bytes with custom color profiles.
    /// </summary>
    /// <param name="argb">ARGB32 pixels to convert.</param>
    /// <param name="index">Start position of converting.</param>
    /// <param name="len">How many pixels to convert.</param>
    /// <param name="neutralTosRGB_lut">Color profile lookup table.</param>
    /// <param name="sRGBToNeutral_lut">Color profile lookup table.</param>
    /// <returns>Converted bytes.</returns>
    public static byte[] ToCmykBytesWithStreams(int[] argb, int index, int len, Stream neutralTosRGB_lut, Stream sRGBToNeutral_lut)
    {
        CheckArrayRange(argb, index, len);

        // This allocates exactly len * 4 bytes, matching the size FillCmykBytes checks for.
        byte[] result = new byte[len * 4];

        FillCmykBytes(argb, index, len, result, 0, neutralTosRGB_lut, sRGBToNeutral_lut);

        return result;
    }

    /// <summary>
    /// Converts an array of ARGB32 pixels to bytes with custom color profiles, followed by the original alpha-channel.
    /// </summary>
    /// <param name="argb">ARGB32 pixels to convert.</param>
    /// <param name="index">Start position of converting.</param>
    /// <param name="len">How many pixels to convert.</param>
    /// <param name="neutralTosRGB_lut">Color profile lookup table.</param>
    /// <param name="sRGBToNeutral_lut">Color profile lookup table.</param>
    /// <returns>Converted bytes.</returns>
    public static byte[] ToCmykAlphaBytesWithStreams(int[] argb, int index, int len, Stream neutralTosRGB_lut, Stream sRGBToNeutral_lut)
    {
        CheckArrayRange(argb, index, len);

        byte[] result = new byte[len * 5];

        FillCmykAlphaBytes(argb, index, len, result, 0, neutralTosRGB_lut, sRGBToNeutral_lut);

        return result;
    }

    /// <summary>
    /// Converts an array of colors with the built-in color profiles.
    /// </summary>
    /// <param name="array">Array of colors.</param>
    /// <returns>An array of packed values.</returns>
    public static int[] ToArgbWithProfiles(Color2[] array)
    {
        // The secondary table fills the neutralTosRGB slot here, the reverse of ProfiledToColors.
        return TransformToArgb(array, LutResources.LoadSecondaryLut().ToStream(), LutResources.LoadPrimaryLut().ToStream());
    }

    /// <summary>
    /// Converts ARGB values with the built-in color profiles, clamping each channel.
    /// </summary>
    /// <param name="argb">ARGB to convert.</param>
    /// <returns>An array of packed values.</returns>
    public static int[] ToArgbClamped(int[] argb)
    {
        return TransformArgbClamped(argb, LutResources.LoadSecondaryLut().ToStream(), LutResources.LoadPrimaryLut().ToStream());
    }

    /// <summary>
    /// Converts ARGB values with the built-in color profiles, inverting each channel.
    /// </summary>
    /// <param name="argb">ARGB to convert.</param>
    /// <returns>An array of packed values.</returns>
    public static int[] ToArgbInverted(int[] argb)
    {
        return TransformArgbInverted(argb, LutResources.LoadSecondaryLut().ToStream(), LutResources.LoadPrimaryLut().ToStream());
    }

    /// <summary>
    /// Converts a color with the built-in color profiles.
    /// </summary>
    /// <param name="color">Color to convert.</param>
    /// <returns>Packed value.</returns>
    public static int ProfiledCmykPixel(Color2 color)
    {
        return TransformToCmykPixel(color, LutResources.LoadSecondaryLut().ToStream(), LutResources.LoadPrimaryLut().ToStream());
    }

    /// <summary>
    /// Converts an ARGB color with the built-in color profiles, clamping each channel.
    /// </summary>
    /// <param name="color">ARGB color.</param>
    /// <returns>Packed value.</returns>
    public static int ToCmykPixelClamped(int color)
    {
        return TransformToCmykPixelClamped(color, LutResources.LoadSecondaryLut().ToStream(), LutResources.LoadPrimaryLut().ToStream());
    }

    /// <summary>
    /// Converts an ARGB color with the built-in color profiles, inverting each channel.
    /// </summary>
    /// <param name="color">ARGB color.</param>
    /// <returns>Packed value.</returns>
    public static int ToInvertedPixel(int color)
    {
        return TransformToInvertedPixel(color, LutResources.LoadSecondaryLut().ToStream(), LutResources.LoadPrimaryLut().ToStream());
    }

    /// <summary>
    /// Converts a color with custom color profiles.
    /// </summary>
    /// <param name="color">Color to convert.</param>
    /// <param name="neutralTosRGB_lut">Color profile lookup table.</param>
    /// <param name="sRGBToNeutral_lut">Color profile lookup table.</param>
    /// <returns>Packed value.</returns>
    public static int TransformToCmykPixel(Color2 color, Stream neutralTosRGB_lut, Stream sRGBToNeutral_lut)
    {
        ColorTransform lut = new ColorTransform(neutralTosRGB_lut, sRGBToNeutral_lut);
        double[] outCompressed = new double[3];
        double[] outLut = new double[4];
        int item = color.ToArgb();
        outCompressed[0] = ((item >> 16) & 0xff) / 255.0;
        outCompressed[1] = ((item >> 8) & 0xff) / 255.0;
        outCompressed[2] = ((item) & 0xff) / 255.0;

        lut.Transform(outCompressed, outLut);

        int c = (byte)(outLut[0] * 255);
        int m = (byte)(outLut[1] * 255);
        int y = (byte)(outLut[2] * 255);
        int k = (byte)(outLut[3] * 255);
        return (c << 24) | (m << 16) | (y << 8) | k;
    }

    /// <summary>
    /// Converts an ARGB color with custom color profiles, clamping each channel.
    /// </summary>
    /// <param name="color">ARGB color.</param>
    /// <param name="neutralTosRGB_lut">Color profile lookup table.</param>
    /// <param name="sRGBToNeutral_lut">Color profile lookup table.</param>
    /// <returns>Packed value.</returns>
    public static int TransformToCmykPixelClamped(int color, Stream neutralTosRGB_lut, Stream sRGBToNeutral_lut)
    {
        ColorTransform lut = new ColorTransform(neutralTosRGB_lut, sRGBToNeutral_lut);
        double[] outCompressed = new double[3];
        double[] outLut = new double[4];
        outCompressed[0] = ((color >> 16) & 0xff) / 255.0;
        outCompressed[1] = ((color >> 8) & 0xff) / 255.0;
        outCompressed[2] = ((color) & 0xff) / 255.0;

        lut.Transform(outCompressed, outLut);

        int c = (byte)GeometryMath.Clamp(outLut[0] * 255, 0.0, 255.0);
        int m = (byte)GeometryMath.Clamp(outLut[1] * 255, 0.0, 255.0);
        int y = (byte)GeometryMath.Clamp(outLut[2] * 255, 0.0, 255.0);
        int k = (byte)GeometryMath.Clamp(outLut[3] * 255, 0.0, 255.0);
        return (c << 24) | (m << 16) | (y << 8) | k;
    }

    /// <summary>
    /// Converts an ARGB color with custom color profiles, inverting each clamped channel and placing the last one in the highest byte.
    /// </summary>
    /// <param name="color">ARGB color.</param>
    /// <param name="neutralTosRGB_lut">Color profile lookup table.</param>
    /// <param name="sRGBToNeutral_lut">Color profile lookup table.</param>
    /// <returns>Packed value.</returns>
    public static int TransformToInvertedPixel(int color, Stream neutralTosRGB_lut, Stream sRGBToNeutral_lut)
    {
        ColorTransform lut = new ColorTransform(neutralTosRGB_lut, sRGBToNeutral_lut);
        double[] outCompressed = new double[3];
        double[] outLut = new double[4];
        outCompressed[0] = ((color >> 16) & 0xff) / 255.0;
        outCompressed[1] = ((color >> 8) & 0xff) / 255.0;
        outCompressed[2] = ((color) & 0xff) / 255.0;

        lut.Transform(outCompressed, outLut);

        int r = 255 - (byte)GeometryMath.Clamp(outLut[0] * 255, 0.0, 255.0);
        int g = 255 - (byte)GeometryMath.Clamp(outLut[1] * 255, 0.0, 255.0);
        int b = 255 - (byte)GeometryMath.Clamp(outLut[2] * 255, 0.0, 255.0);
        int a = 255 - (byte)GeometryMath.Clamp(outLut[3] * 255, 0.0, 255.0);
        return (a << 24) | (r << 16) | (g << 8) | b;
    }

    /// <summary>
    /// Converts ARGB pixels to four bytes each with custom color profiles.
    /// </summary>
    /// <param name="argb">Source color values.</param>
    /// <param name="index">Start position of converting.</param>
    /// <param name="len">How many pixels to convert.</param>
    /// <param name="target">Target buffer where to write progressively converted pixels.</param>
    /// <param name="targetIndex">Where we should start writing in the target buffer.</param>
    /// <param name="neutralTosRGB_lut">Color profile lookup table.</param>
    /// <param name="sRGBToNeutral_lut">Color profile lookup table.</param>
    /// <returns>Same buffer where we wrote converted pixels.</returns>
    internal static byte[] FillCmykBytes(int[] argb, int index, int len, byte[] target, int targetIndex,
        Stream neutralTosRGB_lut, Stream sRGBToNeutral_lut)
    {
        // The last argument is the number of bytes written per pixel. The check requires the
        // target to have room for len pixels of 4 bytes starting at targetIndex.
        CheckArrayRange(argb, index, len, target, targetIndex, 4);

        // This path uses float buffers, while the array and pixel variants above use double.
        var outCompressed = new float[3];
        var outLut = new float[4];

        ColorTransform lut = new ColorTransform(neutralTosRGB_lut, sRGBToNeutral_lut);

        // After the range check, index + len never exceeds argb.Length, so this is index + len.
        int end = Math.Min(index + len, argb.Length);

        int targIndex = targetIndex;
        int i;
        for (i = index; i < end; i++)
        {
            var item = argb[i];
            outCompressed[0] = ((item >> 16) & 0xff) / 255.0f;
            outCompressed[1] = ((item >> 8) & 0xff) / 255.0f;
            outCompressed[2] = ((item) & 0xff) / 255.0f;

            lut.Transform(outCompressed, outLut);

            target[targIndex++] = (byte) (outLut[0] * 255);
            target[targIndex++] = (byte) (outLut[1] * 255);
            target[targIndex++] = (byte) (outLut[2] * 255);
            // No clamping is done before these byte casts.
            target[targIndex++] = (byte) (outLut[3] * 255);

        }
        return target;
    }

    /// <summary>
    /// Converts ARGB pixels to four bytes each with custom color profiles, followed by the original alpha value.
    /// </summary>
    /// <param name="argb">Source color values.</param>
    /// <param name="index">Start position of converting.</param>
    /// <param name="len">How many pixels to convert.</param>
    /// <param name="target">Target buffer where to write progressively converted pixels.</param>
    /// <param name="targetIndex">Where we should start writing in the target buffer.</param>
    /// <param name="neutralTosRGB_lut">Color profile lookup table.</param>
    /// <param name="sRGBToNeutral_lut">Color profile lookup table.</param>
    /// <returns>Same buffer where we wrote converted pixels.</returns>
    internal static byte[] FillCmykAlphaBytes(int[] argb, int index, int len, byte[] target, int targetIndex,
        Stream neutralTosRGB_lut, Stream sRGBToNeutral_lut)
    {
        CheckArrayRange(argb, index, len, target, targetIndex, 5);

        var outCompressed = new float[3];
        var outLut = new float[4];

        ColorTransform lut = new ColorTransform(neutralTosRGB_lut, sRGBToNeutral_lut);

        int end = Math.Min(index + len, argb.Length);

        int targIndex = targetIndex;
        int i;
        for (i = index; i < end; i++)
        {
            var item = argb[i];
            outCompressed[0] = ((item >> 16) & 0xff) / 255.0f;
            outCompressed[1] = ((item >> 8) & 0xff) / 255.0f;
            outCompressed[2] = ((item) & 0xff) / 255.0f;

            lut.Transform(outCompressed, outLut);

            target[targIndex++] = (byte)(outLut[0] * 255);
            target[targIndex++] = (byte)(outLut[1] * 255);
            target[targIndex++] = (byte)(outLut[2] * 255);
            target[targIndex++] = (byte)(outLut[3] * 255);
            // This byte is the source alpha, written unchanged after the four lookup bytes.
            target[targIndex++] = (byte)(item >> 24);
        }

        return target;
    }

    /// <summary>
    /// Writes ARGB pixels as C, M, Y, K bytes.
    /// </summary>
    /// <param name="argb">Original array to convert.</param>
    /// <param name="index">Start position of converting.</param>
    /// <param name="len">How many pixels to convert.</param>
    /// <param name="target">Target buffer where to write progressively converted pixels.</param>
    /// <param name="targetIndex">Where we should start writing in the target buffer.</param>
    internal static void WriteCmyk(int[] argb, int index, int len, byte[] target, int targetIndex)
    {
        // This check runs before any write, so a short target throws without writing anything.
        CheckArrayRange(argb, index, len, target, targetIndex, 4);

        int end = Math.Min(index + len, argb.Length);
        int targIndex = targetIndex;

        for (int it = index; it < end; it++)
        {
            int item = argb[it];
            // The pixel is written straight into the target without an intermediate packed int.
            // The first byte comes from bits 16-23, the second from bits 8-15 and the third from
            // the low byte.
            int transparency = Math.Min(Math.Min(255 - (item & 255), 255 - ((item >> 8) & 255)), 255 - ((item >> 16) & 255));
            if (transparency < 255)
            {
                int transColor = 255 - transparency;
                target[targIndex++] = (byte)(255 * (transColor - ((item >> 16) & 255)) / transColor);
                target[targIndex++] = (byte)(255 * (transColor - ((item >> 8) & 255)) / transColor);
                target[targIndex++] = (byte)(255 * (transColor - ((item) & 255)) / transColor);
                target[targIndex++] = (byte)(transparency);
            }
            else
            {
                // All three colour channels are 0 here, so only the last byte, 255, is non-zero.
                target[targIndex++] = 0;
                target[targIndex++] = 0;
                target[targIndex++] = 0;
                target[targIndex++] = (byte)transparency;
            }
        }
    }

    /// <summary>
    /// Writes ARGB pixels as C, M, Y, K bytes followed by the original alpha value.
    /// </summary>
    /// <param name="argb">Original array to convert.</param>
    /// <param name="index">Start position of converting.</param>
    /// <param name="len">How many pixels to convert.</param>
    /// <param name="target">Target buffer where to write progressively converted pixels.</param>
    /// <param name="targetIndex">Where we should start writing in the target buffer.</param>
    internal static void WriteCmykAlpha(int[] argb, int index, int len, byte[] target, int targetIndex)
    {
        CheckArrayRange(argb, index, len, target, targetIndex, 5);

        int end = Math.Min(index + len, argb.Length);

        int targIndex = targetIndex;

        for (int it = index; it < end; it++)
        {
            int item = argb[it];
            int transparency = Math.Min(Math.Min(255 - (item & 255), 255 - ((item >> 8) & 255)), 255 - ((item >> 16) & 255));
            if (transparency < 255)
            {
                int transColor = 255 - transparency;
                target[targIndex++] = (byte)(255 * (transColor - ((item >> 16) & 255)) / transColor);
                target[targIndex++] = (byte)(255 * (transColor - ((item >> 8) & 255)) / transColor);
                target[targIndex++] = (byte)(255 * (transColor - ((item) & 255)) / transColor);
                target[targIndex++] = (byte)(transparency);
                // Alpha is written in both branches, so every pixel always takes exactly 5 bytes.
                target[targIndex++] = (byte)((item >> 24) & 255);
            }
            else
            {
                target[targIndex++] = 0;
                target[targIndex++] = 0;
                target[targIndex++] = 0;
                target[targIndex++] = (byte)transparency;
                target[targIndex++] = (byte)((item >> 24) & 255);
            }
        }
    }

    private static void CheckByteRange(int value, string name)
    {
        // This rejects both negative values and values above 255. For example, -1 & 255 is 255,
        // which is not equal to -1.
        if ((value & 255) != value)
        {
            throw new ArgumentOutOfRangeException("Parameter " + name + " must have value 0-255.");
        }
    }

    private static void CheckArrayRange(int[] array, int index, int len)
    {
        // An empty range at the very end is accepted. For example, index = Length with len = 0
        // passes.
        if (array.Length < index + len)
        {
            throw new ArgumentOutOfRangeException("index+len", "Array does not have enough elements");
        }
    }

    private static void CheckArrayRange(int[] array, int index, int len, byte[] target, int targetIndex, int bpp)
    {
        CheckArrayRange(array, index, len);
        // The target needs len * bpp bytes starting at targetIndex. For example, 10 pixels at bpp
        // 5 from targetIndex 3 need Length of at least 53.
        if (target.Length < targetIndex + len * bpp)
        {
            throw new ArgumentOutOfRangeException("index+len", "Array does not have enough elements");
        }
    }
}
