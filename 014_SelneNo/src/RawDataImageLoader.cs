/*
 * Draws a text layer's pixels into a destination raster. Text that is empty after trimming draws
 * nothing. The layer's preview image is rendered once, cached on the layer and reused. Without a
 * partial loader, pixels run through a chain of loaders tiled over the destination rectangle. With
 * one, the work is handed to the layer's LoadRawData. Any failure clears and disposes the cached
 * preview before rethrowing.
 */
using System;
using SelneNo;

[Label]
internal sealed class RawDataImageLoader : RasterOperationBase
{
    private readonly RawDataSettings _rawDataSettings;
    private readonly IPartialRawDataLoader _partialRawDataLoader;

    public RawDataImageLoader(PsdLayer layer, Size size, RawDataSettings rawDataSettings, IPartialRawDataLoader partialRawDataLoader) : base(layer, size)
    {
        _rawDataSettings = rawDataSettings;
        _partialRawDataLoader = partialRawDataLoader;
    }

    public override void Render(Rectangle rectangle, RasterImage image, Point srcPoint, Point destPoint)
    {
        LoadPixels(rectangle, image, srcPoint, destPoint);
    }

    public void LoadPixels(Rectangle destRect, RasterImage destImage, Point sourcePoint, Point destPoint)
    {
        // The cast sits outside the try block, so a non-text context throws without touching the
        // preview cache.
        TextLayer layer = (TextLayer)GetContext();
        string text = layer.GetAlignment();
        if (string.IsNullOrEmpty(text.Trim()))
        {
            return;
        }
        if (text.Split('\r', '\u0003').Length == 0)
        {
            return;
        }

        RasterImage rawImage = layer.PreviewImage;
        try
        {
            // The preview is rendered only when none is cached; storing it on the layer lets later
            // calls skip rendering.
            if (rawImage == null)
            {
                TextImageRenderer renderer = new TextImageRenderer(layer, _rawDataSettings);
                rawImage = renderer.Render(false);
                layer.PreviewImage = rawImage;
            }

            Rectangle srcRect = new Rectangle(layer.GetLeft(), layer.GetTop(), rawImage.Width, rawImage.Height);
            int x = sourcePoint.X;
            int y = sourcePoint.Y;
            Size size = GetCanvasSize();
            int width = size.Width;
            size = GetCanvasSize();
            // This only decides whether anything overlaps. Example: a layer at (10,20) sized
            // 100x50, a canvas window at (0,0) sized 200x200 and destRect (50,0,100,100) intersect
            // to (50,20,60,50), so drawing proceeds over the whole destRect.
            Rectangle inclusionBounds = Rectangle.Intersect(Rectangle.Intersect(srcRect, new Rectangle(x, y, width, size.Height)), destRect);
            if (_partialRawDataLoader == null)
            {
                if (inclusionBounds.IsExist)
                {
                    IPartialArgb32PixelLoader loader = new ImageLoaders.LayerPixelLoader(rawImage, layer, TextImageRenderer.TransparentArgb, new int[destRect.Width * destRect.Height], destRect);
                    ObjectHeader[] subLoaders = ImageLoaders.LayerProcessor.GetSubLoaders(layer);

                    Argb32RasterImage buffer = null;
                    try
                    {
                        // With sub-loaders, the layer's pixels are first processed into a buffer
                        // over destRect, and that buffer then replaces the loader as the pixel
                        // source.
                        if (subLoaders.Length != 0)
                        {
                            buffer = new Argb32RasterImage(destImage, destRect);
                            IPixelSource source = ImageLoaders.LayerProcessor.CreateLoader(loader, buffer, destRect, subLoaders);
                            RectangleTiler.ProcessRegion(destRect, source, null);
                            loader = buffer;
                        }

                        // The composite passes each tile to both loaders in this order: the
                        // adapted source first, then the writer into destImage.
                        IPartialArgb32PixelLoader[] pixelLoaderArray = new IPartialArgb32PixelLoader[]
                        {
                            new PartialArgb32Adapter(loader, destRect, layer.GetCompressionMethod(), layer.GetChannelDepthFlags(), new Point(0, 0), true),
                            new OffsetPixelLoader((IArgbPixelWriter)destImage)
                        };

                        CompositePartialArgb32PixelLoader pixList = new CompositePartialArgb32PixelLoader(pixelLoaderArray);
                        PartialLoaderAdapter pixLoader = new PartialLoaderAdapter(destImage, pixList);

                        RectangleTiler.ProcessRegion(destRect, pixLoader, null);
                        return;
                    }
                    finally
                    {
                        // Runs on the early return as well, so the intermediate buffer is always
                        // released.
                        buffer?.Dispose();
                    }
                }
            }
            else
            {
                // In this branch the layer's own bounds are used, and destRect, destImage and the
                // intersection are not used.
                Rectangle targetBounds = new Rectangle(layer.GetLeft(), layer.GetTop(), rawImage.Width, rawImage.Height);
                layer.LoadRawData(targetBounds, _rawDataSettings, _partialRawDataLoader);
            }
        }
        catch (Exception)
        {
            // Drops the cache even if the image came from an earlier call, so a possibly broken
            // preview is never reused. Errors from Dispose on an already disposed image are
            // ignored, and the original exception is rethrown.
            layer.PreviewImage = null;
            if (rawImage != null)
            {
                try
                {
                    rawImage.Dispose();
                }
                catch (ObjectDisposedException)
                {
                }
            }
            throw;
        }
    }
}
