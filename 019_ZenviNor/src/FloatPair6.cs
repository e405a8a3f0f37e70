internal sealed partial class FloatPair6 : WeightedCurve
{
    /// <summary>
    /// Flat array of alternating x and y values. The first pair is the start point and the last
    /// pair is the end point.
    /// </summary>
    private float[] _values;

    public FloatPair6(float[] values)
    {
        _values = values;
    }

    public bool IsClosed()
    {
        // The shape counts as closed when its first coordinate pair equals its last, using exact
        // float comparison. This needs at least two elements.
        return _values[0] == _values[_values.Length - 2]
            && _values[1] == _values[_values.Length - 1];
    }

    public override float[] GetStartPoint()
    {
        float[] point = new float[2];
        point[0] = _values[0];
        point[1] = _values[1];
        return point;
    }

    public override float[] GetEndPoint()
    {
        float[] point = new float[2];
        point[0] = _values[_values.Length - 2];
        point[1] = _values[_values.Length - 1];
        return point;
    }

    public float[] GetValues()
    {
        // The live array is returned, so a caller's edits change this curve directly.
        return _values;
    }

    public void SetValues(float[] values)
    {
        _values = values;
    }

    public override object GetValue()
    {
        // Produces a deep copy: a fresh coordinate array plus a clone of the payload, so the copy
        // shares neither with the original.
        FloatPair6 copy = new FloatPair6();
        copy._values = new float[_values.Length];
        _values.CopyTo(copy._values, 0);
        copy.SetPayload((DrawingState2)GetPayload().Clone());
        return copy;
    }
}
