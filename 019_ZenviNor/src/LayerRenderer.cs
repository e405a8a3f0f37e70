/*
 * Renders a clipped layer with its effects into a caller's pixel region. FillRegion acts only when
 * the source's fill opacity and opacity are both above zero. RenderClipped shifts the region by
 * the stored bounds, and ComposeClipped finds a PsdLayer among the source's resources. If clipping
 * applies, it keeps the incoming pixels only where the rendered source is non-zero, composes the
 * layer's effects over them and applies the layer mask. The result is cropped to the region and
 * blended back with the source's blend mode and opacity.
 */
using System;
using System.Linq;
using ZenviNor;

/// <summary>
/// Fills a region with a layer and its effects, honoring clipping.
/// </summary>
[StringValue]
internal sealed partial class LayerRenderer : IRegionFiller
{
    private Rectangle bounds;

    public LayerRenderer(ImageSource source, Rectangle bounds)
    {
        this.source = source;
        this.bounds = bounds;
    }

    public static Pair5<int[], Rectangle> ComposeLayers(int[] pixels, PsdLayer layer, Rectangle region, Point start, Point end, ImageSource image)
    {
        Pair5<int[], Rectangle> original = new Pair5<int[], Rectangle>(pixels, region);
        // Effects render from the untouched original, while their output accumulates in this
        // separate copy.
        Pair5<int[], Rectangle> result = new Pair5<int[], Rectangle>(new int[pixels.Length], region);
        original.GetFirst().CopyTo(result.GetFirst(), 0);

        IDrawingState[] effects = layer.GetChannels().ToArray();
        // Effects run in ascending order of their settings; Array.Sort is unstable, so effects
        // with equal settings may swap places.
        Array.Sort(effects, (x, y) => x.GetSettings().CompareTo(y.GetSettings()));

        for (int i = 0; i < effects.Length; i++)
        {
            IDrawingState effect = effects[i];
            if (!effect.GetIsDirty())
            {
                continue;
            }

            Pair5<int[], Rectangle> rendered = effect.Render(original.GetFirst(), layer, original.GetSecond(), start, end, image);
            if (rendered == null)
            {
                continue;
            }

            Rectangle union = Rectangle.Union(result.GetSecond(), rendered.GetSecond());
            // The buffer grows only when an effect reaches outside it. For example, a 10x10 result
            // at (0,0) and a 10x10 effect at (4,4) give a 14x14 union, and the old pixels are
            // copied into it.
            if (union.Width > result.GetSecond().Width || union.Height > result.GetSecond().Height)
            {
                int[] enlarged = new int[union.Width * union.Height];
                PixelCompositor.CopyOverlap(enlarged, union, result.GetFirst(), result.GetSecond());
                result = new Pair5<int[], Rectangle>(enlarged, union);
            }

            if (effect is DropShadowEffect)
            {
                // Drop shadows go through ComposeLayers with the shadow passed first, Normal mode
                // and full opacity, and the return value replaces result. Other effects blend into
                // result in place, using their own layout and opacity.
                result = PixelCompositor.ComposeLayers(rendered.GetSecond(), rendered.GetFirst(), result.GetSecond(), result.GetFirst(), ArgbColor4.Normal, 255);
            }
            else
            {
                PixelCompositor.BlendPixels(result.GetFirst(), result.GetSecond(), rendered.GetFirst(), rendered.GetSecond(), effect.GetLayout(), effect.GetOpacity());
            }
        }

        return result;
    }

    public void FillRegion(Rectangle area, int[] pixels, Point start, Point end)
    {
        if (source.GetFillOpacity() > 0 && source.GetOpacity() > 0)
        {
            // For example, start (2,3) and end (10,7) give an 8x4 region at (2,3).
            RenderClipped(pixels, new Rectangle(start.X, start.Y, end.X - start.X, end.Y - start.Y), start, end, source);
        }
    }

    private static PsdLayer FindPsdLayer(ChunkDescriptor[] resources)
    {
        PsdLayer found = null;
        if (resources != null)
        {
            for (int i = 0; i < resources.Length; i++)
            {
                PsdLayer layer = resources[i] as PsdLayer;
                if (layer != null)
                {
                    // The loop does not stop at a match, so the last PsdLayer wins; null resources
                    // or no match return null.
                    found = layer;
                }
            }
        }

        return found;
    }

    private static bool IsClippingEnabled(PsdLayer layer)
    {
        if (layer != null)
        {
            ContainerSegment block = layer.FindDescriptor(ResourceStrings2.GetString(-923696651));
            if (block != null)
            {
                bool enabled = ((ExtensionBlock)block).GetEnabled();
                return layer.IsClipped() & enabled;
            }
        }

        return false;
    }

    private void RenderClipped(int[] pixels, Rectangle region, Point start, Point end, ImageSource image)
    {
        region = new Rectangle(region.Left + bounds.Left, region.Top + bounds.Top, region.Width, region.Height);
        Pair5<int[], Rectangle> composed = ComposeClipped(pixels, region, start, end, image);
        if (composed != null)
        {
            Rectangle overlap = Rectangle.Intersect(composed.GetSecond(), region);
            int[] overlapPixels = PixelCompositor.CopyRegion(composed.GetFirst(), composed.GetSecond(), overlap);
            PixelCompositor.BlendPixels(pixels, region, overlapPixels, overlap, image.GetBlendMode(), image.GetOpacity());
        }
    }

    private Pair5<int[], Rectangle> ComposeClipped(int[] pixels, Rectangle region, Point start, Point end, ImageSource image)
    {
        PsdLayer layer = FindPsdLayer(source.GetResources());
        if (IsClippingEnabled(layer))
        {
            int[] clipped = PixelCompositor.RenderSource(region, image);
            // Pixels outside the rendered source stay zero. The loop runs over pixels.Length, so
            // the rendered array must be at least that long.
            for (int i = 0; i < pixels.Length; i++)
            {
                if (clipped[i] != 0)
                {
                    clipped[i] = pixels[i];
                }
            }

            layer.AttachRaster(image);
            Pair5<int[], Rectangle> composed = ComposeLayers(clipped, layer, region, start, end, image);
            PixelCompositor.ApplyLayerMask(composed.GetSecond(), source.GetLayerMask(), composed.GetFirst());
            return composed;
        }

        return null;
    }
}
