/*
 * Converts InterpolationKind values to and from five lower-case names, spelled exactly as in the
 * switch cases, including "innvert". Encode and TryParse use the same strings, so an encoded value
 * parses back to itself.
 */
using System;

sealed class OptionEnumConverter : ValueConverter<InterpolationKind>
{
    public override string Encode(InterpolationKind value)
    {
        switch (value)
        {
            case InterpolationKind.Transparent:
                return "transparent";
            case InterpolationKind.Opaque:
                return "opaque";
            case InterpolationKind.Innvert:
                return "innvert";
            case InterpolationKind.PatInvert:
                return "patinvert";
            case InterpolationKind.Patcopy:
                return "patcopy";
            default:
                throw new ArgumentException("Not supported compression");
        }
    }

    public override bool TryParse(string value, out InterpolationKind result)
    {
        // Input is lower-cased before matching, so "PatCopy" and "PATCOPY" both give Patcopy; as
        // in Encode, anything outside the five names throws an ArgumentException.
        switch (value.ToLower())
        {
            case "transparent":
                result = InterpolationKind.Transparent;
                return true;
            case "opaque":
                result = InterpolationKind.Opaque;
                return true;
            case "innvert":
                result = InterpolationKind.Innvert;
                return true;
            case "patinvert":
                result = InterpolationKind.PatInvert;
                return true;
            case "patcopy":
                result = InterpolationKind.Patcopy;
                return true;
            default:
                throw new ArgumentException("Not supported compression");
        }
    }
}
