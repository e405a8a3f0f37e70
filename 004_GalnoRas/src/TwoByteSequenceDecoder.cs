/// <summary>
/// Reads one character of a multibyte encoding and stores its combined code point in info. A
/// negative first value marks the end of input and makes the method return false. Values up to 141
/// form single-byte characters. Lead values 142 and 161–254 take one trail byte, so 176 followed by
/// 162 gives 176×256+162 = 45218. Lead 143 takes two trail bytes. Any final byte below 161 marks
/// the character invalid.
/// </summary>
internal abstract class TwoByteSequenceDecoder : TextScorer
{
    internal override bool ReadNext(TextScorer.CharacterInfo info, CharsetDetector2 detector)
    {
        info.Position = info.Width;
        info.IsInvalid = false;
        int firstByte = 0;
        int secondByte = 0;
        int thirdByte = 0;
        firstByte = info.CodePoint = info.bhvs(detector);
        if (firstByte < 0)
        {
            info.IsSpecial = true;
            return !info.IsSpecial;
        }
        else if (firstByte <= 141)
        {
            return !info.IsSpecial;
        }

        secondByte = info.bhvs(detector);
        info.CodePoint = (info.CodePoint << 8) | secondByte;
        if (firstByte >= 161 && firstByte <= 254)
        {
            if (secondByte < 161)
            {
                info.IsInvalid = true;
            }

            return !info.IsSpecial;
        }
        else if (firstByte == 142)
        {
            if (secondByte < 161)
            {
                info.IsInvalid = true;
            }

            return !info.IsSpecial;
        }
        else if (firstByte == 143)
        {
            thirdByte = info.bhvs(detector);
            info.CodePoint = (info.CodePoint << 8) | thirdByte;
            if (thirdByte < 161)
            {
                info.IsInvalid = true;
            }
        }

        return !info.IsSpecial;
    }
}
