using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Gives typed access to a list of doubles kept in a shared Hashtable.
/// </summary>
internal sealed class DoubleSeriesAccessor
{
    private Hashtable values;

    internal DoubleSeriesAccessor(Hashtable values)
    {
        this.values = values;
    }

    internal List<double> Doubles()
    {
        // A missing key yields null; a value of another type throws on the cast.
        return (List<double>)this.values[1230];
    }
}
