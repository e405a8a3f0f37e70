/*
 * Converts RGB colour data to four-byte CMYK, either through an ICC-style profile transform or
 * through a fixed arithmetic formula. The constructor decides which path is used: the profile
 * transform is built only when both profile streams are supplied. Each public entry point then
 * checks profileTransform and dispatches to the matching helper. Input comes either as packed RGB
 * byte triples or as packed int pixels. Every path writes C, M, Y, K bytes stored inverted, so a
 * channel value of 0 is written as 255.
 */
using System;
using System.IO;

internal sealed class IccColorConverter : ColorTransformBase
{
    public IccColorConverter(IProcessor processor, Stream inputProfile, Stream outputProfile)
    {
        this.bsx = processor;
        this.v = PixelFormat2.GetCmyk32();
        // With either stream null, profileTransform stays null and every later conversion falls
        // back to the arithmetic formula.
        if (inputProfile != null && outputProfile != null)
        {
            this.profileTransform = new ColorTransform();
            // A DataException while reading the input profile is caught and a built-in table from
            // LutResources is supplied instead, so a malformed profile does not abort
            // construction. The output profile below gets the same treatment with a different
            // table.
            try
            {
                this.profileTransform.d(inputProfile);
            }
            catch (DataException)
            {
                this.profileTransform.d(LutResources.LoadSecondaryLut().lht());
            }
            try
            {
                this.profileTransform.d(outputProfile);
            }
            catch (DataException)
            {
                this.profileTransform.d(LutResources.LoadPrimaryLut().lht());
            }
        }
    }

    /// <summary>
    /// Matches the four bytes (C, M, Y, K) that every conversion path writes per pixel.
    /// </summary>
    protected override byte OutputChannelCount()
    {
        return 4;
    }

    protected override void ConvertToCmyk(byte[] source, byte[] destination)
    {
        if (this.profileTransform != null)
        {
            this.ConvertWithProfile(source, destination, this.profileTransform);
            return;
        }
        this.ConvertSimple(source, destination);
    }

    protected override void ConvertPixelsToCmyk(int[] pixels, int offset, int count, byte[] destination, int destinationOffset = 0)
    {
        if (this.profileTransform != null)
        {
            this.ConvertPixelsWithProfile(pixels, offset, count, destination, destinationOffset);
            return;
        }
        IccColorConverter.ConvertPixelsSimple(pixels, offset, count, destination, destinationOffset);
    }

    private void ConvertWithProfile(byte[] source, byte[] destination, ColorTransform transform)
    {
        int index = 0;
        if (source.Length % 3 != 0)
        {
            throw new InvalidDataFormatException();
        }
        float[] rgb = new float[3];
        float[] cmyk = new float[4];
        // The source is read as packed RGB triples; a trailing partial triple was rejected above.
        for (int i = 0; i < source.Length; i += 3)
        {
            rgb[0] = source[i] / 255f;
            rgb[1] = source[i + 1] / 255f;
            rgb[2] = source[i + 2] / 255f;
            // The same rgb and cmyk buffers are reused for every pixel; the transform writes four
            // values into cmyk on each call.
            transform.d(rgb, cmyk);
            float cyan = cmyk[0];
            float magenta = cmyk[1];
            float yellow = cmyk[2];
            float black = cmyk[3];
            // Each channel is stored as 255 * (1 - value), so 0 becomes 255 and 1 becomes 0. The
            // clamp stops out-of-range results from wrapping when cast to byte.
            destination[index++] = (byte)GeometryMath.Clamp(255f * (1f - cyan), 0f, 255f);
            destination[index++] = (byte)GeometryMath.Clamp(255f * (1f - magenta), 0f, 255f);
            destination[index++] = (byte)GeometryMath.Clamp(255f * (1f - yellow), 0f, 255f);
            destination[index++] = (byte)GeometryMath.Clamp(255f * (1f - black), 0f, 255f);
        }
    }

