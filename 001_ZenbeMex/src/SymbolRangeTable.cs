/// <summary>
/// Detector that matches input against a fixed table of 64 ints sorted in ascending order.
/// </summary>
internal sealed class SymbolRangeTable : ValidatorBase2
{
    private static readonly int[] ranges = new int[64]
    {
        2154725, 2154727, 2154729, 2154746, 2154985, 2154990, 2155744, 2155749, 2155753, 2155758,
        2155762, 2155769, 2155770, 2157792, 2157796, 2158304, 2159340, 2161132, 14744096, 14950624,
        14950625, 14950628, 14950636, 14950638, 14950649, 15001056, 15065120, 15068448, 15068960, 15071264,
        15071776, 15278308, 15328288, 15328762, 15329773, 15330592, 15331104, 15333408, 15333920, 15474912,
        15474916, 15523872, 15524896, 15540448, 15540449, 15540452, 15540460, 15540462, 15540473, 15655968,
        15671524, 15787040, 15788320, 15788525, 15920160, 16261348, 16312813, 16378912, 16392416, 16392417,
        16392420, 16392428, 16392430, 16392441
    };

    public SymbolRangeTable()
    {
    }

    public override string GetKey()
    {
        return StringTable2.Lookup(-2076874557);
    }

    public override string GetDescription()
    {
        return StringTable2.Lookup(-2076874585);
    }

    /// <summary>
    /// A zero key from Decode means no match, and the method then returns null. The file name
    /// returned depends on the source flag.
    /// </summary>
    public override DetectionResult FindSymbol(ByteSource4 d)
    {
        string file = (d.fbws() ? StringTable2.Lookup(-2076873386) : StringTable2.Lookup(-2076874557));
        int key = DecoderBase.Decode(d, ranges, bosh);
        if (key != 0)
        {
            return new DetectionResult(key, file, StringTable2.Lookup(-2076874585));
        }
        return null;
    }
}
