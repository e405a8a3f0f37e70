/// <summary>
/// Converts ImageFormat5 values to and from strings. Encode maps each of the fifteen listed members
/// to a decoded string. TryParse lowercases its input with the current culture and compares it
/// against the same fifteen decoded strings, in the same order, returning the matching member.
/// Encode throws ArgumentException for any value outside those cases. TryParse throws
/// ArgumentException rather than returning false when nothing matches, and a null input fails at
/// ToLower before any comparison. Any new member needs a case in both methods to convert both ways.
/// </summary>
internal sealed class FormatNameMapper : ValueConverter<ImageFormat5>
{
    public override string Encode(ImageFormat5 value)
    {
        switch (value)
        {
            case ImageFormat5.None:
                return StringDecoder.DecodeString(312698005);
            case ImageFormat5.Lucida:
                return StringDecoder.DecodeString(312698024);
            case ImageFormat5.LucidaConsole:
                return StringDecoder.DecodeString(312698045);
            case ImageFormat5.Courier:
                return StringDecoder.DecodeString(312697934);
            case ImageFormat5.Comic:
                return StringDecoder.DecodeString(312697920);
            case ImageFormat5.Helvetica:
                return StringDecoder.DecodeString(312697959);
            case ImageFormat5.Lato:
                return StringDecoder.DecodeString(312697973);
            case ImageFormat5.Garamond:
                return StringDecoder.DecodeString(312697859);
            case ImageFormat5.Fantasy:
                return StringDecoder.DecodeString(312697873);
            case ImageFormat5.EstroFontPa:
                return StringDecoder.DecodeString(312697919);
            case ImageFormat5.AdineKirnberg:
                return StringDecoder.DecodeString(312698829);
            case ImageFormat5.KaoruAoya:
                return StringDecoder.DecodeString(312698844);
            case ImageFormat5.KoburinaYokei:
                return StringDecoder.DecodeString(312698863);
            case ImageFormat5.LHandwriting:
                return StringDecoder.DecodeString(312698877);
            case ImageFormat5.WebDings:
                return StringDecoder.DecodeString(312695084);
            default:
                throw new System.ArgumentException(StringDecoder.DecodeString(312690325));
        }
    }

    public override bool TryParse(string s, out ImageFormat5 value)
    {
        string lower = s.ToLower();
        if (lower == StringDecoder.DecodeString(312698005))
        {
            value = ImageFormat5.None;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312698024))
        {
            value = ImageFormat5.Lucida;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312698045))
        {
            value = ImageFormat5.LucidaConsole;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312697934))
        {
            value = ImageFormat5.Courier;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312697920))
        {
            value = ImageFormat5.Comic;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312697959))
        {
            value = ImageFormat5.Helvetica;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312697973))
        {
            value = ImageFormat5.Lato;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312697859))
        {
            value = ImageFormat5.Garamond;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312697873))
        {
            value = ImageFormat5.Fantasy;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312697919))
        {
            value = ImageFormat5.EstroFontPa;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312698829))
        {
            value = ImageFormat5.AdineKirnberg;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312698844))
        {
            value = ImageFormat5.KaoruAoya;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312698863))
        {
            value = ImageFormat5.KoburinaYokei;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312698877))
        {
            value = ImageFormat5.LHandwriting;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312695084))
        {
            value = ImageFormat5.WebDings;
            return true;
        }

        throw new System.ArgumentException(StringDecoder.DecodeString(312694503));
    }
}
