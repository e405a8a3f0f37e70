/*
 * Maps four Charset values to lowercase tokens and back. Encode throws ArgumentException for any
 * other value, while TryParse returns false for an unknown token.
 */
using System;

internal sealed class ValueNameConverter : EnumConverterBase<Charset>
{
    public override string Encode(Charset charset)
    {
        switch (charset)
        {
            case Charset.AsciiShx:
                return "shx";
            case Charset.AsciiBigShx:
                return "bigshx";
            case Charset.Ascii:
                return "ascii";
            case Charset.CyrillicShx:
                return "cyrillicshx";
            default:
                throw new ArgumentException("Wrong charset.");
        }
    }

    public override bool TryParse(string token, out Charset value)
    {
        // Lowercasing first makes the match ignore case, so 'BigSHX' yields AsciiBigShx. Because
        // Encode always emits lowercase, its output parses back to the same value.
        string _token = token.ToLower();
        switch (_token)
        {
            case "shx":
                value = Charset.AsciiShx;
                return true;
            case "bigshx":
                value = Charset.AsciiBigShx;
                return true;
            case "ascii":
                value = Charset.Ascii;
                return true;
            case "cyrillicshx":
                value = Charset.CyrillicShx;
                return true;
            default:
                // Unknown tokens leave the default value and return false.
                value = default(Charset);
                return false;
        }
    }
}
