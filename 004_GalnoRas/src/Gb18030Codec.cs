/// <summary>
/// Reads a byte stream one GB18030 character at a time and rates how well the text fits that
/// encoding. ReadNext pulls one to four bytes through the detector, joins them into CodePoint and
/// flags malformed sequences. Resolve passes the detector and this codec's score table to the
/// shared Score routine.
/// </summary>
internal sealed class Gb18030Codec : TextScorer
{
    private static readonly int[] scoreTable;

    internal override bool ReadNext(TextScorer.CharacterInfo sta, CharsetDetector2 detector)
    {

        var hlp = sta;


        hlp.Position = hlp.Width;
        hlp.IsInvalid = false;
        int tmpVal = 0, tmpVal2 = 0, tmpVal3 = 0, tmpVal4 = 0;
        // A negative byte ends the input, so the read reports false.
        tmpVal = hlp.CodePoint = hlp.GetRealByte(detector);
        if (tmpVal < 0)
        {
            hlp.IsSpecial = true;
            return !hlp.IsSpecial;
        }
        if (tmpVal <= 0x80)
        {
            return !hlp.IsSpecial;
        }

        tmpVal2 = hlp.GetRealByte(detector);
        // The two bytes are joined into one value: 0xB0 followed by 0xA1 gives CodePoint 0xB0A1.
        hlp.CodePoint = hlp.CodePoint << 8 | tmpVal2;

        if (tmpVal >= 0x81 && tmpVal <= 0xFE)
        {
            if ((tmpVal2 >= 0x40 && tmpVal2 <= 0x7E) || (tmpVal2 >= 0x80 && tmpVal2 <= 0xFE))
            {
                return !hlp.IsSpecial;
            }
            if (tmpVal2 >= 0x30 && tmpVal2 <= 0x39)
            {
                tmpVal3 = hlp.GetRealByte(detector);
                if (tmpVal3 >= 0x81 && tmpVal3 <= 0xFE)
                {
                    tmpVal4 = hlp.GetRealByte(detector);
                    if (tmpVal4 >= 0x30 && tmpVal4 <= 0x39)
                    {
                        // Bytes 0x81 0x30 0x81 0x30 build CodePoint 0x81308130.
                        hlp.CodePoint = hlp.CodePoint << 16 | tmpVal3 << 8 | tmpVal4;
                        return !hlp.IsSpecial;
                    }
                }
            }

            // The lead byte is valid but the trailing bytes fit neither the two-byte nor the
            // four-byte form.
            hlp.IsInvalid = true;
            return !hlp.IsSpecial;
        }


        return !hlp.IsSpecial;
    }



    public override string GetName()
    {
        return "GB18030";
    }


    public override DetectionResult Resolve(CharsetDetector2 detector)
    {
        int res = Score(detector, scoreTable);
        // A zero score gives null, so this encoding yields no result.
        if (res != 0)
        {
            return new DetectionResult(this, res);
        }
        else return null;
    }

    public override string GetDescription()
    {
        return "zh";
    }
}
