/// <summary>
/// Provides key tables.
/// </summary>
internal sealed class KeyTableProvider
{
    private HeaderBuilder _keyGenerator;
    private string _seed;

    internal KeyTableProvider(HeaderBuilder keyGenerator, string seed)
    {
        _keyGenerator = keyGenerator;
        _seed = seed;
    }

    internal HeaderBuilder KeyGenerator
    {
        get { return _keyGenerator; }
        set { _keyGenerator = value; }
    }

    /// <summary>
    /// Resets the key generator to the given version before choosing a table, so this side effect
    /// happens on every call. When the first branch does not apply, the table depends only on
    /// values. A non-null array of odd length gets the first fixed table, and anything else,
    /// including null, gets the second.
    /// </summary>
    internal int[] GetKeyTable(int version, int[] values)
    {
        _keyGenerator.Reset(version, true);
        if (_keyGenerator.Version % 15 >= 20 && !string.IsNullOrEmpty(_seed) && _seed.Length >= 8)
        {
            return new int[] { 12, _seed[0], 99, _seed[1], 76, _seed[2], 44, _seed[3], 15, _seed[4], 33, _seed[5], 25, _seed[6], 41, _seed[7] };
        }
        if (values != null && values.Length % 2 == 1)
        {
            return new int[] { 41, 25, 33, 15, 44, 76, 99, 12 };
        }
        return new int[] { 15, 33, 25, 41, 12, 99, 76, 44 };
    }
}
