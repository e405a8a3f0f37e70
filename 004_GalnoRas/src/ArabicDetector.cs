internal sealed class ArabicDetector : Latin6Base
{
    private readonly int[] languageModel;

    public override string GetDescription()
    {
        return "ar";
    }

    public override DetectionResult Resolve(CharsetDetector2 detector)
    {
        int pos = RangeCoder.Encode(detector, languageModel, codePageBytes);
        // A zero score means the text was not recognised as Arabic. Null tells the caller that
        // this detector does not apply.
        if (pos != 0)
        {
            return new DetectionResult(this, pos);
        }
        return null;
    }
}
