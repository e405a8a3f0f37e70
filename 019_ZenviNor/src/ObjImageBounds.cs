/*
 * Lazily computes the 3D bounding box of an ObjImage. The first call to GetMinimum, GetMaximum or
 * IsValid runs the image's bounds calculator once. It converts the calculator's float extremes to
 * Vector3D2 and caches them together with a validity flag. Later calls return the cached values.
 */
using System;

using ZenviNor.FileFormats.Obj;

internal sealed class ObjImageBounds : IRangeSet
{
    private Vector3D2 minimum;

    private Vector3D2 maximum;

    /// <summary>
    /// True only when all six extremes are finite and none equals float.MinValue or float.MaxValue.
    /// </summary>
    private bool isValid;

    private bool isCalculated;

    private ObjImage objImage;

    private int groupKey;

    public ObjImageBounds(ObjImage objImage, int groupKey) : this()
    {
        this.objImage = objImage;
        this.groupKey = groupKey;
    }

    /// <summary>
    /// Both corners hold Vector3D2.eqis until the first bounds calculation replaces them.
    /// </summary>
    private ObjImageBounds()
    {
        this.isCalculated = false;
        this.SetMinimum(Vector3D2.eqis);
        this.SetMaximum(Vector3D2.eqis);
    }

    public Vector3D2 GetMinimum()
    {
        // Callers set isCalculated after CalculateBounds returns, so the calculator runs at most
        // once per instance through these getters.
        if (!this.isCalculated)
        {
            this.CalculateBounds();
            this.isCalculated = true;
        }
        return this.minimum;
    }

    private void SetMinimum(Vector3D2 value)
    {
        this.minimum = value;
    }

    public Vector3D2 GetMaximum()
    {
        if (!this.isCalculated)
        {
            this.CalculateBounds();
            this.isCalculated = true;
        }
        return this.maximum;
    }

    private void SetMaximum(Vector3D2 value)
    {
        this.maximum = value;
    }

    public bool IsValid()
    {
        if (!this.isCalculated)
        {
            this.CalculateBounds();
            this.isCalculated = true;
        }
        return this.isValid;
    }

    private void SetIsValid(bool value)
    {
        this.isValid = value;
    }

    private bool IsFiniteValue(float value)
    {
        // float.MinValue and float.MaxValue are treated like infinity and NaN, so any such bound
        // makes the box invalid.
        return !float.IsInfinity(value) && !float.IsNaN(value) && value != float.MinValue && value != float.MaxValue;
    }

    private void CalculateBounds()
    {
        if (this.isCalculated)
        {
            return;
        }

        ObjBoundsCalculator calculator = this.objImage.gfwi();
        calculator.Calculate();
        this.minimum = new Vector3D2((double) calculator.GetMinX(), (double) calculator.GetMinY(), (double) calculator.GetMinZ());
        this.maximum = new Vector3D2((double) calculator.GetMaxX(), (double) calculator.GetMaxY(), (double) calculator.GetMaxZ());
        this.isValid = this.IsFiniteValue(calculator.GetMinX()) && this.IsFiniteValue(calculator.GetMinY()) && this.IsFiniteValue(calculator.GetMinZ()) && this.IsFiniteValue(calculator.GetMaxX()) && this.IsFiniteValue(calculator.GetMaxY()) && this.IsFiniteValue(calculator.GetMaxZ());
    }

    /// <summary>
    /// Clear and Resize do nothing.
    /// </summary>
    public void Clear() { }

    public void Resize(int flags)
    {
    }

    public bool Contains(double size)
    {
        // Near 1e20, neighbouring doubles are far more than 0.0001 apart, so this holds only for
        // exactly 1e20 or -1e20.
        return Math.Abs(size + 1e+20) < 0.0001f || Math.Abs(size - 1e+20) < 0.0001f;
    }
}
