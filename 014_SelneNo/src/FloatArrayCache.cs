/// <summary>
/// Keeps a copy of the last float array stored under a key.
/// </summary>
internal sealed class FloatArrayCache
{
    private ulong _key;
    private int _size;
    private float[] _values;

    internal FloatArrayCache(int size)
    {
        _size = size;
    }

    /// <summary>
    /// Copies destination.Length values, so destination must not be longer than the stored array.
    /// Before the first store this always returns false, even for key 0, because no values exist
    /// yet.
    /// </summary>
    internal bool TryGetCached(ulong key, float[] destination)
    {
        if (key == _key && _values != null)
        {
            for (int i = 0; i < destination.Length; i++)
            {
                destination[i] = _values[i];
            }

            return true;
        }

        return false;
    }

    internal void StoreCache(ulong key, float[] values)
    {
        // The buffer is sized on the first store and reused by later ones, unless they pass more
        // values than it holds, which replaces it.
        if (_values == null || _values.Length < values.Length)
        {
            _values = new float[System.Math.Max(_size, values.Length)];
        }

        _key = key;
        for (int i = 0; i < values.Length; i++)
        {
            _values[i] = values[i];
        }
    }
}
