/*
 * Scores a byte source against a fixed table of integer values and reports a detection result only
 * when the score is nonzero.
 */
#pragma warning disable CS1591

internal sealed class KnownHashValidator : NameResolverBase
{
    public KnownHashValidator()
    {
    }

    private static readonly int[] KnownHashes = new int[]
    {
        2154989, 2154992, 2155497, 2155753, 2156016, 2156320, 2157281, 2157797, 2158049, 2158368,
        2158817, 2158831, 2158833, 2159604, 2159605, 2159847, 2159855, 14672160, 14754017, 14754036,
        14805280, 14806304, 14807292, 14807584, 14936545, 15067424, 15069728, 15147252, 15199520, 15200800,
        15278324, 15327520, 15330014, 15331872, 15393257, 15393268, 15525152, 15540449, 15540453, 15540464,
        15589664, 15725088, 15725856, 15790069, 15790575, 15793184, 15868129, 15868133, 15868138, 15868144,
        15868148, 15983904, 15984416, 15987951, 16048416, 16048617, 16050157, 16050162, 16050666, 16052000,
        16052213, 16054765, 16379168, 16706848
    };

    public override string GetKey()
    {
        return StringTable2.Lookup(-2076874604);
    }

    public override DetectionResult Validate(ByteSource4 source)
    {
        // The reported name depends on whether the source is flagged as Unicode.
        string name = ((!source.IsUnicode()) ? StringTable2.Lookup(-2076874651) : StringTable2.Lookup(-2076873439));
        // The score comes from DecoderBase.Decode over the source, KnownHashes and the shared
        // default seed. Zero yields null; any other value is carried into the result along with
        // the same key that GetKey returns.
        int score = DecoderBase.Decode(source, KnownHashes, NameResolverBase.DefaultSeed);
        if (score != 0)
        {
            return new DetectionResult(score, name, StringTable2.Lookup(-2076874604));
        }
        return null;
    }
}
