/*
 * Wraps an int-keyed dictionary of double lists. GetValues returns the list under key 1230, or
 * null when that key is absent.
 */
using System.Collections.Generic;

internal sealed class ValueTable
{
    private Dictionary<int, List<double>> values;

    internal ValueTable(Dictionary<int, List<double>> values)
    {
        this.values = values;
    }

    internal List<double> GetValues()
    {
        List<double> result;
        values.TryGetValue(1230, out result);
        return result;
    }
}
