/*
 * Turns 24- or 32-bit RGB bitmaps into 8-bit indexed grayscale bitmaps. Convert checks the format,
 * locks both images, loads a 256-step gray palette into the result, and then ConvertPixels blends
 * each pixel's channels using the three weights. The result palette maps each index to the gray of
 * the same level, so each output byte is the gray level itself.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

internal sealed class GrayscaleFilter
{
    private readonly double redWeight;

    private readonly double greenWeight;

    private readonly double blueWeight;

    public GrayscaleFilter(double red, double green, double blue)
    {
        redWeight = red;
        greenWeight = green;
        blueWeight = blue;
    }

    public static GrayscaleFilter CreateGrayscale()
    {
        // The weights add up to 1.0, so fully saturated inputs stay close to 255 after scaling.
        return new GrayscaleFilter(0.5, 0.419, 0.081);
    }

    public Bitmap Convert(Bitmap source)
    {
        // Runs before any locking, so an unsupported format throws before either bitmap is locked.
        CheckPixelFormat(source.PixelFormat);

        BitmapData sourceData = source.LockBits(new Rectangle(0, 0, source.Width, source.Height), ImageLockMode.ReadOnly,
            source.PixelFormat);
        Bitmap result = new Bitmap(source.Width, source.Height, PixelFormat.Format8bppIndexed);
        result.SetResolution(source.HorizontalResolution, source.VerticalResolution);
        // The palette has to be in place before the pixel bytes are written, because those bytes
        // are indexes into it.
        ApplyGrayPalette(result);

        BitmapData resultData = result.LockBits(new Rectangle(0, 0, source.Width, source.Height), ImageLockMode.WriteOnly,
            PixelFormat.Format8bppIndexed);

        this.ConvertPixels(sourceData, resultData);

        source.UnlockBits(sourceData);
        result.UnlockBits(resultData);
        return result;
    }

    public static void ApplyGrayPalette(Bitmap bitmap)
    {
        if (bitmap.PixelFormat != PixelFormat.Format8bppIndexed)
        {
            throw new InvalidOperationException(StringTable.GetString(1247142784));
        }

        ColorPalette palette = bitmap.Palette;

        for (int i = 0; i < 256; i++)
        {
            palette.Entries[i] = Color.FromArgb(i, i, i);
        }

        // Bitmap.Palette returns a copy, so the edited palette only takes effect once it is
        // assigned back.
        bitmap.Palette = palette;
    }

    private static void CheckPixelFormat(PixelFormat format)
    {
        switch (format)
        {
            case PixelFormat.Format24bppRgb:
            case PixelFormat.Format32bppRgb:
            case PixelFormat.Format32bppArgb:
                return;
        }

        throw new InvalidOperationException(StringTable.GetString(1247142823));
    }

    /// <summary>
    /// Convert the image specified by source into grayscale and copy it into destination.
    /// Source is assumed to be locked for reading and destination is locked for writing already.
    /// Also source pixel format is one of the supported formats:
    /// Format24bppRgb, Format32bppRgb and Format32bppArgb
    /// </summary>
    protected void ConvertPixels(BitmapData source, BitmapData destination)
    {
        int srcIndex;
        int dstIndex;
        byte[] srcBytes;
        int width = source.Width;
        byte[] dstBytes;
        int row;
        int col;
        int bytesPerPixel;
        int height = source.Height;

        // Offset to the next pixel in source image
        bytesPerPixel = source.PixelFormat == PixelFormat.Format24bppRgb ? 3 : 4;

        // Offsets to the first byte in a line
        int srcPadding = source.Stride - width * bytesPerPixel;
        // Rows are padded to the stride. For example, a width of 10 gives a stride of 12, which
        // leaves 2 padding bytes that stay 0.
        int dstPadding = destination.Stride - width;

        // Calculate integer coefficients instead of normalized
        // for faster conversion.
        int redCoef = (int)(65536 * redWeight);
        int greenCoef = (int)(65536 * greenWeight);
        int blueCoef = (int)(65536 * blueWeight);

        srcIndex = 0;
        dstIndex = 0;
        srcBytes = new byte[source.Height * source.Stride];
        Marshal.Copy(source.Scan0, srcBytes, 0, srcBytes.Length);
        dstBytes = new byte[destination.Height * destination.Stride];

        for (row = 0; row < height; row++)
        {
            for (col = 0; col < width; col++)
            {
                // GDI+ keeps pixels in blue, green, red order in memory, so red is at +2 and blue
                // is at +0.
                dstBytes[dstIndex] = (byte)((redCoef * srcBytes[srcIndex + 2] + greenCoef * srcBytes[srcIndex + 1] + blueCoef * srcBytes[srcIndex]) >> 16);

                srcIndex += bytesPerPixel;
                ++dstIndex;
            }

            srcIndex += srcPadding;
            dstIndex += dstPadding;
        }

        Marshal.Copy(dstBytes, 0, destination.Scan0, dstBytes.Length);
    }
}
