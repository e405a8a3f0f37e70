/*
 * Turns a vector image into raster output: RasterizeVectorImage and RasterizeToStream both go
 * through RasterizeTiles, which first asks IsArgbArray for a ready-made raster and otherwise
 * creates an empty raster image and fills it tile by tile. Each tile is drawn by RenderBitmap into
 * a GDI+ bitmap, copied to Argb32 ints by RenderPixels, optionally has its transparent pixels
 * turned white, and is written into the raster with SaveArgb32Pixels. Tile height is bounded by a
 * memory budget and halved on failure. SaveAsBmp renders everything in one bitmap instead, and
 * DrawVectorElement places an image on a shape group through its render transform and clip.
 */
using System;
using System.IO;
using SD = System.Drawing;
using AI = SelneNo;

static class VectorRasterizer
{
    public static AI.Size RasterizeToStream(object source, EqualityStub usage, PaperSettings imageData, Stream stream, AI.ImageOptionsBase imageOptions, bool hasEmptyBackground, BufferPool2 bufferPool)
    {
        AI.Size size;
        // The raster is disposed when the using block ends, so only its size, read before
        // disposal, is returned; the pixels live on only in the stream.
        using (var rasterImage = RasterizeTiles(source, usage, imageData, imageOptions, hasEmptyBackground, bufferPool))
        {
            rasterImage.SetIgnoreAfterCreate(true);
            rasterImage.Save(stream, imageOptions);

            size = new AI.Size(rasterImage.Width, rasterImage.Height);
        }

        return size;
    }

    public static AI.RasterImage RasterizeVectorImage(AI.VectorImage vectorImage, AI.ImageOptionsBase imageOptions, AI.Rectangle bounds)
    {
        AI.RasterImage rasterImage;

        // The applied options yield the page data whose pixel size drives tiling; it is disposed
        // once RasterizeTiles returns, while the raster image is handed to the caller.
        using (var imageData = vectorImage.ApplyRasterizationOptions(imageOptions, RasterMode.PreferOutputSize, bounds))
        {
            AI.Color backgroundColor = imageOptions.VectorRasterizationOptions.BackgroundColor;
            // With an empty background colour RenderBitmap leaves the bitmap transparent, and this
            // flag later makes RenderPixels turn those zero pixels white.
            bool hasEmptyBackground = backgroundColor.IsEmpty;
            if (vectorImage.GetBufferPool().HasBufferLimit())
            {
                // Works on a clone so the clamp below is not written into the caller's options
                // object. A hint above the vector image's own hint, or not positive, is replaced
                // by it: option hint 0 with image hint 64 gives 64, while a hint of 32 stays 32.
                imageOptions = imageOptions.Clone();
                if (imageOptions.BufferSizeHint > vectorImage.BufferSizeHint || imageOptions.BufferSizeHint <= 0)
                {
                    imageOptions.BufferSizeHint = vectorImage.BufferSizeHint;
                }
            }

            rasterImage = RasterizeTiles(vectorImage.GetSource(), vectorImage.Usage, imageData, imageOptions, hasEmptyBackground, vectorImage.GetBufferPool());
        }

        return rasterImage;
    }

