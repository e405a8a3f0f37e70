/*
 * Reads a non-interlaced PNG image one scanline at a time and yields each row as an ImageFragment.
 * The stream is either handed in or opened from a list of sources. Each read pulls one byte more
 * than a row into rawRow, passes it with the previous row to PixelConverter.bimx, and then swaps
 * the two row buffers. ReadRows serves a rectangle in one of three ways: it skips forward to the
 * first row, reuses the last row read, or restarts through Reset. It then optionally crops and
 * decodes each row. rowIndex, lastFragment and the row buffers are shared by ReadRows and the
 * enumerator, so mixing the two moves both forward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Png;

internal sealed class ScanlineReader : IEnumerable<ImageFragment>, IDisposable
{
    private readonly PngImageHeader header;
    /// <summary>
    /// Holds one encoded row plus one leading byte. rowMath is built over this array, and blpk is
    /// called on it with the fragment's data before each crop or decode.
    /// </summary>
    private readonly byte[] rawRow;
    private readonly List<avt> sources;
    private readonly ImageMath rowMath;
    private readonly bool closeStream;

    /// <summary>
    /// currentRow and previousRow swap after every row read. previousRow starts zeroed and Reset
    /// clears it, so the first row is converted against an all-zero previous row.
    /// </summary>
    private byte[] currentRow;
    private byte[] previousRow;
    private byte[] cropBuffer;
    private byte[] decodeBuffer;
    private Stream stream;
    /// <summary>
    /// The most recent row read, kept so that a request for the row just passed can be served
    /// without rewinding.
    /// </summary>
    private ImageFragment? lastFragment = null;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int rowIndex = 0;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool ignoreErrors = false;

    /// <summary>
    /// In this form the stream is owned and opened by Reset, so the reader can rewind for
    /// rectangles that start above the current row.
    /// </summary>
    public ScanlineReader(PngImageHeader header, List<avt> sources)
        : this(header)
    {
        this.sources = sources;
        this.closeStream = true;
        Reset();
    }

    /// <summary>
    /// In this form reading starts at the stream's current position as row 0. Reset throws here, so
    /// ReadRows cannot go back further than the cached row.
    /// </summary>
    public ScanlineReader(PngImageHeader header, Stream stream, bool closeStream)
        : this(header)
    {
        this.stream = stream;
        this.closeStream = closeStream;
    }

    private ScanlineReader(PngImageHeader header)
    {
        this.header = header;
        int rowSize = header.wmj((int)header.Width);
        currentRow = new byte[rowSize];
        previousRow = new byte[rowSize];
        rawRow = new byte[rowSize + 1];
        rowMath = new ImageMath(rawRow);
    }

    public PngImageHeader GetImage() => header;

    public int GetRowIndex() => rowIndex;

    private void SetRowIndex(int value) => rowIndex = value;

    public bool GetIgnoreErrors() => ignoreErrors;

    public void SetIgnoreErrors(bool value) => ignoreErrors = value;

    public void Dispose()
    {
        // Only an owned stream is closed: the multi-source form always owns its stream, while the
        // other form follows closeStream. TryReadNextRow calls this once the last row is read.
        if (closeStream && stream != null)
        {
            stream?.Dispose();
            stream = null;
        }
    }

    /// <summary>
    /// This is an iterator, so ValidateRectangle and any rewind run on the first MoveNext, not when
    /// ReadRows is called.
    /// </summary>
    public IEnumerable<ImageFragment> ReadRows(Rectangle rectangle, bool decode)
    {
        ValidateRectangle(rectangle);

        for (int index = rectangle.Y; index < rectangle.Bottom; index++)
        {
            if (TryReadRow(index, rectangle, decode, out ImageFragment fragment))
            {
                yield return fragment;
            }
        }
    }

    public IEnumerator<ImageFragment> GetEnumerator()
    {
        while (TryReadNextRow(out ImageFragment fragment))
        {
            yield return fragment;
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// Reads up to <paramref name="count"/> bytes into <paramref name="buffer"/>.
    /// </summary>
    /// <returns>The number of bytes read.</returns>
    private int ReadFully(Stream source, byte[] buffer, int offset, int count, out bool endOfStream)
    {
        endOfStream = false;
        int total = 0;
        while (total < count && !endOfStream)
        {
            int read = 0;
            // When ignoreErrors is set, an InvalidDataException counts as a zero-byte read, which
            // ends the loop as end of stream; otherwise it propagates.
            try
            {
                read = source.Read(buffer, offset + total, count - total);
            }
            catch (InvalidDataException)
            {
                if (!GetIgnoreErrors())
                    throw;
            }

            total += read;
            endOfStream = read == 0;
        }

        return total;
    }

    private bool TryReadRow(int row, Rectangle region, bool decode, out ImageFragment fragment)
    {
        if (TryGetRow(row, out fragment))
        {
            TryCrop(fragment, region, out fragment);
            TryDecode(fragment, region, decode, out fragment);
            return true;
        }
        fragment = default(ImageFragment);
        return false;
    }

    private bool TryGetRow(int row, out ImageFragment fragment)
    {
        // There are three cases. A row equal to lastFragment's row is served from the cache. A row
        // ahead is reached by reading and dropping rows until rowIndex matches. A row behind with
        // no cache hit throws. Example: after rows 0..4, rowIndex is 5 and lastFragment is row 4;
        // asking for 4 hits the cache, while asking for 7 drops 5 and 6 and then reads 7.
        if (lastFragment.HasValue && lastFragment.Value.bldk().Y == row)
        {
            fragment = lastFragment.Value;
            return true;
        }
        while (row > GetRowIndex())
        {
            TryReadNextRow(out _);
        }

        if (row == GetRowIndex())
        {
            return TryReadNextRow(out fragment);
        }

        throw new ArgumentOutOfRangeException(ResourceStrings.abpd(-1713481189));
    }

    private bool TryReadNextRow(out ImageFragment fragment)
    {
        fragment = default(ImageFragment);
        PngImageHeader headerValue = header;
        if (headerValue.Interlace != InterlaceType.None || headerValue.Bounds.cwvx())
        {
            throw new InvalidOperationException(ResourceStrings.abpd(-1713481202));
        }

        int row = GetRowIndex();
        Rectangle bounds = headerValue.Bounds;
        bounds.Y = row;
        bounds.Height = 1;

        // Past the last row nothing is read and fragment keeps its default value.
        if (row < headerValue.Height)
        {
            Stream source = stream;
            byte[] previous = previousRow;
            byte[] current = currentRow;
            byte[] raw = rawRow;
            int num = ReadFully(source, raw, 0, raw.Length, out _);
            // A short read zero-fills the tail instead of leaving bytes from the previous row, so
            // truncated data still yields a full row.
            if (num != raw.Length)
            {
                Array.Clear(raw, num, raw.Length - num);
            }

            PixelConverter.bimx(raw, 0, previous, 0, current, ImageMath.blpl(headerValue.BitsPerPixel));
            // The fragment shares the current buffer. After the swap that buffer becomes
            // previousRow, and two reads later it is passed to bimx as the output buffer again, so
            // a caller keeping a fragment must copy its data.
            fragment = new ImageFragment(bounds, current);
            lastFragment = fragment;
            SwapRowBuffers();
        }

        // rowIndex is clamped at Height, and reaching it closes an owned stream, so reading again
        // needs a Reset.
        row = (int)Math.Min(row + 1, headerValue.Height);
        if (row == headerValue.Height)
        {
            Dispose();
        }

        SetRowIndex(row);
        return fragment.bldl() != null;
    }

    private void SwapRowBuffers()
    {
        byte[] array = currentRow;
        currentRow = previousRow;
        previousRow = array;
    }

    /// <summary>
    /// Crops <paramref name="fragment"/> to the requested region.
    /// </summary>
    private bool TryCrop(ImageFragment fragment, Rectangle region, out ImageFragment result)
    {
        Rectangle rectangle = Rectangle.Intersect(fragment.bldk(), region);
        // A crop happens only when the intersection is narrower than the row; at equal width the
        // fragment is returned unchanged with false. cropBuffer is reallocated only when its
        // length no longer matches wmj for the new width. The cropped fragment shares cropBuffer,
        // so the next cropped row overwrites it.
        byte[] array = rectangle.Width != fragment.bldk().Width ? cropBuffer : null;
        int num = header.wmj(rectangle.Width);
        if ((array == null || array.Length != num) && rectangle.Width != fragment.bldk().Width)
        {
            array = new byte[num];
            cropBuffer = array;
        }

        bool flag = array != null;
        result = fragment;
        if (flag)
        {
            ImageMath math = rowMath;
            math.blpk(fragment.bldl());
            ArrayHelper.CopyRectToStream(math, fragment.bldk(), array, rectangle, header.BitsPerPixel);
            result = new ImageFragment(rectangle, array);
        }

        return flag;
    }

    /// <summary>
    /// Converts the row data of <paramref name="fragment"/> when <paramref name="decode"/> is set and the image needs it.
    /// </summary>
    private bool TryDecode(ImageFragment fragment, Rectangle region, bool decode, out ImageFragment result)
    {
        Rectangle rectangle = Rectangle.Intersect(fragment.bldk(), region);
        // decodeBuffer is allocated only when decode is set and bldf(header) holds; since header
        // never changes, a kept buffer means bldf held before. The result keeps the input
        // fragment's rectangle, which after TryCrop already equals the intersection.
        byte[] array = decode ? decodeBuffer : null;
        int w = rectangle.Width;
        int num = ScanlineCodec.bldg(header, w);
        if ((array == null || array.Length != num) && decode && ScanlineCodec.bldf(header))
        {
            array = new byte[num];
            decodeBuffer = array;
        }

        result = fragment;
        bool flag = array != null;
        if (flag)
        {
            rowMath.blpk(fragment.bldl());
            ScanlineCodec.bldh(header, rowMath, array);
            result = new ImageFragment(fragment.bldk(), array);
        }

        return flag;
    }

    private void ValidateRectangle(Rectangle rectangle)
    {
        // Rejects rectangles for which cwvx holds or that extend outside header.Bounds.
        if (rectangle.cwvx() || !header.Bounds.Contains(rectangle))
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.abpd(-1713481183), string.Format(ResourceStrings.abpd(-1713480748), rectangle));
        }

        // Rewinds only when the rectangle starts above rowIndex and its first row is not the
        // cached one; for a single-stream reader this rewind throws NotSupportedException.
        if (rectangle.Y < GetRowIndex() && lastFragment?.bldk().Y != rectangle.Y)
        {
            Reset();
        }
    }

    /// <summary>
    /// Reopens the source streams and restarts reading from the first row.
    /// </summary>
    /// <exception cref="System.NotSupportedException">The reader was created over a single stream.</exception>
    private void Reset()
    {
        if (sources == null)
        {
            throw new NotSupportedException();
        }
        // Disposes first, so the owned stream from an earlier pass is closed before a new one is
        // built from sources.
        Dispose();
        stream = StreamChain.btoq(sources);
        // previousRow is zeroed so that row 0 is converted against zeros, just as on the first
        // pass.
        Array.Clear(previousRow, 0, previousRow.Length);
        lastFragment = null;
        SetRowIndex(0);
    }
}
