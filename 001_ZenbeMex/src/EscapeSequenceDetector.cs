/*
 * Reports a detection whenever dfva returns a nonzero confidence, given the input's fcbt and fcbu
 * values and a fixed list of byte sequences.
 */
using static StringTable;
internal sealed class EscapeSequenceDetector : DetectorBase
{
    private readonly byte[][] escapeSequences = new System.Byte[][]{new byte[]{27, 36, 40, 67}, new byte[]{27, 36, 40, 68}, new byte[]{27, 36, 64}, new byte[]{27, 36, 65}, new byte[]{27, 36, 66}, new byte[]{27, 38, 64}, new byte[]{27, 40, 66}, new byte[]{27, 40, 72}, new byte[]{27, 40, 73}, new byte[]{27, 40, 74}, new byte[]{27, 46, 65}, new byte[]{27, 46, 70}};
    public EscapeSequenceDetector()
    {
    }
    public override string Name()
    {
        return cgza(1247037637);
    }
    public override DetectionResult2 Detect(CodeInput input)
    {
        int confidence = dfva(input.fcbt(), input.fcbu(), escapeSequences);
        // A zero result means no match, and then null is returned rather than a zero-confidence
        // result.
        if (confidence != 0)
        {
            return new DetectionResult2(this, confidence);
        }
        return null;
    }
}
