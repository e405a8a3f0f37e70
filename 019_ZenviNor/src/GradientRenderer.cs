/*
 * Turns a graphic style into a per-pixel ARGB colour function for a width by height area. The
 * constructor picks a sampler for the gradient kind and builds four interpolation curves, one each
 * for red, green and blue and one for opacity, from the style's stops. It also precomputes the
 * direction and step vectors. Each sampler maps a pixel to a pair of coordinates, and ComputeColor
 * projects that pair onto the direction and reads the curves at the resulting position.
 */
using System;
using ZenviNor;

[StringValue]
internal sealed class GradientRenderer
{
    private readonly int width;
    private readonly int height;
    /// <summary>
    /// The curves are indexed 0 red, 1 green, 2 blue and 3 opacity; InitCurves and ComputeColor
    /// both rely on this order.
    /// </summary>
    private readonly CurveInterpolator2[] curves = new CurveInterpolator2[] { new CurveInterpolator2(), new CurveInterpolator2(), new CurveInterpolator2(), new CurveInterpolator2() };
    private readonly IGraphicStyle style;
    private readonly PointF direction;
    private readonly PointF step;
    private readonly PointF anchor;
    private readonly ConvertFunc<double, double, int> sampler;
    /// <summary>
    /// Only the sampler for its own gradient kind is built, so at most one of these two arrays is
    /// non-null.
    /// </summary>
    private PointF[] diamondPoints;
    private PointF[] reflectedPoints;

    public GradientRenderer(IGraphicStyle src, int width, int height)
    {
        this.width = width;
        this.height = height;
        style = src;
        // The value from GetOpacity is used as an angle in degrees here, in InitCurves and in the
        // direction vector below.
        anchor = GeometryHelper3.PointOnBoundary(style.GetOpacity(), width, height);
        sampler = CreateSampler(style.GetGradientKind());
        var colors = BuildColorTable(style.GetStops());
        var posits = BuildOpacityPoints(style.GetSegments());
        InitCurves(colors, posits);
        // Each component is the cosine or sine of that angle times 4096 divided by the width or
        // height. Dividing it back by 4096/width recovers the plain cosine or sine, as
        // SampleRadial and ComputeColor do.
        direction = new PointF((float)(1f / this.width * 4096d * Math.Cos(style.GetOpacity() * (Math.PI / 180))), (float)(1f / this.height * 4096d * Math.Sin(style.GetOpacity() * (Math.PI / 180))));
        step = new PointF((float)(1f / this.width * 4096d), (float)(1f / this.height * 4096d));
    }

    public int Sample(double x, double y)
    {
        return sampler(x, y);
    }

    private static PointF[] BuildOpacityPoints(IScaleSettings[] colorStops)
    {
        // A list of n stops gives 2n-1 points: each stop plus one midpoint before the next stop.
        // An empty list gives a negative length and throws.
        var positions = new PointF[colorStops.Length * 2 - 1];
        int pos = 0;
        for (int i = 0; i < colorStops.Length - 1; i++)
        {
            positions[pos++] = new PointF(colorStops[i].GetDpi(), (float)colorStops[i].GetValue());
            float scaledPos = colorStops[i + 1].GetDpi() - colorStops[i].GetDpi();
            // The midpoint sits GetQuality percent of the way to the next stop and takes the
            // average of the two values. For stops (0,100) and (4096,0) with quality 50, the point
            // is (2048,50).
            float intermPos = colorStops[i].GetDpi() + scaledPos * (colorStops[i + 1].GetQuality() / 100f);
            positions[pos++] = new PointF(intermPos, (float)(colorStops[i].GetValue() + colorStops[i + 1].GetValue()) / 2f);
        }

        int last = colorStops.Length - 1;
        positions[pos] = new PointF(colorStops[last].GetDpi(), (float)colorStops[last].GetValue());
        return positions;
    }

