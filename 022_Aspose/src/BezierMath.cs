using System;
using System.Collections.Generic;
using Aspose.PSD;

/// <summary>
/// Helper class for cubic curve math
/// </summary>
internal static class BezierMath
{
    #region functions
    /// <summary>
    /// Solves a linear equation of the form a*x+b=0
    /// </summary>
    /// <param name="a">The a coefficient.</param>
    /// <param name="b">The b coefficient.</param>
    /// <returns>List of solutions in the 0&lt;=x&lt;=1 range</returns>
    public static double[] SolveLinear(double a, double b)
    {
        // Division comes before the zero check, so a near-zero a yields infinity or NaN here but
        // is then rejected by the guard below.
        double solution = -b / a;
        // Only roots in the curve parameter range 0..1 are kept; a degenerate equation (|a| under
        // 1e-5) reports no root rather than dividing by zero.
        if (Math.Abs(a) < 0.00001 || solution < 0 || solution > 1)
        {
            return new double[] { };
        }

        return new[] { solution };
    }

    /// <summary>
    /// Solves the equation of the third degree a*x^3 + b*x^2 +c*x + d = 0
    /// </summary>
    /// <param name="equation">Array containing parameters of the equation, where a == equation[0], b == equation[1] etc.</param>
    /// <returns>List of solutions; complex roots are reported as -1</returns>
    public static double[] SolveCubic(double[] equation)
    {
        // A vanishing cubic term drops to the quadratic solver, which in turn drops to the linear
        // one.
        if (Math.Abs(equation[0]) < 0.00001)
        {
            return SolveQuadratic(equation[1], equation[2], equation[3]);
        }

        // Dividing through by the leading coefficient gives the monic form x^3 + b*x^2 + c*x + d
        // used by the q/r substitution below.
        double b = equation[1] / equation[0];
        double c = equation[2] / equation[0];
        double d = equation[3] / equation[0];

        var q = (3.0 * c - b * b) / 9.0;
        var r = (9.0 * b * c - 27.0 * d - 2.0 * (b * b * b)) / 54.0;
        double[] solutions = new double[3];

        var dStep = q * q * q + r * r;
        // A non-negative discriminant means one real root (or repeated roots); a negative one
        // means three distinct real roots, handled by the trigonometric form.
        if (dStep >= 0)
        {
            var sqDStep = Math.Sqrt(dStep);
            // Math.Pow returns NaN for a negative base, so the cube root is taken of the magnitude
            // and the sign restored.
            var s = Math.Sign(r + sqDStep) * Math.Pow(Math.Abs(r + sqDStep), 1.0 / 3.0);
            var t = Math.Sign(r - sqDStep) * Math.Pow(Math.Abs(r - sqDStep), 1.0 / 3.0);

            solutions[0] = -b / 3.0 + (s + t);
            solutions[1] = -b / 3.0 - (s + t) / 2.0;
            solutions[2] = -b / 3.0 - (s + t) / 2.0;
            double imaginaryPart = Math.Abs(Math.Sqrt(3) * (s - t) / 2);
            // When the conjugate pair has a noticeable imaginary part, both slots are set to -1,
            // which callers filtering on 0..1 discard.
            if (Math.Abs(imaginaryPart) > 0.00001)
            {
                solutions[1] = -1;
                solutions[2] = -1;
            }
        }
        else
        {
            // Here q is negative, so -q^3 is positive and the square root is real.
            var th = Math.Acos(r / Math.Sqrt(-Math.Pow(q, 3.0)));
            var sqq = Math.Sqrt(-q);
            solutions[0] = 2 * sqq * Math.Cos(th / 3.0) - b / 3.0;
            solutions[1] = 2 * sqq * Math.Cos((th + 2 * Math.PI) / 3.0) - b / 3.0;
            solutions[2] = 2 * sqq * Math.Cos((th + 4 * Math.PI) / 3.0) - b / 3.0;
        }

        return solutions;
    }

