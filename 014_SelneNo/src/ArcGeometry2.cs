using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ArcGeometry2
{
    /// <summary>
    /// Both points lie on the unit circle, so the first out value is the cosine and the second the
    /// sine of the angle between them. The arc is cut into 1 to 4 segments: 1 for a small arc
    /// within a quarter turn, 2 for a wider small arc, 3 or 4 for a large arc. With one segment the
    /// raw values are returned; otherwise they become the cosine and sine of one segment's angle.
    /// </summary>
    private static void FindUnitCircle(PointF p1, PointF p2, bool b3, bool b4, out float sinTheta, out float cosTheta, out int intervalNumber)
    {
        sinTheta = p1.X * p2.X + p1.Y * p2.Y;
        cosTheta = p1.X * p2.Y - p1.Y * p2.X;
        if (sinTheta >= 0)
        {
            if (b3)
            {
                intervalNumber = 4;
            }
            else
            {
                intervalNumber = 1;
                return;
            }
        }
        else
        {
            intervalNumber = b3 ? 3 : 2;
        }

        float theta = (float)System.Math.Atan2(cosTheta, sinTheta);
        if (b4)
        {
            if (theta < 0)
            {
                // Adding or removing 2π keeps the angle positive for sweep and negative otherwise,
                // so the segments turn in the sweep direction.
                theta += 6.2831855f;
            }
        }
        else if (theta > 0)
        {
            theta -= 6.2831855f;
        }

        theta /= intervalNumber;

        sinTheta = (float)System.Math.Cos(theta);
        cosTheta = (float)System.Math.Sin(theta);
    }

    /// <summary>
    /// With b = 1 and a = the cosine of one segment's angle, this gives 4/3·tan(angle/4), the
    /// handle length of a Bezier arc on the unit circle. A quarter turn: a = 0, left and right both
    /// 0.7071, result ≈ 0.5523.
    /// </summary>
    private static float GetSpecialK(float a, float b)
    {
        float b2 = b * b;
        float result = 0;
        float left = (b2 + a) / 2;

        if (left < 0)
        {
            return result;
        }

        float right = b2 - left;
        if (right <= 0)
        {
            return result;
        }

        right = (float)System.Math.Sqrt(right);
        left = (float)System.Math.Sqrt(left);
        result = 4f * (b - left) / 3f;
        // A near-zero angle gets a zero handle instead of a division by a tiny value.
        if (result <= right * 0.000001f)
        {
            result = 0;
        }
        else
        {
            result = (4f * (b - left) / right) / 3f;
        }
        return result;
    }

    internal static void AddArcSegments(PointF start, PointF end, SizeF size, float rotationAngle, bool large, bool sweep, ClosedShape pathFigure)
    {
        int eachV;
        var parsedPoints = GetArcControlPoints(start.X, start.Y, size.Width, size.Height,
            rotationAngle, large, sweep, end.X, end.Y, out eachV);

        // if the points are identical, add a degenerate line
        if (eachV == -1)
        {
            pathFigure.AddChild(new PolylineShape(start, start));
            return;
        }
        else if (eachV == 0)
        {
            // if no arc is needed, add the line
            pathFigure.AddChild(new PolylineShape(start, end));
            return;
        }

        // iterate through all the control points
        for (int i = 0; i < parsedPoints.Count; i += 3)
        {
            // Each triple is control, control, end. A segment starts at the previous segment's end
            // point, and the first one starts at start.
            var seg = new BezierCurve2(i == 0 ? start : parsedPoints[i - 1], parsedPoints[i], parsedPoints[i + 1], parsedPoints[i + 2]);
            pathFigure.AddChild(seg);
        }
    }

    /// <summary>
    /// Returns whether val squared exceeds x·baseVal. A negative radius that passes is set to 0,
    /// which then gives a straight line.
    /// </summary>
    static bool ApproximateZero(float x, float baseVal, ref float val)
    {
        bool bResult = val * val > x * baseVal;
        if (bResult)
        {
            if (val < 0)
            {
                val = 0;
            }
        }
        return bResult;
    }

    /// <summary>
    /// Computes the Bezier control points that approximate an elliptical arc.
    /// The list holds, for each curve segment, its first control point, its second control point and its end point.
    /// evenV is -1 when the end points are identical, 0 when a straight line is needed,
    /// otherwise the number of curve segments.
    /// </summary>
    /// <param name="arcNow_X">Arc Curve Starting Point X coordinate</param>
    /// <param name="arcNow_Y">Arc Curve Starting Point Y coordinate</param>
    /// <param name="rx">First axis of ellipse</param>
    /// <param name="ry">Second axis ellipse</param>
    /// <param name="angle">Ellipse rotation angle degrees</param>
    /// <param name="large">The large arc flag</param>
    /// <param name="sweepFlag">The sweep flag</param>
    /// <param name="arcEnd_X">Arc Curve endpoint X coordinate</param>
    /// <param name="arcEnd_Y">Arc Curve endpoint Y coordinate</param>
    /// <param name="evenV">The number of curve segments, or -1 or 0 as described above</param>
    private static System.Collections.Generic.List<PointF> GetArcControlPoints(float arcNow_X, float arcNow_Y, float rx, float ry, float angle, bool large, bool sweepFlag, float arcEnd_X, float arcEnd_Y
        , out int evenV)
    {
        float hDelt, vDelt;
        float theta1, theta;
        float y, sweepAngle, cosFi, sinFi;

        bool needUpdaterx = false;

        // Stays -1 when the end points are identical.
        evenV = -1;

        // Half distance between the end points
        hDelt = (arcEnd_X - arcNow_X) / 2;
        vDelt = (arcEnd_Y - arcNow_Y) / 2;

        // If the two points are the same, then there is no ellipse as described in BNF.
        if (hDelt * hDelt + vDelt * vDelt < 1e-12f)
        {
            return null;
        }

        // Radii that are too small give a straight line
        if (ApproximateZero(hDelt * hDelt + vDelt * vDelt, 1e-12f, ref rx) == false
            || ApproximateZero(hDelt * hDelt + vDelt * vDelt, 1e-12f, ref ry) == false)
        {
            evenV = 0;
            return null;
        }

        // If one of rx and ry is 0, a straight line is needed.
        if (rx == 0 || ry == 0)
        {
            evenV = 0;
            return null;
        }

        // Degrees to radians, negated to turn the chord into the ellipse's frame.
        angle = -angle * 0.017453292f;

        cosFi = (float)System.Math.Cos(angle);
        sinFi = (float)System.Math.Sin(angle);
        y = hDelt * cosFi - vDelt * sinFi;
        vDelt = hDelt * sinFi + vDelt * cosFi;

        hDelt = y;

        hDelt /= rx;
        vDelt /= ry;
        sweepAngle = hDelt * hDelt + vDelt * vDelt;
        // Radii too small to reach both points are scaled by the square root of the excess, so the
        // ellipse just passes through them, centered on the midpoint. Half-chord 10 with radius 5
        // gives 4, a factor of 2, radius 10.
        if (sweepAngle > 1)
        {
            y = (float)System.Math.Sqrt(sweepAngle);
            rx = rx * y;
            ry = ry * y;
            theta1 = theta = 0;
            // The center is the midpoint, so the matrix is not translated below.
            needUpdaterx = true;

            hDelt = hDelt / y;
            vDelt = vDelt / y;
        }
        else
        {
            // Center offset in unit-circle space. The large and sweep flags choose which of the
            // two possible centers is used.
            y = (float)System.Math.Sqrt((1 - sweepAngle) / sweepAngle);
            if (large != sweepFlag)
            {
                theta1 = -y * vDelt;
                theta = y * hDelt;
            }
            else
            {
                theta1 = y * vDelt;
                theta = -y * hDelt;
            }
        }

        var startupPoint = new PointF(-hDelt - theta1, -vDelt - theta);
        var endPoint = new PointF(hDelt - theta1, vDelt - theta);

        // Maps the unit circle onto the rotated ellipse around the chord midpoint. The append
        // below adds the center offset through the same scale and rotation.
        var updateMatrix = new TransformMatrix(cosFi * rx, -sinFi * rx, sinFi * ry, cosFi * ry, (arcEnd_X + arcNow_X) / 2, (arcEnd_Y + arcNow_Y) / 2);

        if (needUpdaterx == false)
        {
            updateMatrix.Translate(updateMatrix.M11 * theta1 + updateMatrix.M21 * theta, updateMatrix.M12 * theta1 + updateMatrix.M22 * theta, MatrixOrder.Append);
        }

        float cosTheta, sinTheta;
        FindUnitCircle(startupPoint, endPoint, large, sweepFlag, out cosTheta, out sinTheta, out evenV);

        float k = GetSpecialK(cosTheta, 1);
        if (!sweepFlag)
            k = -k;

        var x = -k * startupPoint.Y;
        y = k * startupPoint.X;
        var result = new System.Collections.Generic.List<PointF>();

        float x1;
        float y1;
        // Every segment but the last rotates the previous point by one segment angle; the last
        // segment ends at endPoint.
        for (int i = 1; i < evenV; i++)
        {
            var pt = new PointF(startupPoint.X * cosTheta - startupPoint.Y * sinTheta, startupPoint.X * sinTheta + startupPoint.Y * cosTheta);

            x1 = -k * pt.Y;
            y1 = k * pt.X;

            result.Add(updateMatrix.TransformPoint(new PointF(startupPoint.X + x, startupPoint.Y + y)));
            result.Add(updateMatrix.TransformPoint(new PointF(pt.X - x1, pt.Y - y1)));
            result.Add(updateMatrix.TransformPoint(pt));
            startupPoint = pt;
            x = x1;
            y = y1;
        }

        x1 = -k * endPoint.Y;
        y1 = k * endPoint.X;

        result.Add(updateMatrix.TransformPoint(new PointF(startupPoint.X + x, startupPoint.Y + y)));
        result.Add(updateMatrix.TransformPoint(new PointF(endPoint.X - x1, endPoint.Y - y1)));
        // The exact end point is stored instead of a transformed one, so rounding cannot move the
        // arc's end.
        result.Add(new PointF(arcEnd_X, arcEnd_Y));
        return result;
    }

    /// <summary>
    /// Fills 13 points for four Bezier quarters in left, top, right, bottom order: 0 left middle, 3
    /// top middle, 6 right middle, 9 bottom middle, 12 left middle again; the others are controls.
    /// points must hold at least 13 entries.
    /// </summary>
    internal static void FillEllipseControlPoints(RectangleF bounds, PointF[] points)
    {
        // 0.2761424 is half of 4(√2−1)/3 ≈ 0.5523, so the controls sit that fraction of the radius
        // from the center line. For a box 100 wide they are 27.61 from the center.
        var sizef = new SizeF(bounds.Width * 0.2761424f, bounds.Height * 0.2761424f);

        var center = new PointF((bounds.Left + bounds.Right) / 2f, (bounds.Top + bounds.Bottom) / 2f);

        ref PointF P0 = ref points[0];
        ref PointF P2 = ref points[1];
        ref PointF P8 = ref points[11];
        ref PointF P9 = ref points[12];

        var left = bounds.Left;

        P9.X = left;
        P8.X = left;
        P2.X = left;
        P0.X = left;

        ref PointF P5 = ref points[5];
        ref PointF P6 = ref points[6];

        points[7].X = left = bounds.Right;

        P6.X = left;

        P5.X = left;

        ref PointF p3 = ref points[2];
        points[10].X = left = center.X - sizef.Width;
        p3.X = left;

        ref PointF p4 = ref points[4];

        points[8].X = left = center.X + sizef.Width;

        p4.X = left;


        ref PointF p5 = ref points[3];
        points[9].X = left = center.X;
        p5.X = left;

        ref PointF p6 = ref points[2];
        ref PointF p7 = ref points[3];
        points[4].Y = left = bounds.Top;

        p7.Y = left;
        p6.Y = left;

        ref PointF p8 = ref points[8];
        ref PointF p9 = ref points[9];

        points[10].Y = left = bounds.Bottom;

        p9.Y = left;
        p8.Y = left;

        ref PointF p10 = ref points[7];

        points[11].Y = left = center.Y + sizef.Height;

        p10.Y = left;

        ref PointF p11 = ref points[1];
        points[5].Y = left = center.Y - sizef.Height;

        p11.Y = left;

        ref PointF p12 = ref points[0];
        ref PointF p13 = ref points[12];
        points[6].Y = left = center.Y;

        p13.Y = left;
        p12.Y = left;
    }

    /// <summary>
    /// Converts a rectangle given at 96 dpi to the given resolution.
    /// </summary>
    /// <param name="hP">The horizontal resolution.</param>
    /// <param name="vP">The vertical resolution.</param>
    /// <param name="scalarRect">The rectangle at 96 dpi.</param>
    /// <returns>Rectangle.</returns>
    internal static RectangleF ConvertRectangleFromDpi96(float hP, float vP, RectangleF scalarRect)
    {
        // At 300 dpi a left edge of 96 becomes 300.
        return new RectangleF(

                hP * scalarRect.Left / 96F,

                vP * scalarRect.Top / 96F,

                hP * scalarRect.Width / 96F,

                vP * scalarRect.Height / 96F
            );
    }
}
