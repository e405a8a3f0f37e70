/*
 * Reverses PNG-style scanline filtering. Unfilter reads the filter-type byte at data[offset] and
 * dispatches to one of five reconstructors, each of which writes output.Length bytes taken from
 * data[offset + 1] onward. Up, Average and Paeth also read the already reconstructed previous row
 * starting at previousOffset, while Sub, Average and Paeth read bytes already written to output,
 * so output is filled strictly left to right. All sums wrap modulo 256 through the byte casts.
 */
using System;
using System.Runtime.CompilerServices;
internal static class ScanlineUnfilter
{
    public static void Unfilter(byte[] data, int offset, byte[] previous, int previousOffset, byte[] output, int bytesPerPixel)
    {
        switch((FilterType)data[offset])
        {
        case FilterType.None:
            CopyUnfiltered(data, offset, output, bytesPerPixel);
            return;
        case FilterType.Sub:
            UnfilterSub(data, offset, output, bytesPerPixel);
            return;
        case FilterType.Up:
            UnfilterUp(data, offset, previous, previousOffset, output);
            return;
        case FilterType.Average:
            UnfilterAverage(data, offset, previous, previousOffset, output, bytesPerPixel);
            return;
        case FilterType.Paeth:
            UnfilterPaeth(data, offset, previous, previousOffset, output, bytesPerPixel);
            return;
        default:
            // A type byte outside the five handled values throws before output is touched.
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405872628), ResourceStrings.GetString(-1405872621));
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void UnfilterUp(byte[] data, int offset, byte[] previous, int previousOffset, byte[] output)
    {
        EnsureFilterType(data, offset, FilterType.Up);
        int start = offset + 1;
        for(int index = 0; index < output.Length; index++)
        {
            // Each byte adds the byte at the same position in the previous row; filtered 200 over
            // a prior 100 gives 300, stored as 44.
            output[index] = (byte)(data[start + index] + previous[previousOffset + index]);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void UnfilterSub(byte[] data, int offset, byte[] output, int bytesPerPixel)
    {
        EnsureFilterType(data, offset, FilterType.Sub);
        int inIndex = 1;
        int outIndex = 0;
        // The first pixel has no left neighbour, which counts as zero, so its bytesPerPixel bytes
        // are copied unchanged.
        for(; inIndex <= bytesPerPixel; inIndex++)
        {
            output[outIndex++] = data[offset + inIndex];
        }
        while(inIndex <= output.Length)
        {
            // inIndex stays one ahead of outIndex because of the type byte, so the loop stops
            // after output.Length bytes.
            output[outIndex] = (byte)(data[offset + inIndex] + output[outIndex - bytesPerPixel]);
            inIndex++;
            outIndex++;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void CopyUnfiltered(byte[] data, int offset, byte[] output, int bytesPerPixel)
    {
        EnsureFilterType(data, offset, FilterType.None);
        Buffer.BlockCopy(data, offset + 1, output, 0, output.Length);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void UnfilterPaeth(byte[] data, int offset, byte[] previous, int previousOffset, byte[] output, int bytesPerPixel)
    {
        EnsureFilterType(data, offset, FilterType.Paeth);
        int outIndex;
        int inIndex = 1;
        outIndex = 0;
        int abovePosition;
        // With left and upper-left counted as zero the predictor always yields the byte above, so
        // the first pixel adds it directly.
        while(inIndex <= bytesPerPixel)
        {
            byte above = previous[previousOffset + outIndex];
            output[outIndex] = (byte)(data[offset + inIndex] + above);
            inIndex++;
            outIndex++;
        }
        while(inIndex <= output.Length)
        {
            byte left = output[outIndex - bytesPerPixel];
            abovePosition = previousOffset + outIndex;
            byte up = previous[abovePosition];
            // outIndex is at least bytesPerPixel here, so the upper-left read stays inside the
            // previous row.
            byte upperLeft = previous[abovePosition - bytesPerPixel];
            output[outIndex] = (byte)(data[offset + inIndex] + PaethPredictor(left, up, upperLeft));
            inIndex++;
            outIndex++;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void UnfilterAverage(byte[] data, int offset, byte[] previous, int previousOffset, byte[] output, int bytesPerPixel)
    {
        EnsureFilterType(data, offset, FilterType.Average);
        int inIndex = 1;
        int outIndex = 0;
        while(inIndex <= bytesPerPixel)
        {
            byte above = previous[previousOffset + outIndex];
            // With no left pixel the predictor is the byte above halved; an above byte of 9 adds
            // 4.
            output[outIndex] = (byte)(data[offset + inIndex] + (above >> 1));
            inIndex++;
            outIndex++;
        }
        while(inIndex <= output.Length)
        {
            byte left = output[outIndex - bytesPerPixel];
            byte above = previous[previousOffset + outIndex];
            output[outIndex] = (byte)(data[offset + inIndex] + Average(left, above));
            inIndex++;
            outIndex++;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static int Average(byte left, byte above)
    {
        // The addition binds tighter than the shift and happens in int, so 200 and 100 give 150
        // with no byte overflow.
        return left + above >> 1;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static byte PaethPredictor(byte left, byte above, byte upperLeft)
    {
        // Picks the neighbour closest to left + above - upperLeft, preferring left, then above, on
        // ties; left 50, above 60, upper-left 40 give estimate 70 and distances 20, 10, 30, so
        // above wins.
        int estimate = left + above - upperLeft;
        int distanceLeft = Math.Abs(estimate - left);
        int distanceAbove = Math.Abs(estimate - above);
        int distanceUpperLeft = Math.Abs(estimate - upperLeft);
        if(distanceLeft <= distanceAbove && distanceLeft <= distanceUpperLeft)
        {
            return left;
        }
        if(distanceAbove <= distanceUpperLeft)
        {
            return above;
        }
        return upperLeft;
    }

    private static void EnsureFilterType(byte[] data, int offset, FilterType expected)
    {
        if(data[offset] != (byte)expected)
        {
            throw new InvalidOperationException(ResourceStrings.GetString(-1405872621));
        }
    }
}
