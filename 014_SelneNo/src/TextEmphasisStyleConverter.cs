using Aspose.Css.Model.Type;

using System;

/// <summary>
/// The class that provides global values of text emphasis style property. 
/// </summary>
internal class TextEmphasisStyleConverter : EnumConverterBase<TextEmphasisStyle>
{
    /// <summary>
    /// Gets the string value of an enum value.
    /// </summary>
    /// <param name="value">An enum value.</param>
    /// <returns>A string value.</returns>
    public override string ToString(TextEmphasisStyle value)
    {
        // Maps each style to its lower-case CSS keyword.
        switch (value)
        {
            case TextEmphasisStyle.Circle:
                return "circle";
            case TextEmphasisStyle.Dot:
                return "dot";
            case TextEmphasisStyle.DoubleCircle:
                return "double-circle";
            case TextEmphasisStyle.Filled:
                return "filled";
            case TextEmphasisStyle.None:
                return "none";
            case TextEmphasisStyle.Open:
                return "open";
            case TextEmphasisStyle.Sesame:
                return "sesame";
            case TextEmphasisStyle.Triangle:
                return "triangle";
            default:
                throw new ArgumentException("An enumeration value is outside of the allowable range.");
        }
    }

    /// <summary>
    /// Gets the enum value of a string value.
    /// </summary>
    /// <param name="value">A string value.</param>
    /// <param name="result">An enum value.</param>
    /// <returns>True if the value was recognized.</returns>
    public override bool TryParse(string value, out TextEmphasisStyle result)
    {
        // Matching ignores case, using the current culture's lower-casing.
        switch (value.ToLower())
        {
            case "circle":
                result = TextEmphasisStyle.Circle;
                return true;
            case "dot":
                result = TextEmphasisStyle.Dot;
                return true;
            case "double-circle":
                result = TextEmphasisStyle.DoubleCircle;
                return true;
            case "filled":
                result = TextEmphasisStyle.Filled;
                return true;
            case "none":
                result = TextEmphasisStyle.None;
                return true;
            case "open":
                result = TextEmphasisStyle.Open;
                return true;
            case "sesame":
                result = TextEmphasisStyle.Sesame;
                return true;
            case "triangle":
                result = TextEmphasisStyle.Triangle;
                return true;
        }

        // Unknown keywords throw instead of returning false, so this never returns false.
        throw new ArgumentException("An enumeration value is outside of the allowable range.");
    }
}
