/// <summary>
/// Stores a float array as this list level's value, and NumberStyle reports 4. The object-typed
/// accessors share the field with the typed ones, so SetValue casts and rejects non-float[] values.
/// </summary>
internal sealed class FloatArrayValue2 : ListLevelBase
{
    private float[] mValues;

    public FloatArrayValue2()
    {
    }

    public override int NumberStyle()
    {
        return 4;
    }

    public override object GetValue()
    {
        return mValues;
    }

    public override void SetValue(object value)
    {
        mValues = (float[])value;
    }

    public float[] GetValues()
    {
        return mValues;
    }

    public void SetValues(float[] values)
    {
        mValues = values;
    }
}
