/*
 * Maps boxed long keys to float values and returns a fixed default for any key that is missing.
 */
using System;
using System.Collections;

internal sealed class DefaultableLookup : IScaleMetric
{
    private readonly Hashtable values;

    private readonly float defaultValue;

    private readonly bool hasEntries;

    public DefaultableLookup(Hashtable t, float u)
    {
        values = t ?? throw new ArgumentNullException(StringTable.GetString(1246956815));
        defaultValue = u;
        // Counted once here, so entries added to the table later do not change the result.
        hasEntries = values.Count > 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool HasEntries()
    {
        return hasEntries;
    }

    public float Lookup(long a)
    {
        if (!values.ContainsKey(a))
        {
            return defaultValue;
        }

        // Unboxing needs each stored value to be a boxed float exactly.
        return (float)values[a];
    }
}
