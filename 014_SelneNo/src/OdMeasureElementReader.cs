/*
 * Reads a measure shape's two end points from the XML attributes and shifts them along the line's
 * normal to place the measure line. It then sizes the label rectangle to the line's length and the
 * font height. Other object types and null nodes are left untouched.
 */
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;
using System.Xml;

internal sealed class OdMeasureElementReader : OdStyledObjectLoader
{
    protected override void ApplyNodeAttributes(OdContentLoader package, OdObject obj, XmlNode element)
    {
        var measure = obj as OdMeasure;
        if (measure == null)
            return;
        if (element == null)
            return;

        PointF p1, p2;
        SvgTransformParser.ReadPointPair(element.Attributes, out p1, out p2);
        measure.Point3 = p1;
        measure.Point4 = p2;
        var angle = OdShapeHelper.ComputeAngle(p1, p2);
        RecalculateMeasurePoints(angle, measure);
        var baseLen = OdShapeHelper.ComputeDistance(measure.Point1, measure.Point2);
        measure.Rectangle = new RectangleF(0, 0, baseLen, (float)measure.Style.Font.Height);
    }

    private void RecalculateMeasurePoints(float angle, OdMeasure measure)
    {
        const float DefaultMeasureLineDistance = 31.520002f;
        // A nonzero style distance adds to the default, and zero falls back to the default alone.
        var lineDistance = measure.Style.MeasureLineDistance != 0 ? measure.Style.MeasureLineDistance + DefaultMeasureLineDistance : DefaultMeasureLineDistance;
        // Whichever guide is longer pushes the line further out.
        var offset = measure.Style.EndGuide > measure.Style.StartGuide ? measure.Style.EndGuide : measure.Style.StartGuide;
        var delta = lineDistance + offset;
        // Subtracting 90 degrees turns the line direction into its normal, and the factor, pi/180,
        // converts degrees to radians.
        angle = (angle - 90) * 0.017453292f;
        var dx = (float)System.Math.Sin(angle) * delta;
        var dy = (float)System.Math.Cos(angle) * delta;
        var p1 = new PointF(measure.Point3.X - dx, measure.Point3.Y - dy);
        var p2 = new PointF(measure.Point4.X - dx, measure.Point4.Y - dy);
        measure.Point1 = p1;
        measure.Point2 = p2;
    }
}
