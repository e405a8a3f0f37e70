/*
 * Gathers the ARGB pixels of one rectangle of a raster image into a buffer and then hands them out
 * as tiles. It also holds a margin-top property descriptor, an image loader that forwards its call
 * through a resource object, and a block of per-index lists that can be written to and read from a
 * binary stream. In RasterPixelLoader, enumerating GetPixelBlocks runs EnsureLoaded, which drives
 * image.LoadPartialArgb32Pixels through innerLoader, a loader built around this instance. Process
 * copies each incoming pixel rectangle into buffer and sets completed, and GetPixelBlocks requires
 * completed before it yields anything. PixelDataBlock.Read must consume fields in exactly the
 * order Write emits them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;

internal sealed class RasterPixelLoader : IPartialArgb32PixelLoader, IDisposable
{
    private readonly RasterImage image;
    /// <summary>
    /// When true, EnsureLoaded wraps innerLoader in dwr before loading.
    /// </summary>
    private readonly bool wrapLoader;
    /// <summary>
    /// Negated bounds origin, used to shift bounds to a rectangle starting at (0,0).
    /// </summary>
    private readonly Point offset;
    private readonly PartialArgb32Loader4 innerLoader;
    /// <summary>
    /// Holds the collected pixels; stays null until Process first runs, and EnsureLoaded uses that
    /// null to decide whether loading is still needed.
    /// </summary>
    private BufferedList<int> buffer;
    /// <summary>
    /// Set by the first Process call, after the check that the first chunk starts at the target
    /// origin.
    /// </summary>
    private bool started;
    private bool completed;
    private readonly Rectangle bounds;
    public RasterPixelLoader(RasterImage image, Rectangle bounds, ImageOptionsBase options, bool forceWrap = false)
    {
        this.image = image;
        this.bounds = bounds;
        // Wrapping is chosen when forceWrap is set or when MemoryHelper reports that bounds, with
        // the argument 4, do not exceed the limit for image.cwen().
        wrapLoader = forceWrap || !MemoryHelper.ExceedsMemoryLimit(image.cwen(), bounds, 4);
        // Example: bounds (10,20,100,50) gives offset (-10,-20), so Process works against target
        // (0,0,100,50).
        offset = new Point(-bounds.X, -bounds.Y);
        innerLoader = new PartialArgb32Loader4(image, bounds, this, options, true, 16);
    }
    public Rectangle GetBounds()
    {
        return bounds;
    }
    public void Dispose()
    {
        buffer?.Dispose();
    }
    /// <summary>
    /// Being an iterator, nothing runs until the first MoveNext, so loading and the completed check
    /// happen on enumeration, not on this call.
    /// </summary>
    public IEnumerable<KeyValuePair<Rectangle, int[]>> GetPixelBlocks(bool rectMode)
    {
        EnsureLoaded();
        // A load that never delivered the chunk satisfying the cxfk check leaves completed false,
        // and enumeration fails here.
        if (!completed)
        {
            throw new InvalidOperationException();
        }
        if (rectMode)
        {
            // In rect mode the buffer rectangle is split by SplitInterlaced and each piece is read
            // through ayjn; the other branch walks the whole buffer from element 0 to
            // GetBufferLength2.
            List<Rectangle> rectangles = TileProcessor.SplitInterlaced(buffer.BufferRect);
            foreach (Rectangle rectangle in rectangles)
            {
                foreach (ImageTile<int> tile in buffer.ayjn(rectangle, true))
                {
                    yield return new KeyValuePair<Rectangle, int[]>(tile.bounds, tile.data);
                }
            }
            yield break;
        }
        foreach (ImageTile<int> chunk in buffer.EnumerateChunks(0L, buffer.GetBufferLength2(), true, true))
        {
            yield return new KeyValuePair<Rectangle, int[]>(chunk.bounds, chunk.data);
        }
    }
    /// <summary>
    /// Receives pixel chunks expressed in target coordinates, that is bounds shifted to (0,0).
    /// </summary>
    public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
    {
        Rectangle target = GetBounds();
        target.Offset(offset);
        if (!started)
        {
            // The first chunk must begin at the target origin; any later chunk may start anywhere.
            if (target.Location != pixelsRectangle.Location)
            {
                throw new InvalidOperationException();
            }
            started = true;
        }
        // A chunk covering the whole target replaces buffer outright via cqle, with no per-row
        // copy.
        if (pixelsRectangle == target)
        {
            buffer = image.cwen().cqle(pixels, target);
        }
        else
        {
            BufferedList<int> created;
            // A flat-array buffer for the full target is allocated only once and reused by later
            // partial chunks.
            if (buffer == null)
            {
                created = image.cwen().cqlb(target, true, 0, BufferStorage.FlatArray);
                buffer = created;
            }
            Rectangle source = pixelsRectangle, destination = target;
            Rectangle x = Rectangle.Intersect(source, destination);
            // Copies the overlap row by row. Example: source (0,10,100,5) into target (0,0,100,50)
            // gives overlap (0,10,100,5); for y=10, sourceIndex = 0*100+0 = 0 and destinationIndex
            // = 10*100+0 = 1000, copying 100 pixels.
            for (int y = x.Y; y < x.Bottom; y++)
            {
                int sourceIndex = (y - source.Y) * source.Width + (x.X - source.X);
                int destinationIndex = (y - destination.Y) * destination.Width + (x.X - destination.X);
                buffer.GetWriter().Invoke(destinationIndex, pixels, sourceIndex, x.Width);
            }
        }
        // Marks loading complete once the chunk passes the cxfk test against the target;
        // GetPixelBlocks depends on this flag.
        if (pixelsRectangle.Contains(target.cxfk()) || pixelsRectangle.cxfk() == target.cxfk())
        {
            completed = true;
        }
    }
    private void EnsureLoaded()
    {
        // A non-null buffer means pixels were already delivered, so a second enumeration does not
        // reload.
        if (buffer != null)
        {
            return;
        }
        // dwr receives innerLoader together with the value 262144; otherwise innerLoader is passed
        // directly.
        IPartialArgb32PixelLoader loader = wrapLoader ? new dwr(innerLoader, 262144) : (IPartialArgb32PixelLoader)innerLoader;
        // innerLoader is disposed after the load in both cases, including when it was only reached
        // through the dwr wrapper.
        using (innerLoader)
        {
            image.LoadPartialArgb32Pixels(GetBounds(), loader);
        }
    }
}
internal sealed class MarginTopDescriptor : TypeNameReader
{
    private static Registry<ValueBase> knownTypes;
    static MarginTopDescriptor()
    {
        // Built once per type: the registry holds a single entry, keyed by a decoded string, that
        // maps to ValueCatalog.StandardProperties.bvjg.
        knownTypes = new Registry<ValueBase>();
        knownTypes.ceqf(StringDecoder.DecodeString(312694298), ValueCatalog.StandardProperties.bvjg);
    }
    public override string GetDisplayName()
    {
        return StringDecoder.DecodeString(312702021);
    }
    public override CssProperty GetSide()
    {
        return CssProperty.MarginTop;
    }
    /// <summary>
    /// The margin-top property is reported as required, with bvif as its default value.
    /// </summary>
    public override bool IsOptional()
    {
        return false;
    }
    public override ValueBase GetDefaultValue()
    {
        return ValueCatalog.StandardProperties.bvif;
    }
    public override Registry<ValueBase> GetKnownTypes()
    {
        return knownTypes;
    }
}
internal sealed class ExternalImageLoader : IImageLoader
{
    public Image Load(StreamContainer stream, LoadOptions loadOptions)
    {
        // Passes this loader, the stream and the options as arguments to cxrw on an object
        // obtained from Resources, and casts whatever it returns to Image.
        return (Image)Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd().cxrw(Resources.OpenResource(), "7l3%[1,CWI", new object[] { this, stream, loadOptions });
    }
}
internal sealed partial class PixelDataBlock : DisposableObject
{
    private readonly int width;
    private readonly int height;
    /// <summary>
    /// Each list is read and written by element index through a Get and Set pair below.
    /// </summary>
    private readonly IList<int> primaryIndices;
    private readonly IList<int> secondaryIndices;
    private readonly IList<int> runLengths;
    private readonly IList<int> offsets;
    private readonly IList<int> lengths;
    private readonly IList<bool> visibleFlags;
    private readonly IList<bool> enabledFlags;
    private readonly IList<bool> lockedFlags;
    private readonly IList<float> weights;
    private readonly IList<int> counts;
    private readonly IList<int> levels;
    private readonly IList<int> tags;
    private readonly IList<float> opacities;
    public int GetWidth()
    {
        return width;
    }
    public int GetHeight()
    {
        return height;
    }
    /// <summary>
    /// Reads width and height first, then fills the thirteen lists of the new block in a fixed
    /// order. Each list must already hold exactly the count stored in the stream, or ReadList
    /// throws.
    /// </summary>
    public static PixelDataBlock Read(BinaryReader reader)
    {
        int blockWidth = reader.ReadInt32();
        int blockHeight = reader.ReadInt32();
        PixelDataBlock block = new PixelDataBlock(blockWidth, blockHeight);
        ReadList(block.primaryIndices, reader);
        ReadList(block.secondaryIndices, reader);
        ReadList(block.runLengths, reader);
        ReadList(block.offsets, reader);
        ReadList(block.lengths, reader);
        ReadList(block.visibleFlags, reader);
        ReadList(block.enabledFlags, reader);
        ReadList(block.lockedFlags, reader);
        ReadList(block.weights, reader);
        ReadList(block.counts, reader);
        ReadList(block.levels, reader);
        ReadList(block.tags, reader);
        ReadList(block.opacities, reader);
        return block;
    }
    /// <summary>
    /// Layout: width and height as Int32 values, then each list in the same order Read uses, every
    /// list prefixed by its Int32 count.
    /// </summary>
    public void Write(BinaryWriter writer)
    {
        writer.Write(width);
        writer.Write(height);
        WriteList(primaryIndices, writer);
        WriteList(secondaryIndices, writer);
        WriteList(runLengths, writer);
        WriteList(offsets, writer);
        WriteList(lengths, writer);
        WriteList(visibleFlags, writer);
        WriteList(enabledFlags, writer);
        WriteList(lockedFlags, writer);
        WriteList(weights, writer);
        WriteList(counts, writer);
        WriteList(levels, writer);
        WriteList(tags, writer);
        WriteList(opacities, writer);
    }
    /// <summary>
    /// None of the accessors check indexes themselves; an out-of-range index surfaces as whatever
    /// the underlying list throws.
    /// </summary>
    public float GetWeight(int index)
    {
        return weights[index];
    }
    public void SetWeight(int index, float value)
    {
        weights[index] = value;
    }
    public float GetOpacity(int index)
    {
        return opacities[index];
    }
    public void SetOpacity(int index, float value)
    {
        opacities[index] = value;
    }
    public int GetSecondaryIndex(int index)
    {
        return secondaryIndices[index];
    }
    public void SetSecondaryIndex(int index, int value)
    {
        secondaryIndices[index] = value;
    }
    public int GetTag(int index)
    {
        return tags[index];
    }
    public void SetTag(int index, int value)
    {
        tags[index] = value;
    }
    public int GetRunLength(int index)
    {
        return runLengths[index];
    }
    public void SetRunLength(int index, int value)
    {
        runLengths[index] = value;
    }
    public int GetLevel(int index)
    {
        return levels[index];
    }
    public void SetLevel(int index, int value)
    {
        levels[index] = value;
    }
    public int GetPrimaryIndex(int index)
    {
        return primaryIndices[index];
    }
    public void SetPrimaryIndex(int index, int value)
    {
        primaryIndices[index] = value;
    }
    public int GetCount(int index)
    {
        return counts[index];
    }
    public void SetCount(int index, int value)
    {
        counts[index] = value;
    }
    public bool GetVisible(int index)
    {
        return visibleFlags[index];
    }
    public void SetVisible(int index, bool value)
    {
        visibleFlags[index] = value;
    }
    public int GetOffset(int index)
    {
        return offsets[index];
    }
    public void SetOffset(int index, int value)
    {
        offsets[index] = value;
    }
    public int GetLength(int index)
    {
        return lengths[index];
    }
    public void SetLength(int index, int value)
    {
        lengths[index] = value;
    }
    public bool GetLocked(int index)
    {
        return lockedFlags[index];
    }
    public void SetLocked(int index, bool value)
    {
        lockedFlags[index] = value;
    }
    public bool GetEnabled(int index)
    {
        return enabledFlags[index];
    }
    public void SetEnabled(int index, bool value)
    {
        enabledFlags[index] = value;
    }
    /// <summary>
    /// Each list is disposed only if it implements IDisposable, and base cleanup runs last.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        ArrayUtils.DisposeIfDisposable<int>(primaryIndices);
        ArrayUtils.DisposeIfDisposable<int>(secondaryIndices);
        ArrayUtils.DisposeIfDisposable<int>(runLengths);
        ArrayUtils.DisposeIfDisposable<int>(offsets);
        ArrayUtils.DisposeIfDisposable<int>(lengths);
        ArrayUtils.DisposeIfDisposable<bool>(visibleFlags);
        ArrayUtils.DisposeIfDisposable<bool>(enabledFlags);
        ArrayUtils.DisposeIfDisposable<bool>(lockedFlags);
        ArrayUtils.DisposeIfDisposable<float>(weights);
        ArrayUtils.DisposeIfDisposable<int>(counts);
        ArrayUtils.DisposeIfDisposable<int>(levels);
        ArrayUtils.DisposeIfDisposable<int>(tags);
        ArrayUtils.DisposeIfDisposable<float>(opacities);
        base.ReleaseManagedResources();
    }
    /// <summary>
    /// Fills the list in place instead of growing it, so a stored count that differs from
    /// list.Count throws a formatted exception before any element is read.
    /// </summary>
    private static void ReadList(IList<int> list, BinaryReader reader)
    {
        int count = reader.ReadInt32();
        if (count != list.Count)
        {
            throw new Exception(string.Format(StringDecoder.DecodeString(312911647), list.Count, count));
        }
        for (int i = 0; i < count; i++)
        {
            list[i] = reader.ReadInt32();
        }
    }
    private static void ReadList(IList<float> list, BinaryReader reader)
    {
        int count = reader.ReadInt32();
        if (count != list.Count)
        {
            throw new Exception(string.Format(StringDecoder.DecodeString(312911647), list.Count, count));
        }
        for (int i = 0; i < count; i++)
        {
            list[i] = reader.ReadSingle();
        }
    }
    private static void ReadList(IList<bool> list, BinaryReader reader)
    {
        int count = reader.ReadInt32();
        if (count != list.Count)
        {
            throw new Exception(string.Format(StringDecoder.DecodeString(312911647), list.Count, count));
        }
        for (int i = 0; i < count; i++)
        {
            list[i] = reader.ReadBoolean();
        }
    }
    /// <summary>
    /// Writes the count and then every element. Example: three ints take 4 + 3*4 = 16 bytes; three
    /// bools take 4 + 3 = 7 bytes, because BinaryWriter writes a bool as one byte.
    /// </summary>
    private static void WriteList(IList<int> list, BinaryWriter writer)
    {
        int value = default;
        writer.Write(list.Count);
        foreach (int item in list)
        {
            value = item;
            writer.Write(value);
        }
    }
    private static void WriteList(IList<float> list, BinaryWriter writer)
    {
        float value = default;
        writer.Write(list.Count);
        foreach (float item in list)
        {
            value = item;
            writer.Write(value);
        }
    }
    private static void WriteList(IList<bool> list, BinaryWriter writer)
    {
        bool value = default;
        writer.Write(list.Count);
        foreach (bool item in list)
        {
            value = item;
            writer.Write(value);
        }
    }
}
