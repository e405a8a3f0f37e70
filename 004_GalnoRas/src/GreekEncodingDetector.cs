/*
 * Guesses Greek ("el") encodings: windows-1253 when the data has control codes, otherwise
 * ISO-8859-7, returning null when the RangeCoder score is zero.
 */
#pragma warning disable 1591

internal sealed class GreekEncodingDetector : GreekEncodingBase
{
    private static readonly int[] charRanks;

    public override string GetDescription()
    {
        return "el";
    }

    public override DetectionResult Resolve(CharsetDetector2 dataEntry)
    {
        var name = dataEntry.HasControlCodes() ? "windows-1253" : "ISO-8859-7";
        var num = RangeCoder.Encode(dataEntry, charRanks, GreekEncodingBase.cachedBytes);
        if (num == 0)
        {
            return null;
        }

        return new DetectionResult(num, name, "el");
    }
}
