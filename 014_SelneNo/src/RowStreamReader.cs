/*
 * Reads image rows one at a time from a stream, decoding each raw row with RowDecoder.cmio against
 * the previously decoded row. It yields either every row from the current position onward or only
 * the rows of a rectangle. Decoded rows live in two arrays that are swapped after every read, so a
 * yielded row's bytes are overwritten two reads later; the crop and expansion buffers are reused
 * as well, so callers that keep rows must copy them. GetRows checks the region, rewinds through
 * ResetStream when its top lies above the rows already read, skips forward, then crops each row
 * and, on request, expands it. Reading the last row disposes an owned stream.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SelneNo;

internal sealed class RowStreamReader : IEnumerable<BoundedBuffer>, IEnumerable, IDisposable
{
    private readonly PngImageData imageData;

    /// <summary>
    /// Holds one encoded row as read from the stream and is one byte longer than a decoded row; its
    /// whole length is requested for each row.
    /// </summary>
    private readonly byte[] rawRow;

    /// <summary>
    /// Set only by the segment constructor; without it ResetStream cannot rewind and throws
    /// NotSupportedException.
    /// </summary>
    private readonly List<StreamSegmentReader> segments;

    private readonly LineSizeCalculator lineReader;

    /// <summary>
    /// When false, Dispose neither closes nor drops the stream.
    /// </summary>
    private readonly bool ownsStream;

    private byte[] currentRow;

    /// <summary>
    /// Starts zeroed and is zeroed again on every rewind, so row 0 is always decoded against the
    /// same empty prior row.
    /// </summary>
    private byte[] previousRow;

    private byte[] croppedRow;

    private byte[] expandedRow;

    private Stream stream;

    /// <summary>
    /// The most recent decoded row, so a second request for the same y is answered without reading
    /// again.
    /// </summary>
    private BoundedBuffer? lastRow;

    /// <summary>
    /// Index of the next row to read, capped at the image height.
    /// </summary>
    private int rowIndex;

    /// <summary>
    /// When true, an InvalidDataException from the stream ends reading instead of propagating.
    /// </summary>
    private bool tolerant;


    public RowStreamReader(PngImageData imageData, List<StreamSegmentReader> segments)
        : this(imageData)
    {
        this.segments = segments;
        this.ownsStream = true;
        // The segment list is turned into a fresh stream here, so this reader starts at row 0.
        this.ResetStream();
    }


    public RowStreamReader(PngImageData imageData, Stream stream, bool ownsStream)
        : this(imageData)
    {
        this.stream = stream;
        // There are no segments on this path, so a region starting above the current row cannot be
        // revisited later.
        this.ownsStream = ownsStream;
    }


    private RowStreamReader(PngImageData imageData)
    {
        this.imageData = imageData;
        // Both decoded row arrays are sized from the full image width.
        int rowSize = imageData.CalculateRowSize((int)imageData.GetWidth());
        this.currentRow = new byte[rowSize];
        this.previousRow = new byte[rowSize];
        this.rawRow = new byte[rowSize + 1];
        this.lineReader = new LineSizeCalculator(this.rawRow);
    }

    public PngImageData GetSource()
    {
        return this.imageData;
    }

    public int GetRowIndex()
    {
        return this.rowIndex;
    }

    private void SetRowIndex(int index)
    {
        this.rowIndex = index;
    }

    public bool IsTolerant()
    {
        return this.tolerant;
    }

    public void SetTolerant(bool value)
    {
        this.tolerant = value;
    }

    public void Dispose()
    {
        if (this.ownsStream && this.stream != null)
        {
            this.stream?.Dispose();
            this.stream = null;
        }
    }

    /// <summary>
    /// Because this is an iterator, the region is checked, and any rewind made, only when
    /// enumeration starts; rows that TryGetRow cannot produce are skipped.
    /// </summary>
    public IEnumerable<BoundedBuffer> GetRows(Rectangle region, bool applyMask)
    {
        this.ValidateRegion(region);
        BoundedBuffer row;
        for (int y = region.Y; y < region.Bottom; y++)
        {
            if (this.TryGetRow(y, region, applyMask, out row))
            {
                yield return row;
            }
        }
    }

    /// <summary>
    /// Continues from the current row index to the end and shares that position with GetRows.
    /// </summary>
    public IEnumerator<BoundedBuffer> GetEnumerator()
    {
        BoundedBuffer row;
        while (this.ReadNextRow(out row))
        {
            yield return row;
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    /// <summary>
    /// Loops because a single Read may return fewer bytes than asked, and a zero-byte read marks
    /// the end. In tolerant mode a caught InvalidDataException leaves read at 0. For example,
    /// asking for 10 bytes and failing after 6 returns 6 with endOfStream set.
    /// </summary>
    private int ReadFully(Stream source, byte[] buffer, int offset, int count, out bool endOfStream)
    {
        endOfStream = false;
        int total = 0;
        while (total < count && !endOfStream)
        {
            int read = 0;
            try
            {
                read = source.Read(buffer, offset + total, count - total);
            }
            catch (InvalidDataException)
            {
                if (!this.IsTolerant())
                {
                    throw;
                }
            }

            total += read;
            endOfStream = read == 0;
        }

        return total;
    }

    /// <summary>
    /// Crops to the region first, then expands; each step passes the row through unchanged when it
    /// has nothing to do.
    /// </summary>
    private bool TryGetRow(int y, Rectangle region, bool applyMask, out BoundedBuffer row)
    {
        if (this.TryGetRow(y, out row))
        {
            BoundedBuffer cropped;
            this.CropRow(row, region, out cropped);
            this.ExpandRow(cropped, region, applyMask, out row);
            return true;
        }

        return false;
    }

    /// <summary>
    /// A row already handed out is served from the cache, and rows above y are read and dropped. A
    /// y that has already been passed and is not cached throws, which GetRows avoids by rewinding
    /// in ValidateRegion first.
    /// </summary>
    private bool TryGetRow(int y, out BoundedBuffer row)
    {
        BoundedBuffer? cached = this.lastRow;
        if (cached.HasValue && cached.Value.GetBounds().Y == y)
        {
            row = cached.Value;
            return true;
        }

        while (y > this.GetRowIndex())
        {
            this.ReadNextRow(out row);
        }

        if (y == this.GetRowIndex())
        {
            return this.ReadNextRow(out row);
        }

        throw new ArgumentOutOfRangeException(StringTable.GetString(1522716151));
    }

    private bool ReadNextRow(out BoundedBuffer row)
    {
        row = default(BoundedBuffer);
        PngImageData data = this.imageData;
        // Data reporting a non-zero GetProgressive, or bounds for which dpem() is true, is refused
        // before anything is read.
        if (data.GetProgressive() != 0 || data.GetBounds().dpem())
        {
            throw new InvalidOperationException(StringTable.GetString(1522716152));
        }

        int index = this.GetRowIndex();
        Rectangle rowBounds = data.GetBounds();
        rowBounds.Y = index;
        rowBounds.Height = 1;
        if (index < data.GetHeight())
        {
            Stream source = this.stream;
            byte[] previous = this.previousRow;
            byte[] current = this.currentRow;
            byte[] raw = this.rawRow;
            bool endOfStream;
            int bytesRead = this.ReadFully(source, raw, 0, raw.Length, out endOfStream);
            // A short read leaves the rest of the raw row zeroed rather than holding bytes from an
            // earlier row; once the data is exhausted, each remaining row decodes from zeros.
            if (bytesRead != raw.Length)
            {
                Array.Clear(raw, bytesRead, raw.Length - bytesRead);
            }

            RowDecoder.cmio(raw, 0, previous, 0, current, LineSizeCalculator.BitsToBytes(data.GetBitsPerPixel()));
            // The returned row wraps current, which the swap below turns into the prior row for
            // the next decode.
            row = new BoundedBuffer(rowBounds, current);
            this.lastRow = row;
            this.SwapRowBuffers();
        }

        // With height 5, for example, reading row 4 sets the index to 5 and disposes the stream;
        // later calls produce no row and return false.
        index = (int)Math.Min(index + 1, data.GetHeight());
        if (index == data.GetHeight())
        {
            this.Dispose();
        }

        this.SetRowIndex(index);
        return row.GetData() != null;
    }

    private void SwapRowBuffers()
    {
        byte[] swap = this.currentRow;
        this.currentRow = this.previousRow;
        this.previousRow = swap;
    }

    /// <summary>
    /// A cached buffer of the right size is reused. Otherwise a new one is made only when the
    /// region is narrower than the row, and a full-width row passes through unchanged. For a row
    /// 100 pixels wide and a region at X 10 with width 30, the buffer is CalculateRowSize(30)
    /// bytes. The result tells whether a copy was made.
    /// </summary>
    private bool CropRow(BoundedBuffer row, Rectangle region, out BoundedBuffer result)
    {
        Rectangle intersection = Rectangle.Intersect(row.GetBounds(), region);
        byte[] buffer = this.croppedRow;
        int size = this.imageData.CalculateRowSize(intersection.Width);
        if (buffer != null ? !(buffer.Length == size) : true)
        {
            if (intersection.Width != row.GetBounds().Width)
            {
                buffer = new byte[size];
                this.croppedRow = buffer;
            }
            else
            {
                buffer = null;
            }
        }

        result = row;
        bool cropped = buffer != null;
        if (buffer != null)
        {
            LineSizeCalculator calculator = this.lineReader;
            // The row's data is handed to lineReader through OcPeq0AbuRTbU2QYn4EoWYwH34srP before
            // the copy reads from it.
            calculator.OcPeq0AbuRTbU2QYn4EoWYwH34srP(row.GetData());
            ArrayHelper2.CopyRegionToStream(calculator, row.GetBounds(), buffer, intersection, this.imageData.GetBitsPerPixel());
            result = new BoundedBuffer(intersection, buffer);
        }

        return cropped;
    }

    private bool ExpandRow(BoundedBuffer row, Rectangle region, bool applyMask, out BoundedBuffer result)
    {
        Rectangle intersection = Rectangle.Intersect(row.GetBounds(), region);
        byte[] buffer = applyMask ? this.expandedRow : null;
        int size = PngSampleReader.ComputeRowBytes(this.imageData, intersection.Width);
        // Since & binds tighter than &&, a new buffer is allocated only when masking is requested,
        // the cached buffer is missing or the wrong size, and IsBelowEightBits holds.
        if ((buffer != null ? !(buffer.Length == size) : true) & applyMask && PngSampleReader.IsBelowEightBits(this.imageData))
        {
            buffer = new byte[size];
            this.expandedRow = buffer;
        }

        result = row;
        if (buffer != null)
        {
            this.lineReader.OcPeq0AbuRTbU2QYn4EoWYwH34srP(row.GetData());
            PngSampleReader.ReadScanline(this.imageData, this.lineReader, buffer);
            result = new BoundedBuffer(row.GetBounds(), buffer);
        }

        return buffer != null;
    }

    /// <summary>
    /// An empty region, or one not contained in the image, throws. A region starting above the rows
    /// already read forces a rewind, unless its first row is the cached one.
    /// </summary>
    private void ValidateRegion(Rectangle region)
    {
        bool isEmpty = region.dpem();
        Rectangle bounds = this.imageData.GetBounds();
        bool outside = !bounds.Contains(region);
        if (isEmpty | outside)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522716109), string.Format(StringTable.GetString(1522716086), region));
        }

        if (region.Y < this.GetRowIndex())
        {
            BoundedBuffer? cached = this.lastRow;
            if (!cached.HasValue || cached.Value.GetBounds().Y != region.Y)
            {
                this.ResetStream();
            }
        }
    }

    /// <summary>
    /// Works only with segments. The old stream is disposed before the new one is built, and
    /// clearing previousRow makes row 0 decode exactly as it did the first time.
    /// </summary>
    private void ResetStream()
    {
        if (this.segments == null)
        {
            throw new NotSupportedException();
        }

        this.Dispose();
        this.stream = StreamFactory2.dabj(this.segments);
        Array.Clear(this.previousRow, 0, this.previousRow.Length);
        this.lastRow = default(BoundedBuffer?);
        this.SetRowIndex(0);
    }
}
