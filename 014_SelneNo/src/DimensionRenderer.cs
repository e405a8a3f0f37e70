/*
 * Draws an OpenDocument measure object after its normal content pass: RenderObjectContent hides
 * the object's own content, and OnAfterWrite draws the measure line, its end markers and the two
 * guide lines, then makes the object visible again and calls the base class. The rasterizer
 * transform is set before any line is drawn, rotated to the direction from Point3 to Point4 and
 * shifted off an anchor point, and its translation is adjusted again in the short-measure branch.
 */
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;
using System;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic.Style;

internal sealed class DimensionRenderer : OdStyledObjectRenderer
{
    protected override void RenderObjectContent(OdRasterizationContext a, OdObject b)
    {
        // Content stays hidden through the content pass; OnAfterWrite sets visibility back to true
        // once the measure geometry has been drawn.
        a.SetVisible(false);
    }

    protected override void OnAfterWrite(OdRasterizationContext a, OdObject b)
    {
        // Only OdMeasure objects get the drawing below; any other object returns here.
        var measure = b as OdMeasure;
        if (measure == null)
        {
            return;
        }

        var num = OpenDocumentRenderHelper.GetAngle(measure.Point3, measure.Point4);
        // Angles are in degrees here, as they are multiplied by π/180 before Sin and Cos. The test
        // below holds for num strictly between 0 and 225: for num = 30 the rotation becomes 210
        // and the anchor moves to Point2.
        num = 90f - num;
        var point = measure.Point1;
        if (num > 0f && num - 90f < 135f)
        {
            num += 180f;
            point = measure.Point2;
        }

        a.GetRasterizer().GetTransform().RotateAngle = num;
        num *= 0.0174532924f;
        // Moves the origin two font heights away from the anchor along the rotated direction,
        // using Sin for X and minus Cos for Y.
        a.GetRasterizer().GetTransform().TranslateX = point.X + measure.Style.Font.Height * 2 * (float)Math.Sin(num);
        a.GetRasterizer().GetTransform().TranslateY = point.Y - measure.Style.Font.Height * 2 * (float)Math.Cos(num);
        // A zero MeasureLineDistance falls back to 51.22 units.
        var num2 = (measure.Style.MeasureLineDistance != 0f) ? measure.Style.MeasureLineDistance : 51.22f;
        var num3 = OpenDocumentRenderHelper.GetDistance(measure.Point1, measure.Point2);
        var num4 = 180f - OpenDocumentRenderHelper.GetAngle(measure.Point1, measure.Point2);
        // When Point1 to Point2 is shorter than the page width, the line is extended past both
        // ends, by page width + 20 units at Point1 and 25 units at Point2, markers are drawn at
        // num4 and num4 + 180, and the translation is shifted by the extension or by the measured
        // length depending on the signs of Sin and Cos.
        if (num3 < a.GetPageSize().Width)
        {
            var num5 = a.GetPageSize().Width + 20f;
            var num6 = 25f;
            var num7 = num4 * 0.0174532924f;
            var num8 = (float)Math.Sin(num7);
            var num9 = (float)Math.Cos(num7);
            var point2 = new PointF(measure.Point1.X - num5 * num8, measure.Point1.Y + num5 * num9);
            var point3 = new PointF(measure.Point2.X + num6 * num8, measure.Point2.Y - num6 * num9);
            a.GetRasterizer().DrawLine(point2, point3);
            OpenDocumentRenderHelper.DrawMarker(a, num4, measure.Point1, measure.Style.StartMarker, 1f);
            OpenDocumentRenderHelper.DrawMarker(a, num4 + 180f, measure.Point2, measure.Style.EndMarker, 1f);
            a.GetRasterizer().GetTransform().TranslateX -= ((num8 >= 0f) ? num5 : num3) * num8;
            a.GetRasterizer().GetTransform().TranslateY += ((num9 >= 0f) ? num5 : num3) * num9;
        }
        else
        {
            // Otherwise the line spans exactly Point1 to Point2, and each marker is turned 180
            // degrees from its angle in the short branch.
            a.GetRasterizer().DrawLine(measure.Point1, measure.Point2);
            OpenDocumentRenderHelper.DrawMarker(a, num4 - 180f, measure.Point1, measure.Style.StartMarker, 1f);
            OpenDocumentRenderHelper.DrawMarker(a, num4, measure.Point2, measure.Style.EndMarker, 1f);
        }

        // Each guide crosses the measure line, running from 11.82 units on one side of its end
        // point to the line distance plus that end's guide length on the other.
        var num10 = num2 + measure.Style.StartGuide;
        var num11 = 11.820001f;
        var num12 = num2 + measure.Style.EndGuide;
        // Turns num4 into the perpendicular direction, in radians, for the guides.
        num4 = (90f - num4) * 0.0174532924f;
        var num13 = (float)Math.Sin(num4);
        var num14 = (float)Math.Cos(num4);
        var point4 = new PointF(measure.Point1.X + num10 * num13, measure.Point1.Y + num10 * num14);
        var point5 = new PointF(measure.Point1.X - num11 * num13, measure.Point1.Y - num11 * num14);
        var point6 = new PointF(measure.Point2.X + num12 * num13, measure.Point2.Y + num12 * num14);
        var point7 = new PointF(measure.Point2.X - num11 * num13, measure.Point2.Y - num11 * num14);
        a.GetRasterizer().DrawLine(point5, point4);
        a.GetRasterizer().DrawLine(point7, point6);
        // Visibility is restored before base.OnAfterWrite, which is the last step.
        a.SetVisible(true);
        base.OnAfterWrite(a, b);
    }
}
