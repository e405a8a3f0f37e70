/*
 * Keeps a size (default 3, passed through JM.iqi when set) and a scale clamped to at least 0, and
 * builds a matrix from them.
 */
using System;

internal sealed class SplineSettings : ScaledMatrix
{
    private double scale;

    private int size = 3;

    public SplineSettings(int size, double scale)
    {
        SetSize(size);
        SetScale(scale);
    }

    public SplineSettings()
    {
    }

    public override double[,] BuildMatrix()
    {
        // Example: size 3 with scale 0 takes this branch; size 4, or any scale above 0, goes to
        // JM.c.
        if (GetCount() <= 3 && !(GetScale() > 0.0))
        {
            return CreateIdentity();
        }

        return JM.c(GetCount(), GetScale());
    }

    public override int GetCount()
    {
        return size;
    }

    public override void SetSize(int value)
    {
        size = JM.iqi(value);
    }

    public override double GetScale()
    {
        return scale;
    }

    public override void SetScale(double value)
    {
        scale = Math.Max(0.0, value);
    }

    internal override double[,] CreateIdentity()
    {
        return JM.d();
    }
}