    private void ConvertPixelsWithProfile(int[] pixels, int offset, int count, byte[] destination, int destinationOffset)
    {
        if (this.profileTransform == null)
        {
            IccColorConverter.ConvertPixelsSimple(pixels, offset, count, destination, destinationOffset);
            return;
        }
        // Output starts at destinationOffset and advances four bytes per pixel, so destination
        // needs 4 * count bytes from there.
        int index = destinationOffset;
        byte[] output = destination;
        float[] rgb = new float[3];
        float[] cmyk = new float[4];
        for (int i = 0; i < count; i++)
        {
            int pixel = pixels[offset + i];
            // Pixels are packed ints with red in bits 16 to 23, green in bits 8 to 15 and blue in
            // bits 0 to 7; the top byte is ignored.
            rgb[0] = ((pixel >> 16) & 255) / 255f;
            rgb[1] = ((pixel >> 8) & 255) / 255f;
            rgb[2] = (pixel & 255) / 255f;
            this.profileTransform.d(rgb, cmyk);
            float cyan = cmyk[0];
            float magenta = cmyk[1];
            float yellow = cmyk[2];
            float black = cmyk[3];
            output[index++] = (byte)GeometryMath.Clamp(255f * (1f - cyan), 0f, 255f);
            output[index++] = (byte)GeometryMath.Clamp(255f * (1f - magenta), 0f, 255f);
            output[index++] = (byte)GeometryMath.Clamp(255f * (1f - yellow), 0f, 255f);
            output[index++] = (byte)GeometryMath.Clamp(255f * (1f - black), 0f, 255f);
        }
    }

    private void ConvertSimple(byte[] source, byte[] destination)
    {
        int index = 0;
        for (int i = 0; i < source.Length; i += 3)
        {
            double red = source[i] / 255.0;
            double green = source[i + 1] / 255.0;
            double blue = source[i + 2] / 255.0;
            // Black is one minus the brightest channel. For example, RGB (255, 0, 0) gives black
            // 0, cyan 0, magenta 1 and yellow 1, written as the bytes 255, 0, 0, 255.
            double black = 1.0 - Math.Max(blue, Math.Max(red, green));
            double cyan;
            double magenta;
            double yellow;
            // For black at or near 1 the divisor 1 - black is nearly zero, so C, M and Y are
            // forced to 0. Pure black (0, 0, 0) is therefore written as 255, 255, 255, 0.
            if (Math.Abs(black - 1.0) < 0.001)
            {
                double zero;
                yellow = (zero = 0.0);
                magenta = zero;
                cyan = zero;
            }
            else
            {
                cyan = (1.0 - red - black) / (1.0 - black);
                magenta = (1.0 - green - black) / (1.0 - black);
                yellow = (1.0 - blue - black) / (1.0 - black);
            }
            destination[index++] = (byte)GeometryMath.Clamp(255.0 * (1.0 - cyan), 0.0, 255.0);
            destination[index++] = (byte)GeometryMath.Clamp(255.0 * (1.0 - magenta), 0.0, 255.0);
            destination[index++] = (byte)GeometryMath.Clamp(255.0 * (1.0 - yellow), 0.0, 255.0);
            destination[index++] = (byte)GeometryMath.Clamp(255.0 * (1.0 - black), 0.0, 255.0);
        }
    }

    /// <summary>
    /// Uses the same formula as ConvertSimple but reads packed int pixels. It writes from
    /// destinationOffset rather than from the start of the array.
    /// </summary>
    private static void ConvertPixelsSimple(int[] pixels, int offset, int count, byte[] destination, int destinationOffset)
    {
        int index = destinationOffset;
        byte[] output = destination;
        for (int i = 0; i < count; i++)
        {
            int pixel = pixels[offset + i];
            double red = ((pixel >> 16) & 255) / 255.0;
            double green = ((pixel >> 8) & 255) / 255.0;
            double blue = (pixel & 255) / 255.0;
            double black = 1.0 - Math.Max(blue, Math.Max(red, green));
            double cyan;
            double magenta;
            double yellow;
            if (Math.Abs(black - 1.0) < 0.001)
            {
                double zero;
                yellow = (zero = 0.0);
                magenta = zero;
                cyan = zero;
            }
            else
            {
                cyan = (1.0 - red - black) / (1.0 - black);
                magenta = (1.0 - green - black) / (1.0 - black);
                yellow = (1.0 - blue - black) / (1.0 - black);
            }
            output[index++] = (byte)GeometryMath.Clamp(255.0 * (1.0 - cyan), 0.0, 255.0);
            output[index++] = (byte)GeometryMath.Clamp(255.0 * (1.0 - magenta), 0.0, 255.0);
            output[index++] = (byte)GeometryMath.Clamp(255.0 * (1.0 - yellow), 0.0, 255.0);
            output[index++] = (byte)GeometryMath.Clamp(255.0 * (1.0 - black), 0.0, 255.0);
        }
    }

    /// <summary>
    /// Set only in the constructor and never reassigned; null selects the formula path.
    /// </summary>
    private readonly ColorTransform profileTransform;
}
