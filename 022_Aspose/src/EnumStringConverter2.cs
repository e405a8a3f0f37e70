/*
 * Converts enum values of T0 to and from strings. Parsing goes through Enum.Parse with case
 * ignored, and formatting uses the value's ToString.
 */
using System;

///<Summary>Represents instance of Enum serializer.</Summary>
internal sealed class EnumStringConverter2<T0> : EnumConverterRegistry
    where T0 : struct
{
    private readonly Type enumType = typeof(T0);

    public EnumStringConverter2()
    {
    }

    protected override Enum ParseEnum(string value)
    {
        // Because case is ignored, "red" and "Red" parse to the same member; a name that matches
        // no member makes Enum.Parse throw ArgumentException.
        return (Enum)Enum.Parse(enumType, value, true);
    }

    protected override string FormatEnum(Enum value)
    {
        return value.ToString();
    }
}