    public static void SaveAsBmp(AI.VectorImage vectorImage, AI.ImageOptions.VectorRasterizationOptions options, Stream stream)
    {
        // Unlike the tiled paths, the whole pixel area is rendered into a single bitmap starting
        // at the origin, and transparent pixels are not turned white.
        using (var imageData = vectorImage.ApplyRasterizationOptions(options, RasterMode.PreferOutputSize, AI.Rectangle.Empty))
        using (var bitmap = RenderBitmap(imageData, options, vectorImage.GetSource(), new AI.Rectangle(0, 0, imageData.GetPixelWidth(), imageData.GetPixelHeight()), vectorImage.GetBufferPool()))
        {
            bitmap.Save(stream, SD.Imaging.ImageFormat.Bmp);
        }
    }
        //Draws the scaled image on the given graphics in the given area
    public static void DrawVectorElement(ShapeGroup2 gs, float width, float height, float x, float y, float scale, AI.RectangleF bounds, AI.RectangleF viewBox, AI.VectorImage image)
    {
        // Width, height and the offset all go through the same Unscale with scale, so the sizes,
        // clip and translation below share one unit.
        var scaledWidth = (float)MathHelper.Unscale(width, scale);
        var scaledHeight = (float)MathHelper.Unscale(height, scale);
        x = (float)MathHelper.Unscale(x, scale);
        y = (float)MathHelper.Unscale(y, scale);

        // A view box counts only when both sides are non-zero; otherwise the bounds size is the
        // source area. sx and sy map that area onto the target, e.g. a 100-wide target over a
        // 50-wide view box gives sx = 2.
        bool hasViewBox = viewBox.Width != 0f && viewBox.Height != 0f;
        var areaWidth = hasViewBox ? viewBox.Width : bounds.Width;
        var areaHeight = hasViewBox ? viewBox.Height : bounds.Height;

        var sx = scaledWidth / areaWidth;
        var sy = scaledHeight / areaHeight;

        var transform = new TransformMatrix();
        // Both calls prepend, so points are first shifted by -bounds.X, -bounds.Y and then scaled;
        // an existing render transform has this mapping appended after its own.
        transform.Scale(sx, sy, SD.Drawing2D.MatrixOrder.Prepend);
        transform.Translate(-bounds.X, -bounds.Y, SD.Drawing2D.MatrixOrder.Prepend);

        if (gs.RenderTransform == null)
            gs.SetRenderTransform(transform);
        else
            gs.RenderTransform.Multiply(transform, SD.Drawing2D.MatrixOrder.Append);

        // scale by width and height
        var imageScaleX = width / image.Width;
        var imageScaleY = height / image.Height;

        // render image
        var imageTransform = new TransformMatrix(imageScaleX, 0f, 0f, imageScaleY, 0f, 0f);

        // The image transform scales the image's own size to the requested width and height, e.g.
        // width 300 for an image 150 wide gives a factor of 2.
        image.Draw(gs, new AI.RectangleF(0f, 0f, scaledWidth, scaledHeight), imageTransform);

        if (hasViewBox)
        {
            // Appended after the earlier mapping, so the view box origin is removed in already
            // scaled units (multiplied by sx and sy).
            gs.RenderTransform.Translate(-viewBox.X * sx, -viewBox.Y * sy, SD.Drawing2D.MatrixOrder.Append);
        }

        // The element offset is applied last, after scaling, so x and y act in the target's units.
        gs.RenderTransform.Translate(x, y, SD.Drawing2D.MatrixOrder.Append);

        // apply crop
        if (x > 0 || y > 0)
        {
            // A clip is set only when the element is moved right or down; it covers the scaled
            // rectangle at x, y and narrows any existing clip instead of replacing it.
            if (gs.Clip == null)
                gs.SetClip(CompositeShape.FromRectangle(new SD.RectangleF(x, y, scaledWidth, scaledHeight)));
            else
                gs.SetClip(BoundsHelper2.IntersectBounds(gs.Clip, new SD.RectangleF(x, y, scaledWidth, scaledHeight)));

            // Set after all translations so the clip uses the final render transform.
            gs.Clip.SetRenderTransform(gs.RenderTransform.Clone());
        }
    }

