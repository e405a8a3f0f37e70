/*
 * Maps int keys to optional ints: a missing key reads as null and assigning null deletes the
 * entry, so stored values are never null.
 */
using System.Collections.Generic;

internal sealed class NullableIntMap
{
    private readonly Dictionary<int, int?> _store;

    public NullableIntMap()
    {
        _store = new Dictionary<int, int?>();
    }

    public int? this[int key]
    {
        get
        {
            if (!_store.ContainsKey(key))
            {
                return null;
            }

            return _store[key];
        }

        set
        {
            if (value.HasValue)
            {
                _store[key] = value.Value;
            }
            else
            {
                // Removing an absent key is a no-op.
                _store.Remove(key);
            }
        }
    }

    public void Clear()
    {
        _store.Clear();
    }
}
