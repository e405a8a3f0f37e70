/*
 * Applies PNG-style row filters to raw pixel bytes. Encode reads the source one row at a time and
 * picks a filter, either fixed by mode or chosen per row by SelectBestFilter in Adaptive mode. For
 * each row it writes a type byte from 0 to 4 followed by the filtered bytes. The row buffers and
 * sizes are fields set up at the start of each Encode call, so the filter helpers read currentRow
 * for left neighbours and previousRow for the row above. The constructor only checks channel count
 * and bit depth.
 */
using System;
using System.IO;

internal sealed class ScanlineFilter
{
    private int rowLength, bytesPerPixel;
    private byte[] currentRow, previousRow;
    private readonly int channels, width, bitDepth;
    private readonly CompressionMode3 mode;

    public ScanlineFilter(CompressionMode3 mode, int channels, int width, int bitDepth)
    {
        ValidateParameters(channels, bitDepth);
        this.channels = channels; this.width = width; this.bitDepth = bitDepth; this.mode = mode;
    }
    public MemoryStream Encode(MemoryStream source)
    {
        int i, j;
        // The capacity adds one byte per estimated row: a 3000-byte source with 3 channels and
        // width 100 gets 3000 + 10 = 3010.
        MemoryStream result = new MemoryStream((int)(source.Length + Math.Round((double)source.Length / (this.channels * this.width)))); //Slightly rough upper bound

        source.Position = 0; result.Position = 0;

        // Both sizes round up to whole bytes. Three channels at 8 bits give 3 bytes per pixel and
        // 30-byte rows at width 10; one channel at 1 bit gives 1 byte per pixel and 2-byte rows.
        bytesPerPixel = (this.channels * this.bitDepth + 7) / 8;
        rowLength = (this.channels * this.bitDepth * this.width + 7) / 8;

        currentRow = new byte[rowLength];
        previousRow = new byte[rowLength];

        for (int k = 0; k < bytesPerPixel; k++)
            previousRow[k] = 0;
        byte[] filtered = new byte[rowLength];
        while (source.Position < source.Length)
        {
            int value;
            for (int n = 0; n < rowLength; n++)
            {
                value = source.ReadByte();
                if (value == -1)
                    break;
                currentRow[n] = (byte)value;
            }
            CompressionMode3 filter = (this.mode == CompressionMode3.Adaptive) ? this.SelectBestFilter() : this.mode;
            for (i = 0; i < rowLength; i++)
                filtered[i] = this.ApplyFilter(filter, currentRow[i], i);
            // Filtering must finish before previousRow is overwritten, because Up, Average and
            // Paeth read the row above at the same index.
            for (j = 0; j < rowLength; j++)
                previousRow[j] = currentRow[j];
            result.WriteByte(GetFilterTypeByte(filter));
            result.Write(filtered, 0, rowLength);
        }
        return result;
    }

