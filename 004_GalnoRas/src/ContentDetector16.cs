/*
 * Scores input against each charset table and reports the best-scoring language. The charset name
 * reported is chosen by whether the input contains control codes.
 */
using GalnoRas.Conversion.FileTypes;

internal sealed class ContentDetector16 : RangeCoder
{
    protected static byte[] ProbeBytes;
    private static RangeCoder.NamedIntArray[] charsetTables;

    public override DetectionResult Resolve(CharsetDetector2 link)
    {
        string charsetName = link.HasControlCodes() ? "windows-1250" : "ISO-8859-2";
        int bestConfidence = -1;
        string bestLanguage = null;
        foreach (RangeCoder.NamedIntArray field in charsetTables)
        {
            int confidence = Encode(link, field.Values, ProbeBytes);
            // Strict > keeps the earliest table when two tables tie.
            if (confidence > bestConfidence)
            {
                bestConfidence = confidence;
                bestLanguage = field.Language;
            }
        }

        // With no tables bestConfidence stays -1, and a best score of 0 is also rejected, so both
        // cases return null.
        if (bestConfidence > 0)
        {
            return new DetectionResult(bestConfidence, charsetName, bestLanguage);
        }
        return null;
    }


    public override string GetName()
    {
        return "ISO-8859-2";
    }
}
