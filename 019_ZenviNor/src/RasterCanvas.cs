internal abstract partial class RasterCanvas : CadRasterImage2, IBoundsHandler, IRegionRenderer, ILayoutWriter
{
    #region Methods

    /// <summary>
    /// Writes a row of the document model with the given value and palette.
    /// </summary>
    /// <param name="area">The area.</param>
    /// <param name="pixel">The pixel.</param>
    /// <param name="palette">The palette.</param>
    public abstract void WriteRow(DocumentModel area, int pixel, ZenviNor.IColorPalette palette);

    /// <summary>
    /// Sets the pixels or part of pixels of image.
    /// </summary>
    /// <param name="area">Rectangle which denotes part of image</param>
    /// <param name="colors">The new colors of the pixels.</param>
    protected abstract void WritePixelBlock(ZenviNor.Rectangle area, int[] colors);

    #endregion Methods
    private ResourceHolder9 dataSourceHolder;

    private bool autoSaved = true;

    private IByteCopier metadata;

    private IBlockTransformer pixelFormat;

    private int bitsPerPixel;

    internal ReportDocument imageBlock;

    private bool cacheEnabled;

    private bool synchronized;

    private RenderBase writeStrategy;

    private double horizontalResolution = 96.0, verticalResolution = 96.0;

    private bool hasBackgroundColor;

    private ZenviNor.Color backgroundColor = ZenviNor.Color.Empty;

    /// <summary>
    /// Initializes a new instance of the <see cref="RasterCanvas" /> class with default values.
    /// </summary>
    protected RasterCanvas() : base()
    {
        InitializeCanvas();
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="RasterCanvas" /> class with default values and with specified palette.
    /// </summary>
    protected RasterCanvas(ZenviNor.IColorPalette palette)
        : base(palette)
    {
        InitializeCanvas();
    }
    /// <summary>
    /// Gets a value indicating whether pixels are read through the alpha premultiplication filter.
    /// </summary>
    public virtual bool IsSynchronized()
    {
        return synchronized;
    }

    /// <summary>
    /// Sets a value indicating whether pixels are read through the alpha premultiplication filter.
    /// </summary>
    /// <param name="value">The value.</param>
    public virtual void SetSynchronized(bool value)
    {
        synchronized = value;
    }

    /// <summary>
    /// Gets the auto-save flag.
    /// </summary>
    public virtual bool IsAutoSaved()
    {
        return autoSaved;
    }

    /// <summary>
    /// Sets the auto-save flag.
    /// </summary>
    /// <param name="value">The value.</param>
    public virtual void SetAutoSaved(bool value)
    {
        autoSaved = value;
    }

    /// <summary>
    /// Gets a value indicating whether the cache entry with the modification date is maintained.
    /// </summary>
    public virtual bool IsCacheEnabled()
    {
        return cacheEnabled;
    }

    /// <summary>
    /// Sets a value indicating whether the cache entry with the modification date is maintained.
    /// </summary>
    /// <param name="value">The value.</param>
    public virtual void SetCacheEnabled2(bool value)
    {
        cacheEnabled = value;
    }

    /// <summary>
    /// Gets the private data.
    /// </summary>
    /// <value>
    /// The private data.
    /// </value>
    internal virtual ReportDocument GetImageBlock()
    {
        return null;
    }

    /// <summary>
    /// Sets the private data.
    /// </summary>
    /// <param name="value">The value.</param>
    internal virtual void SetImageBlock(ReportDocument value)
    {
    }

    /// <summary>
    /// Gets the metadata.
    /// </summary>
    public IByteCopier GetMetadata()
    {
        return metadata;
    }

    /// <summary>
    /// Sets the metadata.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetMetadata(IByteCopier value)
    {
        metadata = value;
    }

    /// <summary>
    /// Gets the pixel format.
    /// </summary>
    public IBlockTransformer GetPixelFormat()
    {
        return pixelFormat;
    }

    /// <summary>
    /// Sets the pixel format.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetPixelFormat(IBlockTransformer value)
    {
        pixelFormat = value;
    }

    /// <summary>
    /// Gets the bits per pixel.
    /// </summary>
    /// <value>
    /// The bits per pixel.
    /// </value>
    public int GetBitsPerPixel()
    {
        return bitsPerPixel;
    }

    /// <summary>
    /// Sets the bits per pixel.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetBitsPerPixel(int value)
    {
        bitsPerPixel = value;
    }

    /// <summary>
    /// Returns the render options that describe the raster data of this instance.
    /// </summary>
    public RenderOptions6 GetRegion()
    {
        var args = EnsureDataSource().GetSource();
        args.SetEncoder(metadata);
        args.SetPixelDepth(bitsPerPixel);
        args.SetFilter(pixelFormat);
        return args;
    }

    /// <summary>
    /// Gets a value indicating whether this <see cref="RasterCanvas" /> is indexed.
    /// </summary>
    public override bool IsIndexed()
    {
        return GetDefaultOptions().IsApproximate();
    }

    /// <summary>
    /// Gets the image palette.
    /// </summary>
    /// <returns>
    /// The image palette or null
    /// </returns>
    internal ZenviNor.IColorPalette GetColorPalette()
    {
        // A non-indexed image reports no palette, even when one is set.
        if (!IsIndexed())
        {
            return null;
        }

        return GetPalette();
    }

    /// <summary>
    /// Gets the default color options.
    /// </summary>
    public virtual ColorValue GetDefaultOptions()
    {
        return ColorValue.GetPixel1();
    }

    /// <summary>
    /// Gets the bytes per row.
    /// </summary>
    /// <value> The bytes per row. </value>
    public virtual int GetRowStride()
    {
        return 0;
    }

    /// <summary>
    /// Gets a value indicating whether the data source can render.
    /// </summary>
    public bool GetIsEmpty()
    {
        VerifyNotDisposed();
        return EnsureDataSource().CanRender();
    }

    /// <summary>
    /// Gets the image horizontal resolution in pixels per inch (dpi)
    /// </summary>
    /// <value> Horizontal resolution </value>
    public virtual double GetHorizontalResolution()
    {
        return horizontalResolution;
    }

    /// <summary>
    /// Sets the image horizontal resolution in pixels per inch (dpi)
    /// </summary>
    /// <value> Horizontal resolution </value>
    public virtual void SetHorizontalResolution(double value)
    {
        horizontalResolution = value;
    }

    /// <summary>
    /// Gets the image vertical resolution in pixels per inch (dpi)
    /// </summary>
    /// <value> Vertical resolution </value>
    public virtual double GetVerticalResolution()
    {
        return verticalResolution;
    }

    /// <summary>
    /// Sets the image vertical resolution in pixels per inch (dpi)
    /// </summary>
    /// <value> Vertical resolution </value>
    public virtual void SetVerticalResolution(double value)
    {
        verticalResolution = value;
    }

    /// <summary>
    /// Gets a value indicating whether image has a background color
    /// </summary>
    public virtual bool HasBackgroundColor()
    {
        return hasBackgroundColor;
    }

    /// <summary>
    /// Sets a value indicating whether image has a background color
    /// </summary>
    public virtual void SetHasBackgroundColor(bool value)
    {
        hasBackgroundColor = value;
    }

    /// <summary>
    /// Gets a value indicating whether the image has multiple pages.
    /// </summary>
    public virtual bool IsMultiPage2()
    {
        return false;
    }

    /// <summary>
    /// Gets the background color of the image
    /// </summary>
    public virtual ZenviNor.Color GetBackgroundColor2()
    {
        return backgroundColor;
    }

    /// <summary>
    /// Sets the background color of the image
    /// </summary>
    public virtual void SetBackgroundColor2(ZenviNor.Color value)
    {
        backgroundColor = value;
        // The flag follows the color. Setting Color.Empty clears it.
        hasBackgroundColor = backgroundColor != ZenviNor.Color.Empty;
    }

    /// <summary>
    /// Calculates the average coverage of the image
    /// </summary>
    /// <returns>average coverage value</returns>        
    public virtual float ComputeAverageValue()
    {
        var levelEvaluator = new CoverageCalculator(this);
        TileWriter2.WriteTiles(
            __n18bb25ccec122b23cebc0db1(),
            levelEvaluator,
            this);

        return levelEvaluator.GetAverageCoverage();
    }

    /// <summary>
    /// Gets the raster data provider.
    /// </summary>
    protected IBoundsHandler GetDataSource()
    {
        return EnsureDataSource().GetContext();
    }

    /// <summary>
    /// Sets the raster data provider.
    /// </summary>
    /// <param name="provider">The raster data provider.</param>
    /// <exception cref="ArgumentNullException"><paramref name="provider" /> is <c>null</c>.</exception>
    protected void SetDataSource(IBoundsHandler provider)
    {
        if (provider == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923745531));
        }

        BindDataSource(provider);
    }

    /// <summary>
    /// Sets the user data and selects the pixel write strategy.
    /// </summary>
    /// <param name="args">The user data.</param>
    internal
    override
    void
    SetUserData(
    object
    args)
    {

        if (args is EntityAppearance)
        {

            // An appearance wrapper is unwrapped to its tag first. Both the stored user data and
            // the strategy choice use the inner value.
            args = ((EntityAppearance)args).GetTag();
        }

        SetUserDataBase(
        args);


        ByteFlags
        post = ByteFlags.Default;
        if (args != null)
        {

            post = HierarchyHelper.GetRootOwner(args);
        }

        // Only the two recognized flags replace the strategy. Any other value, including the
        // default for null args, keeps the current one.
        if (post == ByteFlags.Direct)
        {
            // The old strategy is unregistered before it is replaced, so the registry does not
            // keep an entry for a discarded cached strategy.
            ContextRegistry.Unregister(writeStrategy);
            writeStrategy = new DirectWriteStrategy();
        }
        else if (post == ByteFlags.Cached)
        {
            ContextRegistry.Unregister(writeStrategy);
            writeStrategy = new CachedWriteStrategy();
            // The cached strategy looks its canvas up in ContextRegistry when rendering, so it
            // must be registered before any write.
            ContextRegistry.Register(
            writeStrategy,
            this);
        }
    }

    private void SetUserDataBase(object args)
    {
        base.SetUserData(args);
    }

    /// <summary>
    /// Gets the optimal <see cref="ZenviNor.IColorPalette" /> which should be used for current instance of <see cref="ZenviNor.Image" />
    /// </summary>
    /// <returns>The optimal <see cref="ZenviNor.IColorPalette" /></returns>
    internal virtual ZenviNor.IColorPalette GetPalette2()
    {
        if (GetPalette() != null)
        {
            return GetPalette();
        }

        return null;
    }

    /// <summary>
    /// Returns true if color palette was retrieved from original Image and false otherwise
    /// </summary>
    /// <param name="palette">The palette.</param>
    /// <returns>True is color palette was set</returns>
    internal virtual bool ApplyPalette(ZenviNor.IColorPalette palette)
    {
        // The palette is replaced only when one already exists. A canvas without a palette keeps
        // none and returns false.
        bool paletteIsSet = GetPalette() != null;
        if (paletteIsSet)
        {
            SetPalette(palette);
        }

        return paletteIsSet;
    }

    /// <summary>
    /// Gets the raster data provider.
    /// </summary>
    private DrawableBase3 EnsureDataSource()
    {
        // The data source is created lazily. Without a bound provider, the canvas serves itself
        // through CacheDataSource.
        if (dataSourceHolder.GetOwner() == null)
        {
            BindDataSource(new CacheDataSource(this));
        }

        return dataSourceHolder.GetOwner();
    }

    /// <summary>
    /// Saves the image to the specified stream.
    /// </summary>
    /// <param name="stream">The stream where the image will be saved to.</param>
    /// <param name="saveOptions">An object that provides additional information for the operation.</param>
    /// <param name="boundsRectangle">An area within a stream to which image to be written.</param>
    /// <exception cref="ArgumentNullException">One of the parameters is <c>null</c>.</exception>
    public
    override
    void
    Save4(
    System.IO.Stream
    stream,
    ImageBase
    saveOptions,
    ZenviNor.Rectangle
    boundsRectangle)
    {

        VerifyNotDisposed();
        // Options are checked before the resolution is applied, since that step writes into them.
        if (saveOptions == null)
        {

            throw new System.ArgumentNullException(
            ResourceStrings2.GetString(-923745526));
        }

        // The canvas resolution is copied only when the options carry none and both axes are
        // positive. Settings given by the caller are never overwritten.
        if (saveOptions.__na1abed7fde75e87264ffb9c9() == null && this.GetHorizontalResolution() > 0 && this.GetVerticalResolution() > 0)
        {

            saveOptions.SetResolutionSetting(
            new ZenviNor.ResolutionSetting(
            this.GetHorizontalResolution(),
            this.GetVerticalResolution()));
        }

        base.Save4(
        stream,
        saveOptions,
        boundsRectangle);
    }

    private sealed class DirectWriteStrategy : RenderBase
    {
        public override void Render(RasterCanvas canvas, ZenviNor.Rectangle rectangle, int[] pixels)
        {
            canvas.WritePixelBlock(rectangle, pixels);
        }
    }
    private sealed class ColorWriterAdapter : IRegionFiller
    {
        private readonly IGradientFiller operation;

        public ColorWriterAdapter(IGradientFiller operation)
        {
            this.operation = operation;
        }

        public void FillRegion(ZenviNor.Rectangle rectangle, int[] argb32Pixels, ZenviNor.Point loc, ZenviNor.Point end)
        {
            operation.Fill(rectangle, ColorUtilities.ToColorArray(argb32Pixels), loc, end);
        }
    }
    private sealed class CachedWriteStrategy : RenderBase
    {
        public override void Render(RasterCanvas canvas, ZenviNor.Rectangle rectangle, int[] pixels)
        {
            // The cache key mixes this canvas's hash with a shared value, so entries from
            // different canvases are kept apart.
            var pixelsArea = RendererCache.RenderRegion(canvas, rectangle, pixels, canvas.GetHashCode() ^ RendererCache.ancl.GetHashCode());
            ContextRegistry.Find(this).Draw(canvas, rectangle, pixels, canvas.GetColorPalette(), pixelsArea);
            // The pixels are still written to the canvas after the cache is updated. Caching adds
            // to the direct write and does not replace it.
            canvas.WritePixelBlock(rectangle, pixels);
        }
    }

    /// <summary>
    /// Gets the time stamp.
    /// </summary>
    /// <param name="bUseNativeFileModifiedDate">if set to <c>true</c> then use native file modified date.</param>
    /// <value> The time stamp. </value>
    /// <exception cref="FrameworkException"></exception>
    public virtual System.DateTime GetLastWriteTime(bool bUseNativeFileModifiedDate)
    {
        string lastModified = string.Empty;
        bool isAbleToDetect = false;

        try
        {
            try
            {
                string path = null;
                path = SourceImagePath;

                if (!string.IsNullOrEmpty(path))
                {

                    if (System.IO.File.Exists(path))
                    {

                        var fileInfo = new System.IO.FileInfo(path);
                        fileInfo.Refresh();
                        lastModified = fileInfo.LastWriteTime.ToString(ResourceStrings2.GetString(-923316585));
                        isAbleToDetect = true;
                    }
                }
            }
            catch (System.Exception)
            {
            }

            // The file time is returned only when asked for and only when the file was found.
            // Otherwise metadata comes first, with the file time as a fallback.
            if (bUseNativeFileModifiedDate && isAbleToDetect)
            {
                return System.DateTime.Parse(lastModified);
            }

            var privateData = GetImageBlock();
            if (privateData != null)
            {
                foreach (var data in privateData.ToArray())
                {
                    var element = data as XmpMetadata;
                    if (element != null && element.HasKey(ResourceStrings2.GetString(-923409130)))
                    {
                        try
                        {
                            // The stored value may be a DateTime or a string. A failed cast falls
                            // through to parsing the string.
                            return (System.DateTime)element[ResourceStrings2.GetString(-923409130)];
                        }
                        catch (System.InvalidCastException)
                        {
                        }

                        return System.DateTime.Parse(
                        (string)element[ResourceStrings2.GetString(-923409130)]);
                    }
                }
            }
        }
        catch (System.Exception ex)
        {
            throw new ZenviNor.CadExceptions.FrameworkException(
            ResourceStrings2.GetString(-923745505),
            ex);
        }

        if (!string.IsNullOrEmpty(lastModified))
        {
            return System.DateTime.Parse(lastModified);
        }

        // Reached when neither metadata nor the source file gave a time.
        throw new ZenviNor.CadExceptions.FrameworkException(
        ResourceStrings2.GetString(-923745505));
    }

    /// <summary>
    /// Writes the row without a palette.
    /// </summary>
    /// <param name="area">The area.</param>
    /// <param name="pixel">The pixel.</param>
    public void WriteRowAt(DocumentModel area, int pixel)
    {
        WriteRow(area, pixel, null);
    }

    /// <summary>
    /// Passes the ARGB pixels of the area to the visitor.
    /// </summary>
    /// <param name="area">The area.</param>
    /// <param name="visitor">The visitor.</param>
    public void ProcessRegion(ZenviNor.Rectangle area, IRegionFiller visitor)
    {
        var regionWriter = new ArgbRegionWriter(this, visitor);

        TileWriter2.WriteTiles(area, regionWriter, this);
    }

    /// <summary>
    /// Passes the row bytes of the area to the specified <see cref="IRenderOptions2" />.
    /// </summary>
    public void ProcessRegionWithBuffer(ZenviNor.Rectangle area, IRenderOptions2 pixelsFormat, RenderOptions6 args)
    {
        var regionWriter = new ByteRegionWriter(this, pixelsFormat, args);

        TileWriter2.WriteTiles(area, regionWriter, this);
    }

    /// <summary>
    /// Returns an array of the area filled with the first palette color, or with the empty color when there is no palette.
    /// </summary>
    public int[] ReadArgbPixels(ZenviNor.Rectangle Rectangle)
    {
        var color = ZenviNor.Color.Empty;

        // With no palette, every pixel gets the ARGB value of Color.Empty.
        var colorInt = color.ToArgb();

        if (GetPalette() != null)
        {
            colorInt = GetPalette().GetArgb32Color(0);
        }

        int[] argb32PixelsForWrite;
        try
        {
            // Width and height are multiplied as long so the product cannot wrap. A count too
            // large for an array surfaces as OutOfMemoryException, not OverflowException.
            argb32PixelsForWrite = new int[(long)Rectangle.Width * (long)Rectangle.Height];
        }
        catch (System.OverflowException)
        {
            throw new System.OutOfMemoryException();
        }

        for (int i = 0; i < argb32PixelsForWrite.Length; i++)
        {
            argb32PixelsForWrite[i] = colorInt;
        }

        return argb32PixelsForWrite;
    }

    /// <summary>
    /// Allocates the bytes for the rows of the rectangle specified.
    /// </summary>
    public byte[] CreateRowBytes(ZenviNor.Rectangle Rectangle, RenderOptions6 args)
    {
        if (args == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923745065));
        }

        int left = Rectangle.Left;
        int right = Rectangle.Right;

        long rowLength;
        // A row covering the full width uses the stored channel count as its stride, so any
        // padding the source keeps on each row is included.
        if (left == 0 && right == GetDpiX())
        {
            rowLength = args.GetChannelCount();
        }
        else
        {
            int pixelBits = args.GetExportSettings().GetComponentSum();
            int leftOffset = (pixelBits * left) / 8;
            // Row bytes for a partial span: bit offset of the left edge rounded down, right edge
            // rounded up. With 24 bits per pixel, left=1 and right=3, leftOffset=3 and the row is
            // (72+7)/8-3 = 6 bytes.
            rowLength = ((pixelBits * right) + 7) / 8 - leftOffset;
        }

        long height = Rectangle.Height;
        // Row length times height is computed in long. An oversize request is reported as
        // OutOfMemoryException, in the same way as ReadArgbPixels.
        long totalLength = rowLength * height;
        try
        {
            return new byte[totalLength];
        }
        catch (System.OverflowException)
        {
            throw new System.OutOfMemoryException();
        }
    }

    /// <summary>
    /// Gets the pixel color as ARGB value
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public int GetPixelArgb(int x, int y)
    {
        VerifyNotDisposed();
        var Rectangle = new ZenviNor.Rectangle(x, y, 1, 1);
        var visitor = new ClippedBitmapBuffer(Rectangle);
        VisitRegion(Rectangle, visitor);

        // A point outside the image clips to nothing. That case is reported as an exception rather
        // than by returning a value.
        if (visitor.GetBuffer() == null || visitor.GetBuffer().Length == 0)
        {
            throw new ZenviNor.CadExceptions.FrameworkException(ResourceStrings2.GetString(-923412063));
        }

        return visitor.GetBuffer()[0];
    }

    /// <summary>
    /// Gets the pixel color
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public ZenviNor.Color GetPixel(int x, int y)
    {
        return ZenviNor.Color.FromArgb(GetPixelArgb(x, y));
    }

    /// <summary>
    /// Sets the pixel as ARGB value
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="pixel"></param>
    public void SetPixelArgb(int x, int y, int pixel)
    {
        WriteArgbPixels(new ZenviNor.Rectangle(x, y, 1, 1), new int[] { pixel });
    }

    /// <summary>
    /// Sets the pixel color.
    /// </summary>
    public void SetPixel(int x, int y, ZenviNor.Color pixel)
    {
        WriteArgbPixels(new ZenviNor.Rectangle(x, y, 1, 1), new int[] { pixel.ToArgb() });
    }

    /// <summary>
    /// Returns row as an array of color objects
    /// </summary>
    public ZenviNor.Color[] GetRowColors(int Y)
    {
        return ColorUtilities.ToColorArray(GetRowArgb(Y));
    }

    /// <summary>
    /// Returns row as an array of integers arr as ARGB values
    /// </summary>
    public int[] GetRowArgb(int Y)
    {
        VerifyNotDisposed();
        var Rectangle = new ZenviNor.Rectangle(0, Y, GetDpiX(), 1);
        var visitor = new ClippedBitmapBuffer(Rectangle);
        VisitRegion(Rectangle, visitor);
        return visitor.GetBuffer();
    }

    /// <summary>
    /// Sets entire row as array of color objects
    /// </summary>
    public void SetRowColors(int Y, ZenviNor.Color[] pixels)
    {
        int[] pixelsInt = ColorUtilities.ToArgbArray(pixels);
        SetRowArgb(Y, pixelsInt);
    }

    /// <summary>
    /// Sets entire row as array of integers
    /// </summary>
    public void SetRowArgb(int Y, int[] pixels)
    {
        VerifyNotDisposed();
        WriteArgbPixels(new ZenviNor.Rectangle(0, Y, GetDpiX(), 1), pixels);
    }

    public void Draw(ZenviNor.Rectangle recangle, IRegionFiller visitor)
    {
        VerifyNotDisposed();
        // When synchronized, the visitor is wrapped so that pixels pass through alpha
        // premultiplication before it sees them.
        IRegionFiller visitor2 = ((!IsSynchronized()) ? visitor : new AlphaPremultiplyFilter(visitor));
        VisitRegion(recangle, visitor2);
    }

    public void ProcessPixelsWithWriter(ZenviNor.Rectangle recangle, IGradientFiller operation)
    {
        VerifyNotDisposed();
        var visitor = new ColorWriterAdapter(operation);
        IRegionFiller visitor2 = ((!IsSynchronized()) ? ((IRegionFiller)visitor) : ((IRegionFiller)new AlphaPremultiplyFilter(visitor)));
        VisitRegion(recangle, visitor2);
    }
    #region Get

    /// <summary>
    /// Gets a one-dimensional array of ARGB32 pixels, row by row.
    /// </summary>
    public int[] ReadPixels(ZenviNor.Rectangle Rectangle)
    {
        VerifyNotDisposed();
        var int32Visitor = CreateBuffer(Rectangle);
        IRegionFiller visitor = ((!IsSynchronized()) ? ((IRegionFiller)int32Visitor) : ((IRegionFiller)new AlphaPremultiplyFilter(int32Visitor)));
        VisitRegion(Rectangle, visitor);
        return int32Visitor.GetBuffer();
    }

    /// <summary>
    /// Gets a one-dimensional array of 64-bit pixels, row by row.
    /// </summary>
    public long[] ReadPixelsLong(ZenviNor.Rectangle Rectangle)
    {
        VerifyNotDisposed();

        var visitor = new PixelBuffer9(Rectangle);
        VisitRegion(Rectangle, visitor);
        return visitor.GetPixels();
    }

    /// <summary>
    /// Gets a one-dimensional array of pixels as objects, row by row.
    /// </summary>
    public ZenviNor.Color[] ReadColors(ZenviNor.Rectangle Rectangle)
    {
        return ColorUtilities.ToColorArray(ReadPixels(Rectangle));
    }

    /// <summary>
    /// Gets a one-dimensional array of CMYK colors, row by row.
    /// </summary>
    public ZenviNor.CmykColor[] ReadCmyk(ZenviNor.Rectangle Rectangle)
    {
        VerifyNotDisposed();
        var int32Visitor = new ClippedBitmapBuffer(Rectangle);
        IRegionFiller visitor = ((!IsSynchronized()) ? ((IRegionFiller)int32Visitor) : ((IRegionFiller)new AlphaPremultiplyFilter(int32Visitor)));
        VisitRegion(Rectangle, visitor);
        var int32Array = int32Visitor.GetBuffer();

        ZenviNor.CmykColor[] cmykColorArray = null;

        if (int32Array != null)
        {
            cmykColorArray = ZenviNor.CmykColor.ToCmyk(int32Array);
        }

        return cmykColorArray;
    }

    /// <summary>
    /// Gets a one-dimensional array of converted pixels, row by row.
    /// </summary>
    public int[] ReadRgb(ZenviNor.Rectangle Rectangle)
    {
        VerifyNotDisposed();
        var int32Visitor = new ClippedBitmapBuffer(Rectangle);
        IRegionFiller visitor = ((!IsSynchronized()) ? ((IRegionFiller)int32Visitor) : ((IRegionFiller)new AlphaPremultiplyFilter(int32Visitor)));
        VisitRegion(Rectangle, visitor);

        var argbPixels = int32Visitor.GetBuffer();

        int[] array = null;
        if (argbPixels != null)
        {
            array = ColorConverter4.ToCmykArray(int32Visitor.GetBuffer());
        }

        return array;
    }
    #endregion

    #region Set

    public void Render(ZenviNor.Rectangle Rectangle, RenderOptions6 args, IRenderOptions2 format)
    {
        VerifyNotDisposed();
        // Empty or negative sizes are rejected before reaching the data source.
        if (Rectangle.Width <= 0 || Rectangle.Height <= 0)
        {
            throw new System.ArgumentException(ResourceStrings2.GetString(-923745060));
        }

        EnsureDataSource().DrawWithEffects(Rectangle, args, format);
    }

    public void WriteRegion(ZenviNor.Rectangle header, ZenviNor.Rectangle imagerow, RenderOptions6 raster, IRenderOptions2 pixelsformat)
    {
        VerifyNotDisposed();

        // The target is clipped to the image row first. An area with no overlap is rejected.
        header = ZenviNor.Rectangle.Intersect(header, imagerow);
        if (header.Width <= 0 || header.Height <= 0)
        {
            throw new System.ArgumentException(ResourceStrings2.GetString(-923426432));
        }

        EnsureDataSource().DrawWithEffects(header, raster, pixelsformat);
    }

    /// <summary>
    /// Sets a one-dimensional array of ARGB32 pixels, row by row.
    /// </summary>
    public void Layout(ZenviNor.Rectangle area, int[] pixels)
    {
        WriteArgbPixels(area, pixels);
    }

    public void WriteColors(ZenviNor.Rectangle Rectangle, ZenviNor.Color[] pixels)
    {
        WriteArgbPixels(Rectangle, ColorUtilities.ToArgbArray(pixels));
    }

    /// <summary>
    /// Creates a bitmap holding the pixels of the image.
    /// </summary>
    public virtual RasterImage3 CreateRasterData()
    {
        var bitmap = new RasterImage3(GetDpiX(), GetDpiY());
        var srcBuffer = ReadPixels(__n18bb25ccec122b23cebc0db1());
        BitmapIo.WritePixels(bitmap, srcBuffer, __n18bb25ccec122b23cebc0db1(), GetPalette());
        return bitmap;
    }

    public void WriteCmyk(ZenviNor.Rectangle area, ZenviNor.CmykColor[] pixels)
    {
        Layout(area, ZenviNor.CmykColor.ToArgb32(pixels));
    }

    public void WriteRgb(ZenviNor.Rectangle area, int[] pixels)
    {
        Layout(area, ColorConverter4.ToArgbArray(pixels));
    }
    #endregion
    #region Implementation of Image

    public virtual void SetResolution(double dpiX, double dpiY)
    {
    }

    public
    override
    void
    ApplyPalette(
    ZenviNor.IColorPalette
    palette,
    bool
    useDiffusion)
    {

        if (useDiffusion)
        {

            lock (SyncExclusiveOperation)
            {

                try
                {
                    // lock ourselves
                    WaitSyncOperation(true);

                    var Rectangle = __n18bb25ccec122b23cebc0db1();
                    // Pixels are read before the palette changes and written back after it. This
                    // re-maps the existing colors onto the new palette instead of reinterpreting
                    // the old indices.
                    var rgb32pixels = ReadPixels(
                    Rectangle);

                    SetPalette(palette);

                    Layout(
                    Rectangle,
                    rgb32pixels);

                    return;
                }
                finally
                {
                    // unlock ourselves
                    ReleaseSyncOperation(true);
                }
            }
        }

        // Without diffusion, only the palette is swapped and the pixel data is left as is.
        SetPalette(palette);
    }

    public
    virtual

    void
    FillRect(
    int
    left,
    int
    right,
    int
    top,
    int
    bottom)
    {

        lock (this.SyncExclusiveOperation)
        {

            // The arguments are margins, not coordinates. On a 100x50 image, margins 10, 20, 5 and
            // 5 give the rectangle (10, 5, 70, 40).
            this.FillRect(new ZenviNor.Rectangle(left, top, this.GetDpiX() - left - right, this.GetDpiY() - top - bottom));
        }

    }

    public virtual void AdjustBrightness(float gamma)
    {
        this.AdjustBrightness(gamma, true, ZenviNor.Color.Empty);
    }

    public float ComputeLuminance()
    {
        float result;

        using (var l1Evaluator = new HoughLineDetector(this))
        {
            var lockIndex = RenderCache.GetInstance();
            // The canvas is registered with the render cache before the pass, keyed by both
            // hashes.
            lockIndex.Register(this, lockIndex.GetHashCode() ^ GetHashCode());
            lockIndex.Render(this, __n18bb25ccec122b23cebc0db1(), l1Evaluator);
            result = (float)l1Evaluator.GetConfidence();
        }

        return result;
    }

    public void Darken()
    {
        this.Darken(true, ZenviNor.Color.Empty);
    }

    /// <summary>
    ///   Adjusts the brightness by the negated luminance.
    /// </summary>
    /// <param name="premultiplyAlpha"> </param>
    /// <param name="backgroundColor"> </param>
    public virtual void Darken(bool premultiplyAlpha, ZenviNor.Color backgroundColor)
    {
        float level1 = this.ComputeLuminance();
        // The brightness is shifted by the negated luminance, so an image measured at 0.3 is
        // adjusted by -0.3.
        this.AdjustBrightness(-level1, premultiplyAlpha, backgroundColor);
    }

    public virtual void RenderRegion(
    ZenviNor.Rectangle
    rectangle,
    IDrawOptions
    rectPts)
    {

        lock (this.SyncExclusiveOperation)
        {
            // lock ourselves
            var unlockSyncIndex1 = this.RequiresExclusiveLock(CadRasterImage2.OperationKind.Transform);
            try
            {
                this.WaitSyncOperation(unlockSyncIndex1);
                // The cursor steps run in a fixed order: Prepare, then Execute inside the renderer
                // scope, then Complete after it is disposed.
                ReaderCursor.AdvancePosition((IRootProvider)this, 3);
                ReaderCursor.TryApply((IRootProvider)this, PathCommand.Prepare);
                rectangle.Intersect(__n18bb25ccec122b23cebc0db1());
                var pixelsArea = new TileRenderer5(this, rectangle, rectPts);
                using (pixelsArea)
                {
                    var dataPointersVisitor = new RectangleDrawer(this, pixelsArea);
                    rectangle.Intersect(__n18bb25ccec122b23cebc0db1());
                    ReaderCursor.TryApply(
                    (IRootProvider)this,
                    PathCommand.Execute);
                    dataPointersVisitor.SetBounds(rectangle);
                }

                ReaderCursor.TryApply((IRootProvider)this, PathCommand.Complete);
                // An indexed image gets a new palette with the same entry count built from the
                // transformed pixels. It is kept only if one could be built.
                if (this.GetPalette() != null)
                {
                    var rgb3Candidate = PaletteBuilder.CreatePaletteForImage(this, this.GetPalette().EntriesCount);
                    if (rgb3Candidate != null)
                    {
                        this.SetPalette(rgb3Candidate);
                    }
                }
            }
            finally
            {
                // unlock ourselves
                this.ReleaseSyncOperation(unlockSyncIndex1);
            }
        }
    }

    /// <summary>
    ///   Blends the image with the color.
    /// </summary>
    /// <param name="color"> The color. </param>
    /// <param name="alpha"> </param>
    /// <param name="backgroundColor"> </param>
    public void BlendColor(ZenviNor.Color color, byte alpha, ZenviNor.Color backgroundColor)
    {
        this.BlendArgb(color.ToArgb(), alpha, backgroundColor.ToArgb());
    }

    /// <summary>
    ///   Blends the image with the color.
    /// </summary>
    /// <param name="color"> The color. </param>
    /// <param name="alpha"> </param>
    /// <param name="backgroundColor"> </param>
    public virtual void BlendArgb(int color, byte alpha, int backgroundColor)
    {
        this.VerifyNotDisposed();
        var pixelsVisitor = new ColorToleranceFilter(color, alpha, backgroundColor, this, false);
        TileWriter2.WriteTiles(this.__n18bb25ccec122b23cebc0db1(), pixelsVisitor, this);
    }

    /// <summary>
    ///   Applies the opacity layer over the background color.
    /// </summary>
    /// <param name="backgroundColor"> </param>
    public void FillColor(ZenviNor.Color backgroundColor)
    {
        this.FillArgb(backgroundColor.ToArgb());
    }

    /// <summary>
    ///   Applies the opacity layer over the background color.
    /// </summary>
    /// <param name="backgroundColor"> </param>
    public virtual void FillArgb(int backgroundColor)
    {
        this.VerifyNotDisposed();
        var pixelsVisitor = new OpacityLayer(
        backgroundColor,
        this,
        false);

        TileWriter2.WriteTiles(
        this.__n18bb25ccec122b23cebc0db1(),
        pixelsVisitor,
        this);
    }

    internal
    override
    ToleranceValue
    CreateRenderer(
    ImageBase
    options,
    FillMode
    caching,
    ZenviNor.Rectangle
    boundsRectangle)
    {

        RasterCanvas internalRasterImage;
        if (options.GetIsCached() && this is ITextStyleProvider)
        {

            internalRasterImage = ((ITextStyleProvider)this).GetFont();
        }
        else
        {

            internalRasterImage = this;
        }

        var stream = ImageFactory2.RenderImage(
        internalRasterImage,
        options.GetLoader(),
        caching,
        (ZenviNor.SizeF)boundsRectangle.Size);

        // A cached substitute was created only for this render, so it is disposed. The canvas
        // itself is never disposed here.
        if (internalRasterImage != this)
        {

            internalRasterImage.Dispose();
        }

        return stream;
    }

    /// <summary>
    /// A mapping provider is first mapped against this canvas, and the mapped result is what gets
    /// bound.
    /// </summary>
    internal void AttachDataSource(IBoundsHandler provider)
    {
        if (provider is IMapper interpolationRasterDataProvider)
        {
            provider = interpolationRasterDataProvider.Map(
                this);
        }

        this.BindDataSource(provider);
    }

    /// <summary>
    ///   Returns a value indicating whether thread is able to acquire lock on image
    /// </summary>
    /// <param name="operation"> Index of operation.</param>
    /// <returns> true, if it is safe to use properties. Otherwise false. </returns>
    protected
    override
    bool
    RequiresExclusiveLock(
    CadRasterImage2.OperationKind
    operation)
    {

        if (operation == CadRasterImage2.OperationKind.Transform)
        {

            return true;
        }

        return base.RequiresExclusiveLock(operation);
    }

    protected
    virtual
    void
    EnsureCacheEntry()
    {

        if (this.IsCacheEnabled())
        {
            try
            {
                var privateData = this.GetImageBlock();
                if (privateData == null)
                {
                    // A new private-data block gets a fresh GUID name, so blocks from separate
                    // images do not share a key.
                    System.Guid guid = System.Guid.NewGuid();
                    var imageFormat = new NameKey(guid.ToString());
                    var emptyOptions = new BooleanFlag2(true);
                    privateData = new ReportDocument(
                    imageFormat,
                    emptyOptions,
                    new StringTag());
                }

                XmpMetadata modifiedDate = null;
                foreach (var data in privateData.ToArray())
                {
                    modifiedDate = data as XmpMetadata;
                    if (modifiedDate != null)
                    {
                        break;
                    }
                }

                if (modifiedDate == null)
                {
                    modifiedDate = new XmpMetadata();
                    privateData.Add(modifiedDate);
                }

                // The metadata date is stored in UTC. GetLastWriteTime reads the same key back.
                modifiedDate.SetMetadataDate(System.DateTime.UtcNow);

                this.SetImageBlock(privateData);
            }
            catch (System.Exception)
            {
            }
        }
    }

    /// <summary>
    /// Releases the managed resources.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        // Order matters: the cache and strategy registration are dropped, then the data source is
        // unbound, then the base resources are released (inside ReleaseDataSource).
        RendererCache.Evict(this);
        ContextRegistry.Unregister(writeStrategy);
        ReleaseDataSource();
    }
    /// <summary>
    /// Gets the visitor which processes image pixels.
    /// </summary>
    /// <param name="Rectangle">Rectangle which represents area of image to be processed.</param>
    internal virtual ClippedBitmapBuffer CreateBuffer(ZenviNor.Rectangle Rectangle)
    {
        var Rectangle2 = Rectangle;
        return new ClippedBitmapBuffer(Rectangle2);
    }
    /// <summary>
    /// Initializes this instance.
    /// </summary>
    private void InitializeCanvas()
    {
        dataSourceHolder = new ResourceHolder9(this);
        autoSaved = true;

        // The strategy is chosen at construction. Only canvases that pass the check register a
        // cached strategy.
        if (RasterCheck.IsSupported(this))
        {
            writeStrategy = new CachedWriteStrategy();
            ContextRegistry.Register(writeStrategy, this);
        }
        else
        {
            writeStrategy = new DirectWriteStrategy();
        }
    }

    private void BindDataSource(IBoundsHandler provider)
    {
        DisposableBindingRegistry.SetBinding(dataSourceHolder, provider);
    }

    private void ReleaseDataSource()
    {
        if (dataSourceHolder.GetOwner() != null)
        {
            UnbindDataSource();
        }


        base.ReleaseManagedResources();
    }

    private void UnbindDataSource()
    {
        DisposableBindingRegistry.SetBinding(dataSourceHolder, null);
    }

    private void VisitRegion(ZenviNor.Rectangle area, IRegionFiller visitor)
    {
        VerifyNotDisposed();
        // Reads are clipped to the image bounds first, so an area partly outside returns only its
        // overlapping pixels.
        area = ClipToBounds(area);
        EnsureDataSource().DrawBounds(area, visitor);
    }

    /// <summary>
    /// Sets a one-dimensional array of ARGB32 pixels, row by row.
    /// </summary>
    private void WriteArgbPixels(ZenviNor.Rectangle area, int[] pixels)
    {
        lock (SyncExclusiveOperation)
        {
            // lock ourselves
            var unlockSyncIndex1 = RequiresExclusiveLock(CadRasterImage2.OperationKind.WritePixels);
            try
            {
                WaitSyncOperation(unlockSyncIndex1);
                VerifyNotDisposed();

                // Every pixel write turns caching on before the data changes.
                SetCacheEnabled(true);

                // All ARGB writes go through the current strategy. SetUserData and
                // InitializeCanvas may swap it between direct and cached.
                writeStrategy.Render(this, area, pixels);
            }
            finally
            {
                // unlock ourselves
                ReleaseSyncOperation(unlockSyncIndex1);
            }
        }
    }
    #endregion
    #region Nested Types

    private sealed class CacheDataSource : IBoundsHandler, IRegionRenderer
    {
        private readonly RasterCanvas owner;
        /// <summary>
        /// Initializes a new instance of the <see cref="CacheDataSource" /> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        public CacheDataSource(RasterCanvas parent)
        {
            owner = parent;
        }

        /// <summary>
        /// Gets a value indicating whether the source is empty.
        /// </summary>
        public bool GetIsEmpty()
        {
            // This fallback source always reports itself empty.
            return true;
        }

        /// <summary>
        /// Gets the raster data header.
        /// </summary>
        /// <returns></returns>
        public RenderOptions6 GetRegion()
        {
            var args = new RenderOptions6();
            args.SetExportSettings(ColorValue.GetBgrDefault());
            // Full-width stride here assumes 4 bytes per pixel for the default BGR settings, so a
            // width of 100 gives 400.
            args.SetChannelCount(owner.GetDpiX() * 4);
            return args;
        }

        /// <summary>
        /// Visits the specified area.
        /// </summary>
        public void Draw(ZenviNor.Rectangle Rectangle, IRegionFiller visitor)
        {
            owner.ProcessRegion(Rectangle, visitor);
        }

        /// <summary>
        /// Visits the specified area.
        /// </summary>
        public void Render(ZenviNor.Rectangle Rectangle, RenderOptions6 args, IRenderOptions2 format)
        {
            owner.ProcessRegionWithBuffer(Rectangle, format, args);
        }
    }

    private sealed class ByteRegionWriter : IBoundsMeasurable, IBoundsAware, IDataHolder
    {
        private readonly IRenderOptions2 format;
        private readonly RasterCanvas owner;
        private readonly RenderOptions6 options;

        public ByteRegionWriter(RasterCanvas owner, IRenderOptions2 format, RenderOptions6 options)
        {
            this.owner = owner;
            this.format = format;
            this.options = options;
        }

        public CacheNode GetData()
        {
            return this.owner.GetMemoryStrategy();
        }

        public void SetData(CacheNode value)
        {
            // The data node is read-only for these writers.
            throw new System.NotSupportedException();
        }

        public void SetBounds(ZenviNor.Rectangle reducedRectangle)
        {
            byte[] rowBytes = this.owner.CreateRowBytes(reducedRectangle, this.options);
            this.format.FillRegion(reducedRectangle, rowBytes, reducedRectangle.Location, new ZenviNor.Point(reducedRectangle.Right, reducedRectangle.Bottom));
        }

        public ulong MeasureWidth(ZenviNor.Rectangle reducedRectangle)
        {
            // Bytes per tile are the row length times the number of rows.
            return (ulong)((long)this.MeasureHeight(reducedRectangle) * reducedRectangle.Height);
        }

        public ulong MeasureHeight(ZenviNor.Rectangle size)
        {
            int left = size.Left;
            int right = size.Right;
            long rowLength;
            if (left == 0 && right == this.owner.GetDpiX())
            {
                rowLength = this.options.GetChannelCount();
            }
            else
            {
                int pixelBits = this.options.GetExportSettings().GetComponentSum();
                // Same row-length rule as CreateRowBytes. The two must stay in step, or the
                // measured size will not match the bytes allocated per tile.
                int leftOffset = pixelBits * left / 8;
                rowLength = (pixelBits * right + 7) / 8 - leftOffset;
            }

            return (ulong)rowLength;
        }

        public ulong MeasureArea()
        {
            return TypeSizer.GetByteSize<byte>(4);
        }
    }

    private sealed class ArgbRegionWriter : IBoundsMeasurable, IBoundsAware, IDataHolder
    {
        private readonly IRegionFiller filler;
        private readonly RasterCanvas owner;

        public ArgbRegionWriter(RasterCanvas owner, IRegionFiller filler)
        {
            this.owner = owner;
            this.filler = filler;
        }

        public CacheNode GetData()
        {
            return this.owner.GetMemoryStrategy();
        }

        public void SetData(CacheNode value)
        {
            throw new System.NotSupportedException();
        }

        public void SetBounds(ZenviNor.Rectangle reducedRectangle)
        {
            var pixelData = this.owner.ReadArgbPixels(reducedRectangle);
            filler.FillRegion(reducedRectangle, pixelData, reducedRectangle.Location, new ZenviNor.Point(reducedRectangle.Right, reducedRectangle.Bottom));
            // Only arrays already promoted to generation 2 trigger a collection of that
            // generation. Smaller, short-lived buffers are left to the normal collector.
            if (MemoryUtility.ForceGarbageCollectionForBigArrays)
            {
                int generation = System.GC.GetGeneration(pixelData);
                if (generation == 2)
                {
                    System.GC.Collect(generation);
                }
            }
        }

        public ulong MeasureWidth(ZenviNor.Rectangle reducedRectangle)
        {
            return (ulong)((long)this.MeasureHeight(reducedRectangle) * reducedRectangle.Height);
        }

        public ulong MeasureHeight(ZenviNor.Rectangle size)
        {
            // Four bytes per ARGB pixel times the width. A 100-pixel-wide row measures 400 bytes.
            return (ulong)((long)this.MeasureArea() * size.Width);
        }

        public ulong MeasureArea()
        {
            return TypeSizer.GetByteSize<int>(1);
        }
    }
    #endregion
}