    private static PointF[][] BuildColorTable(IPenSettings[] colorStops)
    {
        int i, pos;
        var color = new byte[3];
        var interm = new byte[3];
        int len = colorStops.Length * 2 - 1;
        // Three channel tables, one each for red, green and blue, share the same 2n-1 layout as
        // the opacity points, with x taken from GetWidth.
        var colorsTable = new PointF[3][];
        for (pos = 0; pos < colorsTable.Length; pos++)
            colorsTable[pos] = new PointF[len];
        for (i = 0; i < colorStops.Length - 1; i++)
        {
            int p = i * 2;
            var colorL = colorStops[i].GetColor();
            ColorConverter2.UnpackRgb(colorL.ToArgb(), out color[0], out color[1], out color[2]);
            var colorR = colorStops[i + 1].GetColor();
            ColorConverter2.UnpackRgb(colorR.ToArgb(), out interm[0], out interm[1], out interm[2]);
            for (var j = 0; j < 3; j++)
            {
                colorsTable[j][p] = new Point(colorStops[i].GetWidth(), color[j]);
                float scaledPos = colorStops[i + 1].GetWidth() - colorStops[i].GetWidth();
                // The midpoint is placed GetDashStyle percent of the way to the next stop, and its
                // channel value is the average of the two colours.
                float intermPos = colorStops[i].GetWidth() + scaledPos * (colorStops[i + 1].GetDashStyle() / 100f);
                colorsTable[j][p + 1] = new PointF(intermPos, (color[j] + interm[j]) / 2f);
            }
        }

        var id1 = colorStops.Length - 1;
        var colorR1 = colorStops[id1].GetColor();
        ColorConverter2.UnpackRgb(colorR1.ToArgb(), out color[0], out color[1], out color[2]);
        // The last stop has no following midpoint, so it is written separately into the final slot
        // of each channel.
        for (pos = 0; pos < 3; pos++)
            colorsTable[pos][len - 1] = new Point(colorStops[id1].GetWidth(), color[pos]);
        return colorsTable;
    }

    private static PointF[] BuildReflectedPoints(double w, double h, PointF c)
    {
        double half = w / 2d, x = h / 2d, length = w + h;
        // The endpoints use offsets of plus and minus (w+h) so the segment through c reaches past
        // the area; SampleReflected measures distance to this segment.
        PointF p1 = GeometryHelper3.OffsetPoint(half, x, c.X, c.Y, 0d, length),
            p2 = GeometryHelper3.OffsetPoint(half, x, c.X, c.Y, 0d, -length);
        PointF[] p = new PointF[] { p1, p2 };
        return p;
    }

    private static byte ClampByte(double t)
    {
        if (t < 0) return 0;
        if (t > 255) return 255;
        // Values in range are truncated toward zero, so 254.9 gives 254.
        return (byte)t;
    }

    private void InitCurves(PointF[][] colors, PointF[] colorsp)
    {
        for (var i = 0; i < colors.Length; i++)
            curves[i].SetPoints(colors[i]);
        curves[3].SetPoints(colorsp);
        if (style.GetGradientKind() == GradientKind.Diamond)
            diamondPoints = GeometryHelper3.BuildArrowPoints(style.GetOpacity(), width, height, anchor);
        if (style.GetGradientKind() == GradientKind.Reflected)
            reflectedPoints = BuildReflectedPoints(width, height, anchor);
    }