    /// <summary>
    /// Solves a quadratic equation of the form a*x^2 + b*x + c = 0
    /// </summary>
    /// <param name="a">The a coefficient.</param>
    /// <param name="b">The b coefficient.</param>
    /// <param name="c">The c part coefficient.</param>
    /// <returns>List of real solutions</returns>
    public static double[] SolveQuadratic(double a, double b, double c)
    {
        if (Math.Abs(a) < 0.00001)
        {
            return SolveLinear(b, c);
        }

        double delta = b * b - 4 * a * c;
        // A near-zero discriminant is treated as one double root, returned once.
        if (Math.Abs(delta) < 0.00001)
        {
            return new[] { -b / (2 * a) };
        }

        if (delta > 0)
        {
            var sqDelta = Math.Sqrt(delta);
            return new[] { (-b - sqDelta) / (2 * a), (-b + sqDelta) / (2 * a) };
        }

        // A negative discriminant has no real roots, so the result is empty.
        return new double[] { };
    }

    /// <summary>
    /// Finds the intersections of a cubic curve with a line segment.
    /// </summary>
    /// <param name="coefA">The X coefficients of the curve.</param>
    /// <param name="coefB">The Y coefficients of the curve.</param>
    /// <param name="cStartX">The line start X.</param>
    /// <param name="horizontalLineStartY">The line start Y.</param>
    /// <param name="cEndX">The line end X.</param>
    /// <param name="horizontalLineEndY">The line end Y.</param>
    /// <returns>The intersection points keyed by the curve parameter.</returns>
    public static Dictionary<double, PointF> IntersectCurves(
       double[] coefA,
       double[] coefB,
       double cStartX,
       double horizontalLineStartY,
       double cEndX,
       double horizontalLineEndY)
    {
        // The line is written in implicit form yDistance*x + xDistance*y + k = 0; substituting the
        // curve polynomials x(t) and y(t) yields a cubic in t.
        var yDistance = horizontalLineStartY - horizontalLineEndY;
        var xDistance = cEndX - cStartX;

        var interpolationEquation = new double[]
       {
          yDistance * coefA[0] + xDistance * coefB[0],
          yDistance * coefA[1] + xDistance * coefB[1],
          yDistance * coefA[2] + xDistance * coefB[2],
          yDistance * coefA[3] + xDistance * coefB[3] + cStartX * (horizontalLineEndY - horizontalLineStartY) - horizontalLineStartY * (cEndX - cStartX)
       };

        var solutions = SolveCubic(interpolationEquation);
        var results = new Dictionary<double, PointF>();
        for (var i = 0; i < solutions.Length; i++)
        {
            // Rounding to 14 digits snaps values like 1.0000000000000002 back into range before
            // the 0..1 check.
            var t = Math.Round(solutions[i], 14);

            // This drops the -1 placeholders for complex roots and any NaN from the solver.
            if (t < 0 || t > 1 || double.IsNaN(t))
            {
                continue;
            }

            var tp2 = t * t;
            var tp3 = tp2 * t;
            var xAt = coefA[0] * tp3 + coefA[1] * tp2 + coefA[2] * t + coefA[3];
            var yAt = coefB[0] * tp3 + coefB[1] * tp2 + coefB[2] * t + coefB[3];

            double distFraction;
            // For a nearly vertical segment (x span 0.1 or less), position along the segment is
            // measured on y to avoid dividing by a tiny x span.
            if (Math.Abs(cEndX - cStartX) > 0.1)
            {
                distFraction = (xAt - cStartX) / (cEndX - cStartX);
            }
            else
            {
                distFraction = (yAt - horizontalLineStartY) / (horizontalLineEndY - horizontalLineStartY);
            }

            // The intersection counts only if it lies between the segment ends, not on the
            // infinite line.
            if (distFraction >= 0d && distFraction <= 1d)
            {
                var val = new PointF((float)xAt, (float)yAt);
                // Keyed by t, so a repeated root overwrites the earlier entry instead of adding a
                // duplicate.
                results[t] = val;
            }
        }

        return results;
    }

    /// <summary>
    /// Calculates the cubic polynomial coefficients.
    /// </summary>
    /// <param name="point0">The point0.</param>
    /// <param name="point1">The point1.</param>
    /// <param name="point2">The point2.</param>
    /// <param name="point3">The point3.</param>
    /// <returns>System.Double[].</returns>
    public static double[] CubicCoefficients(double point0, double point1, double point2, double point3)
    {
        // Power-basis coefficients [t^3, t^2, t, 1] of the cubic Bezier; for example points
        // 0,0,1,1 give [-2, 3, 0, 0].
        return new[] { -point0 + 3 * point1 + -3 * point2 + point3, 3 * point0 - 6 * point1 + 3 * point2, -3 * point0 + 3 * point1, point0 };
    }
    #endregion
}
