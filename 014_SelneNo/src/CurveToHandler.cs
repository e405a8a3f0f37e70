/*
 * Turns a curve-to drawing object into Bezier points for the rasterizer. The rasterizer's current
 * point is put in front of the object's points, and relative points are resolved to absolute ones.
 * The last point then becomes the new current point.
 */
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal sealed class CurveToHandler : OdObjectVisitor
{
    protected override void VisitObject(VectorRasterizationContext context, OdObject obj)
    {
        OdCurveTo odCurveTo;

        if ((odCurveTo = (obj as OdCurveTo)) == null)
        {
            return;
        }

        PointF[] points = odCurveTo.Points;
        PointF currentLine = context.GetRasterizer().GetState().GetCurrentPoint();
        PointF pointF = new PointF(currentLine.X, context.GetRasterizer().GetState().GetCurrentPoint().Y);

        if (odCurveTo.AbsoluteCoordinates)
        {
            points = this.AppendAbsolutePoints(pointF, points);
        } else
        {
            points = this.AppendRelativePoints(pointF, points);
        }

        // With an empty point list only the prepended start remains, so nothing is drawn and the
        // current point is left unchanged.
        if (points.Length > 1)
        {
            context.SetPoints(points);
            context.GetRasterizer().AddBeziers(points);
            context.GetRasterizer().GetState().SetCurrentPoint(points[points.Length - 1]);
        }
    }

    /// <summary>
    /// Relative points are offset from the end of the previous cubic segment, because the reference
    /// moves to every third output point. For start (10,10) and points (1,0),(2,0),(3,0),(1,1) the
    /// result is (10,10),(11,10),(12,10),(13,10),(14,11).
    /// </summary>
    private PointF[] AppendRelativePoints(PointF start, PointF[] source)
    {
        PointF[] array = new PointF[source.Length + 1];
        array[0] = start;
        PointF pointF = start;
        int num = 1;
        for (int i = 0; i < source.Length; i++)
        {
            PointF pointF2 = source[i];
            array[num] = new PointF(pointF2.X + pointF.X, pointF2.Y + pointF.Y);
            if (i > 0 && num % 3 == 0)
            {
                pointF = array[num];
            }

            num++;
        }

        return array;
    }

    private PointF[] AppendAbsolutePoints(PointF start, PointF[] source)
    {
        PointF[] array = new PointF[source.Length + 1];
        array[0] = start;
        int num = 1;
        for (int i = 0; i < source.Length; i++)
        {
            array[num] = source[i];
            num++;
        }

        return array;
    }
}
