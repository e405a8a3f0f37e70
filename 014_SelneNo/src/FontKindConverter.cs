/*
 * Converts TextKind to and from its keyword text. Both directions compare against the same three
 * decoded strings, one for each enum member, so the two mappings stay in step.
 */
using System;

internal sealed class FontKindConverter : ValueConverter<TextKind>
{
    public override string Encode(TextKind value)
    {
        switch (value)
        {
            case TextKind.Auto:
                return StringDecoder.DecodeString(312695084);
            case TextKind.Normal:
                return StringDecoder.DecodeString(312695121);
            case TextKind.None:
                return StringDecoder.DecodeString(312699484);
        }
        // Any other enum value, such as an undefined cast, throws.
        throw new ArgumentException("value");
    }

    public override bool TryParse(string s, out TextKind value)
    {
        // Lower-casing lets mixed-case input match, and a null string throws here.
        string lower = s.ToLower();
        if (lower == StringDecoder.DecodeString(312695084))
        {
            value = TextKind.Auto;
            return true;
        }
        if (lower == StringDecoder.DecodeString(312695121))
        {
            value = TextKind.Normal;
            return true;
        }
        if (lower == StringDecoder.DecodeString(312699484))
        {
            value = TextKind.None;
            return true;
        }
        throw new ArgumentException(StringDecoder.DecodeString(312694503));
    }
}
