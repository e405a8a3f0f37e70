/*
 * Base for curves read in two steps. ReadValue takes the point count from field 2 and stores it,
 * then WriteValue allocates Points of that size and lets the subclass fill it through ReadPoints.
 * ReadValue must run first because the array size comes from PointCount.
 */
using ZenviNor.FileFormats.Iges;
using ZenviNor.FileFormats.Iges.Drawables;
using ZenviNor.Primitives;

internal abstract class IgesCurveBase : ContentBlock, IIgesElement, IIgesDrawableSource, DrawableBase
{
    protected Point3D[] Points { get; set; }

    protected int PointCount { get; set; }

    protected abstract void ReadPoints(ContextScope context);

    protected override int ReadValue(ContextScope context, IStringLookup loader)
    {
        return PointCount = loader.GetIntValue(context, 2);
    }

    protected override void WriteValue(ContextScope context)
    {
        Points = new Point3D[PointCount];
        ReadPoints(context);
    }

    public abstract IIgesDrawable[] CreateDrawables(IDrawableProperties properties);
}
