/// <summary>
/// Reports this format when the inherited dhsl finds the single byte sequence in signatures within
/// the source's fbwq/fbwr data; a zero offset counts as no match and gives null.
/// </summary>
internal sealed class FormatSignatureDetector : FormatDetector
{
    public FormatSignatureDetector()
    {
    }

    private readonly byte[][] signatures =
    {
            new byte[]
                {
                        0x1B, 0x24, 0x29, 0x43       // <ESC>$)C
                }
        };

    public override string GetFormatName()
    {
        return StringTable2.Lookup(-2076874165);
    }

    public override DetectionResult DetectFormat(ByteSource4 source)
    {
        int offset = dhsl(source.fbwq(), source.fbwr(), signatures);
        if (offset != 0)
            return new DetectionResult(this, offset);
        else
            return null;
    }
}
