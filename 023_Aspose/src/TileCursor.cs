/*
 * Turns image rows that arrive in horizontal bands into the tiles or strips of a
 * CompressionOptions layout, handing out each tile once the rows covering it are available. The
 * constructor queues every tile of the image. Callers feed full-width int, long or byte arrays, or
 * int and long pieces assembled to full width, through SetRegionData; the band an array covers
 * becomes the first region. TryDequeueRegion releases the head tile when that band covers it.
 * Otherwise it copies the overlapping rows into a pooled target buffer, the last region, so a tile
 * spanning two bands is served from accumulated rows. CreateAccessor wraps a ready tile in a view
 * over the region that holds it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

internal sealed partial class TileCursor : IDisposable
{
    /// <summary>
    /// Tiles not yet handed out, in the order IntRect.Tile yields them; only the head is ever
    /// tested or removed.
    /// </summary>
    private readonly Queue<IntRect> _tiles;

    /// <summary>
    /// Each public constructor sets one of _container and _provider; BuffersManager prefers the
    /// container's factory.
    /// </summary>
    private readonly BufferProvider _container;

    /// <summary>
    /// Full-width rows currently held in the source array, in image coordinates.
    /// </summary>
    private IntRect _tilesArea;

    /// <summary>
    /// Rows already copied into the target buffer. It is empty until the first copy and is reset
    /// when the head tile starts at or below its bottom.
    /// </summary>
    private IntRect _writtenArea;

    /// <summary>
    /// Collects narrower int or long pieces into one full-width band; it is non-null only while a
    /// band is incomplete.
    /// </summary>
    private TileResampler _temporaryLine;

    private Type _elementsType;

    /// <summary>
    /// Cached elements per pixel for byte data; 0 means not yet computed.
    /// </summary>
    private byte _bitDepth;

    private Array _sourceElements;

    private BufferFactory3 _provider;

    /// <summary>
    /// Target buffers, one per element type, each sized to one tile height of full-width rows and
    /// allocated on the first copy.
    /// </summary>
    private IList<int> _targetElementsInt;

    private IList<long> _targetElementsLong;

    private IList<byte> _targetElementsByte;
    private readonly int _horBlocksCount;
    private readonly int _vertBlocksCount;

    public TileCursor(CompressionOptions image, BufferFactory3 buffersProvider, bool toDispose = true) : this(image, toDispose)
    {
        _provider = buffersProvider;
    }

    public TileCursor(CompressionOptions image, BufferProvider container, bool toDispose = true) : this(image, toDispose)
    {
        _container = container;
    }

    /// <summary>
    /// A strip layout (not blocked) is accepted only when toDispose is set; otherwise the
    /// constructor throws ArgumentException. For strips a tile is the image width by the rows per
    /// strip.
    /// </summary>
    private TileCursor(CompressionOptions image, bool toDispose = true)
    {
        _tiles = new Queue<IntRect>();
        if (!image.IsBlocked() && !toDispose)
        {
            throw new ArgumentException(ResourceCache.Lookup(596809279));
        }

        Image = image;
        _horBlocksCount = TileMath.DivideRoundUp(
            GetSourceWidth(),
            GetTileWidth());
        
        _vertBlocksCount = TileMath.CountBlocks(GetSourceHeight(),
            GetTileHeight());

        // Every tile is queued up front, so HasPendingRegions turns false only after all of them
        // have been dequeued.
        var entireImageTile = new IntRect(0, 0, (int)image.GetWidth(), (int)image.GetHeight());
        foreach (var tile in entireImageTile.Tile(GetTileWidth(), GetTileHeight()))
        {
            _tiles.Enqueue(tile);
        }
    }

    /// <summary>
    /// The finalizer runs the same Dispose, which suppresses finalization once it is called
    /// directly.
    /// </summary>
    ~TileCursor()
    {
        Dispose();
    }

    /// <summary>
    /// Returns a copy; changing it leaves the queue untouched.
    /// </summary>
    public IntRect[] GetPendingRegions() => _tiles.ToArray();

    // Getter with no parameters:
    public IList<int> GetIntData() => _targetElementsInt;

    // Setter with one parameter:
    private void SetIntData(IList<int> value) => _targetElementsInt = value;

    // Getter with no parameters:
    public IList<long> GetLongData() => _targetElementsLong;

    // Setter with one parameter:
    private void SetLongData(IList<long> value) => _targetElementsLong = value;

    // Getter with no parameters:
    public IList<byte> GetByteData() => _targetElementsByte;

    // Setter with one parameter:
    private void SetByteData(IList<byte> value) => _targetElementsByte = value;

    public long[] GetLongArray() => SourceElements as long[];

    private void SetLongArray(long[] value) => this.SetSourceElements(value);

    public int[] GetIntArray() => SourceElements as int[];

    private void SetIntArray(int[] value) => this.SetSourceElements(value);

    public byte[] GetByteArray() => SourceElements as byte[];

    private void SetByteArray(byte[] value) => this.SetSourceElements(value);

    public int GetSourceWidth()
    {
        return (int)Image.GetWidth();
    }

    public int GetSourceHeight()
    {
        return (int)Image.GetHeight();
    }

    public int GetTileHeight()
    {
        if (!Image.IsBlocked())
        {
            return (int)Image.GetRowsPerStrip();
        }

        return (int)Image.GetBlockHeight();
    }

    public int GetTileWidth()
    {
        if (!Image.IsBlocked())
        {
            return this.GetSourceWidth();
        }

        return (int)Image.GetBlockWidth();
    }

    public int GetColumnCount() => _horBlocksCount;

    public int GetRowCount() => _vertBlocksCount;

    public IntRect GetLastRegion() => _writtenArea;

    public IntRect GetFirstRegion() => _tilesArea;

    public bool HasPendingRegions() => _tiles.Count > 0;

    public Type GetElementType() => _elementsType;

    /// <summary>
    /// The first array fixes the element type: a later array of another type throws, while setting
    /// the same type again is allowed.
    /// </summary>
    public void SetElementType(Type elementsType)
    {
        if (_elementsType != null && _elementsType != elementsType)
        {
            throw new InvalidOperationException();
        }

        RegisterType(elementsType);
        _elementsType = elementsType;
    }

    /// <summary>
    /// Elements per pixel: 1 for int or long data; for byte data it is taken once from the first
    /// array, whose rows are the tile height (at most the image height): length / rows / width,
    /// e.g. 30720 bytes over 16 rows of 640 pixels gives 3.
    /// </summary>
    private byte ComputeBitDepth()
    {
        if (GetElementType() == null)
        {
            throw new InvalidOperationException();
        }

        if (GetByteArray() == null)
        {
            return 1;
        }

        if (_bitDepth == 0)
        {
            _bitDepth = (byte)(GetByteArray().Length / Math.Min(GetTileHeight(), GetSourceHeight()) / GetSourceWidth());
        }

        return _bitDepth;
    }

    private Array SourceElements => _sourceElements;

    /// <summary>
    /// The order matters. The type is checked and registered before the array is stored, and the
    /// band is updated after, because UpdateAreaForWrite divides by ComputeBitDepth, which needs
    /// both.
    /// </summary>
    private void SetSourceElements(Array value)
    {
        this.SetElementType(value.GetType());
        _sourceElements = value;
        this.UpdateAreaForWrite(value);
    }

    /// <summary>
    /// Length of a target buffer: one tile height of full-width rows, multiplied as long.
    /// </summary>
    private long ValuesCount => (long)GetSourceWidth() * GetTileHeight() * ComputeBitDepth();

    private BufferFactory3 BuffersManager => _container?.GetFactory() ?? _provider;

    public static void RegisterType(Type elementsType)
    {
        StreamPipeline.RegisterType(elementsType);
    }

    /// <summary>
    /// A piece narrower than the image goes into a resampler sized to the full width, and nothing
    /// becomes the source until IsComplete. The assembled array then replaces the piece, and the
    /// resampler is dropped so the next band starts fresh.
    /// </summary>
    public void SetIntRegion(int[] elements, IntRect actualImageData)
    {
        if (actualImageData.GetWidth() < GetSourceWidth())
        {
            TileResampler line = this._temporaryLine ?? new TileResampler(
                          new IntRect(actualImageData.GetLeft(), actualImageData.GetTop(), GetSourceWidth(), actualImageData.GetHeight()));
            this._temporaryLine = line;
            TileResampler tempLine = line;
            tempLine.Append(actualImageData, elements, PackedPoint.GetEmpty(), PackedPoint.GetEmpty());
            if (!tempLine.IsComplete())
            {
                return;
            }

            elements = tempLine.GetIntData();
            this._temporaryLine = null;
        }

        SetIntArray(elements);
    }

    /// <summary>
    /// Byte data is stored as given, with no assembly of narrower pieces, and it cannot follow int
    /// data.
    /// </summary>
    public void SetByteRegion(byte[] elements, IntRect actualImageData)
    {
        if (GetIntArray() != null)
        {
            throw new ArgumentException(ResourceCache.Lookup(596809236));
        }

        SetByteArray(elements);
    }

    public void SetLongRegion(long[] elements, IntRect actualImageData)
    {
        if (actualImageData.GetWidth() < GetSourceWidth())
        {
            TileResampler line = _temporaryLine ?? new TileResampler(
                          new IntRect(actualImageData.GetLeft(), actualImageData.GetTop(), GetSourceWidth(), actualImageData.GetHeight()));
            _temporaryLine = line;
            TileResampler tempLine = line;
            tempLine.Append(actualImageData, elements, PackedPoint.GetEmpty(), PackedPoint.GetEmpty());
            if (!tempLine.IsComplete())
            {
                return;
            }

            elements = tempLine.GetLongData();
            _temporaryLine = null;
        }

        SetLongArray(elements);
    }

    /// <summary>
    /// Returns the default rectangle on an empty queue, whereas PeekRegion throws
    /// InvalidOperationException there.
    /// </summary>
    public IntRect DequeueRegion()
    {
        if (!HasPendingRegions())
        {
            return default(IntRect);
        }

        return _tiles.Dequeue();
    }

    public bool ContainsRegion(IntRect tile)
    {
        return _tiles.Contains(tile);
    }

    public IntRect PeekRegion()
    {
        return _tiles.Peek();
    }

    /// <summary>
    /// True when the head tile already lies inside a full-width source band or inside the
    /// accumulated rows.
    /// </summary>
    public bool HasReadyRegion()
    {
        if (!HasPendingRegions())
        {
            return false;
        }

        IntRect tile = _tiles.Peek();
        return GetChannelMode(tile) != ChannelMode.None;
    }

    /// <summary>
    /// Fails until a source band exists. If the head tile is already covered, it is removed at
    /// once. Otherwise the overlapping source rows are appended to the target buffer, and the tile
    /// is removed only if that made it covered.
    /// </summary>
    public bool TryDequeueRegion(out IntRect nextBlock)
    {
        nextBlock = default(IntRect);
        if (!HasPendingRegions() || GetFirstRegion() == default(IntRect))
        {
            return false;
        }

        IntRect tile = _tiles.Peek();
        if (GetChannelMode(tile) == ChannelMode.None)
        {
            // The accumulated rows end above the head tile, so they belong to tiles already
            // served; clearing them lets the next copy start at the beginning of the target
            // buffer.
            if (GetLastRegion().GetHeight() > 0 && tile.GetTop() >= GetLastRegion().Bottom())
            {
                _writtenArea = default(IntRect);
            }

            WriteToBuffer();
            nextBlock = ((GetChannelMode(tile) != ChannelMode.None) ? _tiles.Dequeue() : default(IntRect));
        }
        else
        {
            nextBlock = _tiles.Dequeue();
        }

        return nextBlock != default(IntRect);
    }

    /// <summary>
    /// Returns null when the region lies in neither band; byte data has no view and throws
    /// NotSupportedException.
    /// </summary>
    public CoderBase CreateAccessor(IntRect region)
    {
        ChannelMode mode = GetChannelMode(region);
        if (mode == ChannelMode.None)
        {
            return null;
        }

        if (GetElementType() == typeof(int[]))
        {
            return new IntListView(region, mode, this);
        }

        if (GetElementType() == typeof(long[]))
        {
            return new LongBufferView(region, mode, this);
        }

        throw new NotSupportedException();
    }

    /// <summary>
    /// Right maps to the source band and every other mode to the accumulated rows, matching what
    /// GetChannelMode returns.
    /// </summary>
    public IntRect GetRegionForSide(ChannelMode blockDirection)
    {
        if (blockDirection == ChannelMode.None)
        {
            return default(IntRect);
        }

        if (blockDirection == ChannelMode.Right)
        {
            return GetFirstRegion();
        }

        return GetLastRegion();
    }

    public void SetRegionData(Array elements, IntRect actualImageData)
    {
        RegisterType(elements.GetType());
        if (elements is int[] numArray)
        {
            this.SetIntRegion(numArray, actualImageData);
        }
        else if (elements is long[] source)
        {
            this.SetLongRegion(source, actualImageData);
        }
        else
        {
            this.SetByteRegion(elements as byte[], actualImageData);
        }
    }

    /// <summary>
    /// Rows in the new array are length / width / elements per pixel; for example, 6400 ints at
    /// width 640 give 10. The first array covers rows from 0. Each later one starts at the previous
    /// band's bottom while that band's height is below the larger of tile height and image height.
    /// </summary>
    private void UpdateAreaForWrite(Array elements)
    {
        RegisterType(elements.GetType());
        int num = GetSourceWidth();
        int actualTileHeight = elements.Length/num/ComputeBitDepth();
        IntRect areaForWrite = GetFirstRegion();
        if (areaForWrite == IntRect.GetEmpty())
        {
            _tilesArea = new IntRect(0, 0, num, actualTileHeight);
        }
        else if (areaForWrite.GetHeight() < Math.Max(this.GetTileHeight(), this.GetSourceHeight()))
        {
            _tilesArea.SetTop(areaForWrite.Bottom());
            _tilesArea.SetHeight(actualTileHeight);
        }
    }

    /// <summary>
    /// A block is ready only inside a band that spans the full image width; the source band is
    /// checked first, so a block in both bands gets Right.
    /// </summary>
    private ChannelMode GetChannelMode(IntRect block)
    {
        if (GetFirstRegion().Contains(block))
        {
            if (GetFirstRegion().GetWidth() == GetSourceWidth())
            {
                return ChannelMode.Right;
            }
        }
        if (GetLastRegion().Contains(block))
        {
            if (GetLastRegion().GetWidth() == GetSourceWidth())
            {
                return ChannelMode.Left;
            }
        }

        return ChannelMode.None;
    }

    /// <summary>
    /// Copies the rows of the current source band that fall inside the head tile. Nothing is copied
    /// when the tile lies wholly in the band or those rows are already accumulated. Example: width
    /// 100, one element per pixel, band rows 0 to 9 and tile rows 8 to 23 overlap in rows 8 to 9,
    /// so source elements 800 to 999 are copied.
    /// </summary>
    private void WriteToBuffer()
    {
        IntRect tile = _tiles.Peek();
        IntRect intersection = IntRect.Intersect(tile, GetFirstRegion());
        if (tile == intersection || GetLastRegion().Contains(intersection))
        {
            return;
        }

        int num = (intersection.GetTop() - GetFirstRegion().GetTop()) * GetSourceWidth() * ComputeBitDepth();
        int num2 = intersection.GetHeight() * GetSourceWidth() * ComputeBitDepth();
        if (num2 != 0)
        {
            WriteToBuffer(num, num2);
        }
    }

    /// <summary>
    /// Appends after the rows already accumulated, capped at ValuesCount. Continuing the example
    /// with 16-row tiles, target 0 to 199 receives source 800 to 999, making the accumulated area
    /// rows 8 to 9. The next band, rows 10 to 19, then fills target 200 to 1199 and grows the area
    /// to rows 8 to 19.
    /// </summary>
    private void WriteToBuffer(int targetStartElement, int elementsToWrite)
    {
        EnsureTargetBuffers();
        int num = GetLastRegion().GetHeight()*GetSourceWidth() * ComputeBitDepth();
        int num2 = Math.Min((int) ValuesCount, num + elementsToWrite);
        if (GetElementType() == typeof(byte[]))
        {
            int num3 = num;
            int num4 = targetStartElement;
            while (num3 < num2)
            {
                _targetElementsByte[num3++] = GetByteArray()[num4++];
            }
        }
        else if (GetElementType() == typeof(int[]))
        {
            int num5 = num;
            int num6 = targetStartElement;
            while (num5 < num2)
            {
                _targetElementsInt[num5++] = GetIntArray()[num6++];
            }
        }
        else if (GetElementType() == typeof(long[]))
        {
            int num7 = num;
            int num8 = targetStartElement;
            while (num7 < num2)
            {
                _targetElementsLong[num7++] = GetLongArray()[num8++];
            }
        }

        // Source row offset and row count of this copy, used to place or extend the accumulated
        // area.
        int num9 = targetStartElement/GetSourceWidth()/ComputeBitDepth();
        var num10 = (num2 - num)/GetSourceWidth()/ComputeBitDepth();
        if (_writtenArea == IntRect.GetEmpty())
        {
            _writtenArea = GetFirstRegion();
            _writtenArea.SetTop(_writtenArea.GetTop() + num9);
            _writtenArea.SetHeight(num10);
        }
        else
        {
            _writtenArea.SetHeight(_writtenArea.GetHeight() + num10);
        }
    }

    /// <summary>
    /// Allocates only the buffer for the current element type, once, through BuffersManager.
    /// </summary>
    private void EnsureTargetBuffers()
    {
        long valuesCount = ValuesCount;
        BufferFactory3 buffersManager = BuffersManager;
        if (GetElementType() == typeof(byte[]) && _targetElementsByte == null)
        {
             SetByteData((IList<byte>)buffersManager.Allocate<byte>(valuesCount, true));
        }
        else if (GetElementType() == typeof(int[]) && _targetElementsInt == null)
        {
            SetIntData((IList<int>)buffersManager.Allocate<int>(valuesCount, true));
        }
        else if (GetElementType() == typeof(long[]) && _targetElementsLong == null)
        {
            SetLongData((IList<long>)buffersManager.Allocate<long>(valuesCount, true));
        }
    }

    /// <summary>
    /// Each target buffer that implements IDisposable is disposed, and any exception is swallowed;
    /// the int and byte references are cleared only after a successful dispose.
    /// </summary>
    public void Dispose()
    {
        TryDispose(_targetElementsInt, () => this.SetIntData(null));
        TryDispose(_targetElementsByte, () => this.SetByteData(null));
        TryDispose(_targetElementsLong, null);

        GC.SuppressFinalize(this);

        void TryDispose(object disposable, Action release)
        {
            IDisposable i = disposable as IDisposable;
            if (i != null)
            {
                try
                {
                    i.Dispose();
                    release?.Invoke();
                }
                catch
                {
                }
            }
        }
    }
}
