/*
 * Paints placed elements into a paint context. Each element gets an integer rectangle from its
 * rounded offset and its anchor's size. The element is skipped if that rectangle misses the view
 * bounds or its optional fill rectangle. Otherwise it is rendered through the anchor's own clip or
 * the context's clip, then painted either once for the region or once per tile.
 */
using System;
using System.Collections.Generic;

internal sealed class PrimitiveWriter {
    private readonly PaintContext _vxSaveSettings;

    public PrimitiveWriter(PaintContext vxSaveSettings) {
        _vxSaveSettings = vxSaveSettings;
    }

    public void WriteItems(List<PlacedElement2> primitiveElements) {
        // A null list is a no-op.
        primitiveElements?.ForEach(delegate(PlacedElement2 p) {
            this.CreateLayerBitmap(p);
        });
    }

    private void CreateLayerBitmap(PlacedElement2 primitive) {
        ClipSource clipSource = new ClipSource();
        IntRect renderRegion;
        renderRegion = default(IntRect);
        // Rounds away from zero, so 2.5 becomes 3, -2.5 becomes -3 and 2.4 becomes 2.
        renderRegion.Left = (int)Math.Round((double)primitive.GetOffset().X, MidpointRounding.AwayFromZero);
        renderRegion.Top = (int)Math.Round((double)primitive.GetOffset().Y, MidpointRounding.AwayFromZero);
        renderRegion.Right = renderRegion.Left + primitive.GetAnchor().GetWidth();
        renderRegion.Bottom = renderRegion.Top + primitive.GetAnchor().GetHeight();
        // IntRect is a value type, so the clip source keeps this unclipped rectangle and the
        // Intersect calls below cannot change it.
        clipSource.SetBounds(renderRegion);
        if (!renderRegion.Intersect(_vxSaveSettings.GetPen().GetOptions().GetViewBounds())) {
            return;
        }
        if (primitive.GetFill().HasValue) {
            if (!renderRegion.Intersect(primitive.GetFill().Value)) {
                return;
            }
        }
        // If neither full nor tiled rendering is set, nothing is painted.
        if (_vxSaveSettings.GetPen().GetOptions().IsFullRender()) {
            BuildCompositeLayerBitmap(primitive.GetAnchor(), clipSource, renderRegion);
        } else if (_vxSaveSettings.GetPen().GetOptions().IsTiledRender()) {
            BuildSpecifiedLayerBitmap(primitive.GetAnchor(), clipSource);
        }
    }

    private void BuildCompositeLayerBitmap(CacheEntry2 layer, ClipSource bitmap, IntRect renderRegion) {
        byte[] array = (layer.GetClip() ?? _vxSaveSettings.GetClip()).Render(layer);
        if (array != null) {
            bitmap.SetOrigin(layer.GetOrigin());
            bitmap.SetData(array);
            _vxSaveSettings.Paint(bitmap, ref renderRegion);
        }
    }

    private void BuildSpecifiedLayerBitmap(CacheEntry2 layer, ClipSource bitmap) {
        Brush5.TileIterator iterator = new Brush5.TileIterator(_vxSaveSettings.GetPen().GetOptions(), bitmap.GetBounds());
        // Rendering waits until at least one tile exists; the same rendered data is then painted
        // once for every tile.
        if (!iterator.IsDone()) {
            byte[] array = (layer.GetClip() ?? _vxSaveSettings.GetClip()).Render(layer);
            if (array == null) {
                return;
            }
            bitmap.SetOrigin(layer.GetOrigin());
            bitmap.SetData(array);
            do {
                IntRect renderRegion = iterator.GetCurrent();
                _vxSaveSettings.Paint(bitmap, ref renderRegion);
                iterator.MoveNext();
            }
            while (!iterator.IsDone());
        }
    }
}
