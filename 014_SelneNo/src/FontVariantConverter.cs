using System;

internal sealed class FontVariantConverter : EnumValueMapper
{
    /// <summary>
    /// Matching ignores case because the input is upper-cased first. Any other text throws
    /// ArgumentException.
    /// </summary>
    protected override Enum ParseValue(string a)
    {
        string b = a.ToUpper();
        if (b == StringDecoder.DecodeString(312809495))
            return CapitalsMode.Normal;
        if (b == StringDecoder.DecodeString(312809512))
            return CapitalsMode.SmallCaps;
        throw new ArgumentException();
    }

    /// <summary>
    /// Only Normal and SmallCaps have a text form. Any other value throws ArgumentException.
    /// </summary>
    protected override string FormatValue(Enum a)
    {
        switch ((CapitalsMode) a)
        {
            case CapitalsMode.Normal:
                return StringDecoder.DecodeString(312476988);
            case CapitalsMode.SmallCaps:
                return StringDecoder.DecodeString(312809528);
        }

        throw new ArgumentException();
    }
}
