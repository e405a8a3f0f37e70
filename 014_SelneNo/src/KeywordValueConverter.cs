/*
 * Converts between seven baseline keyword strings and KeywordKind members in both directions;
 * Encode and TryParse use the same seven pairs.
 */
using System;

internal sealed class KeywordValueConverter : ValueConverter<KeywordKind>
{
    public override string Encode(KeywordKind value)
    {
        switch (value)
        {
            case KeywordKind.jnz:
                return "auto";
            case KeywordKind.jqi:
                return "baseline";
            case KeywordKind.jvf:
                return "super";
            case KeywordKind.jvc:
                return "sub";
            case KeywordKind.jpv:
                return "middle";
            case KeywordKind.jph:
                return "text-middle";
            case KeywordKind.jpo:
                return "text-bottom";
            default:
                // Any member outside the seven mapped ones makes Encode throw rather than return a
                // fallback string.
                throw new ArgumentException("Unknown baseline type");
        }
    }

    public override bool TryParse(string text, out KeywordKind result)
    {
        // Input is lowercased first, so "Auto" parses as auto; a null text throws
        // NullReferenceException.
        var propValueLower = text.ToLower();
        switch (propValueLower)
        {
            case "auto":
                result = KeywordKind.jnz;
                return true;
            case "baseline":
                result = KeywordKind.jqi;
                return true;
            case "super":
                result = KeywordKind.jvf;
                return true;
            case "sub":
                result = KeywordKind.jvc;
                return true;
            case "middle":
                result = KeywordKind.jpv;
                return true;
            case "text-middle":
                result = KeywordKind.jph;
                return true;
            case "text-bottom":
                result = KeywordKind.jpo;
                return true;
            default:
                // Unknown text throws ArgumentException instead of returning false, so false is
                // never returned and callers must catch the exception rather than test the result.
                throw new ArgumentException("Unknown baseline type");
        }
    }
}
