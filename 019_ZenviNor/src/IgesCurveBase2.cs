/*
 * Base for IGES curve entities that share a center, a radius and two angles, which WriteValue
 * reads through byteReader; subclasses turn these values into drawables.
 */
using ZenviNor.FileFormats.Iges.Drawables;
using ZenviNor.Primitives;

internal abstract class IgesCurveBase2 : ContentBlock, IIgesCurveEntity, IIgesDrawableSource, DrawableBase
{
    protected Point3D Center;

    protected double Radius;

    protected double StartAngle;

    protected double EndAngle;

    public abstract IIgesDrawable[] CreateDrawables(IDrawableProperties properties);

    protected override int ReadValue(ContextScope scope, IStringLookup lookup)
    {
        return 6;
    }

    protected override void WriteValue(ContextScope scope)
    {
        // Parameters are read by index: 1 and 2 give the center, placed at z = 0; 5 gives the
        // radius; 3 and 4 give the start and end angles.
        double x = byteReader.GetDoubleValue(scope, 1);
        double y = byteReader.GetDoubleValue(scope, 2);
        this.Center = new Point3D(x, y, 0d);
        this.Radius = byteReader.GetDoubleValue(scope, 5);
        this.StartAngle = byteReader.GetDoubleValue(scope, 3);
        this.EndAngle = byteReader.GetDoubleValue(scope, 4);
    }
}
