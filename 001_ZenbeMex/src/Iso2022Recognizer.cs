/// <summary>
/// Recognizes ISO-2022 text by searching the input bytes for any of a fixed set of escape
/// sequences. It returns a detection result carrying the matcher's nonzero code, or null when no
/// sequence matches.
/// </summary>
internal sealed class Iso2022Recognizer : FormatDetector
{
    /// <summary>
    /// Each entry begins with ESC (0x1B). The four-byte entries designate a double-byte set through
    /// '$' followed by ')', '*' or '+', and the two-byte entries are single shifts.
    /// </summary>
    private readonly byte[][] mDrawStyleRecordSignatures =
    {
        new byte[]{0x1b, 0x24, 0x29, 0x41},
        new byte[]{0x1b, 0x24, 0x29, 0x47},
        new byte[]{0x1b, 0x24, 0x2A, 0x48},
        new byte[]{0x1b, 0x24, 0x29, 0x45},
        new byte[]{0x1b, 0x24, 0x2B, 0x49},
        new byte[]{0x1b, 0x24, 0x2B, 0x4A},
        new byte[]{0x1b, 0x24, 0x2B, 0x4B},
        new byte[]{0x1b, 0x24, 0x2B, 0x4C},
        new byte[]{0x1b, 0x24, 0x2B, 0x4D},
        new byte[]{0x1b, 0x4E},//single shift G2
        new byte[]{0x1b, 0x4F},//single shift G3
    };

    public override string GetName() { return StringTable2.Lookup(-2076874187); }

    public override DetectionResult Detect(ByteSource4 stream)
    {
        int descriptionRecordCode = FormatDetector.MatchSignatures(stream.GetBytes(), stream.GetLength(), mDrawStyleRecordSignatures);
        if (descriptionRecordCode != 0)
            return new DetectionResult(this, descriptionRecordCode);
        return null;
    }
}
