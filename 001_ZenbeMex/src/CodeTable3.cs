/// <summary>
/// Builds two lookup tables from decoded string-to-character pairs: strings of one or two
/// characters are keyed by an int packing their characters, longer strings by the string itself,
/// and callers read the filled tables through the getters.
/// </summary>
internal sealed class CodeTable3
{
    private readonly PairMappingTable shortMap;

    private readonly EntityTable longMap;

    internal CodeTable3()
    {
        shortMap = new PairMappingTable();
        longMap = new EntityTable();
        // Entry num of this tab-split list is paired with character num of a second decoded
        // string, so that string needs at least as many characters.
        string[] d = StringTable.cgza(1247079114).Split('\t');
        for (int num = 0; num < d.Length; num++)
        {
            Add(d[num], StringTable.cgza(1247066464)[num]);
        }
    }

    private void Add(string d, char e)
    {
        if (IsShort(d))
        {
            shortMap[GetKey(d)] = e;
        }
        else
        {
            longMap[d] = e;
        }
    }

    private static bool IsShort(string d)
    {
        return d.Length <= 2;
    }

    private static int GetKey(string d)
    {
        switch (d.Length)
        {
        case 1:
            return MakeKey('\uffff', d[0]);
        case 2:
            return MakeKey(d[0], d[1]);
        default:
            throw new System.ArgumentOutOfRangeException(StringTable.cgza(1247058883));
        }
    }

    private static int MakeKey(char d, char e)
    {
        // The first character fills the upper 16 bits and the second the lower, e.g. "ab" gives
        // 0x61 << 16 | 0x62 = 0x00610062.
        return d << 16 | e;
    }

    internal PairMappingTable GetShortMap()
    {
        return shortMap;
    }

    internal EntityTable GetLongMap()
    {
        return longMap;
    }
}
