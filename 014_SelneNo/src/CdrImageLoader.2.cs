/*
 * ScanlineReader reads one non-interlaced PNG scanline at a time from a stream and undoes the row
 * filter against the previous row. It can then crop each row to a region and widen sub-byte
 * samples. CdrObjectMapper picks a reader type for a CDR object by its exact runtime type.
 * ReadRows and the enumerator share one row index, so rows come out in order. A request behind
 * that index either reuses the cached last row or, for readers built from chunks, reopens the data
 * at row zero. The two row buffers swap after every read, so an unfiltered block's bytes stay
 * valid through the next read and are overwritten by the one after.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Cdr.Objects;

internal sealed class ScanlineReader : IEnumerable<PixelBlock>, IDisposable
{
    private readonly PngImageState _imageState;
    /// <summary>
    /// Holds one raw scanline: the row bytes plus the leading PNG filter-type byte, hence the
    /// length rowSize + 1.
    /// </summary>
    private readonly byte[] _rawRow;
    private readonly List<ChunkedStream> _chunks;
    private readonly BitUtils _bitReader;
    private readonly bool _ownsStream;
    /// <summary>
    /// _currentRow and _previousRow trade places after each read; _previousRow is the reference row
    /// for unfiltering.
    /// </summary>
    private byte[] _currentRow;
    private byte[] _previousRow;
    /// <summary>
    /// _croppedRow and _unpackedRow are reused from row to row and reallocated only when the needed
    /// byte count changes, so each returned cropped or unpacked block is overwritten by the next
    /// row.
    /// </summary>
    private byte[] _croppedRow;
    private byte[] _unpackedRow;
    private Stream _stream;
    /// <summary>
    /// The last row produced, kept so that a repeat request for the same Y is answered without
    /// reading.
    /// </summary>
    private PixelBlock? _lastBlock;
    /// <summary>
    /// The next row to read from the stream, clamped to the image height.
    /// </summary>
    private int _rowIndex;
    private bool _finished;

    /// <summary>
    /// Only this constructor allows going back to an earlier row, because Restart reopens the data
    /// from _chunks; it also opens and owns the first stream.
    /// </summary>
    public ScanlineReader(PngImageState state, List<ChunkedStream> chunks) : this(state)
    {
        _chunks = chunks;
        _ownsStream = true;
        Restart();
    }

    /// <summary>
    /// A reader built on a caller's stream reads forward only: Restart throws NotSupportedException
    /// here because _chunks is null.
    /// </summary>
    public ScanlineReader(PngImageState state, Stream stream, bool ownsStream) : this(state)
    {
        _stream = stream;
        _ownsStream = ownsStream;
    }

    private ScanlineReader(PngImageState state)
    {
        _imageState = state;
        int rowSize = state.GetRowByteCount((int)state.Width);
        _currentRow = new byte[rowSize];
        _previousRow = new byte[rowSize];
        _rawRow = new byte[rowSize + 1];
        _bitReader = new BitUtils(_rawRow);
    }

    public PngImageState GetSource()
    {
        return _imageState;
    }

    public int GetRowIndex()
    {
        return _rowIndex;
    }

    private void SetRowIndex(int rowIndex)
    {
        _rowIndex = rowIndex;
    }

    public bool IsFinished()
    {
        return _finished;
    }

    public void SetFinished(bool finished)
    {
        _finished = finished;
    }

    /// <summary>
    /// Nulling _stream after disposing means the internal call made after the last row and any
    /// later explicit call dispose it only once.
    /// </summary>
    public void Dispose()
    {
        if (_ownsStream && _stream != null)
        {
            _stream.Dispose();
            _stream = null;
        }
    }

    /// <summary>
    /// Because this is an iterator, even the region check in PrepareRegion runs only when
    /// enumeration starts, and rows are read as the caller iterates.
    /// </summary>
    public IEnumerable<PixelBlock> ReadRows(Rectangle region, bool unpack)
    {
        PrepareRegion(region);
        for (int y = region.Y; y < region.Bottom; y++)
        {
            PixelBlock block;
            if (TryReadRow(y, region, unpack, out block))
            {
                yield return block;
            }
        }
    }

    public IEnumerator<PixelBlock> GetEnumerator()
    {
        PixelBlock block;
        while (TryReadNextRow(out block))
        {
            yield return block;
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// Loops because Stream.Read may return fewer bytes than asked. An InvalidDataException is
    /// swallowed only after SetFinished(true); read then stays 0 and the loop ends as if at end of
    /// stream.
    /// </summary>
    private int ReadFully(Stream stream, byte[] buffer, int offset, int count, out bool endOfStream)
    {
        endOfStream = false;
        int total = 0;
        while (total < count && !endOfStream)
        {
            int read = 0;
            try
            {
                read = stream.Read(buffer, offset + total, count - total);
            }
            catch (InvalidDataException)
            {
                if (!IsFinished())
                {
                    throw;
                }
            }
            total += read;
            endOfStream = read == 0;
        }
        return total;
    }

    private bool TryReadRow(int rowIndex, Rectangle region, bool unpack, out PixelBlock block)
    {
        if (!TryGetRow(rowIndex, out block))
        {
            return false;
        }
        TryCrop(block, region, out block);
        TryUnpack(block, region, unpack, out block);
        return true;
    }

    /// <summary>
    /// Example: with the index at 5, a request for row 7 reads rows 5 and 6 and then returns row 7.
    /// A request for row 3 throws unless the cached block is row 3.
    /// </summary>
    private bool TryGetRow(int rowIndex, out PixelBlock block)
    {
        PixelBlock? last = _lastBlock;
        if (last.HasValue && last.Value.GetBounds().Y == rowIndex)
        {
            block = last.Value;
            return true;
        }
        while (rowIndex > GetRowIndex())
        {
            TryReadNextRow(out block);
        }
        if (rowIndex == GetRowIndex())
        {
            return TryReadNextRow(out block);
        }
        throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312969263));
    }

    private bool TryReadNextRow(out PixelBlock block)
    {
        block = default(PixelBlock);
        PngImageState state = _imageState;
        // Rows are only read strictly in file order, so interlaced images are refused.
        if (state.Interlace != 0 || state.Bounds.cxfl())
        {
            throw new InvalidOperationException(StringDecoder.DecodeString(312969250));
        }
        int rowIndex = GetRowIndex();
        Rectangle rowBounds = state.Bounds;
        rowBounds.Y = rowIndex;
        rowBounds.Height = 1;
        if (rowIndex < (long)state.Height)
        {
            bool endOfStream;
            int read = ReadFully(_stream, _rawRow, 0, _rawRow.Length, out endOfStream);
            // On a short read, the tail is zero-filled instead of keeping bytes from an earlier
            // row.
            if (read != _rawRow.Length)
            {
                Array.Clear(_rawRow, read, _rawRow.Length - read);
            }
            PngFilters.ApplyUnfilter(_rawRow, 0, _previousRow, 0, _currentRow, BitUtils.bkka(state.BitsPerPixel));
            // The block wraps _currentRow itself, not a copy; SwapRows then makes that array the
            // reference row for the next read.
            block = new PixelBlock(rowBounds, _currentRow);
            _lastBlock = block;
            SwapRows();
        }
        // Example: with Height 3, reading row 2 sets the index to 3 and disposes the stream. A
        // further call reads nothing and leaves block at its default value.
        rowIndex = (int)Math.Min((long)(rowIndex + 1), (long)state.Height);
        if (rowIndex == (long)state.Height)
        {
            Dispose();
        }
        SetRowIndex(rowIndex);
        return block.GetData() != null;
    }

    private void SwapRows()
    {
        byte[] row = _currentRow;
        _currentRow = _previousRow;
        _previousRow = row;
    }

    private bool TryCrop(PixelBlock block, Rectangle region, out PixelBlock result)
    {
        Rectangle cropBounds = Rectangle.Intersect(block.GetBounds(), region);
        byte[] buffer = _croppedRow;
        int size = _imageState.GetRowByteCount(cropBounds.Width);
        // A full-width row needs no crop, so buffer stays null and the block passes through
        // unchanged; otherwise a buffer sized for the crop width is created or reused.
        if (buffer == null || buffer.Length != size)
        {
            if (cropBounds.Width != block.GetBounds().Width)
            {
                buffer = new byte[size];
                _croppedRow = buffer;
            }
            else
            {
                buffer = null;
            }
        }
        result = block;
        bool isCropped = buffer != null;
        if (buffer != null)
        {
            BitUtils reader = _bitReader;
            reader.vVzRxaP2nQ6IHsuDohHBfzfyY(block.GetData());
            ArrayUtils2.CopyRectangleToStream(reader, block.GetBounds(), buffer, cropBounds, (long)_imageState.BitsPerPixel);
            result = new PixelBlock(cropBounds, buffer);
        }
        return isCropped;
    }

    private bool TryUnpack(PixelBlock block, Rectangle region, bool unpack, out PixelBlock result)
    {
        Rectangle bounds = Rectangle.Intersect(block.GetBounds(), region);
        // Unpacking applies only when it is requested and PngSampleUnpacker.IsSubByteDepth holds
        // for the image; otherwise the block is returned as is.
        byte[] buffer = unpack ? _unpackedRow : null;
        int size = PngSampleUnpacker.GetRowByteCount(_imageState, bounds.Width);
        if ((buffer == null || buffer.Length != size) && unpack && PngSampleUnpacker.IsSubByteDepth(_imageState))
        {
            buffer = new byte[size];
            _unpackedRow = buffer;
        }
        result = block;
        if (buffer != null)
        {
            _bitReader.vVzRxaP2nQ6IHsuDohHBfzfyY(block.GetData());
            PngSampleUnpacker.UnpackSamples(_imageState, _bitReader, buffer);
            result = new PixelBlock(block.GetBounds(), buffer);
        }
        return buffer != null;
    }

    private void PrepareRegion(Rectangle region)
    {
        bool isEmpty = region.cxfl();
        Rectangle bounds = _imageState.Bounds;
        bool isOutside = !bounds.Contains(region);
        // Throws when region.cxfl() is true or the region is not wholly inside the image bounds.
        if (isEmpty | isOutside)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312970201), StringDecoder.DecodeString(312970220) + region);
        }
        // Rereading from row 0 is needed only when the region starts behind the row index and is
        // not the cached row; otherwise TryGetRow would throw.
        if (region.Y < GetRowIndex())
        {
            int? lastY = _lastBlock.HasValue ? _lastBlock.Value.GetBounds().Y : (int?)null;
            if (lastY != region.Y)
            {
                Restart();
            }
        }
    }

    private void Restart()
    {
        if (_chunks == null)
        {
            throw new NotSupportedException();
        }
        Dispose();
        _stream = StreamFactory.cisl(_chunks);
        // The first scanline is unfiltered against this row, so it must start as zeros.
        Array.Clear(_previousRow, 0, _previousRow.Length);
        _lastBlock = null;
        SetRowIndex(0);
    }
}

/// <summary>
/// Lookups use the exact runtime type, so a subclass of a mapped type gets no reader, and an
/// unmapped type returns null. Each call creates a new reader through its parameterless
/// constructor.
/// </summary>
internal static class CdrObjectMapper
{
    /// <summary>
    /// Filled once in the static constructor and only read after that.
    /// </summary>
    private static readonly Dictionary<Type, Type> ReaderTypes;

    static CdrObjectMapper()
    {
        ReaderTypes = new Dictionary<Type, Type>();
        ReaderTypes.Add(typeof(CdrVersion), typeof(CdrVersionRecordHandler));
        ReaderTypes.Add(typeof(CdrMcfg), typeof(CdrMcfgReader));
        ReaderTypes.Add(typeof(CdrFill), typeof(CdrGradientFillReader));
        ReaderTypes.Add(typeof(CdrOutline), typeof(CdrOutlineHandler));
        ReaderTypes.Add(typeof(CdrStyle), typeof(CdrStyleReader));
        ReaderTypes.Add(typeof(CdrArrow), typeof(UnknownRecordHandler));
        ReaderTypes.Add(typeof(CdrBbox), typeof(CdrBboxReader));
        ReaderTypes.Add(typeof(CdrListObjects), typeof(CdrListObjectReader));
        ReaderTypes.Add(typeof(CdrNurbsCurve), typeof(CdrPpdtRecordReader));
        ReaderTypes.Add(typeof(CdrTransforms), typeof(CdrTransformReader));
        ReaderTypes.Add(typeof(CdrEllipse), typeof(CdrEllipseLoader));
        ReaderTypes.Add(typeof(CdrRectangle), typeof(CdrRectangleHandler));
        ReaderTypes.Add(typeof(CdrCurve), typeof(CdrCurveReader2));
        ReaderTypes.Add(typeof(CdrPathObject), typeof(CdrPathObjectReader));
        ReaderTypes.Add(typeof(CdrPolygon), typeof(CdrPolygonReader));
        ReaderTypes.Add(typeof(CdrBmp), typeof(CdrBitmapReader));
        ReaderTypes.Add(typeof(CdrBezierObject), typeof(CdrCurveReader));
        ReaderTypes.Add(typeof(CdrText), typeof(CdrTextLoader));
        ReaderTypes.Add(typeof(CdrArtisticText), typeof(CdrArtisticTextHandler));
        ReaderTypes.Add(typeof(CdrParagraph), typeof(CdrParagraphReader));
        ReaderTypes.Add(typeof(CdrFont), typeof(CdrFontReader));
        ReaderTypes.Add(typeof(CdrSpread), typeof(CdrTextIndexReader));
        ReaderTypes.Add(typeof(CdrFillTransform), typeof(CdrFillTransformReader));
        ReaderTypes.Add(typeof(CdrPattern), typeof(PatternHandler));
        ReaderTypes.Add(typeof(CdrVectorPattern), typeof(VectorPatternReader));
        ReaderTypes.Add(typeof(CdrPolygonTransform), typeof(CdrPolygonTransformReader));
        ReaderTypes.Add(typeof(CdrPageObject), typeof(CdrProcessor));
        ReaderTypes.Add(typeof(CdrBitmap), typeof(CdrObjectLoader));
        ReaderTypes.Add(typeof(CdrGraphicItem), typeof(CdrRadiusAssigner));
    }

    internal static CdrObjectReader CreateMapped(CdrObject cdrObject)
    {
        if (!ReaderTypes.ContainsKey(cdrObject.GetType()))
        {
            return null;
        }
        return (CdrObjectReader)Activator.CreateInstance(ReaderTypes[cdrObject.GetType()]);
    }
}
