/*
 * Converts VerticalAlign values to and from their CSS keywords, using the same eight keywords in
 * both directions. Parsing lowers the text first, so matching is case-insensitive and each keyword
 * written by ToString parses back to the value it came from. Unknown input in either direction
 * throws ArgumentException rather than returning a failure result.
 */
using System;

using Aspose.Css.Model.Type;

internal sealed class VerticalAlignConverter : EnumConverterBase<VerticalAlign>
{
    /// <summary>Converts to string.</summary>
    /// <param name="valueToConvert">The value to convert.</param>
    /// <returns>The String representation of this CSS value.</returns>
    /// <exception cref="System.ArgumentException">Null or other invalid value</exception>
    public override string ToString(VerticalAlign valueToConvert)
    {
        // Two-word values such as TextTop are written hyphenated, as "text-top"; any value outside
        // the eight listed throws.
        switch (valueToConvert)
        {
            case VerticalAlign.Baseline:
                return @"baseline";
            case VerticalAlign.Middle:
                return "middle";
            case VerticalAlign.Sub:
                return "sub";
            case VerticalAlign.Super:
                return "super";
            case VerticalAlign.TextTop:
                return "text-top";
            case VerticalAlign.TextBottom:
                return "text-bottom";
            case VerticalAlign.Top:
                return "top";
            case VerticalAlign.Bottom:
                return "bottom";
        }
        throw new System.ArgumentException(@"Null or other invalid value");
    }

    /// <summary>Converts from string.</summary>
    /// <param name="valueToConvert">The value to convert.</param>
    /// <param name="newValue">The new VerticalAlign.</param>
    /// <returns>True if parsed.</returns>
    /// <exception cref="System.ArgumentException">Null or other invalid value</exception>
    public override bool TryParse(string valueToConvert, out VerticalAlign newValue)
    {
        // "Text-Top" and "TEXT-TOP" both match, and a null string throws from ToLower. Because
        // unknown text throws, this method only ever returns true.
        switch (valueToConvert.ToLower())
        {
            case "baseline":
                newValue = VerticalAlign.Baseline;
                return true;
            case "middle":
                newValue = VerticalAlign.Middle;
                return true;
            case "sub":
                newValue = VerticalAlign.Sub;
                return true;
            case "super":
                newValue = VerticalAlign.Super;
                return true;
            // Only the hyphenated form matches; "texttop" falls through to the exception.
            case "text-top":
                newValue = VerticalAlign.TextTop;
                return true;
            case "text-bottom":
                newValue = VerticalAlign.TextBottom;
                return true;
            case "top":
                newValue = VerticalAlign.Top;
                return true;
            case "bottom":
                newValue = VerticalAlign.Bottom;
                return true;
        }
        throw new System.ArgumentException(@"Null or other invalid value");
    }
}
