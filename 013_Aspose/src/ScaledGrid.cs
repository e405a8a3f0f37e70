/*
 * Holds a radius and a resolution and builds a grid from them through MatrixMath.v. Both setters
 * normalize their input: the radius passes through MatrixMath.nwk, and the resolution is clamped
 * to at least 0.001. The parameterless constructor keeps the defaults of 5 and 1.0 without
 * normalizing them.
 */
using System;
using System.Runtime.CompilerServices;

internal class ScaledGrid : FilterSettings, IGrid, ICounter
{
    private int m_blurRadius = 5;

    private double m_resolution = 1.0;

    public ScaledGrid(int radius, double resolution)
    {
        this.SetRows(radius);
        this.SetScale(resolution);
    }

    public ScaledGrid()
        : base()
    {
    }

    [SpecialName]
    public override double[,] Grid()
    {
        return MatrixMath.v(this.NextId(), this.Scale());
    }

    [SpecialName]
    public virtual int NextId()
    {
        return this.m_blurRadius;
    }

    public virtual void SetRows(int v)
    {
        this.m_blurRadius = MatrixMath.nwk(v);
    }

    [SpecialName]
    public virtual double Scale()
    {
        return this.m_resolution;
    }

    public virtual void SetScale(double v)
    {
        // For example, 0 or -2 becomes 0.001, while 2.5 stays 2.5.
        this.m_resolution = Math.Max(0.001, v);
    }

    [SpecialName]
    public int Total()
    {
        // Integer division, so a radius of 5 gives 2 and a radius of 4 also gives 2.
        return this.NextId() / 2;
    }

    public void ResizeRows(int radius)
    {
        this.SetRows(radius);
    }
}
