/*
 * Mutable 2D point that can be moved by an offset or mapped in place through an affine matrix.
 * Duplicate and Clone build new points from the coordinates alone, so the copy's layer reference
 * stays unset.
 */
using System;

internal sealed class Point2D5 : IGeometry, ICloneable
{
    private double posX;
    private double posY;
    private ItemCollection6 layer;

    public Point2D5(double x, double y)
    {
        posX = x;
        posY = y;
    }

    public double GetPosX() => posX;

    public void SetPosX(double value)
    {
        posX = value;
    }

    public double GetPosY() => posY;

    public void SetPosY(double value)
    {
        posY = value;
    }

    internal ItemCollection6 GetLayer() => layer;

    internal void SetLayer(ItemCollection6 value)
    {
        layer = value;
    }

    public IGeometry Duplicate() => new Point2D5(posX, posY);

    public void Translate(double dX, double dY)
    {
        posX += dX;
        posY += dY;
    }

    public void ApplyTransform(AffineMatrix m)
    {
        // The mapped coordinates are written back into the same fields through the out parameters.
        m.TransformPoint(posX, posY, out posX, out posY);
    }

    public object Clone() => new Point2D5(posX, posY);
}
