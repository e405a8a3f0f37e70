/// <summary>
/// Scores how likely the input is to be UTF-32, leaving byte order to subclasses through
/// ReadCodePoint. Resolve reads every complete 4-byte unit and counts valid and invalid code
/// points. It then maps those counts and any leading byte order mark to a confidence of 100, 80 or
/// 25, or returns null.
/// </summary>
internal abstract class Utf32EncodingDetector : ScoreHelper
{
    public abstract int ReadCodePoint(byte[] input, int index);

    public override DetectionResult Resolve(CharsetDetector2 detector)
    {
        byte[] input = detector.GetInputBytes();
        // Rounds down to whole 4-byte units: 10 bytes give 8, and fewer than 4 give 0, so null is
        // returned.
        int limit = detector.GetInputLength() / 4 * 4;
        int validCount = 0;
        int invalidCount = 0;
        bool hasBom = false;
        int confidence = 0;

        if (limit == 0)
        {
            return null;
        }

        if (ReadCodePoint(input, 0) == 0xFEFF)
        {
            hasBom = true;
        }

        for (int i = 0; i < limit; i += 4)
        {
            int codePoint = ReadCodePoint(input, i);
            // Negative values, anything at or above 0x10FFFF and the surrogate range D800–DFFF
            // count as invalid.
            if (codePoint < 0 || codePoint >= 0x10FFFF || (codePoint >= 0xD800 && codePoint <= 0xDFFF))
            {
                invalidCount++;
            }
            else
            {
                validCount++;
            }
        }

        // Examples: a mark with 12 valid and 1 invalid gives 80; no mark with 3 valid and 0
        // invalid gives 80, since 100 needs more than 3; no mark with 21 valid and 2 invalid gives
        // 25. The mark itself counts as valid.
        if (hasBom && invalidCount == 0)
        {
            confidence = 100;
        }
        else if (hasBom && validCount > invalidCount * 10)
        {
            confidence = 80;
        }
        else if (validCount > 3 && invalidCount == 0)
        {
            confidence = 100;
        }
        else if (validCount > 0 && invalidCount == 0)
        {
            confidence = 80;
        }
        else if (validCount > invalidCount * 10)
        {
            confidence = 25;
        }

        if (confidence != 0)
        {
            return new DetectionResult(this, confidence);
        }
        return null;
    }
}
