/*
 * A layer built from a texture brush. The constructor derives its brush from the given portion and
 * the content bounds, builds a shape geometry from that brush, and builds a clip region only when
 * some gradient stop's value is not 0xff. Apply hands the loader to the geometry and then to the
 * clip if present. TryApply accepts another fill only when there is no clip, the fill is a
 * TextureBrush2, its transform matches the geometry's and its shape compares equal.
 */
using System.Drawing;

internal sealed class GeometryLayer : TransformOperation
{
    private readonly ClipRegion clip;
    private readonly ComplexShapeGeometry geometry;
    private readonly TextureBrush2 brush;

    public GeometryLayer(ElementContext doc, string path, TextureBrush2 portion, RectangleF contentBounds, Transform2 options) : base(doc, path)
    {
        // brush must be set first: both the geometry and the clip are built from it, not from
        // portion.
        brush = portion.bifg(contentBounds);

        geometry = CreateGeometry(doc, brush, options);
        clip = CreateClip(doc, brush, contentBounds);
    }

    private static ComplexShapeGeometry CreateGeometry(ElementContext doc, TextureBrush2 r, Transform2 opts)
    {
        return new ComplexShapeGeometry(doc, RowLayoutWriter.CreateAlignedFromColumns(doc, r),
            r.bifg().erur(),
            r.bifh().eaua(),
            r.biff().erur(),
            r.bifi().eaua(),
            ColorFormat.caii(), ComputeTransform(r, opts), null);
    }

    private static ClipRegion CreateClip(ElementContext doc, TextureBrush2 r, RectangleF contentBounds)
    {
        if (!HasTransparency(r))
        {
            // Null here means no clip; Apply and TryApply both check for it through CreateContext.
            return null;
        }

        return ClipRegion.CreateShape(doc, r, contentBounds);
    }

    private static bool HasTransparency(BrushOptions b)
    {
        foreach (GradientStop3 t in b.csje())
        {
            // Returns at the first stop whose value is not 0xff, e.g. stops 0xff then 0x80 give
            // true on the second; a brush with no stops gives false.
            if (t.etqs().dicf() != 0xff)
            {
                return true;
            }
        }

        return false;
    }

    public override void Apply(IClipboardLoader a)
    {
        geometry.bxgp(a);
        if (CreateContext() != null)
        {
            CreateContext().bxgp(a);
        }
    }

    public override bool TryApply(FillSource2 a, Transform2 b)
    {
        // A layer with a clip never accepts another fill.
        if (CreateContext() != null)
        {
            return false;
        }

        var that = a as TextureBrush2;
        if (that == null)
        {
            return false;
        }

        if (!TransformMatrix.elfp(TransformOperation.ComputeTransform(that, b), geometry.ayvs()))
        {
            return false;
        }

        return ComparisonHelper.AreShapesEqual(brush, that, false);
    }

    public override string DisplayName()
    {
        return geometry.DisplayName();
    }

    public override ClipRegion CreateContext()
    {
        return clip;
    }
}
