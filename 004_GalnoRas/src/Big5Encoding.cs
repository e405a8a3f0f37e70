/// <summary>
/// Splits Big5 input into one- or two-byte characters for charset detection. Resolve turns a
/// frequency score against commonChars into a detection result, or null when the score is zero.
/// </summary>
internal sealed class Big5Encoding : TextScorer
{
    private static int[] commonChars;

    internal override bool ReadNext(TextScorer.CharacterInfo info, CharsetDetector2 detector)
    {
        info.Position = info.Width;
        info.IsInvalid = false;
        int firstByte = info.ReadByte(detector);
        info.CodePoint = firstByte;
        if (firstByte >= 0)
        {
            // Bytes 0–127 and 255 are one-byte characters. Any other lead byte takes a trail byte.
            if (firstByte <= 127 || firstByte == 255)
            {
                return true;
            }
            int secondByte = info.ReadByte(detector);
            // If input ends right after a lead byte, ReadNext returns false, the same as reading
            // at end of input.
            if (secondByte < 0)
            {
                return false;
            }
            info.CodePoint = (info.CodePoint << 8) | secondByte;
            // A bad trail byte marks the character invalid, but it is still consumed and ReadNext
            // returns true. For example, 0xA4 followed by 0x40 gives code point 0xA440.
            if (secondByte < 64 || secondByte == 127 || secondByte == 255)
            {
                info.IsInvalid = true;
            }
            return true;
        }
        return false;
    }

    public override DetectionResult Resolve(CharsetDetector2 detector)
    {
        int confidence = Score(detector, commonChars);
        if (confidence != 0)
        {
            return new DetectionResult(this, confidence);
        }
        return null;
    }

    public override string GetName()
    {
        return "Big5";
    }

    public override string GetDescription()
    {
        return "zh";
    }
}
