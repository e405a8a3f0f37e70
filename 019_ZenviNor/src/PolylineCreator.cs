/*
 * Reads an IGES entity made of two 3D points and exposes it as one two-point polyline drawable.
 * WriteValue fills the start point from parameters 1 to 3 and the end point from parameters 4 to
 * 6. CreateDrawables must run after WriteValue, or both points are still unset.
 */
using ZenviNor.FileFormats.Iges.Drawables;
using ZenviNor.Primitives;

internal sealed class PolylineCreator : ContentBlock, IIgesDrawableSource, DrawableBase
{
    private Point3D endPoint;

    private Point3D startPoint;

    public IIgesDrawable[] CreateDrawables(IDrawableProperties properties)
    {
        return new IIgesDrawable[]
        {
            new Polyline(properties, new Point3D[]
            {
                startPoint,
                endPoint
            })
        };
    }

    protected override int ReadValue(ContextScope scope, IStringLookup lookup)
    {
        // Returns 6, which matches the six coordinate parameters that WriteValue reads.
        return 6;
    }

    protected override void WriteValue(ContextScope scope)
    {
        startPoint = new Point3D(byteReader.GetDoubleValue(scope, 1), byteReader.GetDoubleValue(scope, 2), byteReader.GetDoubleValue(scope, 3));
        endPoint = new Point3D(byteReader.GetDoubleValue(scope, 4), byteReader.GetDoubleValue(scope, 5), byteReader.GetDoubleValue(scope, 6));
    }
}
