/*
 * A fixed-length float array whose slots are read and written either by integer position or by an
 * IndexKind value cast to int.
 */
using System;


internal sealed class FloatArrayMap
{
    private float[] values;

    [System.Runtime.CompilerServices.IndexerName("Item")]
    public float this[int in_index]
    {
        get
        {
            return values[in_index];
        }
        internal set
        {
            values[in_index] = value;
        }
    }

    public float GetValue(IndexKind in_kind)
    {
        return values[(int)in_kind];
    }

    internal void SetValue(IndexKind in_kind, float in_value)
    {
        values[(int)in_kind] = in_value;
    }

    public int Length()
    {
        return values.Length;
    }

    /// <summary>
    /// The argument is the array length. A negative one throws, and zero leaves an array where
    /// every access throws.
    /// </summary>
    internal FloatArrayMap(int in_index)
    {
        if (in_index < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2077894311));
        }
        values = new float[in_index];
    }
}
