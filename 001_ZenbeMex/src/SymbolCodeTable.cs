/// <summary>
/// Probes input as a double-byte decoder by counting, through the inherited CountMatchingChars, how
/// many of its characters appear in the fixed SymbolCodes table. FindSymbolCode returns a
/// ProbeResult carrying this decoder and that count as its score, or null when the count is zero,
/// so a non-matching decoder gives no result. The charset and display names both come from the
/// string table, and the static code table is shared by every instance.
/// </summary>
internal sealed class SymbolCodeTable : DoubleByteDecoder
{
    private static readonly int[] SymbolCodes = new int[] { 41377, 41378, 41379, 41382, 41404, 41418, 41419, 41430, 41431, 42146, 42148, 42150, 42152, 42154, 42155, 42156, 42157, 42159, 42161, 42163, 42165, 42167, 42169, 42171, 42173, 42175, 42176, 42177, 42179, 42180, 42182, 42183, 42184, 42185, 42186, 42187, 42190, 42191, 42192, 42206, 42207, 42209, 42210, 42212, 42216, 42217, 42218, 42219, 42220, 42223, 42226, 42227, 42402, 42403, 42404, 42406, 42407, 42410, 42413, 42415, 42416, 42419, 42421, 42423, 42424, 42425, 42431, 42435, 42438, 42439, 42440, 42441, 42443, 42448, 42453, 42454, 42455, 42462, 42464, 42465, 42469, 42473, 42474, 42475, 42476, 42477, 42483, 47273, 47572, 47854, 48072, 48880, 49079, 50410, 50940, 51133, 51896, 51955, 52188, 52689 };

    public SymbolCodeTable()
    {
    }

    public override string GetCharsetName()
    {
        return StringTable.GetString(1247039343);
    }

    public override ProbeResult FindSymbolCode(IProbeInput input)
    {
        int score = this.CountMatchingChars(input, SymbolCodeTable.SymbolCodes);
        if (score != 0)
        {
            return new ProbeResult(this, score);
        }
        return null;
    }

    public override string GetDisplayName()
    {
        return StringTable.GetString(1247039322);
    }
}
