/*
 * Computes an image's 3D bounding box lazily. The first call to GetMinimum, GetMaximum or
 * __n51d14b77e6f2caff437c9242 runs ParseBounds, which asks the image's viewport calculator for its
 * six extents and stores them as two double vectors. It also records whether all six extents pass
 * IsFinite. Later calls return the stored values without calculating again.
 */
using System;
using ZenviNor.FileFormats.Sat;

internal sealed class BRepBoundsInfo : IRangeSet
{
    private Vector3D2 minimum;

    private Vector3D2 maximum;

    private bool isValid;
    
    private bool isParsed;

    private BRepImage image;

    private int index;

    /// <summary>
    /// Initializes a new instance of the <see cref="BRepBoundsInfo"/> class.
    /// </summary>
    /// <param name="image"></param>
    /// <param name="index"></param>
    public BRepBoundsInfo(BRepImage image, int index) : this()
    {
        this.image = image;
        this.index = index;
    }

    /// <summary>
    /// Both corners start as Vector3D2.eqis with isParsed false, so the first getter call always
    /// triggers the calculation.
    /// </summary>
    private BRepBoundsInfo()
    {
        this.isParsed = false;
        this.SetMinimum(Vector3D2.eqis);
        this.SetMaximum(Vector3D2.eqis);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Vector3D2 GetMinimum()
    {
        if (!isParsed)
        {
            ParseBounds();
            isParsed = true;
        }

        return this.minimum;
    }

    private void SetMinimum(Vector3D2 value)
    {
        this.minimum = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Vector3D2 GetMaximum()
    {
        if (!isParsed)
        {
            ParseBounds();
            isParsed = true;
        }

        return this.maximum;
    }

    private void SetMaximum(Vector3D2 value)
    {
        this.maximum = value;
    }

    [System.Runtime.CompilerServices.SpecialName]

    public bool __n51d14b77e6f2caff437c9242()
    {
        if (!isParsed)
        {
            ParseBounds();
            isParsed = true;
        }

        return this.isValid;
    }

    private void SetValid(bool value)
    {
        this.isValid = value;
    }

    /// <summary>
    /// Rejects infinities, NaN, float.MinValue and float.MaxValue, so an extent left at either
    /// extreme marks the bounds as not valid.
    /// </summary>
    private bool IsFinite(float value)
    {
        return !float.IsInfinity(value) && !float.IsNaN(value) && value != float.MinValue && value != float.MaxValue;
    }

    /// <summary>
    /// Computes the bounds of the image.
    /// </summary>
    private void ParseBounds()
    {
        if (isParsed)
        {
            return;
        }

        // Calculate must run before the Get calls read the extents. The corners use the floats
        // widened to double, while the validity check tests the float values.
        BoundsCalculator4 viewport = image.GetViewport();
        viewport.Calculate();
        this.minimum = new Vector3D2((double)viewport.GetMinX(), (double)viewport.GetMinY(), (double)viewport.GetMinZ());
        this.maximum = new Vector3D2((double)viewport.GetMaxX(), (double)viewport.GetMaxY(), (double)viewport.GetMaxZ());
        this.isValid = IsFinite(viewport.GetMinX()) && (IsFinite(viewport.GetMinY()) && IsFinite(viewport.GetMinZ()) && IsFinite(viewport.GetMaxX()) && IsFinite(viewport.GetMaxY())) && IsFinite(viewport.GetMaxZ());
    }

    public void Clear()
    {
    }

    public void Resize(int size)
    {
    }

    /// <summary>
    /// True when value is within 0.0001 of +1E+20 or -1E+20. Neighbouring doubles near 1E+20 are
    /// 16384 apart, so only the exact values match: 1E+20 gives true, 0 gives false.
    /// </summary>
    public bool Contains(double value)
    {
        return Math.Abs(value + 1E+20) < (double)0.0001f || Math.Abs(value - 1E+20) < (double)0.0001f;
    }
}
