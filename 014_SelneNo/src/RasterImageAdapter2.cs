/*
 * Implements a drawing canvas on top of one loaded raster image. DrawBitmap or DrawFromStream must
 * run before any method that uses the image, because the field is null until then, and Flush
 * disposes it and sets it to null again. Drawing calls apply the library's blur, blend, shadow and
 * pixel-write operations over the image's full bounds. ClipTo and DrawOverlay read pixels out
 * through the two nested loaders: one forwards each chunk to the pen callback, and the other
 * copies it into a Bitmap.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

sealed class RasterImageAdapter2 : IGraphicsCanvas
{
    private SelneNo.RasterImage image;
    private BufferPool2 bufferPool;
    private RectangleVisitor pen;
    private object context;


    public RasterImageAdapter2 (object context, BufferPool2 bufferPool)
    {
        this.context = context;
        this.bufferPool = bufferPool;
    }

    public int GetWidth ()
    {
        return image.Width;
    }

    public int GetHeight ()
    {
        return image.Height;
    }

    public RectangleVisitor GetPen ()
    {
        return pen;
    }

    public void SetPen (RectangleVisitor value)
    {
        pen = value;
    }

    public void DrawBitmap (Bitmap bitmap)
    {
        Flush();
        using (ChunkedMemoryStream stream = new ChunkedMemoryStream(32768))
        {
            // The bitmap is round-tripped through PNG in memory so it can be loaded as a library
            // image; context attachment and caching run inside the using block, before the stream
            // is disposed.
            bitmap.Save(stream, ImageFormat.Png);
            stream.Position = 0;
            DrawFromStream(stream);
            image.AttachContext(context);
            image.CacheData();
        }
    }

    public void DrawFromStream (Stream stream)
    {
        // The direct cast throws InvalidCastException when the stream holds an image that is not a
        // raster image.
        image = (SelneNo.RasterImage) SelneNo.Image.Load(stream);
        if (bufferPool != null)
        {
            image.SetBufferPool(bufferPool.CreateChild(0));
        }
    }

    public void ClipTo (Rectangle area)
    {
        PartialPixelLoader loader = new PartialPixelLoader();
        // Each chunk of loaded pixels is passed to the pen callback set at the time of this call,
        // with its area converted to a System.Drawing rectangle.
        loader.SetCallback(GetPen());
        image.LoadPartialArgb32Pixels(GeometryConverter2.FromDrawing(area), loader);
    }

    public void DrawOverlay (Bitmap bitmap)
    {
        RasterCacheManager manager = RasterCacheManager.GetInstance();
        manager.ProcessImage(image, manager.GetHashCode() ^ image.GetHashCode());
        BitmapPixelWriter writer = new BitmapPixelWriter(bitmap);
        // Each chunk reaches WritePixelsToBitmap, which needs exactly width × height pixels and
        // always writes from the bitmap's top-left corner, so a chunk must cover the whole bitmap.
        manager.ProcessPartialArgb32(image, image.Bounds, writer);
    }

    public void DrawSegment (int radius, double sigma, RectangleF area)
    {
        // Blurs the full image bounds with the given radius and sigma, with alpha included and
        // borders not processed.
        image.Filter(image.Bounds, new SelneNo.ImageFilters.FilterOptions.GaussianBlurFilterOptions(radius, sigma)
        {
            IgnoreAlpha = false,
            BordersProcessing = false
        });
    }

    public void Composite (IGraphicsCanvas source, BlendMode3 mode, Point position, float opacity)
    {
        // The source must be another RasterImageAdapter2, and BlendMode3 is cast by number, so its
        // values must line up with the library's BlendingMode.
        SelneNo.ImageFilters.FilterOptions.ImageBlendingFilterOptions options = new SelneNo.ImageFilters.FilterOptions.ImageBlendingFilterOptions()
        {
            BlendingMode = (SelneNo.ImageFilters.FilterOptions.BlendingMode) mode,
            Image = ((RasterImageAdapter2) source).image,
            Position = GeometryConverter2.FromDrawing(position)
        };

        image.Filter(image.Bounds, options);
    }

    public void ApplyEffect (TransformState3 state)
    {
        SelneNo.ImageFilters.FilterOptions.ShadowFilterOptions options = new SelneNo.ImageFilters.FilterOptions.ShadowFilterOptions()
        {
            OffsetX = state.GetHorizontalScaleA(),
            OffsetY = state.GetVerticalScaleA(),
            Sigma = state.GetHorizontalScaleB(),
            Size = state.ComputeMargin(),
            Color = SelneNo.Color.FromArgb(state.GetFlags()),
            Opacity = state.GetOpacity()
        };
        image.Filter(image.Bounds, options);
    }

    public void FillRectangle (float x, float y, float width, float height, int color, float opacity)
    {
        // ToEven rounds halves to the even integer, so 2.5 becomes 2 and 3.5 becomes 4.
        SelneNo.Rectangle bounds = GeometryConverter.RoundToRectangle(new SelneNo.RectangleF(x, y, width, height), MidpointRounding.ToEven);
        int[] pixels = new int[bounds.Width * bounds.Height];
        Array.Fill<int> (pixels, color);
        // The whole image is cleared first, so every pixel outside the rectangle ends up
        // transparent.
        image.ClearToColor(SelneNo.Color.Transparent);
        image.SaveArgb32Pixels(bounds, pixels);
    }

    public void Flush ()
    {
        if (image != null)
        {
            image.Dispose();
            image = null;
        }
    }

    public static void WritePixelsToBitmap (Bitmap bitmap, int[] pixels)
    {
        // Pixels are in row-major order and must cover the bitmap exactly; for example, a 4×3
        // bitmap needs 12.
        if (pixels.Length != bitmap.Width * bitmap.Height)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312609986));
        }
        else
        {
            System.Drawing.Imaging.BitmapData data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            IntPtr scan0 = data.Scan0;
            // Rows are addressed by stride, which can exceed width × 4 when rows are padded.
            int stride = data.Stride;
            unsafe
            {
                byte* start = (byte*)scan0.ToPointer();
                for (int row = 0; row < bitmap.Height; row++)
                {
                    byte* line = start + row * stride;
                    for (int column = 0; column < bitmap.Width; column++)
                    {
                        int pixel = pixels[row * bitmap.Width + column];
                        // Bytes are written lowest first, matching the blue, green, red, alpha
                        // memory order of Format32bppArgb; for example, 0xFF102030 writes 0x30,
                        // 0x20, 0x10, 0xFF.
                        line[column * 4] = (byte) pixel;
                        line[column * 4 + 1] = (byte)(pixel >> 8);
                        line[column * 4 + 2] = (byte)(pixel >> 16);
                        line[column * 4 + 3] = (byte)(pixel >> 24);
                    }
                }
            }

            bitmap.UnlockBits(data);
        }
    }

    public IGraphicsCanvas Clone ()
    {
        // The clone shares the context and the pool but holds no image, so it must be loaded
        // before use.
        return new RasterImageAdapter2(context, bufferPool);
    }

    private sealed class PartialPixelLoader : SelneNo.IPartialArgb32PixelLoader
    {
        private RectangleVisitor callback;

        public void Process (SelneNo.Rectangle area, int[] pixels, SelneNo.Point start, SelneNo.Point end)
        {
            // The start and end points are not passed on; only the area and its pixels reach the
            // callback.
            GetCallback ().Invoke(GeometryConverter2.ToDrawing(area), pixels);
        }

        public RectangleVisitor GetCallback ()
        {
            return callback;
        }

        public void SetCallback (RectangleVisitor value)
        {
            callback = value;
        }
    }

    private sealed class BitmapPixelWriter : SelneNo.IPartialArgb32PixelLoader
    {
        private Bitmap bitmap;

        public BitmapPixelWriter (Bitmap bitmap)
        {
            this.bitmap = bitmap;
        }

        public void Process (SelneNo.Rectangle area, int[] pixels, SelneNo.Point start, SelneNo.Point end)
        {
            RasterImageAdapter2.WritePixelsToBitmap(bitmap, pixels);
        }
    }
}
