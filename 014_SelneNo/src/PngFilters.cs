using System;
using System.Runtime.CompilerServices;
using SelneNo.FileFormats.Png;

/// <summary>
/// Represents png filters
/// </summary>
internal static class PngFilters
{
    #region Public Methods
    /// <summary>
    /// Processes the specified src.
    /// </summary>
    /// <param name="src">The source.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="prevLine">The previous line.</param>
    /// <param name="prevOffset">The previous offset.</param>
    /// <param name="line">The line.</param>
    /// <param name="bytesCount">The bytes count.</param>
    /// <exception cref="System.ArgumentOutOfRangeException">src;Unknown filter type.</exception>
    /// <exception cref="System.InvalidOperationException">Unknown filter type.</exception>
    public static void ApplyUnfilter(byte[] src, int offset, byte[] prevLine, int prevOffset, byte[] line, int bytesCount)
    {
        // src[offset] holds the filter type and the filtered bytes follow it. line.Length sets how
        // many bytes are produced, and bytesCount is the distance back to the left neighbour byte.
        // src must hold line.Length bytes after the type byte, and prevLine must hold line.Length
        // bytes from prevOffset.
        switch ((PngFilterType)src[offset])
        {
            case PngFilterType.None:
                UnfilterNone(src, offset, line, bytesCount);
                break;
            case PngFilterType.Sub:
                UnfilterSub(src, offset, line, bytesCount);
                break;
            case PngFilterType.Up:
                UnfilterUp(src, offset, prevLine, prevOffset, line);
                break;
            case PngFilterType.Avg:
                UnfilterAverage(src, offset, prevLine, prevOffset, line, bytesCount);
                break;
            case PngFilterType.Paeth:
                UnfilterPaeth(src, offset, prevLine, prevOffset, line, bytesCount);
                break;
            default:
                // Each helper checks the type byte again, so a direct call with a mismatched byte
                // throws InvalidOperationException.
                throw new ArgumentOutOfRangeException(PngConstants.Common.Src, PngConstants.Filter.UnknownFilterType);
        }
    }

    /// <summary>
    /// Processes the Up filter.
    /// </summary>
    /// <param name="src">The source.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="prevLine">The previous line.</param>
    /// <param name="prevOffset">The previous offset.</param>
    /// <param name="line">The line.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void UnfilterUp(byte[] src, int offset, byte[] prevLine, int prevOffset, byte[] line)
    {
        TestValidMask(src, offset, PngFilterType.Up);
        int srcStart = offset + 1;
        for (int i = 0; i < line.Length; ++i)
        {
            // The byte cast wraps modulo 256. For example, 200 + 100 gives 44.
            line[i] = (byte)(src[srcStart + i] + prevLine[prevOffset + i]);
        }
    }

    /// <summary>
    /// Processes the subtraction filter.
    /// </summary>
    /// <param name="src">The source.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="line">The line.</param>
    /// <param name="bytesCount">The bytes count.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void UnfilterSub(byte[] src, int offset, byte[] line, int bytesCount)
    {
        TestValidMask(src, offset, PngFilterType.Sub);
        int i, d;
        // The first bytesCount bytes have no left neighbour, so they are taken unchanged.
        for (i = 1, d = 0; i <= bytesCount; ++i, ++d)
        {
            line[d] = src[offset + i];
        }

        // Each byte adds the already decoded byte bytesCount back, so this loop must run left to
        // right. With bytesCount 3, line[3] uses line[0].
        for (; i <= line.Length; ++i, ++d)
        {
            line[d] = (byte)(src[offset + i] + line[d - bytesCount]);
        }
    }

    /// <summary>
    /// Processes the null filter.
    /// </summary>
    /// <param name="src">The source.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="line">The line.</param>
    /// <param name="bytesCount">The bytes count.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void UnfilterNone(byte[] src, int offset, byte[] line, int bytesCount)
    {
        TestValidMask(src, offset, PngFilterType.None);
        Buffer.BlockCopy(src, offset + 1, line, 0, line.Length);
    }

    /// <summary>
    /// Processes the actual Paeth delta math filter.
    /// </summary>
    /// <param name="src">The source.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="prevLine">The previous line.</param>
    /// <param name="prevOffset">The previous offset.</param>
    /// <param name="line">The line.</param>
    /// <param name="bytesCount">The bytes count.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void UnfilterPaeth(byte[] src, int offset, byte[] prevLine, int prevOffset, byte[] line, int bytesCount)
    {
        TestValidMask(src, offset, PngFilterType.Paeth);
        int i, d;
        // For the first pixel, left and upper-left count as 0, and the predictor then always picks
        // the byte above.
        for (i = 1, d = 0; i <= bytesCount; ++i, ++d)
        {
            byte prev = prevLine[prevOffset + d];
            line[d] = (byte)(src[offset + i] + prev);
        }

        for (; i <= line.Length; ++i, ++d)
        {
            // upleft is read from the previous row at the same distance back as left.
            byte left = line[d - bytesCount], up = prevLine[prevOffset + d], upleft = prevLine[prevOffset + d - bytesCount];
            line[d] = (byte)(src[offset + i] + PngPaeth(left, up, upleft));
        }
    }

    /// <summary>
    /// Processes the actual Average delta filter. 
    /// </summary>
    /// <param name="src">The source.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="prevLine">The previous line.</param>
    /// <param name="prevOffset">The previous offset.</param>
    /// <param name="line">The line.</param>
    /// <param name="bytesCount">The bytes count.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void UnfilterAverage(byte[] src, int offset, byte[] prevLine, int prevOffset, byte[] line, int bytesCount)
    {
        TestValidMask(src, offset, PngFilterType.Avg);

        int i, d;
        // For the first pixel there is no left byte, so the prediction is half the byte above.
        for (i = 1, d = 0; i <= bytesCount; ++i, ++d)
        {
            byte prev = prevLine[prevOffset + d];
            line[d] = (byte)(src[offset + i] + (prev >> 1));
        }

        for (; i <= line.Length; ++i, ++d)
        {
            byte left = line[d - bytesCount], up = prevLine[prevOffset + d];
            line[d] = (byte)(src[offset + i] + PngAverage(left, up));
        }
    }
    #endregion Public Methods

    #region Private Methods

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static int PngAverage(byte x, byte y)
    {
        // The sum is taken in int, so 255 + 255 = 510 halves to 255 without wrapping.
        return (x + y) >> 1;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static byte PngPaeth(byte a, byte b, byte c)
    {
        // Picks whichever of a, b, c is nearest to a + b - c, preferring a, then b, then c on
        // ties. For a=10, b=20, c=15: p=15 and pc=0, so c is chosen.
        int p = (a + b) - c;
        int pa = Math.Abs(p - a);
        int pb = Math.Abs(p - b);
        int pc = Math.Abs(p - c);

        if (pa <= pb && pa <= pc)
        {
            return a;
        }

        if (pb <= pc)
        {
            return b;
        }

        return c;
    }

    /// <summary>
    /// Throws when the type byte differs from the filter being applied.
    /// </summary>
    private static void TestValidMask(byte[] data, int offset, PngFilterType expected)
    {
        byte actual = data[offset];
        if (actual != (byte)expected)
        {
            throw new InvalidOperationException(PngConstants.Filter.UnknownFilterType);
        }
    }
    #endregion Private Methods
}
