/*
 * Scores up to the first 30 bytes of a source as 16-bit units and returns a DetectionResult
 * carrying that score, or null when the score ends at zero.
 */
using System;

internal sealed class Utf16Detector : dzh
{
    public Utf16Detector()
    {
    }

    public override string GetEncodingName()
    {
        return StringTable2.Lookup(-2076873721);
    }

    public override DetectionResult DetectEncoding(ByteSource4 source)
    {
        byte[] buffer = source.fbwo();

        int encoding = 10;
        int length = Math.Min(buffer.Length, 30);

        // Reads two bytes at a time, so an odd trailing byte is ignored; the score starts at 10
        // and the loop stops once aygd yields 0 or 100.
        for (int i = 0; i < length - 1; i += 2)
        {
            int code = aygd(buffer[i], buffer[i + 1]);

            // A leading FEFF unit, the byte order mark, gives the top score of 100 at once.
            if (i == 0 && code == 0xFEFF)
            {
                encoding = 100;
                break;
            }

            encoding = aygd(code, encoding);

            if (encoding == 0 || encoding == 100)
                break;
        }

        // Under 4 bytes with no mark counts as no match, so a 3-byte buffer returns null.
        if (length < 4 && encoding < 100)
            encoding = 0;

        if (encoding > 0)
            return new DetectionResult(this, encoding);
        else
            return null;
    }
}