    /// <summary>
    /// Only the five concrete filters have type bytes. Any other mode throws ArgumentException.
    /// </summary>
    private static byte GetFilterTypeByte(CompressionMode3 filter)
    {
        switch (filter)
        {
            case CompressionMode3.None:
                return (byte)0;
            case CompressionMode3.Sub:
                return 1;
            case CompressionMode3.Up:
                return 2;
            case CompressionMode3.Average:
                return 3;
            case CompressionMode3.Paeth:
                return 4;
            default:
                throw new ArgumentException(StringTable.cgza(1247212158));
        }
    }
    private CompressionMode3 SelectBestFilter()
    {
        int n;
        double average;
        int candidate, k;
        byte[] buffer;
        int m;
        CompressionMode3 best = CompressionMode3.Default;
        double bestAverage = double.PositiveInfinity;

        buffer = new byte[rowLength];
        // Tries every mode from None up to, but not including, Adaptive in enum order, each on a
        // fresh copy of the row. It keeps the mode with the lowest mean byte value; on a tie the
        // earlier mode wins.
        for (candidate = (int)CompressionMode3.None; candidate != (int)CompressionMode3.Adaptive; candidate++)
        {
            for (k = 0; k < rowLength; k++)
                buffer[k] = currentRow[k];
            for (n = 0; n < rowLength; n++)
                buffer[n] = this.ApplyFilter((CompressionMode3)candidate, buffer[n], n);
            average = 0;
            for (m = 0; m < rowLength; m++)
                average += buffer[m];
            average /= rowLength;
            if (average < bestAverage)
            {
                best = (CompressionMode3)candidate;
                bestAverage = average;
            }
        }
        return best;
    }
    private byte ApplyFilter(CompressionMode3 filter, int value, int index)
    {
        switch (filter)
        {
            case CompressionMode3.None:
                return (byte)value;
            // Default filters the same way as Average.
            case CompressionMode3.Default:
                return this.FilterAverage(value, index);
            case CompressionMode3.Sub:
                return this.FilterSub(value, index);
            case CompressionMode3.Up:
                return this.FilterUp(value, index);
            case CompressionMode3.Average:
                return this.FilterAverage(value, index);
            case CompressionMode3.Paeth:
                return this.FilterPaeth(value, index);
            default:
                throw new InvalidOperationException(StringTable.cgza(1247212125));
        }
    }

    private byte FilterSub(int value, int index)
    {
        int left;

        // Bytes of the first pixel have no left neighbour and use 0.
        if (index - bytesPerPixel < 0)
            left = 0;
        else
            left = currentRow[index - bytesPerPixel];

        // The difference can be negative, and the byte cast wraps it: value 10 with left 20 gives
        // -10, which becomes 246.
        return (byte)((value - left) % 256);
    }
    private byte FilterUp(int value, int index)
    {
        int up = previousRow[index];

        return (byte)((value - up) % 256);
    }
    private byte FilterAverage(int value, int index)
    {
        int left, up;

        if (index - bytesPerPixel < 0)
            left = 0;
        else
            left = currentRow[index - bytesPerPixel];

        up = previousRow[index];
        // Integer division floors the mean of two non-negative bytes, so left 100 and up 51 give
        // 75.
        left = (left + up) / 2;

        return (byte)((value - left) % 256);
    }
    private byte FilterPaeth(int value, int index)
    {
        int left, upperLeft, up;

        if (index - bytesPerPixel < 0)
            left = 0;
        else
            left = currentRow[index - bytesPerPixel];

        if (index - bytesPerPixel < 0)
            upperLeft = 0;
        else
            upperLeft = previousRow[index - bytesPerPixel];

        up = previousRow[index];

        return (byte)((value - PaethPredictor(left, up, upperLeft)) % 256);
    }
    /// <summary>
    /// Predicts from the estimate left + up - upperLeft and returns the closest neighbour,
    /// preferring left and then up on ties. Example: left 50, up 60 and upperLeft 40 give estimate
    /// 70 and distances 20, 10 and 30, so up is returned.
    /// </summary>
    private static int PaethPredictor(int left, int up, int upperLeft)
    {
        int estimate, distLeft, distUp, distUpperLeft;

        estimate = left + up - upperLeft;
        distLeft = Math.Abs(estimate - left);
        distUp = Math.Abs(estimate - up);
        distUpperLeft = Math.Abs(estimate - upperLeft);

        if (distLeft <= distUp && distLeft <= distUpperLeft)
            return left;
        else if (distUp <= distUpperLeft)
            return up;
        else
            return upperLeft;
    }
    /// <summary>
    /// Accepts 1 to 4 channels and bit depths of 1, 2, 4 or 8. Anything else throws
    /// ArgumentException before any field is set.
    /// </summary>
    private static void ValidateParameters(int channels, int bitDepth)
    {
        if (channels > 4 || channels < 1)
            throw new ArgumentException(StringTable.cgza(1247212094));
        if (bitDepth != 1 && bitDepth != 2 && bitDepth != 4 && bitDepth != 8)
            throw new ArgumentException(StringTable.cgza(1247212065));
    }
}
