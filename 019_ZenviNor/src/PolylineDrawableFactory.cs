/*
 * Turns the curve's Points into exactly one Polyline drawable carrying the given properties.
 */
using ZenviNor.FileFormats.Iges.Drawables;

internal abstract class PolylineDrawableFactory : IgesCurveBase
{
    public override IIgesDrawable[] CreateDrawables(IDrawableProperties properties)
    {
        IIgesDrawable item = new Polyline(properties, Points);
        return new IIgesDrawable[1] { item };
    }
}
