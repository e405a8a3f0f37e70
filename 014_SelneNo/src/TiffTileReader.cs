/*
 * Tracks which regions of a TIFF image are still to be served, and holds decoded pixel buffers
 * band by band so those regions can be read back. The int, long and byte Store methods feed
 * SetBuffer, which fixes the data type and moves the decoded bounds forward. Int and long pieces
 * narrower than the image are first collected until a full-width band exists. TryGetRegion
 * dequeues the head region once the decoded or pending bounds cover it. When the head spans two
 * bands, rows are copied into a preserve buffer and the pending bounds grow, and CreateReader then
 * wraps a covered region.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelneNo;
using SelneNo.ImageOptions;

/// <summary>
/// Tif buffers reader
/// </summary>
internal sealed partial class TiffTileReader : IDisposable
{
    readonly TiffOptions tiffOptions;
    /// <summary>
    /// Regions produced by splitting the whole image by tile or strip size, served in order from
    /// the head.
    /// </summary>
    readonly Queue<Rectangle> rectsQueue = new Queue<Rectangle>();
    readonly IPixelSource pixelSource;
    /// <summary>
    /// Pending bounds: rows kept from earlier buffers in the preserve buffers, empty until a region
    /// spans two bands.
    /// </summary>
    private Rectangle previousImageArea;
    /// <summary>
    /// Decoded bounds: the full-width band held by the current array, moved down by each SetBuffer.
    /// </summary>
    private Rectangle imageArea;
    private CachedRegionProcessor precictor;
    /// <summary>
    /// Cached by GetPlanesCount; zero means it has not been computed yet.
    /// </summary>
    private byte planesCount;
    private Type arraysType;
    private System.Array type;
    private BufferPool2 managerMem;
    private IList<int> bufferIntegers;
    private IList<long> bufferLongs;
    private IList<byte> bufferBytes;
    readonly int tilesAcross;
    readonly int tilesDown;

    public TiffTileReader(TiffOptions tiffOptions, BufferPool2 memoryManager, bool canCalculateTilesPositionInAdvanced = true) : this(tiffOptions, canCalculateTilesPositionInAdvanced)
    {
        this.SetMemMgr(memoryManager);
    }

    public TiffTileReader(TiffOptions tiffOptions, IPixelSource pixelSource, bool canCalculateTilesPositionInAdvanced = true) : this(tiffOptions, canCalculateTilesPositionInAdvanced)
    {
        this.pixelSource = pixelSource;
    }

    private TiffTileReader(TiffOptions tiffOptions, bool canCalculateTilesPositionInAdvanced = true)
    {
        // Untiled input is split into strips, so it must allow tile positions to be computed in
        // advance.
        if(!tiffOptions.IsTiled && !canCalculateTilesPositionInAdvanced)
        {
            throw new ArgumentException($"{nameof(canCalculateTilesPositionInAdvanced)} parameter can be false only if passed {nameof(TiffOptions)} contain tiled image in it.");
        }
        this.tiffOptions = tiffOptions;
        this.tilesAcross = SizeMath.CeilDivide(this.GetImageWidth(), this.GetTileWidth());
        this.tilesDown = SizeMath.CeilDivideWide(this.GetImageLength(), this.GetTileHeight());
        Rectangle rect = new Rectangle(0, 0, (int)tiffOptions.ImageWidth, (int)tiffOptions.ImageLength);

        // The queue is filled once here; after this it only shrinks through dequeues.
        foreach (Rectangle item in rect.Split(this.GetTileWidth(), this.GetTileHeight()))
        {
            this.rectsQueue.Enqueue(item);
        }
    }

    public Rectangle[] GetPendingRegions()
    {
        return this.rectsQueue.ToArray();
    }

    public IList<int> GetIntBuffer()
    {
        return this.bufferIntegers;
    }

    private void SetIntBuffer(IList<int> value)
    {
        this.bufferIntegers = value;
    }

    public IList<long> GetLongBuffer()
    {
        return this.bufferLongs;
    }

    private void SetLongBuffer(IList<long> value)
    {
        this.bufferLongs = value;
    }

    public IList<byte> GetByteBuffer()
    {
        return this.bufferBytes;
    }

    private void SetByteBuffer(IList<byte> value)
    {
        this.bufferBytes = value;
    }

    public long[] GetLongData()
    {
        return this.GetBuffer() as long[];
    }

    private void SetLongData(long[] value)
    {
        this.SetBuffer(value);
    }

    public int[] GetIntData()
    {
        return this.GetBuffer() as int[];
    }

    private void SetIntData(int[] value)
    {
        this.SetBuffer(value);
    }

    public byte[] GetByteData()
    {
        return this.GetBuffer() as byte[];
    }

    private void SetByteData(byte[] value)
    {
        this.SetBuffer(value);
    }

    public int GetImageWidth() { return (int)this.tiffOptions.ImageWidth; }

    public int GetImageLength() { return (int)this.tiffOptions.ImageLength; }

    public int GetTileHeight()
    {
        // Strips are treated as tiles as wide as the image and RowsPerStrip high.
        return this.tiffOptions.IsTiled ?
            (int)this.tiffOptions.TileLength : (int)this.tiffOptions.RowsPerStrip;

    }

    public int GetTileWidth()
    {
        return this.tiffOptions.IsTiled ?
            (int)this.tiffOptions.TileWidth : this.GetImageWidth();
    }

    public int GetTilesAcross()
    {
        return this.tilesAcross;
    }

    public int GetTilesDown()
    {
        return this.tilesDown;
    }

    public Rectangle GetPendingBounds()
    {
        return this.previousImageArea;
    }

    public Rectangle GetDecodedBounds()
    {
        return this.imageArea;
    }

    public bool HasPendingRegions()
    {
        return this.rectsQueue.Count > 0;
    }

    public Type GetDataType()
    {
        return this.arraysType;
    }

    public void SetDataType(Type type)
    {
        // The data type can be set once. A later call with another array type throws, so int, long
        // and byte data cannot be mixed in one reader.
        if ((this.arraysType != null) && (this.arraysType != type))
            throw new System.InvalidOperationException();

        EnsureTypeSupported(type);
        this.arraysType = type;

    }

    private byte GetPlanesCount()
    {
        if (this.GetDataType() == null)
            throw new System.InvalidOperationException();

        // Planes are derived only for byte data. For example, 4800 bytes with width 100, tile
        // height 16 and image length 50 gives 4800 / 16 / 100 = 3 planes. Other types always count
        // as one plane.
        if(this.GetByteData() != null)
        {
            if (this.planesCount == 0)
            {
                int totalbytes = this.GetByteData().Length;
                int rows = Math.Min(this.GetTileHeight(), this.GetImageLength());
                this.planesCount = (byte)(totalbytes / rows / this.GetImageWidth());
            }
            return this.planesCount;
        }
        return 1;
    }

    private System.Array GetBuffer()
    {
        return this.type;
    }

    private void SetBuffer(System.Array value)
    {
        // The type is set and the array stored before ComputeImageArea, because GetPlanesCount
        // throws without a type and reads the newly stored byte array.
        this.SetDataType(value.GetType());
        this.type = value;
        this.ComputeImageArea(value);
    }

    private long GetBufferSize()
    {
        // Computed in long, so width times tile height times planes cannot overflow int here.
        return (long)this.GetImageWidth() * this.GetTileHeight() * this.GetPlanesCount();
    }

    private BufferPool2 GetMemMgr()
    {
        // A pixel source's manager is preferred; otherwise the one passed to the constructor is
        // used.
        return this.pixelSource?.MemoryMgr ?? this.managerMem;
    }

    private void SetMemMgr(BufferPool2 value)
    {
        managerMem = value;
    }

    public static void EnsureTypeSupported(Type type)
    {
        TiffPixelDecoder.ValidateType(type);
    }

    public void StoreInts(int[] type, Rectangle readingBufferRect)
    {
        // A piece narrower than the image is collected into a cache spanning the full image width
        // and the piece's height, starting at the piece's position.
        if (readingBufferRect.Width < this.GetImageWidth())
        {
            CachedRegionProcessor tiffPrecictor = this.precictor
                ?? new CachedRegionProcessor(new Rectangle(readingBufferRect.X, readingBufferRect.Y, this.GetImageWidth(), readingBufferRect.Height));
            this.precictor = tiffPrecictor;

            var precictor = tiffPrecictor;
            precictor.Process(readingBufferRect, type, Point.Empty, Point.Empty);
            // Until the cache reports it is complete, nothing is stored and the call returns. Once
            // complete, the whole band replaces the piece and the cache is dropped so the next
            // band starts fresh.
            if (!precictor.HasDefaultBounds())
            {
                return;
            }

            type = precictor.GetCachedData();
            this.precictor = null;
        }
        SetIntData(type);
    }

    public void StoreBytes(byte[] type, Rectangle readingBufferRect)
    {
        // Byte data skips the narrow-piece cache and is stored as it comes; it is refused once int
        // data is held.
        if (this.GetIntData() != null)
            throw new ArgumentException(StringDecoder.DecodeString(312880415));

        SetByteData(type);
    }

    public void StoreLongs(long[] type, Rectangle readingBufferRect)
    {
        if (readingBufferRect.Width < this.GetImageWidth())
        {
            CachedRegionProcessor tiffPrecictor = this.precictor
                ?? new CachedRegionProcessor(new Rectangle(readingBufferRect.X, readingBufferRect.Y, this.GetImageWidth(), readingBufferRect.Height));
            this.precictor = tiffPrecictor;

            var precictor = tiffPrecictor;
            // Same flow as StoreInts, using the 64-bit processing path.
            precictor.Process64(readingBufferRect, type, Point.Empty, Point.Empty);
            if (!precictor.HasDefaultBounds())
            {
                return;
            }

            type = precictor.GetBuffer();
            this.precictor = null;
        }
        this.SetLongData(type);
    }

    public Rectangle DequeueRegion()
    {
        // An empty queue yields a default rectangle instead of an exception.
        if (!HasPendingRegions())
            return new Rectangle();

        return this.rectsQueue.Dequeue();
    }

    public bool ContainsRegion(Rectangle rect)
    {
        return this.rectsQueue.Contains(rect);
    }

    public Rectangle PeekRegion()
    {
        // Queue.Peek throws InvalidOperationException when no regions remain, so check
        // HasPendingRegions first.
        return this.rectsQueue.Peek();
    }

    public bool HasPendingRegionWithData()
    {
        if (!HasPendingRegions())
            return false;

        Rectangle checkingRectangle = rectsQueue.Peek();
        return CheckRects(checkingRectangle) != RegionKind.Undefined;
    }

    public bool TryGetRegion(out Rectangle rect)
    {
        rect = new Rectangle();
        // Nothing can be served before the first buffer has set the decoded bounds.
        if (!HasPendingRegions()
            || this.GetDecodedBounds() == new Rectangle())
            return false;

        Rectangle checkingRectangle = rectsQueue.Peek();
        if (CheckRects(checkingRectangle) == RegionKind.Undefined)
        {
            // A head region at or below the bottom of the pending rows no longer needs them, so
            // the pending bounds are cleared before new rows are kept.
            if (this.GetPendingBounds().Height > 0
                && checkingRectangle.Y >= this.GetPendingBounds().Bottom)
            {
                previousImageArea = new Rectangle();
            }
            CorrectionImageArea();
            // Coverage is checked again after the copy. If the head is still not covered, it stays
            // queued and a default rectangle leads to a false result.
            rect = CheckRects(checkingRectangle) != RegionKind.Undefined ? rectsQueue.Dequeue() : new Rectangle();
        }
        else
        {
            rect = rectsQueue.Dequeue();
        }
        return rect != new Rectangle();
    }

    public PixelBufferBase CreateReader(Rectangle rect)
    {
        RegionKind rectOrientation = CheckRects(rect);
        if (rectOrientation == RegionKind.Undefined)
            return null;
        // Only int and long data can be read through a region reader; byte data, or no data type,
        // throws NotSupportedException.
        if (GetDataType() == typeof(int[]))
            return new IntRegionReader(rect, rectOrientation, this);
        if (GetDataType() == typeof(long[]))
            return new LongRegionReader(rect, rectOrientation, this);

        throw new NotSupportedException();
    }

    public Rectangle GetBoundsForKind(RegionKind rectOrientation)
    {
        RegionKind rectOrientationChanger = rectOrientation;
        if (rectOrientationChanger == RegionKind.Undefined)
            return new Rectangle();

        // Current maps to the decoded bounds; every other covered kind maps to the pending bounds.
        if (rectOrientation == RegionKind.Current)
            return GetDecodedBounds();

        return GetPendingBounds();
    }

    public void StoreArray(System.Array type, Rectangle readingBufferRect)
    {
        EnsureTypeSupported(type.GetType());
        var buffer = type as int[];
        if (buffer != null)
        {
            StoreInts(buffer, readingBufferRect);
            return;
        }
        var bufferL = type as long[];
        if (bufferL != null)
        {
            StoreLongs(bufferL, readingBufferRect);
            return;
        }
        var bufferB = type as byte[];
        // Any array that is neither int[] nor long[] is passed on as byte[] once the type check
        // has passed.
        StoreBytes(bufferB, readingBufferRect);
    }

    private void ComputeImageArea(System.Array type)
    {
        EnsureTypeSupported(type.GetType());
        int width = this.GetImageWidth();
        // Rows in the buffer are length divided by width and planes. For example, 6400 ints at
        // width 100 with one plane give 64 rows, so the first buffer sets the bounds to (0, 0,
        // 100, 64).
        int height = type.Length / width / this.GetPlanesCount();
        Rectangle imageArea = this.GetDecodedBounds();
        if (imageArea == Rectangle.Empty)
        {
            this.imageArea = new Rectangle(0, 0, width, height);
            return;
        }

        // Later buffers move the band down: after (0, 0, 100, 64), another 64-row buffer gives (0,
        // 64, 100, 64).
        if (imageArea.Height < Math.Max(this.GetTileHeight(), this.GetImageLength()))
        {
            this.imageArea.Y = imageArea.Bottom;
            this.imageArea.Height = height;
        }
    }

    private RegionKind CheckRects(Rectangle rect)
    {
        // A region counts only when the band that contains it spans the full image width.
        if (this.GetDecodedBounds().Contains(rect))
            if (this.GetDecodedBounds().Width == this.GetImageWidth())
            {
                return RegionKind.Current;
            }

        if (this.GetPendingBounds().Contains(rect))
            if (this.GetPendingBounds().Width == this.GetImageWidth())
            {
                return RegionKind.Prev;
            }

        return RegionKind.Undefined;
    }

    private void CorrectionImageArea()
    {
        Rectangle headRect = this.rectsQueue.Peek();
        Rectangle intersection = Rectangle.Intersect(headRect, this.GetDecodedBounds());
        // Rows are kept only when the head is partly inside the current band and those rows are
        // not already pending. For decoded (0, 64, 100, 64) and head (0, 112, 100, 32), the
        // overlap is (0, 112, 100, 16), so the start is 48 × 100 = 4800 and the length is 1600.
        if (headRect != intersection
            && !this.GetPendingBounds().Contains(intersection))
        {
            int finalDistance = (intersection.Y - this.GetDecodedBounds().Y) * this.GetImageWidth() * this.GetPlanesCount();
            int length = intersection.Height * this.GetImageWidth() * this.GetPlanesCount();
            if (length == 0)
                return;

            LongImageAreaProcessing(finalDistance, length);
        }
    }

    private void LongImageAreaProcessing(int start, int length)
    {
        this.PreserveBuffer();
        int end, bufferWidthPart;
        byte planesCount = this.GetPlanesCount();
        // Copying resumes after the rows already pending and stops at the size of one tile-high
        // band.
        bufferWidthPart = this.GetPendingBounds().Height * this.GetImageWidth() * planesCount;
        end = Math.Min((int)this.GetBufferSize(), bufferWidthPart + length);
        if(this.GetDataType() == typeof(byte[]))
        {
            for (int i = bufferWidthPart, j = start; i < end;)
            {
                this.GetByteBuffer()[i++] = this.GetByteData()[j++];
            }
        }
        else if (this.GetDataType() == typeof(int[]))
        {
            for (int i = bufferWidthPart, j = start; i < end;)
            {
                this.GetIntBuffer()[i++] = this.GetIntData()[j++];
            }
        }
        else if (this.GetDataType() == typeof(long[]))
        {
            for (int i = bufferWidthPart, j = start; i < end;)
            {
                this.GetLongBuffer()[i++] = this.GetLongData()[j++];
            }
        }

        int startY, newImageAreaHeight;
        startY = start / this.GetImageWidth() / planesCount;
        newImageAreaHeight = (end - bufferWidthPart) / this.GetImageWidth() / planesCount;
        // Continuing the example, the first copy sets pending to (0, 112, 100, 16). The next
        // buffer's overlap of 16 rows grows it to (0, 112, 100, 32), which then covers the head.
        if (this.GetPendingBounds() == Rectangle.Empty)
        {
            this.previousImageArea = this.GetDecodedBounds();
            previousImageArea.Y += startY;
            previousImageArea.Height = newImageAreaHeight;
            return;
        }

        previousImageArea.Height += newImageAreaHeight;
    }

    public void Dispose()
    {
        // Each preserve buffer that implements IDisposable is disposed, and any exception it
        // throws is swallowed.
        if (this.GetIntBuffer() is IDisposable)
        {
            try
            {
                (this.GetIntBuffer() as IDisposable).Dispose();
                this.SetIntBuffer(null);
            }
            catch
            {
            }
        }
        if (this.GetByteBuffer() is IDisposable)
        {
            try
            {
                (this.GetByteBuffer() as IDisposable).Dispose();
                this.SetByteBuffer(null);
            }
            catch
            {
            }
        }
        if (this.GetLongBuffer() is IDisposable)
        {
            try
            {
                (this.GetLongBuffer() as IDisposable).Dispose();
            }
            catch
            {
            }
        }
        GC.SuppressFinalize(this);
    }
}
