/// <summary>
/// Reports the bounding box of one Draco image as a range set, computed lazily. The first call to
/// GetMinimum, GetMaximum or IsValid runs ComputeBounds, which reads six float extremes from the
/// image's BoundsCalculator7 and caches the corners and a validity flag. Every later call returns
/// the cached values. Clear and Resize change nothing. Contains is a value test that does not use
/// the computed box.
/// </summary>
internal sealed class DracoImageBounds : IRangeSet
{
    private Vector3D2 minimum;
    private Vector3D2 maximum;
    private bool isValid;
    private bool isComputed;
    private ZenviNor.FileFormats.Draco.DracoImage image;
    private int index;

    public DracoImageBounds(ZenviNor.FileFormats.Draco.DracoImage image, int index)
        : this()
    {
        this.image = image;
        this.index = index;
    }

    /// <summary>
    /// Both corners start as Vector3D2.eqis, so each field has a value before ComputeBounds
    /// overwrites it.
    /// </summary>
    private DracoImageBounds()
    {
        isComputed = false;
        SetMinimum(Vector3D2.eqis);
        SetMaximum(Vector3D2.eqis);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Vector3D2 GetMinimum()
    {
        // isComputed is set here rather than inside ComputeBounds, so the guard at the top of
        // ComputeBounds only matters for direct calls.
        if (!isComputed)
        {
            ComputeBounds();
            isComputed = true;
        }
        return minimum;
    }

    private void SetMinimum(Vector3D2 value)
    {
        minimum = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Vector3D2 GetMaximum()
    {
        if (!isComputed)
        {
            ComputeBounds();
            isComputed = true;
        }
        return maximum;
    }

    private void SetMaximum(Vector3D2 value)
    {
        maximum = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsValid()
    {
        if (!isComputed)
        {
            ComputeBounds();
            isComputed = true;
        }
        return isValid;
    }

    private void SetValid(bool value)
    {
        isValid = value;
    }

    /// <summary>
    /// Rejects NaN, both infinities and the two extreme float values. For example, float.MaxValue
    /// returns false and 3.5f returns true.
    /// </summary>
    private bool IsFiniteValue(float value)
    {
        if (float.IsInfinity(value) || float.IsNaN(value) || value == float.MinValue)
        {
            return false;
        }
        return value != float.MaxValue;
    }

    private void ComputeBounds()
    {
        if (isComputed)
        {
            return;
        }
        BoundsCalculator7 bounds = image.fumg();
        // Calculate must run before the Get calls below, which read its results.
        bounds.Calculate();
        minimum = new Vector3D2((double)bounds.GetMinX(), (double)bounds.GetMinY(), (double)bounds.GetMinZ());
        maximum = new Vector3D2((double)bounds.GetMaxX(), (double)bounds.GetMaxY(), (double)bounds.GetMaxZ());
        // The corners are stored even when this is false, so callers should check IsValid before
        // trusting them.
        isValid = IsFiniteValue(bounds.GetMinX()) && IsFiniteValue(bounds.GetMinY()) && IsFiniteValue(bounds.GetMinZ()) && IsFiniteValue(bounds.GetMaxX()) && IsFiniteValue(bounds.GetMaxY()) && IsFiniteValue(bounds.GetMaxZ());
    }

    /// <summary>
    /// Clear and Resize are deliberately empty, so the cached bounds stay as computed.
    /// </summary>
    public void Clear()
    {
    }

    public void Resize(int size)
    {
    }

    public bool Contains(double value)
    {
        // True only within about 1e-4 of -1e20 or +1e20. At that magnitude neighbouring doubles
        // are thousands apart, so in practice only those two exact values match.
        return System.Math.Abs(value + 1e+20) < 9.999999747378752e-05 || System.Math.Abs(value - 1e+20) < 9.999999747378752e-05;
    }
}