    private ConvertFunc<double, double, int> CreateSampler(GradientKind gradientShape)
    {
        switch (gradientShape)
        {
            case GradientKind.Linear:
                return new ConvertFunc<double, double, int>(SampleLinear);
            case GradientKind.Radial:
                return new ConvertFunc<double, double, int>(SampleRadial);
            case GradientKind.Angle:
                return new ConvertFunc<double, double, int>(SampleAngle);
            case GradientKind.Reflected:
                return new ConvertFunc<double, double, int>(SampleReflected);
            case GradientKind.Diamond:
                return new ConvertFunc<double, double, int>(SampleDiamond);
            default:
                throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923665741) + gradientShape.ToString() + ResourceStrings2.GetString(-923350796));
        }
    }

    private int SampleLinear(double x, double y)
    {
        // Flips y so it grows upward. Then each axis is mirrored when its direction component is
        // negative, so the projection grows along the gradient.
        y = height - y;
        if (direction.X < 0)
            x = width - x;
        if (direction.Y < 0)
            y = height - y;
        return ComputeColor(x, y);
    }

    private int SampleRadial(double x, double y)
    {
        // This is |cos|+|sin| of the angle, which normalises the doubled distance from the centre.
        double l = Math.Abs(direction.X / (1d / width * 4096d)) +
                   Math.Abs(direction.Y / (1d / height * 4096d));
        double r = GeometryHelper3.Distance(x, y, width / 2d, height / 2d) * 2d;
        double rX = r / l, rY = r / l;
        return ComputeColor(rX, rY);
    }

    private int SampleAngle(double x, double y)
    {
        double angle1 = 360d - (style.GetOpacity() + 180d);
        double angle2 = 360d - (GeometryHelper3.AngleDegrees(width / 2d, height / 2d, x, y) + 180d);
        angle2 -= angle1;
        // Wraps the angle difference into [0,360): -90 becomes 270, so per is 0.75.
        if (angle2 < 0)
            angle2 = 360d + angle2;
        double per = angle2 / 360d;
        return ComputeColor(per * width, per * height);
    }

    private int SampleReflected(double x, double y)
    {
        var p = GeometryHelper3.DistanceToSegment(new PointF((float)x, (float)y), reflectedPoints[0], reflectedPoints[1], out _);
        double dC = GeometryHelper3.Distance(width / 2d, height / 2d, anchor.X, anchor.Y);
        // The distance to the reflection line is expressed as a fraction of the centre-to-anchor
        // distance.
        var per = p / dC;
        return ComputeColor(per * width, per * height);
    }

    private int SampleDiamond(double x, double y)
    {
        var radiusC = new PointF((float)(width / 2d), (float)(height / 2d));
        var p = GeometryHelper3.PointOnBoundary(GeometryHelper3.AngleDegrees(radiusC.X, radiusC.Y, x, y), width, height);
        PointF? intersect = null;
        // Pairs each diamond vertex with the previous one, wrapping from the first vertex to the
        // last, and stops at the first edge crossed by the ray from the centre.
        for (var i = 0; i < diamondPoints.Length; i++)
        {
            var prev = i == 0 ? diamondPoints.Length - 1 : i - 1;
            intersect = GeometryHelper3.IntersectSegments(radiusC, p, diamondPoints[prev], diamondPoints[i]);
            if (intersect.HasValue)
                break;
        }

        if (!intersect.HasValue)
            throw new FormatException(ResourceStrings2.GetString(-923665774));
        var refR = GeometryHelper3.Distance(radiusC.X, radiusC.Y, intersect.Value.X, intersect.Value.Y);
        var dC = GeometryHelper3.Distance(radiusC.X, radiusC.Y, x, y);
        // At the exact centre dC is 0, so per becomes infinite and rX and rY become 0.
        var per = refR / dC;
        var rX = width / per;
        var rY = height / per;
        return ComputeColor(rX, rY);
    }

    private int ComputeColor(double rX, double rY)
    {
        var p = step;
        double rotation = style.GetRotation();
        double scale = style.GetScale();
        // Rotation and scale shift the coordinates by whole steps of 4096/width and 4096/height
        // before the projection.
        var posX = rX * direction.X + rotation * p.X;
        var posY = rY * direction.Y + scale * p.Y;
        var pos = posX * (direction.X / (1d / width * 4096d)) +
                  posY * (direction.Y / (1d / height * 4096d));
        // Scales the position by 100/GetLayer. A selected style mirrors it within 0..4096.
        pos = pos * (100d / style.GetLayer());
        if (style.IsSelected())
            pos = 4096 - pos;
        // The opacity curve is scaled by 2.55, so a value of 100 gives alpha 255.
        var a = ClampByte(curves[3].Interpolate(pos) * 2.55);
        var r = ClampByte(curves[0].Interpolate(pos));
        var g = ClampByte(curves[1].Interpolate(pos));
        var b = ClampByte(curves[2].Interpolate(pos));
        return Color.FromArgb(a, r, g, b).ToArgb();
    }
}
