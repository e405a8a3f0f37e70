/*
 * Blends ARGB32 pixels from a source into a tile buffer the caller supplies, limited to
 * processRect, using a blend mode and an alpha. The first constructor takes a raster image loader.
 * It sends that loader's pixels through PartialPixelLoader2 into a PartialArgb32Loader2, which
 * holds them until they are read. The second constructor calls another partial loader directly.
 * Process asks GetSourcePixels for the source pixels and picks BlendPixel or BlendPixelArgb from
 * the normal flag. BlendInto then writes each blended value back into the destination array. The
 * two blend delegates live in static fields shared by every instance.
 */
using SelneNo;

[TagAttribute]
internal sealed class PartialPixelLoader : IPartialArgb32PixelLoader {
    private BlendModeKind blendMode;
    private byte alpha;
    /// <summary>
    /// Clip region in destination coordinates; only pixels inside it are read or written.
    /// </summary>
    private Rectangle processRect;
    /// <summary>
    /// Source of pixels. In the raster path this is the PartialArgb32Loader2 that rasterLoader
    /// fills and GetSourcePixels reads back.
    /// </summary>
    private IPartialArgb32PixelLoader loader;
    private PartialPixelLoader2 rasterLoader;
    /// <summary>
    /// True selects BlendPixel; false selects BlendPixelArgb, which keeps the destination's alpha.
    /// </summary>
    private bool normal;
    /// <summary>
    /// Set only by the raster constructor; picks the branch GetSourcePixels takes.
    /// </summary>
    private bool fromRaster;
    /// <summary>
    /// Added to source coordinates, so the source is read from a shifted position.
    /// </summary>
    private Point offset;

    public PartialPixelLoader(
      IRasterImageArgb32PixelLoader src,
      Rectangle processRect,
      BlendModeKind effect,
      byte alpha,
      Point offset = default (Point),
      bool normal = true) {
        this.processRect = processRect;
        this.offset = offset;
        this.normal = normal;
        this.blendMode = effect;
        this.alpha = alpha;
        this.fromRaster = true;
        this.loader = (IPartialArgb32PixelLoader)new PartialArgb32Loader2();
        this.rasterLoader = new PartialPixelLoader2(src, this.loader);
    }

    public PartialPixelLoader(
      IPartialArgb32PixelLoader src,
      Rectangle processRect,
      BlendModeKind effect,
      byte alpha,
      Point offset = default (Point),
      bool normal = true) {
        this.processRect = processRect;
        this.normal = normal;
        this.blendMode = effect;
        this.alpha = alpha;
        this.offset = offset;
        this.loader = src;
    }

    public void Process(Rectangle rect, int[] pixel, Point ptWork, Point ptMask) {
        Rectangle intersection = Rectangle.Intersect(rect, this.processRect);
        Pair<int[], Rectangle> source = this.GetSourcePixels(rect);
        PartialPixelLoader.BlendFunc processPixel;
        if (this.normal) {
            if (PartialPixelLoader.BlendCache.FirstBlend == null)
                PartialPixelLoader.BlendCache.FirstBlend = new PartialPixelLoader.BlendFunc(PartialPixelLoader.BlendPixel);
            processPixel = PartialPixelLoader.BlendCache.FirstBlend;
        } else {
            if (PartialPixelLoader.BlendCache.SecondBlend == null)
                PartialPixelLoader.BlendCache.SecondBlend = new PartialPixelLoader.BlendFunc(PartialPixelLoader.BlendPixelArgb);
            processPixel = PartialPixelLoader.BlendCache.SecondBlend;
        }
        // When rect does not overlap processRect, pixel is left unchanged.
        if (intersection.IsEmpty)
            return;
        this.BlendInto(pixel, rect, source.First(), source.Second(), this.blendMode, this.alpha, processPixel);
    }

    private Pair<int[], Rectangle> GetSourcePixels(Rectangle rect) {
        Rectangle clipped = Rectangle.Intersect(rect, this.processRect);
        // Source coordinates are measured from processRect's corner and then shifted by offset.
        // Example: processRect left 100, rect left 120, offset X 5 gives source left 120 - 100 + 5
        // = 25. targetRect keeps the clipped rectangle in absolute coordinates.
        Rectangle sourceRect = new Rectangle(clipped.Left - this.processRect.Left + this.offset.X, clipped.Top - this.processRect.Top + this.offset.Y, clipped.Width, clipped.Height);
        Rectangle targetRect = new Rectangle(clipped.Left, clipped.Top, clipped.Width, clipped.Height);
        if (this.fromRaster) {
            TileProcessor.Process(sourceRect, (IRegionInvalidator)this.rasterLoader, (IProgressSource2)null);
            return new Pair<int[], Rectangle>(((PartialArgb32Loader2)this.loader).GetPixels(), targetRect);
        }
        // Non-raster path: reads the whole requested rect, not only the clipped part, into a
        // buffer of Width*Height, and passes the corner points shifted by offset.
        int[] items = new int[rect.Width * rect.Height];
        this.loader.Process(rect, items, new Point(rect.Left + this.offset.X, rect.Top + this.offset.Y), new Point(rect.Right + this.offset.X, rect.Bottom + this.offset.Y));
        return new Pair<int[], Rectangle>(items, rect);
    }

    private void BlendInto(
      int[] destination,
      Rectangle destRect,
      int[] source,
      Rectangle sourceRect,
      BlendModeKind mode,
      byte opacity,
      PartialPixelLoader.BlendFunc blend) {
        PixelBlender3 blendingFunction = HandlerRegistry.GetHandler(mode);
        Rectangle area = Rectangle.Intersect(sourceRect, this.processRect);
        for (int left = area.Left; left < area.Right; ++left) {
            for (int top = area.Top; top < area.Bottom; ++top) {
                // Both buffers are row-major with their own rectangle's width as stride. Example:
                // destRect at (0,0) with width 4 and a pixel at (2,1) gives index 2 + 1*4 = 6.
                int index1 = left - destRect.Left + (top - destRect.Top) * destRect.Width;
                int index2 = left - sourceRect.Left + (top - sourceRect.Top) * sourceRect.Width;
                destination[index1] = blend(blendingFunction, destination[index1], source[index2], opacity);
            }
        }
    }

    public static int BlendPixelArgb(PixelBlender3 p, int back, int fore, byte alpha) {
        int num = PartialPixelLoader.BlendPixel(p, back, fore, alpha);
        // Takes red, green and blue from the blended value but puts back's original alpha byte
        // into the top 8 bits.
        return (back >> 24 & (int)byte.MaxValue) << 24 | (num >> 16 & (int)byte.MaxValue) << 16 | (num >> 8 & (int)byte.MaxValue) << 8 | num & (int)byte.MaxValue;
    }

    /// <summary>
    /// A foreground whose top byte is zero, meaning fully transparent, returns the background
    /// unchanged and skips the blender.
    /// </summary>
    public static int BlendPixel(PixelBlender3 p, int back, int fore, byte alpha) => fore >> 24 == 0 ? back : p.__nb1429098b517524619e1adef(back, fore, alpha);

    /// <summary>
    /// Delegates are created lazily on first use and then reused by all loaders.
    /// </summary>
    private static class BlendCache {
        public static PartialPixelLoader.BlendFunc FirstBlend;
        public static PartialPixelLoader.BlendFunc SecondBlend;
    }

    private delegate int BlendFunc(PixelBlender3 p0, int p1, int p2, byte p3);
}
