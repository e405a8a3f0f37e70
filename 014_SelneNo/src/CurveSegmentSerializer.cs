/*
 * Turns a BezierCurve2 into a color and four named points, and builds one back from a
 * ConfigReader. WriteElement and CreateElement use the same decoded key strings, so a key changed
 * in one must change in the other or written curves stop reading back. Reading falls back in
 * steps: no color gives null, and a color without all four points gives a curve with that color
 * only.
 */
using System.Drawing;

internal sealed class CurveSegmentSerializer : ElementWriter2
{
    protected override string __n0f27a22bbffcad1f005223ae() => StringDecoder.DecodeString(312899574);

    /// <summary>
    /// Only BezierCurve2 nodes pass, which is why the cast in WriteElement is not null-checked.
    /// </summary>
    public override bool IsApplicable(SceneNode node) => node is BezierCurve2;

    protected override void WriteElement(SceneNode node, LazyPackageReader package)
    {
        BezierCurve2 curve = node as BezierCurve2;
        package.GetLazyReader().WriteValue(StringDecoder.DecodeString(312808407), curve.CurveColor);
        package.GetLazyReader().Write(StringDecoder.DecodeString(312808420), curve.Curve.StartPoint);
        package.GetLazyReader().Write(StringDecoder.DecodeString(312808437), curve.Curve.ControlPoint1);
        package.GetLazyReader().Write(StringDecoder.DecodeString(312808321), curve.Curve.ControlPoint2);
        package.GetLazyReader().Write(StringDecoder.DecodeString(312808365), curve.Curve.EndPoint);
    }

    protected override SceneNode CreateElement(ConfigReader reader)
    {
        ArgbColor color;
        // The color is required; without it no element is made at all.
        if (reader.TryGetColor(StringDecoder.DecodeString(312808407), out color))
        {
            System.Drawing.PointF start, control1, control2, end;
            // The four points are read in order with short-circuit &&, so one failed read stops
            // the later reads and drops to the color-only curve.
            if (reader.cptk(StringDecoder.DecodeString(312808420), out start) && reader.cptk(StringDecoder.DecodeString(312808437), out control1) && reader.cptk(StringDecoder.DecodeString(312808321), out control2) && reader.cptk(StringDecoder.DecodeString(312808365), out end))
            {
                // The three empty points given to the constructor are overwritten by the
                // initializer's four assignments.
                BezierCurve2 element = new BezierCurve2(new BezierCurve3(PointF.Empty, PointF.Empty, PointF.Empty) { StartPoint = start, ControlPoint1 = control1, ControlPoint2 = control2, EndPoint = end }, color);
                return element;
            }
            return new BezierCurve2(color);
        }
        return null;
    }
}
