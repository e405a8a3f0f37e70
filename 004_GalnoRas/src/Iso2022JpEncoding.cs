/// <summary>
/// Reports its name as ISO-2022-JP and scores a detector's scan buffer against its escape
/// sequences; a nonzero confidence yields a detection result, and zero yields null.
/// </summary>
internal sealed class Iso2022JpEncoding : EncodingBase
{
    private readonly byte[][] escapeSequences;

    public override string GetName()
    {
        return "ISO-2022-JP";
    }

    public override DetectionResult DecodeChunk(CharsetDetector2 detector)
    {
        int confidence = bbtu(detector.GetScanBuffer(), detector.GetTextLength(), escapeSequences);
        if (confidence != 0)
        {
            return new DetectionResult(this, confidence);
        }
        return null;
    }
}
