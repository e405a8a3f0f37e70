/*
 * Stores an optional uint as the first element of a list; HasValue reports whether one has been
 * set, and reading Value before that throws.
 */
using System.Collections.Generic;

internal sealed class UintValueHolder
{
    private System.Collections.Generic.List<uint> values = new System.Collections.Generic.List<uint>();

    public UintValueHolder()
    {
    }

    public UintValueHolder(uint value)
    {
        values.Add(value);
    }

    public bool HasValue()
    {
        return values != null && values.Count > 0;
    }

    [vUb]
    public uint Value
    {
        get
        {
            if (!HasValue())
            {
                throw new DetailedException(ResourceCache.Lookup(596804961));
            }
            return values[0];
        }
        set
        {
            // The first set appends and later sets overwrite index 0, so this property never grows
            // the list past one element.
            if (!HasValue())
            {
                values.Add(value);
            }
            else
            {
                values[0] = value;
            }
        }
    }
}
