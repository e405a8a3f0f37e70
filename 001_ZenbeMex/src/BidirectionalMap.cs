/*
 * Keeps a two-way int mapping in a pair of ChangeCounter tables, so a key can be found from its
 * value and a value from its key. The indexer setter keeps both tables in step, and Link writes
 * both directions through ChangeCounter.evha. Lookups report a missing entry as int.MinValue.
 */
#pragma warning disable 1591

internal sealed class BidirectionalMap
{
    private readonly ChangeCounter forward = new ChangeCounter();
    private readonly ChangeCounter backward = new ChangeCounter();

    public BidirectionalMap()
    {
    }

    public void Link(int key, int value)
    {
        forward.evha(key, value);
        backward.evha(value, key);
    }

    public int this[int key]
    {
        get { return Forward(key); }
        set
        {
            // Only the reverse entry of this key's old value is cleared, and only while it still
            // points back to this key. For example, after this[1]=5, setting this[1]=7 clears
            // backward[5] and then stores 1→7 and 7→1. Another key already mapped to value keeps
            // its forward entry.
            int oldValue = ForwardOrNone(key);
            if (oldValue != int.MinValue && BackwardOrNone(oldValue) == key)
            {
                backward[oldValue] = int.MinValue;
            }
            forward[key] = value;
            backward[value] = key;
        }
    }

    public int ForwardOrNone(int key)
    {
        return Lookup(forward, key, int.MinValue);
    }

    public int Forward(int key, int defaultValue)
    {
        return Lookup(forward, key, defaultValue);
    }

    public int Forward(int key)
    {
        return Lookup(forward, key);
    }

    public int BackwardOrNone(int value)
    {
        return Lookup(backward, value, int.MinValue);
    }

    public int Backward(int value, int defaultValue)
    {
        return Lookup(backward, value, defaultValue);
    }

    public int Backward(int value)
    {
        return Lookup(backward, value);
    }

    private static int Lookup(ChangeCounter map, int key, int defaultValue)
    {
        return IntMath.dson(Lookup(map, key), defaultValue);
    }

    private static int Lookup(ChangeCounter map, int key)
    {
        // An int.MinValue key is the absent marker itself, so it is answered as absent without
        // reading the table. Results that ChangeCounter.evhg flags are turned into int.MinValue as
        // well.
        if (key == int.MinValue)
        {
            return int.MinValue;
        }

        int result = map[key];
        if (!ChangeCounter.evhg(result))
        {
            return result;
        }

        return int.MinValue;
    }
}
