/*
 * Gathers the DXT texture helpers: a format test, a compressed-size formula, and Decode and Encode
 * entry points that check their arrays and hand Dxt1 work to Dxt1Coder. Dxt1 is the only format
 * either entry point accepts; any other raises NotSupportedException naming the format.
 */
using System;

internal static class DxtCodec
{
    public static bool IsDxt1(
       ColorModel2 format)
    {
        return format == ColorModel2.Dxt1;
    }
    /// <summary>
    /// Calculates the number of bytes needed to store a compressed texture with specified width and height.
    /// </summary>
    /// <param name="width">The target width.</param>
    /// <param name="height">The target height.</param>
    /// <returns>Compressed bytes count.</returns>
    public static int ComputeDxt1Size(
       int width,
       int height)
    {
        // The block counts for each axis come from TileMath.CountBlocks, and their product times 8
        // is the byte total, so a 2 by 3 block grid needs 48 bytes.
        int blocksWide = TileMath.CountBlocks(width);
        int blocksHigh = TileMath.CountBlocks(height);

        /*
            8 bytes per Dxt-1 block.
         */
        return blocksWide * blocksHigh * 8;
    }

    public static void Decode(
       ColorModel2 format,
       int[] pixels,
       byte[] data,
       ImageRegion region)
    {
        // Null arrays are rejected before the format test, so they raise ArgumentNullException
        // even for an unsupported format; region is passed on unchecked.
        if (pixels == null)
            throw new ArgumentNullException(
               "pixels");

        if (data == null)
            throw new ArgumentNullException(
               "data");

        if (format == ColorModel2.Dxt1)
        {
            Dxt1Coder.d(
               pixels,
               data,
               region);

            return;
        }

        throw new NotSupportedException(
           string.Format(
              "Specified format {0} is not supported.",
              format));
    }

    public static void Encode(
       ColorModel2 format,
       int[] pixels,
       byte[] data,
       ImageRegion region)
    {
        if (pixels == null)
            throw new ArgumentNullException("pixels");

        if (data == null)
            throw new ArgumentNullException("data");

        if (format == ColorModel2.Dxt1)
        {
            Dxt1Coder.v(
               pixels,
               data,
               region);

            return;
        }

        throw new NotSupportedException(
           string.Format(
              "Specified format {0} is not supported.",
              format));
    }
}
