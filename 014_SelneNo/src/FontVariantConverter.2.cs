using System;

using Aspose.Css.Model.Type;

/// <summary>
/// Represents converter for <see cref="T:Aspose.Css.Model.Type.FontVariant"/>.
/// </summary>
internal sealed class FontVariantConverter : EnumConverterBase<FontVariant>
{
    /// <summary>
    /// Converter constructor.
    /// </summary>
    public FontVariantConverter() {}

    /// <summary>
    /// Converts source CSS value to it's string representation.
    /// </summary>
    /// <param name="value">Source value.</param>
    /// <returns>String representation of source object.</returns>
    public override string ToString(FontVariant value)
    {
        // Only the normal and small-caps keywords are supported; every other value throws.
        switch (value)
        {
            case FontVariant.Normal:
                return "normal";

            case FontVariant.SmallCaps:
                return "small-caps";

            default:
                throw new ArgumentException("Cannot convert value to its string representation");
        }
    }

    /// <summary>
    /// Converts string representation of CSS value to its object representation.
    /// </summary>
    /// <param name="stringValue">String representation of CSS value.</param>
    /// <param name="value">Instance of value.</param>
    /// <returns><see langword="true"/> if value has been successfully parsed and converted, otherwise <see langword="false"/>.</returns>
    public override bool TryParse(string stringValue, out FontVariant value)
    {
        // Matching ignores case. A null string throws in ToLower.
        switch (stringValue.ToLower())
        {
            case "normal":
                value = FontVariant.Normal;
                return true;

            case "small-caps":
                value = FontVariant.SmallCaps;
                return true;
        }

        // An unknown keyword throws rather than returning false, despite the bool return.
        throw new ArgumentException(StringTable.GetString(1522928160));
    }
}
