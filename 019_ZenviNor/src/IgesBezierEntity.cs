/*
 * Reads an arc entity's center, start and end points from its parameters and turns the arc into
 * Bezier curves for drawing. WriteValue fills the three points. CreateDrawables then has
 * CurveGeometry2 split the arc into patches, and each patch becomes one BezierCurve that carries
 * the same drawing properties.
 */
#nullable disable
using System.Collections.Generic;
using ZenviNor.FileFormats.Iges.Drawables;
using ZenviNor.Primitives;

#nullable enable

internal sealed class IgesBezierEntity : ContentBlock, djw, IIgesDrawableSource, DrawableBase
{
    private Point3D center;
    private Point3D endPoint;
    private Point3D startPoint;

    public IIgesDrawable[] CreateDrawables(IDrawableProperties properties)
    {
        List<IIgesDrawable> igesDrawableList = new List<IIgesDrawable>();
        foreach (Point3D[] points in CurveGeometry2.CreateArcPatches(this.center, this.startPoint, this.endPoint))
            igesDrawableList.Add((IIgesDrawable) new BezierCurve(properties, points));
        return igesDrawableList.ToArray();
    }

    protected override int ReadValue(
      ContextScope igesReader,
      IStringLookup igesWriter)
    {
        // Returns 7, which is the highest parameter index that WriteValue reads.
        return 7;
    }

    protected override void WriteValue(
      ContextScope igesReader)
    {
        // Parameter 1 supplies the Z of all three points, and the center takes its X and Y from
        // parameters 2 and 3. For example, with parameter 1 = 5, parameter 2 = 1 and parameter 3 =
        // 2, the center is (1, 2, 5).
        this.center = new Point3D(this.byteReader.GetDoubleValue(igesReader, 2), this.byteReader.GetDoubleValue(igesReader, 3), this.byteReader.GetDoubleValue(igesReader, 1));
        this.startPoint = new Point3D(this.byteReader.GetDoubleValue(igesReader, 4), this.byteReader.GetDoubleValue(igesReader, 5), this.byteReader.GetDoubleValue(igesReader, 1));
        this.endPoint = new Point3D(this.byteReader.GetDoubleValue(igesReader, 6), this.byteReader.GetDoubleValue(igesReader, 7), this.byteReader.GetDoubleValue(igesReader, 1));
    }
}
