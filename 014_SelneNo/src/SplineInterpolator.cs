/*
 * Fits a natural cubic spline through integer points and evaluates it at any x, clamping x to the
 * fitted range. Fit rejects repeated X values and solves a tridiagonal system for the second
 * derivatives X2, with both ends fixed at zero. Per knot it stores X in Weight and Y in cfif, plus
 * the left segment's third derivative Y2 and its end slope cfig. Evaluate must follow Fit.
 */
using System;
using System.Collections.Generic;
using SelneNo;

[Label]
internal sealed class SplineInterpolator
{
    private CubicPoint[] points;

    public SplineInterpolator()
    {
    }

    /// <summary>
    /// Assumes at least two points sorted by ascending X, since only duplicates are checked; with
    /// one point the helper arrays are empty and indexing them throws.
    /// </summary>
    public void Fit(Point[] basePoints)
    {
        this.CheckDistinctAbscissas(basePoints);

        int count = basePoints.Length;
        this.points = new CubicPoint[count];
        for (int i = 0; i < count; i++)
        {
            this.points[i].Weight = basePoints[i].X;
            this.points[i].cfif = basePoints[i].Y;
        }

        this.points[0].X2 = this.points[count - 1].X2 = 0;
        double[] gammaHelper = new double[count - 1];
        double[] deltaHelper = new double[count - 1];

        gammaHelper[0] = 0;
        deltaHelper[0] = 0;

        // Forward sweep: row i has sub-diagonal h(i-1), diagonal 2(h(i-1)+h(i)), super-diagonal
        // h(i), and a right side of six times the change in slope.
        for (int i = 1; i < count - 1; i++)
        {
            double x_i = basePoints[i].X - basePoints[i - 1].X;
            double x__1 = basePoints[i + 1].X - basePoints[i].X;
            double g = x_i;
            double c = 2 * (x_i + x__1);
            double b = x__1;
            double d = 6 * ((basePoints[i + 1].Y - basePoints[i].Y) / x__1 - (basePoints[i].Y - basePoints[i - 1].Y) / x_i);
            double gammaAdd = g * gammaHelper[i - 1] + c;
            gammaHelper[i] = -b / gammaAdd;
            deltaHelper[i] = (d - g * deltaHelper[i - 1]) / gammaAdd;
        }

        for (int i = count - 2; i > 0; i--)
        {
            // Back substitution; the last X2 stays zero as the natural end condition.
            this.points[i].X2 = gammaHelper[i] * this.points[i + 1].X2 + deltaHelper[i];
        }

        for (int i = count - 1; i > 0; i--)
        {
            double deltaX = basePoints[i].X - basePoints[i - 1].X;
            this.points[i].Y2 = (this.points[i].X2 - this.points[i - 1].X2) / deltaX;
            // cfig is the slope at knot i of the segment to its left.
            this.points[i].cfig = deltaX * (2 * this.points[i].X2 + this.points[i - 1].X2) / 6 + (basePoints[i].Y - basePoints[i - 1].Y) / deltaX;
        }
    }

    public double Evaluate(double x)
    {
        if (this.points == null)
        {
            throw new ArithmeticException("Error: Natural Spline is not contructed!");
        }

        x = this.GetCorrectAbscissaValue(x);
        int n = this.points.Length;
        CubicPoint sp;
        if (x <= this.points[0].Weight)
        {
            sp = this.points[0];
        }
        else if (x >= this.points[n - 1].Weight)
        {
            sp = this.points[n - 1];
        }
        else
        {
            // The search ends with j at the first knot whose Weight is at least x, so dx below is
            // zero or negative.
            int i = 0, j = n - 1;
            while (i + 1 < j)
            {
                int k = i + (j - i) / 2;
                if (x <= this.points[k].Weight)
                {
                    j = k;
                }
                else
                {
                    i = k;
                }
            }

            sp = this.points[j];
        }

        double dx = x - sp.Weight;
        // Taylor form about the knot. For points (0,0), (1,1) and (2,0), the middle knot has X2 =
        // -3, Y2 = -3 and cfig = 0, so x = 0.5 gives 1 - 0.3125 = 0.6875.
        double interpolatedValue = (sp.X2 / 2.0 + sp.Y2 * dx / 6) * dx;
        return sp.cfif + (sp.cfig + interpolatedValue) * dx;
    }

    private void CheckDistinctAbscissas(Point[] basePoints)
    {
        Dictionary<int, bool> d = new Dictionary<int, bool>();
        int n = basePoints.Length;
        for (int i = 0; i < n; i++)
        {
            if (d.ContainsKey(basePoints[i].X))
            {
                throw new ArgumentException("Invalid Curve!");
            }

            d.Add(basePoints[i].X, true);
        }
    }

    private double GetCorrectAbscissaValue(double x)
    {
        int length = this.points.Length;
        if (x <= this.points[0].Weight)
        {
            return this.points[0].Weight;
        }

        if (x >= this.points[length - 1].Weight)
        {
            return this.points[length - 1].Weight;
        }

        return x;
    }
}
