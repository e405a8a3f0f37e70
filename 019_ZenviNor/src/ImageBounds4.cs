/*
 * Reports an axis-aligned box for an IfcImage, computed lazily. The first call to GetMinimum,
 * GetMaximum or IsValid asks the image's bounds calculator for six coordinates and caches them,
 * and later calls return the cached values. The box counts as valid only when every coordinate
 * passes IsFinite. Clear and Resize do nothing, and Contains ignores the box, matching only values
 * at ±1e20.
 */
using System;
using System.Runtime.CompilerServices;
using ZenviNor.FileFormats.Ifc;

internal sealed class ImageBounds4 : IRangeSet
{
    private Vector3D2 minimum;
    private Vector3D2 maximum;
    private bool isValid;
    private bool computed;
    private readonly IfcImage image;
    private readonly int textureIndex;

    public ImageBounds4(IfcImage image, int textureIndex)
        : this()
    {
        this.image = image;
        this.textureIndex = textureIndex;
    }

    /// <summary>
    /// Until Compute runs, both corners hold Vector3D2.Zero and isValid keeps its default of false.
    /// </summary>
    private ImageBounds4()
    {
        this.computed = false;
        this.SetMinimum(Vector3D2.Zero);
        this.SetMaximum(Vector3D2.Zero);
    }

    [SpecialName]
    public Vector3D2 GetMinimum()
    {
        if (!computed)
        {
            Compute();
            computed = true;
        }
        return minimum;
    }
    private void SetMinimum(Vector3D2 value)
    {
        minimum = value;
    }
    [SpecialName]
    public Vector3D2 GetMaximum()
    {
        if (!computed)
        {
            Compute();
            computed = true;
        }
        return maximum;
    }
    private void SetMaximum(Vector3D2 value)
    {
        maximum = value;
    }

    [SpecialName]
    public bool IsValid()
    {
        if (!computed)
        {
            Compute();
            computed = true;
        }
        return this.isValid;
    }

    private void SetValid(bool value)
    {
        isValid = value;
    }
    /// <summary>
    /// Besides infinities and NaN, it rejects float.MinValue and float.MaxValue, so a calculator
    /// reporting either extreme yields an invalid box.
    /// </summary>
    private bool IsFinite(float f)
    {
        if (float.IsInfinity(f))
        {
            return false;
        }
        if (float.IsNaN(f))
        {
            return false;
        }
        if (f == float.MinValue)
        {
            return false;
        }
        if (f == float.MaxValue)
        {
            return false;
        }
        return true;
    }
    private void Compute()
    {
        // Compute never sets the flag itself; each caller sets computed after it returns.
        if (computed)
        {
            return;
        }

        IfcBoundsCalculator origPos = this.image.GetBoundsCalculator();
        minimum = new Vector3D2(origPos.GetMinX(), origPos.GetMinY(), origPos.GetMinZ());
        maximum = new Vector3D2(origPos.GetMaxX(), origPos.GetMaxY(), origPos.GetMaxZ());
        isValid = IsFinite(origPos.GetMinX())
            && IsFinite(origPos.GetMinY())
            && IsFinite(origPos.GetMinZ())
            && IsFinite(origPos.GetMaxX())
            && IsFinite(origPos.GetMaxY())
            && IsFinite(origPos.GetMaxZ());
    }

    public void Clear()
    {
    }

    public void Resize(int index)
    {
    }

    public bool Contains(double value)
    {

        // The tolerance is 0.0001 widened from float, roughly 1e-4. Doubles near 1e20 lie 16384
        // apart, so only exactly -1e20 or 1e20 match: Contains(-1e20) is true, while Contains(1e20
        // + 16384) and Contains(0) are false.
        if (Math.Abs(value - (-1e+20)) < (double)((float)0.0001))
        {
            return true;
        }
        return Math.Abs(value - (1e+20)) < (double)((float)0.0001);
    }

}