    public static AI.RasterImage RasterizeTiles(object source, EqualityStub usage, PaperSettings vectorImageData, AI.ImageOptionsBase imageOptions, bool hasEmptyBackground, BufferPool2 bufferPool)
    {
        {
            // try to decode as array of Argb32
            AI.RasterImage argbArray;
            if (IsArgbArray(vectorImageData, out argbArray))
            {
                AssignOptions(argbArray, bufferPool, source, usage);
                return argbArray;
            }

        }

        // Created before any tile is drawn; a failure in the loop that is not retried disposes it,
        // and on success the caller owns it.
        AI.RasterImage image = CreateRasterImage(source, usage, imageOptions, vectorImageData.GetPixelWidth(), vectorImageData.GetPixelHeight(), bufferPool);

        int width = Math.Min(vectorImageData.GetPixelWidth(), 25000);
        int pixelSize = width * 4;
        // Tile width is capped at 25000 pixels, and the band height is the number of
        // 4-byte-per-pixel rows fitting in 268435456 bytes, or in the pool's hint times 1048576
        // bytes if smaller. For example, width 10000 gives rows of 40000 bytes, so 6710 rows, or
        // 2621 with a hint of 100.
        long bytesLimit = bufferPool == null || bufferPool.GetBufferSizeHint() <= 0 ? 268435456L / pixelSize : Math.Min(268435456L / pixelSize, (long)(bufferPool.GetBufferSizeHint() * 1048576 / pixelSize));
        int height = (int)Math.Min((long)vectorImageData.GetPixelHeight(), bytesLimit);
        var rasterBounds = new AI.Rectangle(0, 0, width, height);

        int y = 0;
        while (y < vectorImageData.GetPixelHeight())
        {
            int x = 0;
            rasterBounds.X = x;
            rasterBounds.Width = width;
            try
            {
                // Each band keeps any height already halved by earlier bands, never growing back,
                // and is cut to the rows remaining.
                rasterBounds.Height = Math.Min(rasterBounds.Height, vectorImageData.GetPixelHeight() - y);
                while (x < vectorImageData.GetPixelWidth())
                {
                    // The last tile in a band is narrowed to the columns left, e.g. pixel width
                    // 60000 gives tiles 25000, 25000 and 10000 wide.
                    rasterBounds.Width = Math.Min(rasterBounds.Width, vectorImageData.GetPixelWidth() - x);
                    var argb32Pixels = RasterizeTile(source, rasterBounds, vectorImageData, imageOptions.VectorRasterizationOptions, hasEmptyBackground, image.GetBufferPool());
                    image.SaveArgb32Pixels(rasterBounds, argb32Pixels);

                    x += rasterBounds.Width;
                    rasterBounds.X = x;
                }

                y += rasterBounds.Height;
                rasterBounds.Y = y;
            }
            catch (Exception e)
            {
                // Out-of-memory and argument failures, including the wrapped one from
                // RenderBitmap, halve the band height and restart the band from x = 0, redrawing
                // tiles already saved in it. At height 1, or for any other exception, the image is
                // disposed and the error rethrown.
                if ((e is OutOfMemoryException or ArgumentException) && rasterBounds.Height >= 2)
                {
                    rasterBounds.Height = rasterBounds.Height / 2;
                    continue;
                }
                image.Dispose();
                throw;
            }
        }

        return image;
    }

    private static AI.RasterImage CreateRasterImage(object source, EqualityStub usage, AI.ImageOptionsBase imageOptions, int width, int height, BufferPool2 bufferPool)
    {
        AI.RasterImage image;

        try
        {
            // The clone gets a temporary-file stream as its source, so the caller's options keep
            // their own Source. If creation throws ImageCreateException, a CachedRasterImage2 of
            // the same size is used instead.
            using (var clonedImageOptions = imageOptions.Clone())
            {
                clonedImageOptions.Source = new AI.Sources.StreamSource(new TempFileStream(), true);
                clonedImageOptions.IgnoreAfterCreate = true;
                image = (AI.RasterImage)AI.Image.Create(clonedImageOptions, width, height);
            }
        }
        catch (AI.CoreExceptions.ImageCreateException)
        {
            image = new CachedRasterImage2(null, width, height);
        }

        AssignOptions(image, bufferPool, source, usage);

        return image;
    }

    private static void AssignOptions(AI.RasterImage image, BufferPool2 bufferPool, object source, EqualityStub usage)
    {
        // Ready-made and newly created rasters are set up alike: a child of the given pool, plus
        // the source and usage passed in.
        image.SetBufferPool(bufferPool.CreateChild(0));
        image.SetSource(source);
        image.SetUsage(usage);
        image.SetIgnoreAfterCreate(true);
    }

    private static int[] RasterizeTile(
            object source,
            AI.Rectangle bounds,
            PaperSettings imageData,
            AI.ImageOptions.VectorRasterizationOptions vectorRasterizationOptions,
            bool hasEmptyBackground, BufferPool2 bufferPool)
    {
        int width;
        int height;
        // Only the pixels are kept; the bitmap's width and height match the tile bounds and are
        // dropped.
        var argb32Pixels = RenderPixels(imageData, vectorRasterizationOptions, hasEmptyBackground, source, bounds, bufferPool, out width, out height);
        return argb32Pixels;
    }

