using System;
using System.Drawing;

internal sealed class PolygonIntersector
{
    //Calculates intersection points between a cubic bezier curve and a line segment.
    //Bezier: A cubic bezier curve defined by its four control points
    //Line: A segment defined by its start and end points
    //return: Set of intersection points
    public static PointFCollection CurveLineIntersections(PointF bezierStart, PointF control1, PointF control2, PointF bezierEnd, PointF lineStart, PointF lineEnd)
    {
        double[] p1, p2;
        double a, b, c, ua, ub, t3;
        int i;
        double interx, intery;

        //Declare return type
        PointFCollection setPoints = new PointFCollection(3);

        // Line coefficients of the implicit form a*x + b*y + c = 0
        a = lineEnd.Y - lineStart.Y;
        b = lineStart.X - lineEnd.X;
        // c makes lineStart satisfy the equation, e.g. (0,0)-(2,2) gives a=2, b=-2, c=0.
        c = lineStart.X * -a + lineStart.Y * -b;

        //Find bezier polynomial coefficients
        p1 = BezierCoefficients(bezierStart.X, control1.X, control2.X, bezierEnd.X); //x coeffs
        p2 = BezierCoefficients(bezierStart.Y, control1.Y, control2.Y, bezierEnd.Y); //y coeffs

        // Substitute the curve into the line equation and solve for t
        double[] roots = CubicRoots(new double[] {
            a * p1[0] + b * p2[0], //t^3
            a * p1[1] + b * p2[1], //t^2
            a * p1[2] + b * p2[2], //t
            a * p1[3] + b * p2[3] + c // t^0
        });

        for (i = 0; i < 3; i++)
        {
            ua = roots[i];
            ub = ua * ua;
            t3 = ub * ua;
            interx = p1[0] * t3 + p1[1] * ub + p1[2] * ua + p1[3];
            intery = p2[0] * t3 + p2[1] * ub + p2[2] * ua + p2[3];
            double g1;

            // g1 is the position along the segment, 0 at lineStart and 1 at lineEnd. When b is 0
            // the segment is vertical and x cannot measure it, so y is used.
            if (b == 0)
                g1 = (intery - lineStart.Y) / a;
            else
                g1 = (interx - lineStart.X) / -b;

            // Ensure the intersection point is on bounded by the segments and is within the bounding box coordinates
            if (ua >= 0 && ua <= 1 && g1 >= 0 && g1 <= 1)
            {
                setPoints.Add(new PointF((float)interx, (float)intery));
            }
        }

        return setPoints;
    }

    static double[] BezierCoefficients(double t1, double t2, double t3, double t4)
    {
        // These are power-basis coefficients. For 0,1,2,3 they give {0,0,3,0}, so the value is 3t.
        return new double[4]
        {
			// t^3
			    (-t1 + 3 * t2 + -3 * t3 + t4),
			// t^2
			    (3 * t1 + -6 * t2 + 3 * t3),
			// t
			    (-3 * t1 + 3 * t2),
			// t^0
			    t1
        };
    }

    // Finds the roots of a third order polynomial function
    static double[] CubicRoots(double[] coeffs)
    {
        double a = coeffs[0];   // x^3
        double b = coeffs[1];   // x^2
        double c = coeffs[2];   // x
        double d = coeffs[3];   // function (t^0)
                                // ax^3 + bx^2 + cx + d
        double f, g, h, j, k, m, p, q;

        if (a == 0)
            return LowerOrderRoots(b, c, d);

        b = b / a;
        c = c / a;
        d = d / a;
        m = (3 * c - b * b) / 9;
        k = (9 * b * c - 27 * d - 2 * b * b * b) / 54;
        h = m * m * m + k * k;

        double[] roots = new double[3];
        double bOver3 = b / 3;
        // There are 3 possibilities determined by the determinant (h > 0, h = 0, h < 0)
        if (h >= 0)
        {
            j = Math.Sqrt(h);
            p = k + j;
            q = k - j;
            // Math.Pow returns NaN for a negative base with a fractional exponent, so the cube
            // root is taken of the magnitude and the sign restored.
            f = Sign(p) * (Math.Pow(Math.Abs(p), 1.0 / 3.0));
            g = Sign(q) * (Math.Pow(Math.Abs(q), 1.0 / 3.0));
            h = f + g;
            roots[0] = (-bOver3) + h;
            roots[1] = -bOver3 - h / 2;
            roots[2] = -bOver3 - h / 2;

            // A nonzero imaginary part means the other two roots are complex, so they are marked
            // -1 as "no root".
            if (Math.Abs(Math.Sqrt(3) * (f - g) / 2) != 0)
            {
                roots[1] = -1;
                roots[2] = -1;
            }
        }
        else
        {
            // Here h < 0 forces m < 0, so this root is real and k/denom lies within Acos's range.
            double denom = Math.Sqrt(-(m * m * m));
            double theta = Math.Acos(k / denom);
            double temp = Math.Sqrt(-m);
            roots[0] = 2 * temp * Math.Cos(theta / 3) - bOver3;
            roots[1] = 2 * temp * Math.Cos((theta + 2 * Math.PI) / 3) - bOver3;
            roots[2] = 2 * temp * Math.Cos((theta + 4 * Math.PI) / 3) - bOver3;
        }

        return UnitRoots(roots);
    }

    // Roots of bx^2 + cx + d when the cubic term is zero, using the same -1 sentinel
    private static double[] LowerOrderRoots(double b, double c, double d)
    {
        double[] roots = new double[] { -1, -1, -1 };
        if (b != 0)
        {
            double disc = c * c - 4 * b * d;
            if (disc >= 0)
            {
                roots[0] = (-c + Math.Sqrt(disc)) / (2 * b);
                roots[1] = (-c - Math.Sqrt(disc)) / (2 * b);
            }
        }
        else if (c != 0)
        {
            roots[0] = -d / c;
        }
        return UnitRoots(roots);
    }

    // Every result is a curve parameter, so anything outside [0,1] becomes the -1 sentinel
    // that the caller rejects.
    static double[] UnitRoots(double[] roots)
    {
        for (int i = 0; i < 3; i++)
        {
            if (roots[i] < 0 || roots[i] > 1)
                roots[i] = -1;
        }
        return SortRoots(roots);
    }

    static double[] SortRoots(double[] array)
    {
        bool isSwapped;

        // Valid roots go first in ascending order and -1 sentinels go last, e.g. {-1, 0.7, 0.2}
        // becomes {0.2, 0.7, -1}.
        do
        {
            isSwapped = false;
            for (int i = 0; i < array.Length - 1; i++)
            {
                if ((array[i + 1] >= 0 && array[i] > array[i + 1]) ||
                    (array[i] < 0 && array[i + 1] >= 0))
                {
                    isSwapped = true;
                    double temp = array[i];
                    array[i] = array[i + 1];
                    array[i + 1] = temp;
                }
            }
        } while (isSwapped);

        return array;
    }

    static double Sign(double num)
    {
        if (num < 0)
            return -1;
        else
            return 1;
    }
}
