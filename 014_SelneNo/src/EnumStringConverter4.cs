/*
 * Converts the four EnumKind values to and from lowercase names. Encode maps each value to its
 * name, and TryParse lowercases the input before matching, so "Jitter" or "JITTER" both give
 * EnumKind.Jitter, which encodes back to "jitter".
 */
using System;

internal sealed class EnumStringConverter4 : ValueConverter<EnumKind>
{
    public override string Encode(EnumKind a)
    {
        switch (a)
        {
        case EnumKind.Ordering:
        {
            return "ordering";
        }

        case EnumKind.Interpolation:
        {
            return "interpolation";
        }

        case EnumKind.Jitter:
        {
            return "jitter";
        }

        case EnumKind.SpotFunction:
        {
            return "spot_function";
        }

        default:
        {
            throw new ArgumentException("Invalid koiw");
        }
        }
    }

    public override bool TryParse(string a, out EnumKind b)
    {
        // ToLower follows the current culture, and a null string throws NullReferenceException
        // here.
        switch (a.ToLower())
        {
        case "ordering":
        {
            b = EnumKind.Ordering;
            return true;
        }

        case "interpolation":
        {
            b = EnumKind.Interpolation;
            return true;
        }

        case "jitter":
        {
            b = EnumKind.Jitter;
            return true;
        }

        case "spot_function":
        {
            b = EnumKind.SpotFunction;
            return true;
        }

        // Unmatched text throws ArgumentException, so this method returns true whenever it returns
        // normally.
        default:
        {
            throw new ArgumentException("Unknown hzli");
        }
        }
    }
}
