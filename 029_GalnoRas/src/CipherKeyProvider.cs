/// <summary>
/// Keeps an awf source and a key string. BuildKeyTable first calls source.ivd(round, true) and then
/// returns a fixed eight-entry table: a row of odd length selects the first of the two constant
/// tables below, and a null or even-length row selects the other.
/// </summary>
internal sealed class CipherKeyProvider
{
    private awf source;
    private string key;

    internal CipherKeyProvider(awf renderer, string type)
    {
        source = renderer;
        key = type;
    }

    internal awf GetSource()
    {
        return source;
    }

    internal void SetSource(awf renderer)
    {
        source = renderer;
    }

    internal int[] BuildKeyTable(int round, int[] row)
    {
        source.ivd(round, true);
        if (source.ivd() % 15 >= 20 && !string.IsNullOrEmpty(key) && key.Length >= 8)
        {
            return new[] {12, key[0], 99, key[1], 76, key[2], 44, key[3], 15, key[4], 33, key[5], 25, key[6], 41, key[7]};
        }

        if (row != null && row.Length % 2 == 1)
        {
            return new[] {41, 25, 33, 15, 44, 76, 99, 12};
        }

        return new[] {15, 33, 25, 41, 12, 99, 76, 44};
    }
}
