/// <summary>
/// Holds three arrays (segment scale info, scales and offsets) with plain getters and setters. The
/// setters keep the given array reference, and nothing checks that the lengths match.
/// </summary>
internal abstract class SegmentCollectionBase : TransformedElement
{
    private float[] _offsets;
    private float[] _scales;
    private UnitScaleInfo[] _segments;

    public UnitScaleInfo[] GetSegments()
    {
        return _segments;
    }

    public void SetSegments(UnitScaleInfo[] value)
    {
        _segments = value;
    }

    public float[] GetScales()
    {
        return _scales;
    }

    public void SetScales(float[] value)
    {
        _scales = value;
    }

    public float[] GetOffsets()
    {
        return _offsets;
    }
    
    public void SetOffsets(float[] value)
    {
        _offsets = value;
    }
}
