/*
 * Holds blur parameters (shift, spread, pass count and opacity) on top of SizedFilter. It derives
 * a kernel size from the spread, rescales shift and spread by a matrix, and clones itself field by
 * field.
 */
using System;
using System.Drawing.Drawing2D;

internal sealed class BlurSettings : SizedFilter, ICloneable
{
    private float shiftX;
    private float shiftY;
    private float spreadX;
    private float spreadY;
    private int passes;
    /// <summary>
    /// Opacity starts at 1, while every other field starts at zero.
    /// </summary>
    private float opacity = 1f;

    public float GetShiftX()
    {
        return shiftX;
    }

    public void SetShiftX(float value)
    {
        shiftX = value;
    }

    public float GetShiftY()
    {
        return shiftY;
    }

    public void SetShiftY(float value)
    {
        shiftY = value;
    }

    public float GetSpreadX()
    {
        return spreadX;
    }

    public void SetSpreadX(float value)
    {
        spreadX = value;
    }

    public float GetSpreadY()
    {
        return spreadY;
    }

    public void SetSpreadY(float value)
    {
        spreadY = value;
    }

    public int GetPasses()
    {
        return passes;
    }

    public void SetPasses(int value)
    {
        passes = value;
    }

    public float GetOpacity()
    {
        return opacity;
    }

    public void SetOpacity(float value)
    {
        opacity = value;
    }

    public int GetKernelSize()
    {
        // Uses the larger spread: size = 2 × ceil(3 × spread) + 1, which is odd for any
        // non-negative spread; e.g. spread 1.5 gives 2 × 5 + 1 = 11.
        return (int)(2d * Math.Ceiling((double)(3f * Math.Max(GetSpreadX(), GetSpreadY()))) + 1d);
    }

    public void ApplyTransform(Matrix matrix)
    {
        // Only the diagonal entries Elements[0] and Elements[3] are used; the off-diagonal and
        // translation entries do not affect shift or spread.
        SetShiftX(GetShiftX() * matrix.Elements[0]);
        SetShiftY(GetShiftY() * matrix.Elements[3]);
        SetSpreadX(GetSpreadX() * matrix.Elements[0]);
        SetSpreadY(GetSpreadY() * matrix.Elements[3]);
    }

    public object Clone()
    {
        // Only the six fields declared in this class are copied onto the new instance.
        BlurSettings copy = new BlurSettings();
        copy.SetShiftX(GetShiftX());
        copy.SetShiftY(GetShiftY());
        copy.SetPasses(GetPasses());
        copy.SetOpacity(GetOpacity());
        copy.SetSpreadX(GetSpreadX());
        copy.SetSpreadY(GetSpreadY());
        return copy;
    }
}
