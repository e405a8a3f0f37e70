/*
 * Reads a polyline record made of x,y pairs that share one z value, and turns successive pairs of
 * points into two-point polylines. ReadValue reads the point count from parameter 2. WriteValue,
 * which depends on that count, then reads z from parameter 3 and each x,y pair from parameter 4
 * onward. CreateDrawables uses the resulting point array.
 */
#nullable disable
using System.Collections.Generic;
using ZenviNor.FileFormats.Iges.Drawables;
using ZenviNor.Primitives;

internal sealed class IgesPolylineEntity2 : ContentBlock, IDrawableEntity, IIgesDrawableSource, DrawableBase
{
    private int count;
    private Point3D[] points;
    #region 方法实现

    public IIgesDrawable[] CreateDrawables(IDrawableProperties properties)
    {
        int available = points != null ? points.Length : 0;
        // An odd point count drops the last point. For example, 5 points give 2 polylines, made
        // from points 0–1 and 2–3.
        var drawables = new IIgesDrawable[available / 2];
        for (int i = 0; i + 1 < available; i += 2)
        {
            drawables[i / 2] = new Polyline(properties, new Point3D[] { points[i], points[i + 1] });
        }
        return drawables;
    }

    protected override int ReadValue(ContextScope scope, IStringLookup lookup)
    {
        count = lookup.GetIntValue(scope, 2);
        // The result equals the index of the last y parameter. For example, a count of 4 gives 11,
        // which is 5 + 3 × 2.
        return 3 + count * 2;
    }

    protected override void WriteValue(ContextScope scope)
    {
        var readPoints = new List<Point3D>();
        var z = byteReader.GetDoubleValue(scope, 3);
        for (int i = 0; i < count; i++)
        {
            var x = byteReader.GetDoubleValue(scope, 4 + i * 2);
            var y = byteReader.GetDoubleValue(scope, 5 + i * 2);
            readPoints.Add(new Point3D(x, y, z));
        }
        points = readPoints.ToArray();
    }

    #endregion
}
