/*
 * Maps the six AlignContent values to and from their lower-case CSS keywords, as the string side
 * of an EnumConverterBase.
 */
using System;

using Aspose.Css.Model.Type;

/// <summary>
/// Convert align
/// </summary>
internal sealed class AlignContentConverter : EnumConverterBase<AlignContent>
{
    public AlignContentConverter()
    {
    }

    /// <summary>
    /// Convert align to string.
    /// </summary>
    /// <param name="value">The align to convert</param>
    /// <returns>The string</returns>
    public override string ToString(AlignContent value)
    {
        // Each enum member maps to exactly one keyword. Any other value, such as an integer cast
        // to AlignContent that names no member, throws ArgumentException.
        switch (value)
        {
            case AlignContent.FlexStart:
                return @"flex-start";
            case AlignContent.FlexEnd:
                return @"flex-end";
            case AlignContent.Center:
                return @"center";
            case AlignContent.SpaceBetween:
                return @"space-between";
            case AlignContent.SpaceAround:
                return @"space-around";
            case AlignContent.Stretch:
                return @"stretch";
            default:
                throw new ArgumentException(@"Invalid value");
        }
    }

    /// <summary>
    /// Convert string to align.
    /// </summary>
    /// <param name="value">The string to convert</param>
    /// <param name="align">The align</param>
    /// <returns>Result</returns>
    public override bool TryParse(string value, out AlignContent align)
    {
        // The input is lower-cased first, so "Flex-Start" and "FLEX-START" parse like
        // "flex-start". ToLower uses the current culture. A null value throws
        // NullReferenceException at this call.
        switch (value.ToLower())
        {
            case @"flex-start":
                align = AlignContent.FlexStart;
                return true;
            case @"flex-end":
                align = AlignContent.FlexEnd;
                return true;
            case @"center":
                align = AlignContent.Center;
                return true;
            case @"space-between":
                align = AlignContent.SpaceBetween;
                return true;
            case @"space-around":
                align = AlignContent.SpaceAround;
                return true;
            case @"stretch":
                align = AlignContent.Stretch;
                return true;
            // An unrecognised keyword throws instead of returning false, so a caller gets either
            // true or an exception.
            default:
                throw new ArgumentException(@"Invalid value");
        }
    }
}
