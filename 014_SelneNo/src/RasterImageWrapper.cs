/// <summary>
/// Adapts an SelneNo raster image to the rasterizer interface; the image is loaded later, so
/// size and filter calls need a prior load.
/// </summary>
internal sealed class RasterImageWrapper : MetafileRasterizer
{
    /// <summary>
    /// Null until LoadImage or SaveFromBitmap runs, and null again after Release; every member that
    /// uses it needs a loaded image.
    /// </summary>
    private SelneNo.RasterImage image;

    /// <summary>
    /// Optional; when present, each loaded image is given a child tracker created from it.
    /// </summary>
    private MemoryTracker memoryTracker;

    /// <summary>
    /// LoadPartialPixels reads this once when it starts, handing the callback to its loader.
    /// </summary>
    private RectangleAction pixelCallback;

    /// <summary>
    /// Passed to each image loaded by SaveFromBitmap, and to clones.
    /// </summary>
    private object owner;

    public RasterImageWrapper(object owner, MemoryTracker memoryTracker)
    {
        this.owner = owner;
        this.memoryTracker = memoryTracker;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetWidth()
    {
        return this.image.Width;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetHeight()
    {
        return this.image.Height;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public RectangleAction GetPixelCallback()
    {
        return this.pixelCallback;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetPixelCallback(RectangleAction callback)
    {
        this.pixelCallback = callback;
    }

    /// <summary>
    /// Replaces the image with a copy of the bitmap: it encodes the bitmap as PNG into a memory
    /// stream in 32768-byte chunks, rewinds, and loads it back. CacheData runs before the finally
    /// block disposes the stream, so the image data is cached while the stream is still open.
    /// </summary>
    public void SaveFromBitmap(System.Drawing.Bitmap bitmap)
    {
        this.Release();
        ChunkedMemoryStream stream = new ChunkedMemoryStream(32768);
        try
        {
            bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            stream.Position = 0L;
            this.LoadImage(stream);
            this.image.uqd(this.owner);
            this.image.CacheData();
        }
        finally
        {
            ((System.IDisposable)stream).Dispose();
        }
    }

    /// <summary>
    /// The cast throws InvalidCastException when the stream holds an image that is not a raster
    /// image.
    /// </summary>
    public void LoadImage(System.IO.Stream stream)
    {
        this.image = (SelneNo.RasterImage)SelneNo.Image.Load(stream);

        if (this.memoryTracker != null)
        {
            this.image.doci(this.memoryTracker.CreateChild(0));
        }
    }

    /// <summary>
    /// Streams the rectangle's pixels chunk by chunk to the current callback. A callback must be
    /// set first, since the loader invokes it directly.
    /// </summary>
    public void LoadPartialPixels(System.Drawing.Rectangle rectangle)
    {
        RasterImageWrapper.PixelCallbackLoader loader = new RasterImageWrapper.PixelCallbackLoader();
        loader.SetCallback(this.GetPixelCallback());
        this.image.LoadPartialArgb32Pixels(GraphicsConversions.ToAspose(rectangle), loader);
    }

    /// <summary>
    /// Routes the load through the shared ImageLoadTracker, passing the XOR of the tracker and
    /// image hash codes, and writes pixels into the bitmap through BitmapPixelWriter.
    /// </summary>
    public void ReadPixelsToBitmap(System.Drawing.Bitmap bitmap)
    {
        ImageLoadTracker tracker = ImageLoadTracker.GetInstance();
        tracker.NotifyProgress(this.image, tracker.GetHashCode() ^ this.image.GetHashCode());
        RasterImageWrapper.BitmapPixelWriter writer = new RasterImageWrapper.BitmapPixelWriter(bitmap);
        tracker.NotifyLoad(this.image, this.image.Bounds, writer);
    }

    /// <summary>
    /// Blurs the full image bounds with alpha included and without border processing.
    /// </summary>
    public void ApplyGaussianBlur(int radius, double sigma, System.Drawing.RectangleF area)
    {
        this.image.Filter(this.image.Bounds, new SelneNo.ImageFilters.FilterOptions.GaussianBlurFilterOptions(radius, sigma) 
        {
            IgnoreAlpha = false,
            BordersProcessing = false
        });
    }

    /// <summary>
    /// other must be a RasterImageWrapper or the cast throws. The mode is converted by numeric
    /// value, so both enums must keep matching numbers.
    /// </summary>
    public void ApplyBlending(MetafileRasterizer other, BlendMode2 mode, System.Drawing.Point position, float opacity)
    {
        SelneNo.ImageFilters.FilterOptions.ImageBlendingFilterOptions options = new SelneNo.ImageFilters.FilterOptions.ImageBlendingFilterOptions() 
        {
            BlendingMode = (SelneNo.ImageFilters.FilterOptions.BlendingMode)mode,
            Image = ((RasterImageWrapper)other).image,
            Position = GraphicsConversions.ToAspose(position)
        };
        this.image.Filter(this.image.Bounds, options);
    }

    public void ApplyShadow(BlurSettings settings)
    {
        SelneNo.ImageFilters.FilterOptions.ShadowFilterOptions options = new SelneNo.ImageFilters.FilterOptions.ShadowFilterOptions() 
        {
            OffsetX = settings.GetShiftX(),
            OffsetY = settings.GetShiftY(),
            Sigma = settings.GetSpreadX(),
            Size = settings.GetKernelSize(),
            Color = SelneNo.Color.FromArgb(settings.GetPasses()),
            Opacity = settings.GetOpacity()
        };
        this.image.Filter(this.image.Bounds, options);
    }

    /// <summary>
    /// Fills an array with the colour, one entry per pixel of the rectangle, and writes it over
    /// that area. The rectangle is rounded with MidpointRounding.ToEven, so 2.5 becomes 2 and 3.5
    /// becomes 4.
    /// </summary>
    public void FillRectangle(float x, float y, float width, float height, int color, float opacity)
    {
        SelneNo.Rectangle rectangle = GeometryConverter.RoundToRectangle(new SelneNo.RectangleF(x, y, width, height), System.MidpointRounding.ToEven);
        int count = rectangle.Width * rectangle.Height;
        int[] pixels = new int[count];
        for (int i = 0; i < count; i++)
        {
            pixels[i] = color;
        }
        this.image.qpb(SelneNo.Color.Transparent);
        this.image.SaveArgb32Pixels(rectangle, pixels);
    }

    /// <summary>
    /// A second call does nothing, since the field is cleared after disposal.
    /// </summary>
    public void Release()
    {
        if (this.image != null)
        {
            this.image.Dispose();
            this.image = null;
        }
    }

    /// <summary>
    /// Writes ARGB integers into a 32-bit ARGB bitmap row by row, stepping by Stride, which can
    /// exceed width times four. Bytes are written lowest first, so 0xFF112233 is stored as 33, 22,
    /// 11, FF. The array must hold exactly width times height values.
    /// </summary>
    public static unsafe void CopyPixelsToBitmap(System.Drawing.Bitmap bitmap, int[] pixels)
    {
        int column, row;
        int width = bitmap.Width;
        byte* rowPointer;
        int pixel;
        int height = bitmap.Height;
        if (pixels.Length != width * height)
            throw new System.ArgumentException(StringTable.GetString(1523012017));
        System.Drawing.Imaging.BitmapData data = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, width, height), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        int stride;
        byte* scan0;
        System.IntPtr scan = data.Scan0;
        stride = data.Stride;
        scan0 = (byte*)scan.ToPointer();
        for (row = 0; row < height; row++)
        {
            rowPointer = scan0 + row * stride;
            for (column = 0; column < width; column++)
            {
                pixel = pixels[row * width + column];
                rowPointer[column * 4] = (byte)pixel;
                rowPointer[column * 4 + 1] = (byte)(pixel >> 8);
                rowPointer[column * 4 + 2] = (byte)(pixel >> 16);
                rowPointer[column * 4 + 3] = (byte)(pixel >> 24);
            }
        }
        bitmap.UnlockBits(data);
    }

    /// <summary>
    /// The clone shares the owner and tracker but starts with no image and no pixel callback.
    /// </summary>
    public MetafileRasterizer Clone()
    {
        return new RasterImageWrapper(this.owner, this.memoryTracker);
    }

    private sealed class PixelCallbackLoader : SelneNo.IPartialArgb32PixelLoader
    {
        private RectangleAction callback;

        public PixelCallbackLoader()
        {}

        /// <summary>
        /// Converts the chunk rectangle and forwards it with its pixels; start and end are not
        /// passed on.
        /// </summary>
        public void Process(SelneNo.Rectangle pixelsRectangle, int[] pixels, SelneNo.Point start, SelneNo.Point end)
        {
            this.GetCallback().Invoke(GraphicsConversions.ToDrawing(pixelsRectangle), pixels);
        }

        public RectangleAction GetCallback()
        {
            return this.callback;
        }

        public void SetCallback(RectangleAction callback)
        {
            this.callback = callback;
        }
    }

    private sealed class BitmapPixelWriter : SelneNo.IPartialArgb32PixelLoader
    {
        private System.Drawing.Bitmap bitmap;

        public BitmapPixelWriter(System.Drawing.Bitmap bitmap)
        {
            this.bitmap = bitmap;
        }

        /// <summary>
        /// Copies each chunk as if it covered the whole bitmap, so CopyPixelsToBitmap throws unless
        /// the chunk is the full image.
        /// </summary>
        public void Process(SelneNo.Rectangle pixelsRectangle, int[] pixels, SelneNo.Point start, SelneNo.Point end)
        {
            RasterImageWrapper.CopyPixelsToBitmap(this.bitmap, pixels);
        }
    }
}
