/*
 * Renders a PSD layer's effects over one tile of pixels and blends the result back into that tile.
 * Process offsets the tile by the layer bounds. RenderEffects then masks the tile to the layer's
 * own pixels and runs MergeLayers over the effect renderers. Finally ApplyEffects blends back only
 * the part that overlaps the tile. Nothing is rendered when the layer has zero opacity or zero
 * depth flags, has no effects resource, or has effects that are switched off or hidden.
 */
using System;
using System.Linq;
using SelneNo;

[LabelAttribute]
internal sealed class ArgbPixelLoader : IPartialArgb32PixelLoader
{
    private PsdLayer layer;
    private Rectangle bounds;

    public ArgbPixelLoader(PsdLayer sourceLayer, Rectangle layerBounds)
    {
        layer = sourceLayer;
        bounds = layerBounds;
    }

    /// <summary>
    /// Works on a copy, so pixels is left unmodified. Every renderer draws from the original
    /// pixels, and only the result buffer accumulates their output.
    /// </summary>
    public static Pair2<int[], Rectangle> MergeLayers(int[] pixels, PsdLayer2 effectsLayer, Rectangle area, Point start, Point end, PsdLayer sourceLayer)
    {
        Pair2<int[], Rectangle> source = new Pair2<int[], Rectangle>(pixels, area);
        Pair2<int[], Rectangle> result = new Pair2<int[], Rectangle>(new int[pixels.Length], area);
        source.GetFirst().CopyTo(result.GetFirst(), 0);
        IBitmapRenderer[] renderers = effectsLayer.GetEffects().ToArray();

        // Renderers run in ascending tag order. Array.Sort is not stable, so renderers with equal
        // tags have no fixed order.
        Array.Sort(renderers, delegate(IBitmapRenderer first, IBitmapRenderer second)
        {
            return first.GetTag().CompareTo(second.GetTag());
        });

        for (int index = 0; index < renderers.Length; index++) {
            IBitmapRenderer renderer = renderers[index];

            if (!renderer.GetUseAntialias()) {
                continue;
            }

            Pair2<int[], Rectangle> rendered = renderer.RenderTileAsync(source.GetFirst(),  effectsLayer,  source.GetSecond(),  start,  end,  sourceLayer);

            if (rendered == null) {
                continue;
            }

            Rectangle union = Rectangle.Union(result.GetSecond(), rendered.GetSecond());

            // The result canvas grows to the union rectangle when an effect reaches past its width
            // or height, and the existing pixels are copied into the larger buffer.
            if (union.Width > result.GetSecond().Width || union.Height > result.GetSecond().Height) {
                int[] enlarged = new int[union.Width * union.Height];
                PixelBlender2.CopyRectangle(enlarged,  union,  result.GetFirst(),  result.GetSecond());
                result = new Pair2<int[], Rectangle>(enlarged, union);
            }

            // A drop shadow replaces the result with a normal-mode merge at full opacity. Other
            // effects are blended into the result in place, using the renderer's quality and
            // opacity.
            if (renderer is DropShadowEffect) {
                result = PixelBlender2.MergeLayers(rendered.GetSecond(),  rendered.GetFirst(),  result.GetSecond(),  result.GetFirst(),  BlendMode.Normal,  byte.MaxValue);
            } else {
                PixelBlender2.BlendWithMask(result.GetFirst(),  result.GetSecond(),  rendered.GetFirst(),  rendered.GetSecond(),  renderer.GetQuality(),  renderer.GetOpacity());
            }
        }

        return result;
    }

    public void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
    {
        if (layer.GetOpacityByte() > 0 && layer.GetChannelDepthFlags() > 0) {
            ApplyEffects(pixels, new Rectangle(start.X, start.Y, end.X - start.X, end.Y - start.Y), start, end, layer);
        }
    }

    private static PsdLayer2 FindEffectsLayer(ImageHeaderBase[] resources)
    {
        PsdLayer2 found = null;

        // When several resources are PsdLayer2, the last one wins; a null array or no match gives
        // null.
        if (resources != null) {
            for (int index = 0; index < resources.Length; index++) {
                if (resources[index] is PsdLayer2 candidate) {
                    found = candidate;
                }
            }
        }

        return found;
    }

    private static bool IsEffectsEnabled(PsdLayer2 effectsLayer)
    {
        if (effectsLayer != null) {
            WmfObjectBase enabledEntry = effectsLayer.FindChild(StringTable.GetString(1522905295));

            if (enabledEntry != null) {
                // The child found by that key must be a FillStyleRecord, or the cast throws; a
                // missing child counts as disabled.
                bool enabled = ((FillStyleRecord)enabledEntry).GetFlag();

                return effectsLayer.IsVisible & enabled;
            }
        }

        return false;
    }

    private void ApplyEffects(int[] pixels, Rectangle area, Point start, Point end, PsdLayer sourceLayer)
    {
        // Converts the tile rectangle into layer space by adding the origin of the layer bounds.
        area = new Rectangle(area.Left + bounds.Left, area.Top + bounds.Top, area.Width, area.Height);
        Pair2<int[], Rectangle> rendered = RenderEffects(pixels, area, start, end, sourceLayer);

        if (rendered != null) {
            Rectangle overlap = Rectangle.Intersect(rendered.GetSecond(), area);
            int[] region = PixelBlender2.CopySubRegion(rendered.GetFirst(), rendered.GetSecond(), overlap);
            PixelBlender2.BlendWithMask(pixels, area, region, overlap, sourceLayer.GetCompressionMethod(), sourceLayer.GetChannelDepthFlags());
        }
    }

    private Pair2<int[], Rectangle> RenderEffects(int[] pixels, Rectangle area, Point start, Point end, PsdLayer sourceLayer)
    {
        PsdLayer2 effectsLayer = FindEffectsLayer(layer.GetResources());

        if (!IsEffectsEnabled(effectsLayer)) {
            return null;
        }

        int[] sourcePixels = PixelBlender2.LoadSourcePixels(area, sourceLayer);
        int index;

        // Keeps tile pixels only where the loaded source layer is nonzero, so effects see just the
        // layer's own shape.
        for (index = 0; index < pixels.Length; index++) {
            if (sourcePixels[index] != 0) {
                sourcePixels[index] = pixels[index];
            }
        }

        effectsLayer.AttachImage(sourceLayer);
        Pair2<int[], Rectangle> merged = MergeLayers(sourcePixels, effectsLayer, area, start, end, sourceLayer);
        // The layer mask is applied to the merged pixels before they are copied back into the
        // tile.
        PixelBlender2.ApplyLayer(merged.GetSecond(), layer.GetLayerMask(), merged.GetFirst());
        return merged;
    }
}
