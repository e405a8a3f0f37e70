/*
 * Generic helpers that list an enum's values and parse enum names.
 */
using System;

internal static class EnumHelper
{
    internal static TEnum[] GetValues<TEnum>() where TEnum : struct, Enum
    {
        return (TEnum[])Enum.GetValues(typeof(TEnum));
    }

    internal static bool TryParseEnum<TEnum>(string text, out TEnum value) where TEnum : struct, Enum
    {
        // Empty text, text that does not start with a letter, and comma lists are rejected.
        // Otherwise '-' and '/' become '_', so "top-left" is parsed as top_left.
        if (text.Length > 0 && char.IsLetter(text[0]) && text.IndexOf(',') < 0)
        {
            text = text.Replace('-', '_');
            text = text.Replace('/', '_');
            return Enum.TryParse<TEnum>(text, out value);
        }
        value = default(TEnum);
        return false;
    }
}
