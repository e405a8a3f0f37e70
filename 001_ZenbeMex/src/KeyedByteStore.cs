/*
 * Stores byte arrays under keys in two parallel lists, and the same key may be stored more than
 * once.
 */
using System.Collections.Generic;

internal sealed class KeyedByteStore
{
    private readonly List<FillResult> keys = new List<FillResult>();
    private readonly List<byte[]> values = new List<byte[]>();

    public KeyedByteStore()
    {
    }

    public void Store(FillResult key, byte[] value)
    {
        keys.Add(key);
        values.Add(value);
    }

    public byte[] Find(FillResult key)
    {
        // Scanning from the end makes the latest Store win among the keys that CompareItems
        // matches. No match returns null.
        for (int i = keys.Count - 1; i >= 0; i--)
        {
            if (ItemComparer2.CompareItems(keys[i], key, true))
                return values[i];
        }
        return null;
    }
}
