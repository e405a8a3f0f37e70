/*
 * Fits a natural cubic spline, with zero second derivative at both ends, through points with
 * integer X, and evaluates it. ComputeSpline solves the tridiagonal system for the second
 * derivatives by a forward sweep and back substitution. It then stores for each node its x
 * (Depth), its y (Left), its second derivative (Right), its derivative (Top) and the third
 * derivative over the interval to its left (Bottom). Interpolate needs ComputeSpline to run first.
 * It clamps x to the node range and expands the cubic around the first node at or right of x.
 */
using System;
using System.Collections.Generic;

/// <summary>Natural cubic spline through a set of points.</summary>
[StringValue]
internal sealed class CubicSplineInterpolator
{
    private Extent2[] nodes;

    public void ComputeSpline(ZenviNor.Point[] points)
    {
        this.ValidateDistinctX(points);
        int count = points.Length;
        this.nodes = new Extent2[count];
        for (int i = 0; i < count; i++)
        {
            this.nodes[i].Depth = points[i].X;
            this.nodes[i].Left = points[i].Y;
        }

        this.nodes[0].Right = 0d;
        this.nodes[count - 1].Right = 0d;

        double[] alpha = new double[count - 1];
        double[] beta = new double[count - 1];
        alpha[0] = 0d;
        beta[0] = 0d;
        // Forward sweep: each row becomes Right[i] = alpha[i]·Right[i+1] + beta[i]. alpha[0] and
        // beta[0] are 0 because Right[0] is fixed at 0.
        for (int i = 1; i < count - 1; i++)
        {
            double previousStep = points[i].X - points[i - 1].X;
            double nextStep = points[i + 1].X - points[i].X;
            double diagonal = 2d * (previousStep + nextStep);
            double rightSide = 6d * ((points[i + 1].Y - points[i].Y) / nextStep - (points[i].Y - points[i - 1].Y) / previousStep);
            double divisor = previousStep * alpha[i - 1] + diagonal;
            alpha[i] = -nextStep / divisor;
            beta[i] = (rightSide - previousStep * beta[i - 1]) / divisor;
        }

        // Back substitution from the last inner node; both endpoints keep 0.
        for (int i = count - 2; i > 0; i--)
        {
            this.nodes[i].Right = alpha[i] * this.nodes[i + 1].Right + beta[i];
        }

        // With two points the loops above do nothing, so Bottom is 0 and Top is the chord slope.
        // For (0,0) and (2,4), x = 1 gives 4 + 2·(−1) = 2.
        for (int i = count - 1; i > 0; i--)
        {
            double step = points[i].X - points[i - 1].X;
            this.nodes[i].Bottom = (this.nodes[i].Right - this.nodes[i - 1].Right) / step;
            this.nodes[i].Top = step * (2d * this.nodes[i].Right + this.nodes[i - 1].Right) / 6d + (points[i].Y - points[i - 1].Y) / step;
        }
    }

    public double Interpolate(double x)
    {
        if (this.nodes == null)
        {
            throw new ArithmeticException(ResourceStrings2.GetString(-923785126));
        }

        x = this.ClampToRange(x);
        int count = this.nodes.Length;
        Extent2 node;
        if (x <= this.nodes[0].Depth)
        {
            node = this.nodes[0];
        }
        else if (x >= this.nodes[count - 1].Depth)
        {
            node = this.nodes[count - 1];
        }
        else
        {
            // Finds the first node at or right of x. The search assumes points were given in
            // ascending X; ValidateDistinctX rejects only repeated X.
            int low = 0;
            int high = count - 1;
            while (low + 1 < high)
            {
                int middle = low + (high - low) / 2;
                if (x <= this.nodes[middle].Depth)
                {
                    high = middle;
                }
                else
                {
                    low = middle;
                }
            }

            node = this.nodes[high];
        }

        // offset is zero or negative, so this is the interval's cubic expanded around its right
        // node: y + Top·d + Right·d²/2 + Bottom·d³/6.
        double offset = x - node.Depth;
        double curvature = (node.Right * 0.5 + node.Bottom * offset / 6d) * offset;
        return node.Left + (node.Top + curvature) * offset;
    }

    private void ValidateDistinctX(ZenviNor.Point[] points)
    {
        Dictionary<int, bool> seen = new Dictionary<int, bool>();
        for (int i = 0; i < points.Length; i++)
        {
            if (seen.ContainsKey(points[i].X))
            {
                throw new ArgumentException(ResourceStrings2.GetString(-923785154));
            }

            seen.Add(points[i].X, true);
        }
    }

    private double ClampToRange(double x)
    {
        int count = this.nodes.Length;
        if (x <= this.nodes[0].Depth)
        {
            return this.nodes[0].Depth;
        }

        if (x >= this.nodes[count - 1].Depth)
        {
            return this.nodes[count - 1].Depth;
        }

        return x;
    }
}
