/*
 * Converts SampleFormat values to text labels and back. Encode maps each of the nine enum members
 * to a decoded string constant. TryParse lowercases its input and compares it with those same
 * constants in the same order. Both methods throw ArgumentException for anything they do not
 * recognise, so adding a member means adding a case to each.
 */
using System;

internal sealed class ColorSpaceConverter3 : ValueConverter<SampleFormat>
{
    /// <summary>
    /// A value outside the nine listed cases, such as one cast from an out-of-range integer, falls
    /// through the switch to the throw.
    /// </summary>
    public override string Encode(SampleFormat valueType)
    {
        switch (valueType)
        {
            case SampleFormat.Unknown:
                return StringDecoder.DecodeString(312695121);

            case SampleFormat.N8Bit:
                return StringDecoder.DecodeString(312697659);

            case SampleFormat.N10Bit:
                return StringDecoder.DecodeString(312697545);

            case SampleFormat.N12Bit:
                return StringDecoder.DecodeString(312697557);

            case SampleFormat.N10Bit3Word:
                return StringDecoder.DecodeString(312697597);

            case SampleFormat.N10Bit4Word:
                return StringDecoder.DecodeString(312697480);

            case SampleFormat.N11Bit:
                return StringDecoder.DecodeString(312697489);

            case SampleFormat.N12Bit3Word:
                return StringDecoder.DecodeString(312697529);

            case SampleFormat.N12Bit4Word:
                return StringDecoder.DecodeString(312697419);
        }
        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }

    /// <summary>
    /// A null label throws NullReferenceException at ToLower. The match is exact after lowercasing,
    /// so surrounding whitespace prevents a match.
    /// </summary>
    public override bool TryParse(string label, out SampleFormat model)
    {
        // ToLower uses the current culture, so for some letters the lowered text can differ from
        // one culture to another.
        string str = label.ToLower();
        if (str == StringDecoder.DecodeString(312695121))
        {
            model = SampleFormat.Unknown;
            return true;
        }
        if (str == StringDecoder.DecodeString(312697659))
        {
            model = SampleFormat.N8Bit;
            return true;
        }
        if (str == StringDecoder.DecodeString(312697545))
        {
            model = SampleFormat.N10Bit;
            return true;
        }
        if (str == StringDecoder.DecodeString(312697557))
        {
            model = SampleFormat.N12Bit;
            return true;
        }
        if (str == StringDecoder.DecodeString(312697597))
        {
            model = SampleFormat.N10Bit3Word;
            return true;
        }
        if (str == StringDecoder.DecodeString(312697480))
        {
            model = SampleFormat.N10Bit4Word;
            return true;
        }
        if (str == StringDecoder.DecodeString(312697489))
        {
            model = SampleFormat.N11Bit;
            return true;
        }
        if (str == StringDecoder.DecodeString(312697529))
        {
            model = SampleFormat.N12Bit3Word;
            return true;
        }
        if (str == StringDecoder.DecodeString(312697419))
        {
            model = SampleFormat.N12Bit4Word;
            return true;
        }
        // Unmatched input throws here instead of returning false, so the method returns true
        // whenever it returns at all, and callers must catch the exception to handle bad labels.
        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }
}
