/*
 * Turns decoded image rows into PNG-filtered scanlines and hands each one to an inner
 * IPartialRawDataLoader as a one-row area. Each output row is a pooled buffer one byte longer than
 * the row, with the filter type in byte 0. The previous row is kept between rows and between
 * Process calls, so filtering can use the row above. It is dropped when the row length changes or
 * when CheckInterlaceSupport is called. Adaptive mode runs all five filters and keeps the one with
 * the smallest byte sum.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Png;
using SelneNo.Multithreading;

internal sealed partial class PngScanlineLoader : IPartialRawDataLoader
{
    private readonly IPartialRawDataLoader innerLoader;

    private readonly int sampleLength;

    private readonly PngFilterType filterType;

    private int rowLength;

    private readonly ArrayPool<byte> bufferPool;

    private readonly PngImageState imageState;

    private byte[] rowBuffer;

    private ArraySegment<byte> previousRow;

    public PngScanlineLoader(IPartialRawDataLoader target, PngImageState sourceInfo)
    {
        innerLoader = target;
        sampleLength = sourceInfo.SampleLen;
        rowLength = sourceInfo.GetRowByteCount((int)sourceInfo.Width);
        bufferPool = new ArrayPool<byte>(int.MaxValue, 6);
        imageState = sourceInfo;
        filterType = sourceInfo.FilterType;
    }

    private void UpdateRowLength(int width)
    {
        PngImageState state = imageState;
        if (state.Interlace == 0 && state.Width != width)
        {
            throw new InvalidOperationException(StringDecoder.DecodeString(312969428));
        }

        rowLength = state.GetRowByteCount(width);
    }

    private byte[] GetRowBuffer()
    {
        byte[] array = rowBuffer;
        if (array != null && array.Length == rowLength)
        {
            return array;
        }

        bufferPool.Clear();
        return rowBuffer = new byte[rowLength];
    }

    /// <summary>
    /// Resetting previousRow makes the next Process call start again with a None-filtered first
    /// row.
    /// </summary>
    public void CheckInterlaceSupport()
    {
        if (imageState.Interlace != 1)
        {
            throw new InvalidOperationException(StringDecoder.DecodeString(312969382));
        }

        previousRow = default(ArraySegment<byte>);
    }

    #region Implementation of IPartialRawDataLoader

    /// <summary>
    /// Processes the specified area of decoded data.
    /// </summary>
    public void Process(Rectangle period, byte[] data, Point offset, Point size)
    {
        // Non-interlaced images must be processed at full image width, or this throws; interlaced
        // passes may be narrower and get their own row length.
        UpdateRowLength(period.Width);
        int i = 0;
        int num = rowLength;
        byte[] array = previousRow.Array;
        // There is no usable row above on the first call, after CheckInterlaceSupport, or when the
        // row length changed. The first row is then sent with filter None and copied into
        // rowBuffer to serve as the row above row 1.
        if (array == null || array.Length != num)
        {
            array = GetRowBuffer();
            previousRow = new ArraySegment<byte>(array);
            Array.Copy(data, 0, array, 0, num);
            byte[] firstRow = FilterNone(data, i);
            innerLoader.Process(new Rectangle(0, i, num, 1), firstRow, offset, size);
            bufferPool.Return(firstRow);
            i++;
        }

        IInterruptMonitor instance = InterruptMonitor.ThreadLocalInstance;
        for (; i < period.Height; i++)
        {
            InterruptHelper.ThrowIfInterrupted(instance, StringDecoder.DecodeString(312610945));
            byte[] array2 = FilterRow(data, i);
            // The rectangle is one row high, and its width is the row's byte count, not pixels.
            innerLoader.Process(new Rectangle(0, i, num, 1), array2, offset, size);
            if (i == period.Height - 1)
            {
                // Overwriting rowBuffer is fine because this row was already filtered; the copy
                // keeps the last row for the next Process call without holding on to data.
                byte[] array3 = GetRowBuffer();
                Array.Copy(data, i * num, array3, 0, num);
                previousRow = new ArraySegment<byte>(array3);
            }
            else
            {
                // Earlier rows only reference data, which stays unchanged for the rest of this
                // call, so no copy is needed.
                previousRow = new ArraySegment<byte>(data, i * num, num);
            }

            // The buffer goes back to the pool right after the inner loader returns, so that
            // loader must not keep it.
            bufferPool.Return(array2);
        }
    }

    /// <summary>
    /// Processes the specified area of decoded data.
    /// </summary>
    public void Process(Rectangle area, byte[] buffer, Point offset, Point size, LoadOptions options)
    {
        Process(area, buffer, offset, size);
    }

    #endregion

    private byte[] FilterRow(byte[] data, int dataOffset)
    {
        return filterType switch
        {
            PngFilterType.None => FilterNone(data, dataOffset),
            PngFilterType.Sub => agtp(data, dataOffset),
            PngFilterType.Up => FilterUp(data, dataOffset),
            PngFilterType.Avg => agtm(data, dataOffset),
            PngFilterType.Paeth => agto(data, dataOffset),
            PngFilterType.Adaptive => FilterAdaptive(data, dataOffset),
            _ => throw new ArgumentException(StringDecoder.DecodeString(312969326)),
        };
    }

    /// <summary>
    /// Tries None, Sub, Up, Avg and Paeth in that order; after each comparison the loser is in
    /// candidate and is returned to the pool. Ties keep the earlier filter. Example: None scoring
    /// 900 and Sub scoring 400 leaves Sub as best and returns the None buffer.
    /// </summary>
    private byte[] FilterAdaptive(byte[] data, int rowOffset)
    {
        FilterCandidate best = new FilterCandidate();
        FilterCandidate candidate = new FilterCandidate();
        best.Assign(FilterNone(data, rowOffset));
        candidate.Assign(agtp(data, rowOffset));
        best.KeepLower(ref candidate);
        ArrayPool<byte> pool = bufferPool;
        pool.Return(candidate.Buffer);
        candidate.Assign(FilterUp(data, rowOffset));
        best.KeepLower(ref candidate);
        pool.Return(candidate.Buffer);
        candidate.Assign(agtm(data, rowOffset));
        best.KeepLower(ref candidate);
        pool.Return(candidate.Buffer);
        candidate.Assign(agto(data, rowOffset));
        best.KeepLower(ref candidate);
        pool.Return(candidate.Buffer);
        return best.Buffer;
    }

    private byte[] FilterNone(byte[] data, int rowOffset)
    {
        int num = rowLength;
        byte[] row = bufferPool.Rent(num + 1);
        // Row r starts at data[r * rowLength]: with rowLength 12, row 3 copies data[36..47] into
        // row[1..12].
        Array.Copy(data, num * rowOffset, row, 1, num);
        row[0] = 0;
        return row;
    }

    private byte[] FilterUp(byte[] data, int rowOffset)
    {
        int num = rowLength;
        byte[] row = bufferPool.Rent(num + 1);
        row[0] = 2;
        int num2 = rowOffset * num;
        int offset = previousRow.Offset;
        byte[] array = previousRow.Array;
        for (int i = 0; i < num; i++)
        {
            // The byte cast wraps the difference mod 256: 10 minus 250 gives -240, stored as 16.
            row[i + 1] = (byte)(data[i + num2] - array[i + offset]);
        }

        return row;
    }

    private struct FilterCandidate
    {
        internal byte[] Buffer;

        internal int Score;

        internal void Assign(byte[] buffer)
        {
            Buffer = buffer;
            Score = ComputeScore(buffer);
        }

        internal void KeepLower(ref FilterCandidate other)
        {
            if (Score > other.Score)
            {
                byte[] previous = Buffer;
                Buffer = other.Buffer;
                Score = other.Score;
                other.Buffer = previous;
            }
        }

        /// <summary>
        /// Index 0 holds the filter type and is skipped; the other bytes count as unsigned, so [2,
        /// 1, 255] scores 256.
        /// </summary>
        private static int ComputeScore(byte[] buffer)
        {
            int sum = 0;
            for (int i = 1; i < buffer.Length; i++)
            {
                sum += buffer[i];
            }

            return sum;
        }
    }
}
