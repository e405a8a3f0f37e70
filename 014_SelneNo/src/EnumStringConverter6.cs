/*
 * Converts PenDashStyle values to camelCase names and parses those names back, as a ValueConverter
 * for that enum. Encode and TryParse cover the same eleven members, and TryParse matches on the
 * lower-cased input, so each string Encode returns parses back to the value it came from. Input
 * outside those eleven ends in an ArgumentException in either direction.
 */
using System;

internal sealed class EnumStringConverter6 : ValueConverter<PenDashStyle>
{
    public override string Encode(PenDashStyle value)
    {
        // Each case returns a fixed literal whose spelling must stay the camelCase form of the
        // matching lowercase label in TryParse, or the round trip fails for that member.
        switch (value)
        {
            case PenDashStyle.Auto:
                return "auto";
            case PenDashStyle.Horizontal:
                return "horizontal";
            case PenDashStyle.HorizontalInverted:
                return "horizontalInverted";
            case PenDashStyle.AlternateUp:
                return "alternateUp";
            case PenDashStyle.AlternateUpInverted:
                return "alternateUpInverted";
            case PenDashStyle.AlternateHorizontal:
                return "alternateHorizontal";
            case PenDashStyle.AlternateHorizontalInverted:
                return "alternateHorizontalInverted";
            case PenDashStyle.Upright:
                return "upright";
            case PenDashStyle.UprightInverted:
                return "uprightInverted";
            case PenDashStyle.Rotated90:
                return "rotated90";
            case PenDashStyle.Rotated180:
                return "rotated180";
        }

        // Reached by any value with no case above, for example an integer cast to PenDashStyle
        // that matches none of the eleven members.
        throw new ArgumentException("Invalid value");
    }

    /// <summary>
    /// The input is lower-cased before matching, so Encode's camelCase output parses back to the
    /// same value. A null input throws at ToLowerInvariant before any match is tried.
    /// </summary>
    public override bool TryParse(string value, out PenDashStyle result)
    {
        var s = value.ToLowerInvariant();
        // Example: "AlternateUpInverted" and "alternateUpInverted" both become
        // "alternateupinverted" and select AlternateUpInverted.
        switch (s)
        {
            case "auto":
                result = PenDashStyle.Auto;
                return true;
            case "horizontal":
                result = PenDashStyle.Horizontal;
                return true;
            case "horizontalinverted":
                result = PenDashStyle.HorizontalInverted;
                return true;
            case "alternateup":
                result = PenDashStyle.AlternateUp;
                return true;
            case "alternateupinverted":
                result = PenDashStyle.AlternateUpInverted;
                return true;
            case "alternatehorizontal":
                result = PenDashStyle.AlternateHorizontal;
                return true;
            case "alternatehorizontalinverted":
                result = PenDashStyle.AlternateHorizontalInverted;
                return true;
            case "upright":
                result = PenDashStyle.Upright;
                return true;
            case "uprightinverted":
                result = PenDashStyle.UprightInverted;
                return true;
            case "rotated90":
                result = PenDashStyle.Rotated90;
                return true;
            case "rotated180":
                result = PenDashStyle.Rotated180;
                return true;
        }

        // Unknown names fall through to this throw, and so do names with surrounding spaces, since
        // the input is not trimmed.
        throw new ArgumentException("Invalid value");
    }
}
