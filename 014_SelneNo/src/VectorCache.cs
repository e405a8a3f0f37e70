/// <summary>
/// Keeps one vector of floats together with the key it was stored under.
/// </summary>
internal sealed class VectorCache
{
    private ulong cachedKey;
    private int capacity;
    private float[] cachedValues;

    internal VectorCache(int size)
    {
        capacity = size;
    }

    /// <summary>
    /// On a key match, copies the stored values into target, using the length of target.
    /// </summary>
    internal bool TryGetCached(ulong key, float[] target)
    {
        // Before the first store the values are null, so a key of zero alone cannot give a match.
        if (key == cachedKey && cachedValues != null)
        {
            for (int i = 0; i < target.Length; i++)
            {
                target[i] = cachedValues[i];
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// The buffer is allocated by the first store and reused by later ones, so later vectors are
    /// copied into that same buffer unless they are longer than it, which replaces the buffer.
    /// </summary>
    internal void Store(ulong key, float[] values)
    {
        if (cachedValues == null || cachedValues.Length < values.Length)
        {
            cachedValues = new float[System.Math.Max(capacity, values.Length)];
        }

        cachedKey = key;
        for (int i = 0; i < values.Length; i++)
        {
            cachedValues[i] = values[i];
        }
    }
}
