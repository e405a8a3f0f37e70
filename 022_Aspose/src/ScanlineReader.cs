/*
 * Reads compressed image rows through a decompressing ShieldedStream and unfilters them with a
 * ScanlineFilter. The first ReadScanline call reads and filters any rows above bounds.Top and
 * keeps the last one in front of the returned rows. Later calls and ReadRaw put the filter's
 * buffered row in front of the new data in the same way. InitFilter must run before any read,
 * either from the constructor's settings or by the caller.
 */
using System;
using System.IO;

internal sealed class ScanlineReader : IDisposable
{
    private ScanlineFilter filter;
    private bool leadingRowsSkipped;
    private readonly Stream baseStream;
    private readonly ShieldedStream inflater;

    public ScanlineReader(Stream stream, PngEncoderSettings settings)
    {
        baseStream = stream;
        inflater = new ShieldedStream(stream, CompressionMode2.Decompress, true);
        if (settings != null) {
            InitFilter(settings.ComputeRowSize((int)settings.GammaValue()), (int)settings.BitDepth(), settings.ChannelCount());
        }
    }

    public long Position()
    {
        return inflater.Position;
    }

    public byte[] ReadScanline(int rowSize, Aspose.PSD.Rectangle bounds, int totalBytes, int byteCount)
    {
        byte[] data = null;
        byte[] rows;
        int row;
        if (!leadingRowsSkipped) {
            if (bounds.Top > 0) {
                // Two row-sized halves: each skipped row is read into the second half, passed to
                // ApplyRowFilter, then copied into the first half, so after the loop the first
                // half holds the last skipped row.
                rows = new byte[rowSize * 2];
                for (row = 0; row < bounds.Top; row++) {
                    ReadInto(rows, rowSize, rowSize);
                    filter.ApplyRowFilter(rows, row);
                    Array.Copy(rows, rowSize, rows, 0, rowSize);
                }
                data = new byte[rowSize * (bounds.Height + 1)];
                Array.Copy(rows, data, rowSize);
                data[0] = 255;
                ReadInto(data, rowSize, data.Length - rowSize);
                leadingRowsSkipped = true;
                return filter.UnfilterImage(data, 1, 0);
            } else {
                leadingRowsSkipped = true;
            }
        }
        if (totalBytes == byteCount && bounds.Top == 0) {
            data = ReadExactly(totalBytes);
        } else if (filter.GetBuffer() == null) {
            data = ReadExactly(byteCount);
        } else {
            data = new byte[byteCount + filter.GetBuffer().Length + 1];
            data[0] = 255;
            Array.Copy(filter.GetBuffer(), 0, data, 1, filter.GetBuffer().Length);
            ReadInto(data, filter.GetBuffer().Length + 1, byteCount);
        }
        if (data == null) {
            return null;
        }
        // Skips the carried row when there is one: with rowSize 11 and 4 rows, 55 bytes give
        // startRow 1 and 44 bytes give 0.
        int startRow = data.Length / rowSize - bounds.Height;
        return filter.UnfilterImage(data, startRow, 0);
    }

    public byte[] ReadRaw(int count)
    {
        byte[] previous = filter.GetBuffer();
        byte[] data;
        if (previous == null) {
            data = ReadExactly(count);
        } else {
            data = new byte[count + previous.Length + 1];
            data[0] = 255;
            Array.Copy(previous, 0, data, 1, previous.Length);
            ReadInto(data, previous.Length + 1, count);
        }
        int startRow = previous == null ? 0 : 1;
        return filter.UnfilterImage(data, startRow, 0);
    }

    public byte[] ReadExactly(int count)
    {
        byte[] buffer = new byte[count];
        ReadInto(buffer, 0, count);
        return buffer;
    }

    public void ReadInto(byte[] buffer, int offset, int count)
    {
        int total = 0;
        // Stops at end of stream without error, so truncated input leaves the rest of the buffer
        // unchanged, which is zeros for a newly allocated array.
        while (total < count) {
            int read = inflater.Read(buffer, offset + total, count - total);
            if (read <= 0) {
                break;
            }
            total += read;
        }
    }

    public void InitFilter(int rowSize, int bitDepth, int channels)
    {
        filter = new ScanlineFilter(rowSize, bitDepth, channels);
    }

    public void Dispose()
    {
        // The reader owns the underlying stream and disposes it here along with the decompressor.
        baseStream.Dispose();
        inflater.Dispose();
    }
}
