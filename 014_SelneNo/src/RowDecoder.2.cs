using System;
using SelneNo.FileFormats.Png;

internal static class RowDecoder
{
    /// <summary>
    /// Recovers filtered scanline.
    /// </summary>
    public static void DecodeScanline(byte[] filtered, int offset, byte[] previous, int previousOffset, byte[] result, int bytesPerPixel)
    {
        // filtered[offset] is the filter type byte and data starts at offset + 1; result.Length
        // bytes are decoded. previous must always hold a row.
        switch ((PngFilterType)filtered[offset])
        {
            case PngFilterType.None:
                RowDecoder.DecodeNoneFilter(filtered, offset, result, bytesPerPixel);
                break;
            case PngFilterType.Sub:
                RowDecoder.DecodeSubFilter(filtered, offset, result, bytesPerPixel);
                break;
            case PngFilterType.Up:
                RowDecoder.DecodeUpFilter(filtered, offset, previous, previousOffset, result);
                break;
            case PngFilterType.Avg:
                RowDecoder.DecodeAverageFilter(filtered, offset, previous, previousOffset, result, bytesPerPixel);
                break;
            case PngFilterType.Paeth:
                RowDecoder.DecodePaethFilter(filtered, offset, previous, previousOffset, result, bytesPerPixel);
                break;
            default:
                // Unknown filter bytes are rejected here. Each Decode method also checks its own
                // type when called directly.
                throw new ArgumentOutOfRangeException("filterType", "Unknown filter type");
        }
    }

    public static void DecodeUpFilter(byte[] filtered, int offset, byte[] previous, int previousOffset, byte[] result)
    {
        RowDecoder.EnsureFilterType(filtered, offset, PngFilterType.Up);
        var start = offset + 1;

        for (int index = 0; index < result.Length; index++)
        {
            // Byte casts wrap modulo 256, which undoes the modulo-256 subtraction of filtering.
            result[index] = (byte)(filtered[start + index] + previous[previousOffset + index]);
        }
    }

    public static void DecodeSubFilter(byte[] filtered, int offset, byte[] result, int bytesPerPixel)
    {
        RowDecoder.EnsureFilterType(filtered, offset, PngFilterType.Sub);

        int source = 1;

        int target = 0;
        // The first bytesPerPixel bytes have no left neighbour, which counts as zero, so they are
        // copied as they are.
        for (; source <= bytesPerPixel; source++)
        {
            result[target++] = filtered[offset + source];
        }

        // source runs up to result.Length inclusive, because filtered data is one byte ahead of
        // result.
        while (source <= result.Length)
        {
            result[target] = (byte)(filtered[offset + source] + result[target - bytesPerPixel]);

            source++;
            target++;
        }
    }

    public static void DecodeNoneFilter(byte[] filtered, int offset, byte[] result, int bytesPerPixel)
    {
        RowDecoder.EnsureFilterType(filtered, offset, PngFilterType.None);
        Buffer.BlockCopy(filtered, offset + 1, result, 0, result.Length);
    }

    /// <summary>
    /// The Paeth filter computes a simple linear function of the three neighboring pixels (left, above, upper 
    /// left), then chooses as predictor the neighboring pixel closest to the computed value. This technique is due to 
    /// Alan W. Paeth
    /// </summary>
    public static void DecodePaethFilter(byte[] filtered, int offset, byte[] previous, int previousOffset, byte[] result, int bytesPerPixel)
    {
        RowDecoder.EnsureFilterType(filtered, offset, PngFilterType.Paeth);

        int target;

        int source = 1;

        // With left and upper-left both zero the predictor picks above, so the first pixel adds
        // above directly.
        for (target = 0; source <= bytesPerPixel; source++)
        {
            byte above = previous[previousOffset + target];
            result[target] = (byte)(filtered[offset + source] + above);
            target++;
        }

        while (source <= result.Length)
        {
            byte left = result[target - bytesPerPixel];
            var abovePosition = previousOffset + target;

            byte above = previous[abovePosition];
            byte aboveLeft = previous[abovePosition - bytesPerPixel];

            result[target] = (byte)(filtered[offset + source] + RowDecoder.PaethPredictor(left, above, aboveLeft));

            source++;
            target++;
        }
    }

    /// <summary>
    /// The filtering rule for bytes labeled Avg is to subtract the floor of the average of the left and 
    /// above neighbors from the current pixel. Breaking ties in favor of the left neighbor allows this 
    /// rule to be computed scanline-parallel. The average of two bytes a and b is floor((a+b)/2), which 
    /// can be computed portably as (a+b)>>1 — note that this sum cannot overflow. For the first scanline 
    /// of an image or strip all of the pixels above this one are taken to be zero.
    /// </summary>
    public static void DecodeAverageFilter(byte[] filtered, int offset, byte[] previous, int previousOffset, byte[] result, int bytesPerPixel)
    {
        RowDecoder.EnsureFilterType(filtered, offset, PngFilterType.Avg);

        int source = 1;

        int target = 0;
        // With no left neighbour the average reduces to above >> 1.
        while (source <= bytesPerPixel)
        {
            byte above = previous[previousOffset + target];
            result[target] = (byte)(filtered[offset + source] + (above >> 1));

            source++;
            target++;
        }

        while (source <= result.Length)
        {
            byte left = result[target - bytesPerPixel];
            byte above = previous[previousOffset + target];

            result[target] = (byte)(filtered[offset + source] + RowDecoder.Average(left, above));

            source++;
            target++;
        }
    }

    private static int Average(byte left, byte above)
    {
        return (left + above) >> 1;
    }

    /// <summary>
    /// Ties favour left, then above. For example, left 50, above 60, upper-left 40 give estimate 70
    /// and distances 20, 10, 30, so above wins.
    /// </summary>
    private static byte PaethPredictor(byte left, byte above, byte aboveLeft)
    {
        var estimate = left + above - aboveLeft;
        var leftDistance = Math.Abs(estimate - left);
        var aboveDistance = Math.Abs(estimate - above);
        var aboveLeftDistance = Math.Abs(estimate - aboveLeft);

        if ((leftDistance <= aboveDistance) && (leftDistance <= aboveLeftDistance))
        {
            return left;
        }
        else if (aboveDistance <= aboveLeftDistance)
        {
            return above;
        }
        else
        {
            return aboveLeft;
        }
    }

    private static void EnsureFilterType(byte[] filtered, int offset, PngFilterType filterType)
    {
        if (filtered[offset] != (byte)filterType)
        {
            throw new InvalidOperationException("Unknown filter type");
        }
    }
}
