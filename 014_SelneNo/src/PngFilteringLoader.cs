/*
 * Filters image rows for PNG encoding and forwards each one, as a one-row rectangle, to a wrapped
 * IPartialRawDataLoader. Each forwarded row is a pooled buffer of rowSize + 1 bytes that begins
 * with its filter-type byte, and it goes back to the pool after forwarding. The previous row
 * persists across Process calls, so upward-looking filters continue between calls.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Png;
internal sealed partial class PngFilteringLoader : SelneNo.IPartialRawDataLoader {
    private readonly SelneNo.IPartialRawDataLoader loader;
    private readonly int bytesPerPixel;
    private readonly SelneNo.FileFormats.Png.PngFilterType filterType;
    private int rowSize;
    private readonly BufferPool3<byte> bufferPool;
    private readonly PngImageData imageData;
    private byte[] lastRowBuffer;
    private System.ArraySegment<byte> previousRow;

    public PngFilteringLoader(SelneNo.IPartialRawDataLoader loader, PngImageData imageData) {
        this.loader = loader;
        this.bytesPerPixel = imageData.GetBytesPerPixel();
        this.rowSize = imageData.CalculateRowSize((int)imageData.GetWidth());
        this.bufferPool = new BufferPool3<byte>(2147483647, 6);
        this.imageData = imageData;
        this.filterType = imageData.GetFilterType();
    }

    private void UpdateRowSize(int width) {
        var data = this.imageData;
        // When GetProgressive() is 0 the width must equal the image width; otherwise rowSize
        // follows each call's width.
        if (data.GetProgressive() == 0 && (((long)data.GetWidth())) != (((long)width))) {
            throw new System.InvalidOperationException(StringTable.GetString(1522717390));
        }

        this.rowSize = data.CalculateRowSize(width);
    }

    private byte[] GetLastRowBuffer() {
        var buffer = this.lastRowBuffer;
        // The buffer is reused while its length matches the row size; a changed size clears the
        // pool and allocates a fresh buffer.
        if (buffer != null && buffer.Length == this.rowSize) {
            return buffer;
        }

        this.bufferPool.Clear();
        this.lastRowBuffer = new byte[this.rowSize];
        return this.lastRowBuffer;
    }

    /// <summary>
    /// Allowed only when GetProgressive() is 1. Clearing the previous row makes the next Process
    /// send its first row with filter None.
    /// </summary>
    public void ResetPrevious() {
        if (this.imageData.GetProgressive() != 1) {
            throw new System.InvalidOperationException(StringTable.GetString(1522716028));
        }

        this.previousRow = default(System.ArraySegment<byte>);
    }

    public void Process(SelneNo.Rectangle rectangle, byte[] pixels, SelneNo.Point start, SelneNo.Point end) {
        this.UpdateRowSize(rectangle.Width);
        int row = 0;
        int size = this.rowSize;
        byte[] previous = this.previousRow.Array;
        // With no previous row of the current size, row 0 is copied in as the previous row and
        // sent with filter None, so later rows have a row above them.
        if (previous == null || previous.Length != size) {
            previous = this.GetLastRowBuffer();
            this.previousRow = new System.ArraySegment<byte>(previous);
            System.Array.Copy(pixels, 0, previous, 0, size);
            byte[] firstRow = this.FilterNone(pixels, row);
            // Downstream rectangles use the row index within this call as Y and the byte count
            // rowSize as the width.
            this.loader.Process(new SelneNo.Rectangle(0, row, size, 1), firstRow, start, end);
            this.bufferPool.Return(firstRow);
            ++row;
        }

        SelneNo.Multithreading.IInterruptMonitor monitor = SelneNo.Multithreading.InterruptMonitor.ThreadLocalInstance;
        for (; row < rectangle.Height; ++row) {
            // Checked once per row, so a long rectangle can be interrupted between rows.
            InterruptHelper.ThrowIfInterrupted(monitor, StringTable.GetString(1523010674));
            byte[] filtered = this.FilterRow(pixels, row);
            this.loader.Process(new SelneNo.Rectangle(0, row, size, 1), filtered, start, end);
            // The final row is copied so that the next call does not read from this call's pixels
            // array; other rows are referenced in place. The row was already filtered, so
            // overwriting the buffer here is harmless.
            if (row == rectangle.Height - 1) {
                byte[] lastRow = this.GetLastRowBuffer();
                System.Array.Copy(pixels, size * row, lastRow, 0, size);
                this.previousRow = new System.ArraySegment<byte>(lastRow);
            }
            else {
                this.previousRow = new System.ArraySegment<byte>(pixels, size * row, size);
            }

            this.bufferPool.Return(filtered);
        }
    }

    /// <summary>
    /// Load options are ignored.
    /// </summary>
    public void Process(SelneNo.Rectangle rectangle, byte[] pixels, SelneNo.Point start, SelneNo.Point end, SelneNo.LoadOptions loadOptions) {
        this.Process(rectangle, pixels, start, end);
    }

    /// <summary>
    /// Adaptive picks a filter per row; an unknown filter type throws ArgumentException.
    /// </summary>
    private byte[] FilterRow(byte[] pixels, int row) {
        switch (this.filterType) {
            case PngFilterType.None: {
                return this.FilterNone(pixels, row);
            }
            case PngFilterType.Sub: {
                return this.FilterSub(pixels, row);
            }
            case PngFilterType.Up: {
                return this.FilterUp(pixels, row);
            }
            case PngFilterType.Avg: {
                return this.FilterAverage(pixels, row);
            }
            case PngFilterType.Paeth: {
                return this.FilterPaeth(pixels, row);
            }
            case PngFilterType.Adaptive: {
                return this.FilterAdaptive(pixels, row);
            }
        }

        throw new System.ArgumentException(StringTable.GetString(1522715956));
    }

    /// <summary>
    /// Runs None, Sub, Up, Avg and Paeth in that order and keeps the lowest score, with the earlier
    /// filter winning ties. Losing buffers go straight back to the pool.
    /// </summary>
    private byte[] FilterAdaptive(byte[] pixels, int row) {
        FilterCandidate candidate;
        FilterCandidate best = new FilterCandidate();
        candidate = new FilterCandidate();
        best.Assign(this.FilterNone(pixels, row));
        candidate.Assign(this.FilterSub(pixels, row));
        best.KeepBetter(ref candidate);
        BufferPool3<byte> pool = this.bufferPool;
        pool.Return(candidate.data);
        candidate.Assign(this.FilterUp(pixels, row));
        best.KeepBetter(ref candidate);
        pool.Return(candidate.data);
        candidate.Assign(this.FilterAverage(pixels, row));
        best.KeepBetter(ref candidate);
        pool.Return(candidate.data);
        candidate.Assign(this.FilterPaeth(pixels, row));
        best.KeepBetter(ref candidate);
        pool.Return(candidate.data);
        return best.data;
    }

    private byte[] FilterNone(byte[] pixels, int row) {
        int size = this.rowSize;
        byte[] result = this.bufferPool.Rent(size + 1);
        System.Array.Copy(pixels, size * row, result, 1, size);
        // Byte 0 holds the PNG filter type, 0 for None, and the row data follows from byte 1.
        result[0] = 0;
        return result;
    }

    private byte[] FilterUp(byte[] pixels, int row) {
        int i;
        int size = this.rowSize;
        byte[] result = this.bufferPool.Rent(size + 1);
        result[0] = 2;
        int rowStart = row * size;
        int previousOffset = this.previousRow.Offset;
        byte[] previous = this.previousRow.Array;
        // Each byte is the pixel minus the byte above it, wrapping modulo 256: 10 minus 250 gives
        // 16.
        for (i = 0; i < size; ++i) {
            result[i + 1] = (byte)(pixels[i + rowStart] - ((byte)previous[i + previousOffset]));
        }

        return result;
    }
}
