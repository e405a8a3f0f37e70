/// <summary>
/// Checks input against a fixed table of 64 integer codes through BaseFormatDetector.akeq, using
/// the inherited acaz value. Returns a DetectionResult2 when the score is nonzero and null
/// otherwise.
/// </summary>
internal sealed class ColorCodeTable2 : CodeTableBase
{
    /// <summary>
    /// The entries are stored in ascending order.
    /// </summary>
    private static readonly int[] codes = new int[64]
    {
        2154989, 2154992, 2155497, 2155753, 2156016, 2156320, 2157281, 2157797, 2158049, 2158368,
        2158817, 2158831, 2158833, 2159604, 2159605, 2159847, 2159855, 14672160, 14754017, 14754036,
        14805280, 14806304, 14807292, 14807584, 14936545, 15067424, 15069728, 15147252, 15199520, 15200800,
        15278324, 15327520, 15330014, 15331872, 15393257, 15393268, 15525152, 15540449, 15540453, 15540464,
        15589664, 15725088, 15725856, 15790069, 15790575, 15793184, 15868129, 15868133, 15868138, 15868144,
        15868148, 15983904, 15984416, 15987951, 16048416, 16048617, 16050157, 16050162, 16050666, 16052000,
        16052213, 16054765, 16379168, 16706848
    };

    public override string GetDisplayName()
    {
        return StringTable.cgza(1247038068);
    }

    public override DetectionResult2 Validate(CodeInput d)
    {
        // The message depends only on d.fcbv() and is chosen before detection runs; the
        // display-name string is reused as the result's third argument.
        string message = (d.fcbv() ? StringTable.cgza(1247039425) : StringTable.cgza(1247038085));
        int fe = BaseFormatDetector.akeq(d, codes, acaz);
        if (fe != 0)
        {
            return new DetectionResult2(fe, message, StringTable.cgza(1247038068));
        }

        return null;
    }
}
