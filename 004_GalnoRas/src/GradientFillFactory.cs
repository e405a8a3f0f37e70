/*
 * Abstract base for gradient fill handlers, with Draw and Fill left to subclasses; Create picks
 * the concrete subclass from the MeshMode.
 */
using System;
using System.Drawing;

internal abstract class GradientFillFactory
{
    [MarkerAttribute2(true)]
    public abstract void Draw(BinaryDataReader reader, int count);

    [MarkerAttribute2(true)]
    public abstract CloneableNode Fill(PointF[] points, ArgbColor3[] colors);

    public static GradientFillFactory Create(MeshMode mode)
    {
        if (mode == MeshMode.HorizontalRect)
        {
            return new ShapeGeometryFactory();
        }
        if (mode == MeshMode.VerticalRect)
        {
            return new RotatedPageTransform();
        }
        // Any mode other than HorizontalRect, VerticalRect or Triangle throws
        // InvalidOperationException.
        if (mode != MeshMode.Triangle)
        {
            throw new InvalidOperationException("Unexpected gradient fill mode.");
        }
        return new IndexedShapeReader();
    }
}
