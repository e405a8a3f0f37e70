/*
 * Holds one mutable set of drawing settings (transform, clip, position, scale, colors, style, pen
 * and current point) as public fields that callers read and write directly. The constructor sets a
 * neutral starting state.
 */
using System;

internal sealed class GraphicsState4
{
    public Matrix3x3 Transform;
    public Point3D4 Clip;
    public double PositionX;
    public double PositionY;
    public double Rotation;
    public double Shear;
    public double ScaleX;
    public double Skew;
    public double ScaleY;
    public string Label;
    public ulong Flags;
    public LineCapStyle LineCap;
    public int StartIndex;
    public int EndIndex;
    public uint ForeColor;
    public uint BackColor;
    public int Style;
    public DrawMode Mode;

    public int Level;
    public PackedRecord6 Pen;
    public Point3D4 CurrentPoint;

    public GraphicsState4()
    {
        Transform = new Matrix3x3();
        // Only the diagonal is set to 1, and array allocation leaves the other entries at 0, so
        // the result is the identity matrix and an untouched state applies no transform.
        Transform.matrix = new double[3, 3];
        Transform.matrix[0, 0] = 1;
        Transform.matrix[1, 1] = 1;
        Transform.matrix[2, 2] = 1;
        Clip = new Point3D4();

        PositionX = 0;
        PositionY = 0;
        Rotation = 0;
        Shear = 0;
        // Scale factors start at 1 so that scaling leaves sizes unchanged.
        ScaleX = 1;
        ScaleY = 1;
        Skew = 0;
        Label = String.Empty;
        Flags = 0;
        LineCap = default(LineCapStyle);
        // Both indices start at -1, which lies outside the range of any zero-based index.
        StartIndex = -1;
        EndIndex = -1;
        ForeColor = 0;
        BackColor = 0;
        Style = 0;
        Mode = default(DrawMode);

        Pen.prefix = 0;
        Pen.weight = 0;
        Pen.suffix = 0;
    }
}
