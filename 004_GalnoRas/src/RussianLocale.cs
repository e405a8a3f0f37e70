/// <summary>
/// Identifies itself as "ru". In Resolve, it scores the detector against sequenceModel with
/// RangeCoder.Encode and returns a result only for a nonzero score, otherwise null.
/// </summary>
internal sealed class RussianLocale : Latin5Encoding
{
    private static readonly int[] sequenceModel;
    public override string GetDescription()
    {
        return "ru";
    }
    public override DetectionResult Resolve(CharsetDetector2 detector)
    {
        int confidence = RangeCoder.Encode(detector, sequenceModel, SharedBuffer);
        if (confidence != 0)
        {
            return new DetectionResult(this, confidence);
        }
        return null;
    }
}