    private static SD.Bitmap RenderBitmap(PaperSettings imageData, AI.ImageOptions.VectorRasterizationOptions options, object source, AI.Rectangle bounds, BufferPool2 bufferPool)
    {
        var renderer = new PageRenderer2();
        SD.Bitmap bitmap = null;
        try
        {
            // The bitmap is exactly the tile size at 96 dpi and stays fully transparent (all zero)
            // unless a background colour is set.
            bitmap = new SD.Bitmap(bounds.Width, bounds.Height, SD.Imaging.PixelFormat.Format32bppArgb);
            bitmap.SetResolution(96, 96);
            using (var graphics = SD.Graphics.FromImage(bitmap))
            {
                if (options != null && options.BackgroundColor != AI.Color.Empty)
                {
                    var backgroundColor = SD.Color.FromArgb(options.BackgroundColor.ToArgb());
                    graphics.Clear(backgroundColor);
                }

                // With page units in points at 96 dpi, one pixel is 0.75 points, so the tile's
                // pixel offset is turned into points and negated to bring its region to the bitmap
                // origin; a tile at X = 1000 shifts drawing by -750.
                graphics.PageUnit = SD.GraphicsUnit.Point;
                if (options is not null)
                {
                    graphics.TextRenderingHint = options.TextRenderingHint;
                    graphics.SmoothingMode = options.SmoothingMode;
                }

                renderer.pageBitmap = bitmap;
                renderer.decoderFactory = new RasterImageAdapter2(source, bufferPool);
                renderer.FitScale(imageData, imageData.GetSize(), graphics, -bounds.X * 0.75f, -bounds.Y * 0.75f, imageData.GetSize().Width, imageData.GetSize().Height);
            }

            return bitmap;
        }
        catch (ArgumentException e)
        {
            // The half-built bitmap is disposed, and the error is rethrown still as an
            // ArgumentException with the page's pixel size in front, so RasterizeTiles still
            // catches it and shrinks the tile. On success the caller owns the bitmap.
            bitmap?.Dispose();
            throw new ArgumentException(
                string.Format("svgSettings = '{0}x{1}'\r\n{2}", imageData.GetPixelWidth(), imageData.GetPixelHeight(), e.Message), e);
        }
    }

    private static int[] RenderPixels(PaperSettings imageData, AI.ImageOptions.VectorRasterizationOptions opt, bool hasEmptyBackground, object source, AI.Rectangle bounds, BufferPool2 bufferPool, out int width, out int height)
    {
        int[] pixels;
        using (var bitmap = RenderBitmap(imageData, opt, source, bounds, bufferPool))
        {
            width = bitmap.Width;
            height = bitmap.Height;
            // One int per pixel, width * height in all, filled with Argb32 values by
            // BitmapHelper.WritePixels.
            pixels = new int[width * height];
            BitmapHelper.WritePixels(bitmap, pixels);
        }

        if (hasEmptyBackground)
        {
            FillWhiteSpace(pixels);
        }

        return pixels;
    }

    /// <summary>
    /// Applies the same white fill to a region of an existing raster: it loads that region's Argb32
    /// pixels, whitens zero pixels and saves them back, reporting 4 bytes per pixel to the base
    /// surface.
    /// </summary>
    private sealed class BackgroundFillOperation : RasterSurface
    {
        private readonly AI.RasterImage image;
        public BackgroundFillOperation(AI.RasterImage image) : base(image.GetBufferPool())
        {
            this.image = image;
        }

        public override void FillArgb32Pixels(AI.Rectangle bounds)
        {
            var pixels = image.LoadArgb32Pixels(bounds);
            FillWhiteSpace(pixels);
            image.SaveArgb32Pixels(bounds, pixels);
        }

        public override ulong GetBytesPerPixel()
        {
            return 4ul;
        }
    }

    private static void FillWhiteSpace(int[] pixels)
    {
        var whiteColor = ColorConversion4.GetWhiteArgb();

        for (int i = 0; i < pixels.Length; i++)
        {
            // Only pixels that are exactly 0 become white; partly transparent pixels keep their
            // value.
            if (pixels[i] == 0)
            {
                pixels[i] = whiteColor;
            }
        }
    }

    private static bool IsArgbArray(PaperSettings imageData, out AI.RasterImage image)
    {
        // args[0] carries the page data in, and args[1] receives the raster produced by the
        // invoked member; the resource stream is passed alongside.
        var args = new object[] { imageData, null };
        BridgeInvoker invoker = Resources.GetInvoker();
        Stream stream = Resources.OpenResource();
        try
        {
            return (bool)invoker.Invoke(stream, "4>erQ1,CUo", args);
        }
        finally
        {
            // Read in finally so the out parameter is assigned even when Invoke throws; after a
            // false result it holds whatever the invoker left in args[1].
            image = (AI.RasterImage)args[1];
        }
    }
}
