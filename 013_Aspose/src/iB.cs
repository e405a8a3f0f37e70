/*
 * Defines an abstract raster image whose pixel reads go through a handle from its host binding,
 * and whose writes go through a pluggable writer. Read methods build a collector, wrap it in a
 * ConvertingIndexWriter when UsesWrapper is true, and pass it to ReadRegion, which asks the handle
 * to fill it. Writes go through StorePixels, which locks LockObject, brackets the work with
 * BeginAccess/EndAccess and hands the pixels to _writer, either DirectWriter or RecordingWriter.
 * The handle is created on first use by GetHandle, and SaveState/GetGuid pair up to stash and
 * later restore the host and size under a Guid.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Drawing;

internal abstract partial class RasterImageBase : RasterImage2, IStreamProcessor, IAsyncSource, IPixelTarget, IRenderSettingsHolder, IImageSource
{
    /// <summary>
    /// Created in InitializeWriters by both constructors; GetHandle returns null only while this is
    /// null.
    /// </summary>
    private Binding _binding;

    [Exposed]
    private bool _useWrapper;

    /// <summary>
    /// Replaced by InitializeWriters, SetRawTag, ApplyLoadOptions and UpdateWriter; each
    /// replacement after construction first detaches the old writer from WriterRegistry, and only a
    /// RecordingWriter is attached to it.
    /// </summary>
    [Exposed]
    private PixelWriterBase _writer;

    [Exposed]
    private bool _isPremultiplied;

    private bool _isModified;

    [Exposed]
    private IBufferWriter _colorModel;

    [Exposed]
    private ProfileSettings _profile;

    [Exposed]
    private int _pageIndex;

    public abstract void DrawPage(RenderTarget target, int pageIndex, ColorProfile2 profile);

    protected abstract void DrawCell(int x, int y);

    [Exposed]
    private bool _isEnabled = true;

    [Exposed]
    private double _horizontalResolution = 96d;

    [Exposed]
    private double _verticalResolution = 96d;

    [Exposed]
    private ColorMap2 _fillColor = ColorMap2.Empty();

    /// <summary>
    /// Maps each Guid returned by SaveState to its saved host and size until GetGuid consumes it;
    /// the same dictionary is handed to TagBindingRegistry whenever a host is bound.
    /// </summary>
    [Exposed]
    private Dictionary<Guid, CacheEntry> _cache = new Dictionary<Guid, CacheEntry>();

    [Constructor]
    protected RasterImageBase()
    {
        // Field initializers leave _binding and _writer unset, so each constructor must call this
        // before any read or write.
        InitializeWriters();
    }

    protected RasterImageBase(ColorProfile2 profile) : base(profile)
    {
        // Same initialization as the parameterless constructor, after the base stores the profile.
        InitializeWriters();
    }

    public virtual bool UsesWrapper()
    {
        return _useWrapper;
    }

    public virtual void SetUsesWrapper(bool value)
    {
        _useWrapper = value;
    }

    public virtual bool IsEnabled()
    {
        return _isEnabled;
    }

    public virtual void SetIsEnabled(bool value)
    {
        _isEnabled = value;
    }

    [Exposed]
    public bool IsModified
    {
        get
        {
            return _isModified;
        }

        set
        {
            _isModified = value;
        }
    }

    public IBufferWriter GetColorModel()
    {
        return _colorModel;
    }

    public void SetColorModel(IBufferWriter value)
    {
        _colorModel = value;
    }

    public ProfileSettings GetProfile()
    {
        return _profile;
    }

    public void SetProfile(ProfileSettings value)
    {
        _profile = value;
    }

    public int GetPageIndex()
    {
        return _pageIndex;
    }

    /// <summary>
    /// Stores into _pageIndex, the value GetPageIndex returns and SaveOptions copies.
    /// </summary>
    public void SetQuality(int value)
    {
        _pageIndex = value;
    }

    [Computed]
    public ComponentList SaveOptions
    {
        get
        {
            // GetHandle may bind a DefaultStreamProcessor here if no handle exists yet, so reading
            // this property can change the binding.
            ComponentList components = GetHandle().Components;
            // Each get overwrites the list's color model, page index and profile with the current
            // field values before returning it.
            components.SetColorModel(GetColorModel());
            components.SetPageIndex(GetPageIndex());
            components.SetProfile(GetProfile());
            return components;
        }
    }

    public override bool HasIndexedPixels()
    {
        // Depends on GetDefaultFormat, so a subclass that overrides the format also changes this
        // result and what GetActiveSurface returns.
        return GetDefaultFormat().IsIndexed;
    }

    public virtual ColorFormat GetDefaultFormat()
    {
        return ColorFormat.Indexed1Format();
    }

    public virtual int GetDefaultDepth()
    {
        return 0;
    }

    public bool IsReady()
    {
        ThrowIfDisposed();
        return GetHandle().IsReady();
    }

    public virtual double GetHorizontalResolution()
    {
        return _horizontalResolution;
    }

    public virtual void SetHorizontalResolution(double value)
    {
        _horizontalResolution = value;
    }

    public virtual double GetVerticalResolution()
    {
        return _verticalResolution;
    }

    public virtual void SetVerticalResolution(double value)
    {
        _verticalResolution = value;
    }

    public virtual bool IsPremultiplied()
    {
        return false;
    }

    public virtual void SetIsPremultiplied(bool value)
    {
        _isPremultiplied = value;
    }

    public virtual bool HasLinearScale()
    {
        return false;
    }

    public virtual ColorMap2 GetFillColor()
    {
        return ColorMap2.Empty();
    }

    public virtual void SetFillColor(ColorMap2 value)
    {
        _fillColor = value;
    }

    public virtual float GetBrightness()
    {
        // The processor runs over the full Bounds through WorkPartitioner, then its accumulated
        // value is read back.
        BrightnessProcessor processor = new BrightnessProcessor(this);
        WorkPartitioner.RunWhole(Bounds(), processor, this);
        return processor.GetValue();
    }

    internal ColorProfile2 GetActiveSurface()
    {
        // Non-indexed images report no active surface; RecordingWriter then falls back to
        // GetEffectiveProfile.
        if (!HasIndexedPixels())
        {
            return null;
        }

        return GetEffectiveProfile();
    }

    internal bool HasPendingChanges()
    {
        // Reads the binding directly instead of through GetHandle, so no default host is created.
        // True when nothing is bound at any level or the host is the DefaultStreamProcessor; false
        // only for some other host.
        IStreamProcessor host = _binding?.GetHandle()?.GetHost();
        return host == null || host is DefaultStreamProcessor;
    }

    [Exposed]
    protected IStreamProcessor Host
    {
        get
        {
            // Going through GetHandle means a read can bind a DefaultStreamProcessor as a side
            // effect.
            return GetHandle()?.GetHost();
        }

        set
        {
            // The public setter refuses null; unbinding happens internally via BindHost(null) in
            // ReleaseResources or SetHost(null, ...).
            if (value == null)
            {
                throw new ArgumentNullException(StringTable.Get(2013412293));
            }

            BindHost(value);
        }
    }

    /// <summary>
    /// Creates a new image with the given size.
    /// </summary>
    /// <param name="width">The new instance width.</param>
    /// <param name="height">The new instance height.</param>
    public static RasterImageBase ResampleInPlace(int width, int height)
    {
        // Both sizes must be strictly positive; zero throws the same as a negative value.
        if (width <= 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.Get(2013412296), StringTable.Get(2013414877));
        }

        if (height <= 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.Get(2013412287), StringTable.Get(2013414829));
        }

        // Static, so nothing about the current image is touched; the caller gets a fresh in-memory
        // image.
        return new MemoryRasterImage(width, height);
    }

    /// <summary>
    /// Creates a new image with the given size, filled from an existing array of colors.
    /// </summary>
    /// <param name="width">The new instance width.</param>
    /// <param name="height">The new instance height.</param>
    /// <param name="source">The source array from which the image has to created.</param>
    public static RasterImageBase CreateWithPalette(int width, int height, int[] source)
    {
        if (width <= 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.Get(2013412258), StringTable.Get(2013414877));
        }

        if (height <= 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.Get(2013412265), StringTable.Get(2013414829));
        }

        // Only the array reference is checked here; the CachedObject argument is passed as null.
        if (source == null)
        {
            throw new ArgumentNullException(StringTable.Get(2013412252));
        }

        return new MemoryRasterImage(width, height, (CachedObject)null, source);
    }

    public override void Update()
    {
        base.Update();
    }

    public override void SaveToStream(Stream stream, ImageBase saveOptions, BlockRegion region)
    {
        ThrowIfDisposed();
        if (saveOptions == null)
        {
            throw new ArgumentNullException(StringTable.Get(2013412227));
        }

        // Resolution is copied only when the options build no components and both resolutions are
        // positive, for example the 96 by 96 defaults become Resolution(96, 96); otherwise the
        // options are left as given.
        if (saveOptions.BuildComponents() == null && GetHorizontalResolution() > 0d && GetVerticalResolution() > 0d)
        {
            saveOptions.SetResolution(new Resolution(GetHorizontalResolution(), GetVerticalResolution()));
        }

        base.SaveToStream(stream, saveOptions, region);
    }

    /// <summary>
    /// Returns the last write time of the image file, or the modify date stored in the image metadata.
    /// </summary>
    /// <param name="fromFile">If true the last write time of the source file is returned.</param>
    /// <returns>The modify DateTime.</returns>
    public virtual DateTime GetFileTimestamp(bool fromFile)
    {
        // Stays null on the file path, so the parsing loop below runs only for the metadata path.
        string[] candidates = null;
        try
        {
            if (fromFile)
            {
                string path = GetFilePath();
                // A missing file falls through to DateTime.MinValue rather than throwing.
                if (File.Exists(path))
                {
                    FileInfo info = new FileInfo(path);
                    // Refresh loads the current file system values before LastWriteTimeUtc is
                    // read; this path returns UTC.
                    info.Refresh();
                    return info.LastWriteTimeUtc;
                }
            }
            else
            {
                // Candidates are tried in order: first the modify date from the markup document
                // part, then the node's modify date; the first that parses wins.
                string[] values = new string[2];
                XmlValue? modifyDate = GetTransparency()?.FindPart(StringTable.Get(2013408996))?[StringTable.Get(2013410355)];
                values[0] = modifyDate.HasValue ? (string)modifyDate.Value : null;
                values[1] = Node()?.GetModifyDate();
                candidates = values;
            }
        }
        catch (Exception)
        {
        }

        if (candidates != null)
        {
            foreach (string candidate in candidates)
            {
                DateTime dateTime;
                if (ObjectHelper.TryParseDate(candidate, out dateTime, false))
                {
                    return dateTime;
                }
            }
        }

        return DateTime.MinValue;
    }

    public void Draw(RenderTarget target, int pageIndex)
    {
        // Passes no color profile, so the override decides what a null profile means.
        DrawPage(target, pageIndex, null);
    }

    public void ProcessRegion(BlockRegion region, IIndexWriter writer)
    {
        IndexWriterProcessor processor = new IndexWriterProcessor(this, writer);
        WorkPartitioner.RunWhole(region, processor, this);
    }

    public void ProcessRegionWith(BlockRegion region, IBufferEncoder encoder, ComponentList components)
    {
        EncoderProcessor processor = new EncoderProcessor(this, encoder, components);
        WorkPartitioner.RunWhole(region, processor, this);
    }

    public int[] CreatePixelBuffer(BlockRegion rect)
    {
        ColorMap2 empty = ColorMap2.Empty();
        // The default fill is the ARGB of an empty color, replaced by the profile's fill value 0
        // when a profile exists.
        int fill = empty.ToArgb();
        if (GetColorProfile() != null)
        {
            fill = GetColorProfile().GetFillValue(0);
        }

        int[] colors;
        try
        {
            // The product is formed in long so a region such as 50000 by 50000 (2.5 billion
            // pixels) does not wrap; the allocation's OverflowException is rethrown as
            // OutOfMemoryException.
            colors = new int[(long)rect.Width() * (long)rect.Height()];
        }
        catch (OverflowException)
        {
            throw new OutOfMemoryException();
        }

        // New int arrays start zeroed, so the fill loop is skipped when the fill value is 0.
        if (fill != 0)
        {
            for (int i = 0; i < colors.Length; i++)
            {
                colors[i] = fill;
            }
        }

        return colors;
    }

    public byte[] CreateByteBuffer(BlockRegion rect, ComponentList components)
    {
        if (components == null)
        {
            throw new ArgumentNullException(StringTable.Get(2013411958));
        }

        int left = rect.Left();
        int right = rect.Right();
        long rowLength;
        // A full-width region uses the components' own row length; a partial one counts only the
        // bytes that cover columns left to right.
        if (left == 0 && right == GetWidth())
        {
            rowLength = components.GetRowLength();
        }
        else
        {
            int bitCount = components.GetFormat().GetBitCount();
            // Floor of the start bit and ceiling of the end bit: at 1 bit per pixel, left 3 and
            // right 13 give 0 and (13+7)/8 = 2, so 2 bytes; at 24 bits, left 2 and right 5 give 6
            // and 15, so 9 bytes.
            int bytesBefore = bitCount * left / 8;
            rowLength = (bitCount * right + 7) / 8 - bytesBefore;
        }

        long height = rect.Height();
        // Computed in long and allocated as a zeroed buffer; allocation overflow is rethrown as
        // OutOfMemoryException, and nothing is filled here.
        long length = rowLength * height;
        byte[] buffer;
        try
        {
            buffer = new byte[length];
        }
        catch (OverflowException)
        {
            throw new OutOfMemoryException();
        }

        return buffer;
    }

    /// <summary>
    /// Returns the color value of the pixel at the given coordinates.
    /// </summary>
    /// <param name="x">The x-coordinate of the pixel to retrieve.</param>
    /// <param name="y">The y-coordinate of the pixel to retrieve.</param>
    public int GetPixel(int x, int y)
    {
        ThrowIfDisposed();
        // A 1 by 1 region goes through the normal read path, so this costs a full handle read for
        // one pixel.
        BlockRegion rect = new BlockRegion(x, y, 1, 1);
        PixelCollector collector = new PixelCollector(rect, default(ColorBuffer));
        ReadRegion(rect, collector);
        // An empty or missing result is an error here, unlike GetRowPixels, which returns whatever
        // the collector holds.
        if (collector.GetPixels() == null || collector.GetPixels().Length == 0)
        {
            throw new CodecException2(StringTable.Get(2013411965));
        }

        return collector.GetPixels()[0];
    }

    public ColorMap2 GetPixelColor(int x, int y)
    {
        return ColorMap2.FromArgb(GetPixel(x, y));
    }

    /// <summary>
    /// Sets the color of the pixel at the given coordinates.
    /// </summary>
    /// <param name="x">The x-coordinate of the pixel to set.</param>
    /// <param name="y">The y-coordinate of the pixel to set.</param>
    /// <param name="color">The new color for this pixel.</param>
    public void ScaleValue(int x, int y, int color)
    {
        // Writes the raw ARGB int as a one-pixel region; same path as SetPixelColor without the
        // color conversion.
        StorePixels(new BlockRegion(x, y, 1, 1), new int[] { color });
    }

    /// <summary>
    /// Sets the color of the pixel at the given coordinates.
    /// </summary>
    /// <param name="x">The x-coordinate of the pixel to set.</param>
    /// <param name="y">The y-coordinate of the pixel to set.</param>
    /// <param name="color">The new color for this pixel.</param>
    public void SetPixelColor(int x, int y, ColorMap2 color)
    {
        StorePixels(new BlockRegion(x, y, 1, 1), new int[] { color.ToArgb() });
    }

    /// <summary>
    /// Gets the colors of one row of pixels.
    /// </summary>
    /// <param name="row">The zero-based index of the row of pixels to return.</param>
    public ColorMap2[] GetRowColors(int row)
    {
        return ColorArrays.ToColors(GetRowPixels(row));
    }

    /// <summary>
    /// Gets the color values of one row of pixels.
    /// </summary>
    /// <param name="row">The zero-based index of the row of pixels to return.</param>
    public int[] GetRowPixels(int row)
    {
        ThrowIfDisposed();
        // The row always spans the full width starting at column 0.
        BlockRegion rect = new BlockRegion(0, row, GetWidth(), 1);
        PixelCollector collector = new PixelCollector(rect, default(ColorBuffer));
        ReadRegion(rect, collector);
        return collector.GetPixels();
    }

    /// <summary>
    /// Sets the colors of one row of pixels.
    /// </summary>
    /// <param name="row">The zero-based index of the row of pixels to set.</param>
    /// <param name="colors">An array of colors that represents one row of pixels to set.</param>
    public void SetRowColors(int row, ColorMap2[] colors)
    {
        int[] pixels = ColorArrays.ToArgb(colors);
        SetRowPixels(row, pixels);
    }

    /// <summary>
    /// Sets the color values of one row of pixels.
    /// </summary>
    /// <param name="row">The zero-based index of the row of pixels to set.</param>
    /// <param name="colors">An array of colors that represents one row of pixels to set.</param>
    public void SetRowPixels(int row, int[] colors)
    {
        ThrowIfDisposed();
        // The region covers the full width, matching the row shape GetRowPixels reads.
        StorePixels(new BlockRegion(0, row, GetWidth(), 1), colors);
    }

    public void Apply(BlockRegion rect, IIndexWriter writer)
    {
        ProcessInternal(rect, writer);
    }

    public void ProcessWithVisitor(BlockRegion rect, ITileWriter visitor)
    {
        ThrowIfDisposed();
        // The sink converts each batch of ints to colors before passing it on to the visitor.
        IIndexWriter sink = new VisitorSink(visitor);
        IIndexWriter target = sink;
        if (UsesWrapper())
        {
            target = new ConvertingIndexWriter(sink);
        }

        ReadRegion(rect, target);
    }

    public int[] ReadPixels(BlockRegion rect)
    {
        return ReadInternal(rect);
    }

    public long[] GetHistogram(BlockRegion rect)
    {
        ThrowIfDisposed();
        // Collects long values rather than ints and returns the collector's array as is.
        LongPixelCollector collector = new LongPixelCollector(rect, default(ColorBuffer));
        ReadRegion(rect, collector);
        return collector.GetValues();
    }

    public void ExportTo(BlockRegion rect, IRowWriter rowWriter)
    {
        ThrowIfDisposed();
        LongPixelCollector collector = new LongPixelCollector(rect, default(ColorBuffer));
        ReadRegion(rect, collector);
        // Hands the whole collected region to the row writer in one call, with the region's
        // location as start and a buffer built from its right and bottom edges.
        rowWriter.WriteRow(rect, collector.GetValues(), rect.GetLocation(), new ColorBuffer(rect.Right(), rect.Bottom()));
    }

    public ColorMap2[] GetRegionColors(BlockRegion rect)
    {
        return ColorArrays.ToColors(ReadPixels(rect));
    }

    public ColorValue[] GetRegionValues(BlockRegion rect)
    {
        ThrowIfDisposed();
        PixelCollector collector = new PixelCollector(rect, default(ColorBuffer));
        IIndexWriter target = collector;
        if (UsesWrapper())
        {
            target = new ConvertingIndexWriter(collector);
        }

        ReadRegion(rect, target);
        int[] pixels = collector.GetPixels();
        ColorValue[] values = null;
        // Returns null, not an empty array, when the collector produced nothing.
        if (pixels != null)
        {
            values = ColorValue.FromArgbArray(pixels);
        }

        return values;
    }

    public int[] ReadRegionPixels(BlockRegion rect)
    {
        ThrowIfDisposed();
        PixelCollector collector = new PixelCollector(rect, default(ColorBuffer));
        IIndexWriter target = collector;
        if (UsesWrapper())
        {
            target = new ConvertingIndexWriter(collector);
        }

        ReadRegion(rect, target);
        int[] pixels = collector.GetPixels();
        int[] result = null;
        if (pixels != null)
        {
            // Results pass through PixelTransform.Decode; WriteInts applies PixelTransform.Encode
            // on the way in.
            result = PixelTransform.Decode(pixels);
        }

        return result;
    }

    public void WriteRegion(BlockRegion rect, ComponentList components, IBufferEncoder encoder)
    {
        ThrowIfDisposed();
        // An empty region is rejected before reaching the handle. This path writes through the
        // handle and bypasses StorePixels, its lock and _writer.
        if (rect.Width() <= 0 || rect.Height() <= 0)
        {
            throw new ArgumentException(StringTable.Get(2013411878));
        }

        GetHandle().Write(rect, components, encoder);
    }

    public void WriteIntersection(BlockRegion rect, BlockRegion other, ComponentList components, IBufferEncoder encoder)
    {
        ThrowIfDisposed();
        // The target is clipped to the other region first, so regions that do not overlap end up
        // with no area and throw.
        rect = BlockRegion.Intersection(rect, other);
        if (rect.Width() <= 0 || rect.Height() <= 0)
        {
            throw new ArgumentException(StringTable.Get(2013414442));
        }

        GetHandle().Write(rect, components, encoder);
    }

    public void WritePixels(BlockRegion rect, int[] pixels)
    {
        StorePixels(rect, pixels);
    }

    /// <summary>
    /// Sets the colors of the pixels in the given rectangular portion of this instance.
    /// </summary>
    /// <param name="rect">The portion of this instance to set.</param>
    /// <param name="pixels">The colors of the pixels of that portion.</param>
    public void WriteColors(BlockRegion rect, ColorMap2[] pixels)
    {
        StorePixels(rect, ColorArrays.ToArgb(pixels));
    }

    public void WriteValues(BlockRegion rect, ColorValue[] values)
    {
        WritePixels(rect, ColorValue.ToArgbArray(values));
    }

    /// <summary>
    /// Sets the color values of the pixels in the given rectangular portion of this instance.
    /// </summary>
    /// <param name="rect">The portion of this instance to set.</param>
    /// <param name="pixels">The color values of the pixels of that portion.</param>
    public void WriteInts(BlockRegion rect, int[] pixels)
    {
        WritePixels(rect, PixelTransform.Encode(pixels));
    }

    public virtual void SetResolution(double x, double y)
    {
    }

    public override void SetColorSpace(ColorProfile2 profile, bool convertPixels)
    {
        if (convertPixels)
        {
            // The read, the profile swap and the write-back form one read-modify-write under the
            // lock. Reading must come before SetColorProfile so the pixels are taken in the old
            // profile and stored in the new one.
            lock (LockObject)
            {
                try
                {
                    BeginAccess(true);
                    BlockRegion bounds = Bounds();
                    int[] pixels = ReadPixels(bounds);
                    SetColorProfile(profile);
                    WritePixels(bounds, pixels);
                }
                finally
                {
                    EndAccess(true);
                }
            }
        }
        else
        {
            SetColorProfile(profile);
        }
    }

    public void SyncState()
    {
        ClipRegion node = Node();
        if (node != null)
        {
            NodeValue orientation = node.GetOrientation();
            // Orientations at or below TopLeft need no rotation and return early.
            if (orientation <= NodeValue.TopLeft)
            {
                return;
            }

            MaskImage rotation = ObjectHelper.ToRotateFlip(orientation);
            // The orientation is cleared from the image before the content is rotated or flipped.
            ObjectHelper.ClearOrientationOf(this);
            ReplaceContent(rotation);
        }
    }

    public override void ScaleBy(float value)
    {
        // Passes the value through to SetBackground with the flag set and an empty color.
        SetBackground(value, true, ColorMap2.Empty());
    }

    public void CompositeWith(ColorBuffer buffer, RasterImageBase source, byte alpha)
    {
        // Composites the whole of the source's bounds.
        Composite(buffer, source, source.Bounds(), alpha);
    }

    public float GetLevel()
    {
        float level = ComputeLevel();
        return level;
    }

    public void ClearWithBackground()
    {
        ApplyShift(true, ColorMap2.Empty());
    }

    public virtual void ApplyShift(bool flag, ColorMap2 color)
    {
        float level = GetLevel();
        // Applies the negated computed level, so a level of 2.5 becomes SetBackground(-2.5, flag,
        // color).
        SetBackground(-level, flag, color);
    }

    public virtual void RenderRegion(BlockRegion rect, ColorSpaceOptions options)
    {
        lock (LockObject)
        {
            // CheckLock is overridden to return true for Render, so BeginAccess always receives
            // true here.
            bool locked = CheckLock(LockKind.Render);
            try
            {
                BeginAccess(locked);
                RenderTracer.Trace(this, 3);
                RenderTracer.Trace(this, PolicyKind.Begin);
                // The region is clipped to the image first; any clip smaller than the full bounds
                // invalidates the cache before rendering.
                rect.Intersect(Bounds());
                if (Bounds() != rect)
                {
                    InvalidateCache();
                }

                using (RegionRenderSink sink = new RegionRenderSink(this, rect, options))
                {
                    RenderContext context = RenderContext.Create();
                    // The context is attached with a key formed by XOR of the context's and the
                    // image's hash codes, the same scheme ComputeLevel uses.
                    context.Attach(this, context.GetHashCode() ^ GetHashCode());
                    RenderTracer.Trace(this, PolicyKind.Render);
                    context.Run(this, rect, sink);
                }

                RenderTracer.Trace(this, PolicyKind.End);
                if (GetColorProfile() != null)
                {
                    // After rendering, the profile may be replaced by what TileBuilder stores from
                    // the base profile; a null result keeps the current profile.
                    ColorProfile2 stored = TileBuilder.StoreResult(this, GetColorProfile().GetBaseProfile());
                    if (stored != null)
                    {
                        SetColorProfile(stored);
                    }
                }
            }
            finally
            {
                EndAccess(locked);
            }
        }
    }

    public void SetPixelAlpha(ColorMap2 color, byte alpha, ColorMap2 replacement)
    {
        FillWithAlpha(color.ToArgb(), alpha, replacement.ToArgb());
    }

    public virtual void FillWithAlpha(int color, byte alpha, int replacement)
    {
        ThrowIfDisposed();
        // The processor runs over the full Bounds through WorkPartitioner with the given color,
        // alpha and replacement.
        TolerantColor processor = new TolerantColor(color, alpha, replacement, this, false);
        WorkPartitioner.RunWhole(Bounds(), processor, this);
    }

    public void SetColorTo(ColorMap2 color)
    {
        SetIndex(color.ToArgb());
    }

    public virtual void SetIndex(int value)
    {
        ThrowIfDisposed();
        // Runs over the full Bounds with the given value.
        ChunkReader2 processor = new ChunkReader2(value, this, false);
        WorkPartitioner.RunWhole(Bounds(), processor, this);
    }

    internal void ProcessInternal(BlockRegion rect, IIndexWriter writer)
    {
        ThrowIfDisposed();
        IIndexWriter target = writer;
        if (UsesWrapper())
        {
            target = new ConvertingIndexWriter(writer);
        }

        ReadRegion(rect, target);
    }

    internal override void SetRawTag(object tag)
    {
        // Wrapped configuration objects are unwrapped to their Source before being stored and
        // resolved.
        if (tag is ConfigBase)
        {
            tag = ((ConfigBase)tag).Source;
        }

        base.SetRawTag(tag);
        WriterMode mode = default(WriterMode);
        // A null tag keeps the default mode and does not call the resolver.
        if (tag != null)
        {
            mode = WriterModeResolver.Resolve(tag);
        }

        // Direct mode swaps in an unattached DirectWriter; Recording mode swaps in a
        // RecordingWriter attached to this image; any other mode keeps the current writer.
        if (mode == WriterMode.Direct)
        {
            WriterRegistry.Detach(_writer);
            _writer = new DirectWriter();
            return;
        }

        if (mode == WriterMode.Recording)
        {
            WriterRegistry.Detach(_writer);
            _writer = new RecordingWriter();
            WriterRegistry.Attach(_writer, this);
        }
    }

    internal override bool ApplyLoadOptions(LoadOptions options)
    {
        // If the base rejects the options, the writer is left unchanged.
        if (!base.ApplyLoadOptions(options))
        {
            return false;
        }

        // Storage mode picks the writer the same way SetRawTag does with its resolved mode.
        if (GetStorageMode() == StorageMode.Direct)
        {
            WriterRegistry.Detach(_writer);
            _writer = new DirectWriter();
        }
        else if (GetStorageMode() == StorageMode.Recording)
        {
            WriterRegistry.Detach(_writer);
            _writer = new RecordingWriter();
            WriterRegistry.Attach(_writer, this);
        }

        return true;
    }

    internal virtual ColorProfile2 GetEffectiveProfile()
    {
        if (GetColorProfile() != null)
        {
            return GetColorProfile();
        }

        return null;
    }

    internal virtual bool TryAttach(ColorProfile2 profile)
    {
        // A profile is replaced only when one already exists; the return value reports whether
        // that happened.
        bool hasProfile = GetColorProfile() != null;
        if (hasProfile)
        {
            SetColorProfile(profile);
        }

        return hasProfile;
    }

    public virtual Bitmap ToBitmap()
    {
        // Width comes from GetWidth and height from ReadInt, the same pair SaveState records.
        Bitmap bitmap = new Bitmap(GetWidth(), ReadInt());
        int[] pixels = ReadPixels(Bounds());
        BitmapPixelAccess.WritePixels(bitmap, pixels, Bounds(), GetColorProfile());
        return bitmap;
    }

    internal int[] ReadInternal(BlockRegion rect)
    {
        ThrowIfDisposed();
        // CreateSink is virtual, so a subclass can supply its own collector for this path.
        PixelCollector collector = CreateSink(rect);
        IIndexWriter target = collector;
        if (UsesWrapper())
        {
            target = new ConvertingIndexWriter(collector);
        }

        ReadRegion(rect, target);
        return collector.GetPixels();
    }

    internal virtual void SetHost(IStreamProcessor host, Bitmap3? bitmap)
    {
        // A factory host is replaced by the host it creates for this image; a null host passes
        // through and unbinds.
        if (host is HostFactory)
        {
            host = ((HostFactory)host).CreateFor(this);
        }

        BindHost(host);
    }

    internal virtual void SetFlags(int value)
    {
    }

    internal void SetColor(ColorMap2 color)
    {
        // In this class SetFlags does nothing, so the call has effect only in subclasses that
        // override it.
        SetFlags(color.ToArgb());
    }

    internal virtual PixelCollector CreateSink(BlockRegion rect)
    {
        return new PixelCollector(rect, default(ColorBuffer));
    }

    internal float ComputeLevel()
    {
        // The analyzer runs over the full bounds in a fresh render context and is disposed once
        // its stored value has been read and converted to float.
        using (AngularHistogramAnalyzer analyzer = new AngularHistogramAnalyzer(this))
        {
            RenderContext context = RenderContext.Create();
            context.Attach(this, context.GetHashCode() ^ GetHashCode());
            context.Run(this, Bounds(), analyzer);
            return (float)analyzer.GetStore();
        }
    }

    internal override ImageResult ExecuteOperation(ImageBase options, TileOptions tileOptions, BlockRegion rect)
    {
        RasterImageBase image;
        // Dirty options on a versioned image work on a snapshot, which is disposed after the
        // result is built; otherwise the image itself is used and stays alive.
        if (options.IsDirty && this is IVersionInfo)
        {
            image = ((IVersionInfo)this).CreateSnapshot();
        }
        else
        {
            image = this;
        }

        ImageResult result = StubFactory.Create(image, tileOptions, (ExecutionOptions2)rect.GetOptions());
        if (image != this)
        {
            image.Dispose();
        }

        return result;
    }

    internal override void GetGuid(Guid id)
    {
        // Unknown ids are ignored.
        if (_cache.ContainsKey(id))
        {
            CacheEntry entry = _cache[id];
            // If the saved host is already current, the method returns early and the entry stays
            // in the cache.
            if (entry.GetTarget() == Host)
            {
                return;
            }

            // Unbinds first and then binds the saved host, then redraws with the saved width and
            // ReadInt value before removing the entry.
            SetHost(null, default(Bitmap3?));
            SetHost(entry.GetTarget(), default(Bitmap3?));
            DrawCell(entry.GetIndex(), entry.GetCount());
            _cache.Remove(id);
        }
    }

    internal override Guid SaveState()
    {
        // A new id per call, so repeated saves never collide; GetGuid consumes it.
        Guid id = Guid.NewGuid();
        CacheEntry entry = new CacheEntry();
        // Reading Host can bind a DefaultStreamProcessor, which is then what gets saved.
        entry.SetTarget(Host);
        entry.SetIndex(GetWidth());
        entry.SetCount(ReadInt());
        _cache.Add(id, entry);
        return id;
    }

    internal void UpdateWriter()
    {
        // IsNever false gives a DirectWriter and true gives an attached RecordingWriter, the same
        // rule InitializeWriters applies.
        if (!FalsePredicates.IsNever(this))
        {
            WriterRegistry.Detach(_writer);
            _writer = new DirectWriter();
            return;
        }

        WriterRegistry.Detach(_writer);
        _writer = new RecordingWriter();
        WriterRegistry.Attach(_writer, this);
    }

    internal virtual void RefreshOwner()
    {
        try
        {
            MarkupDocument document = GetTransparency();
            ClipRegion node = Node();
            // When both are missing, both are created; when only one exists, only that one is
            // refreshed.
            bool neither = document == null && node == null;
            if (document != null || neither)
            {
                SetTransparency(ObjectHelper.EnsureDocument(document));
            }

            if (node != null || neither)
            {
                Node(ObjectHelper.EnsureTimestamp(node));
            }
        }
        catch (Exception)
        {
        }
    }

    protected override bool CheckLock(LockKind kind)
    {
        if (kind == LockKind.Render)
        {
            // Render access is always treated as locked; other kinds follow the base rule.
            return true;
        }

        return base.CheckLock(kind);
    }

    protected override void ClearState()
    {
        // Unbinds and detaches the writer before the base clears its state.
        ReleaseResources();
        base.ClearState();
    }

    protected bool IsRegistered(IStreamProcessor host)
    {
        return TagBindingRegistry.IsBoundTo(host, _cache);
    }

    private BindingHandle GetHandle()
    {
        if (_binding == null)
        {
            return null;
        }

        // A binding without a handle gets a DefaultStreamProcessor on first use, so later calls
        // find a handle.
        if (_binding.GetHandle() == null)
        {
            BindHost(new DefaultStreamProcessor(this));
        }

        return _binding.GetHandle();
    }

    private void InitializeWriters()
    {
        _binding = new Binding(this);
        _isEnabled = true;
        // IsNever true starts with an attached RecordingWriter; otherwise a DirectWriter is used.
        if (FalsePredicates.IsNever(this))
        {
            _writer = new RecordingWriter();
            WriterRegistry.Attach(_writer, this);
            return;
        }

        _writer = new DirectWriter();
    }

    private void BindHost(IStreamProcessor host)
    {
        // Passing the cache lets the registry track saved entries together with the binding; null
        // unbinds.
        TagBindingRegistry.SetBinding(_binding, host, _cache);
    }

    private void ReleaseResources()
    {
        ProcessingHelper.Release(this);
        WriterRegistry.Detach(_writer);
        // Unbinds only when a handle exists, so no default host is created just to be released.
        if (_binding?.GetHandle() != null)
        {
            BindHost(null);
        }
    }

    private void ReadRegion(BlockRegion rect, IIndexWriter writer)
    {
        ThrowIfDisposed();
        // The base class method of this name returns the region actually read, which replaces rect
        // before the handle fills the writer.
        rect = base.CreatePixelBuffer(rect);
        GetHandle().Read(rect, writer);
    }

    private void StorePixels(BlockRegion rect, int[] pixels)
    {
        lock (LockObject)
        {
            bool locked = CheckLock(LockKind.Write);
            try
            {
                BeginAccess(locked);
                ThrowIfDisposed();
                // The image is frozen inside the lock before the writer changes pixels.
                SetFrozen(true);
                _writer.Write(this, rect, pixels);
            }
            finally
            {
                EndAccess(locked);
            }
        }
    }

    /// <summary>
    /// Records the write with WriterRegistry before applying it, so the record is made while the
    /// old pixels are still in place.
    /// </summary>
    private sealed class RecordingWriter : PixelWriterBase
    {
        public RecordingWriter()
        {
        }

        public override void Write(RasterImageBase image, BlockRegion rect, int[] pixels)
        {
            // The handle key is formed by XOR of the image's hash code and the hash code of
            // ProcessingHelper.SyncRoot.
            PixelHandle handle = ProcessingHelper.CreateHandleFromBuffer(image, rect, pixels, image.GetHashCode() ^ ProcessingHelper.SyncRoot.GetHashCode());
            WriterRegistry.Get(this).Record(image, rect, pixels, image.GetActiveSurface() ?? image.GetEffectiveProfile(), handle);
            image.WriteCore(rect, pixels);
        }
    }

    /// <summary>
    /// Adapts an ITileWriter to IIndexWriter by converting each int batch to colors.
    /// </summary>
    private sealed class VisitorSink : IIndexWriter
    {
        private readonly ITileWriter _visitor;

        public VisitorSink(ITileWriter visitor)
        {
            _visitor = visitor;
        }

        public void WriteIndices(BlockRegion rect, int[] pixels, ColorBuffer start, ColorBuffer end)
        {
            _visitor.WriteTiles(rect, ColorArrays.ToColors(pixels), start, end);
        }
    }

    /// <summary>
    /// Index holds the width and Count holds the ReadInt value at SaveState time; GetGuid passes
    /// both to DrawCell.
    /// </summary>
    internal sealed class CacheEntry
    {
        private IStreamProcessor _target;
        private int _index;
        private int _count;

        public CacheEntry()
        {
        }

        public IStreamProcessor GetTarget()
        {
            return _target;
        }

        public void SetTarget(IStreamProcessor target)
        {
            _target = target;
        }

        public int GetIndex()
        {
            return _index;
        }

        public void SetIndex(int index)
        {
            _index = index;
        }

        public int GetCount()
        {
            return _count;
        }

        public void SetCount(int count)
        {
            _count = count;
        }
    }

    /// <summary>
    /// Applies pixels straight through WriteCore without recording anything.
    /// </summary>
    private sealed class DirectWriter : PixelWriterBase
    {
        public DirectWriter()
        {
        }

        public override void Write(RasterImageBase image, BlockRegion rect, int[] pixels)
        {
            image.WriteCore(rect, pixels);
        }
    }
}

/// <summary>
/// Carries only the attribute and a parameterless constructor.
/// </summary>
[MarkerAttribute3]
internal sealed class EmptyMarker
{
    public EmptyMarker()
    {
    }
}

internal sealed class DoubleListLookup
{
    private Dictionary<int, List<double>> _values = new Dictionary<int, List<double>>();

    /// <summary>
    /// Stores the caller's dictionary in place of the one created by the field initializer.
    /// </summary>
    internal DoubleListLookup(Dictionary<int, List<double>> values)
    {
        _values = values;
    }

    /// <summary>
    /// Returns the list stored under the fixed key 1230, or null when that key is absent.
    /// </summary>
    internal List<double> GetValues()
    {
        List<double> result;
        _values.TryGetValue(1230, out result);
        return result;
    }
}

/// <summary>
/// Carries one ContextInfo in a public field set by the constructor.
/// </summary>
internal sealed class PayloadEventArgs : EventArgs
{
    public ContextInfo Payload;

    public PayloadEventArgs(ContextInfo payload)
    {
        Payload = payload;
    }
}
