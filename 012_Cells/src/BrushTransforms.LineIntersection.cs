/*
 * Computes where two lines cross, each line given by the first two points of its array, and maps a
 * pair of flags to a code from 1 to 4.
 */
using System.Drawing;

/// <summary>
/// This class represents a toolkit of methods related to the lines' drawing.
/// </summary>
internal partial struct BrushTransforms
{
    internal static bool TryIntersect(PointF[] line1, PointF[] line2, out PointF intersection)
    {
        intersection = default(PointF);

        float deltaX1 = line1[0].X - line1[1].X;
        float deltaX2 = line2[0].X - line2[1].X;
        // When both lines are vertical they are parallel or the same line, so no single point is
        // reported.
        if (deltaX1 == 0f && deltaX2 == 0f)
        {
            return false;
        }

        float slope1; // line1综合k值
        float intercept1;  // y = kx + b里面的b值
        float onlySlope1;
        float onlySlope2;
        float slope2; // 另一个线综合k值
        float intercept2; // 另一个线y = kx + b里面的b值
        // A vertical line has no slope, so the crossing takes its x and evaluates the other line
        // there. For example, line1 (2,0)-(2,5) and line2 (0,0)-(4,4) give slope 1 and intercept
        // 0, so the point is (2,2).
        if (0f == deltaX1)
        {
            // l1平行于y轴
            onlySlope2 = (line2[0].Y - line2[1].Y) / deltaX2;
            float onlyIntercept2 = line2[0].Y - onlySlope2 * line2[0].X;
            intersection.X = line1[0].X;
            intersection.Y = onlySlope2 * line1[0].X + onlyIntercept2;
        }
        else if (0f == deltaX2)
        {
            // l2平行于y轴
            onlySlope1 = (line1[0].Y - line1[1].Y) / deltaX1;
            float onlyIntercept1 = line1[0].Y - onlySlope1 * line1[0].X;
            intersection.X = line2[0].X;
            intersection.Y = onlySlope1 * line2[0].X + onlyIntercept1;
        }
        else
        {
            // l1、l2都不平行于y轴
            slope1 = (line1[0].Y - line1[1].Y) / deltaX1;
            intercept1 = line1[0].Y - slope1 * line1[0].X;
            slope2 = (line2[0].Y - line2[1].Y) / deltaX2;
            intercept2 = line2[0].Y - slope2 * line2[0].X;

            // Equal slopes mean the lines are parallel or coincident, and either way the result is
            // false.
            if (slope1 == slope2)
            {
                return false;
            }

            // Solves k1·x + b1 = k2·x + b2. For y = x and y = -x + 4, x = -(0 - 4) / (1 - (-1)) =
            // 2 and y = 2.
            intersection.X = -(intercept1 - intercept2) / (slope1 - slope2);
            intersection.Y = slope1 * intersection.X + intercept1;
        }
        return true;
    }

    /// <summary>
    /// Returns 1 when neither flag is set, 2 when only second is set, 3 when both are set and 4
    /// when only first is set.
    /// </summary>
    internal static int GetCombinationCode(bool first, bool second)
    {
        int code = 1;

        if (!second && !first)
        {
            code = 1;
        }
        else if (second && first)
        {
            code = 3;
        }
        else if (second && !first)
        {
            code = 2;
        }
        else
        {
            code = 4;
        }
        return code;
    }
}
