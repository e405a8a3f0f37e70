using System;

using Aspose.Css.Model.Type;

/// <summary>
/// Represents converter for <see cref="T:Aspose.Css.Model.Type.FontVariantNumeric"/>.
/// </summary>
internal sealed class FontVariantNumericConverter : EnumConverterBase<FontVariantNumeric>
{
    /// <summary>
    /// Converter constructor.
    /// </summary>
    public FontVariantNumericConverter() {}

    /// <summary>
    /// Converts source CSS value to it's string representation.
    /// </summary>
    /// <param name="value">Source value.</param>
    /// <returns>String representation of source object.</returns>
    public override string ToString(FontVariantNumeric value)
	{
		// Each enum value maps to its CSS keyword in lowercase and hyphenated form.
		switch (value)
		{
            case FontVariantNumeric.Normal:
                return "normal";

            case FontVariantNumeric.LiningNums:
                return "lining-nums";

            case FontVariantNumeric.OldstyleNums:
                return "oldstyle-nums";

            case FontVariantNumeric.ProportionalNums:
                return "proportional-nums";

            case FontVariantNumeric.TabularNums:
                return "tabular-nums";

            case FontVariantNumeric.DiagonalFractions:
                return "diagonal-fractions";

            case FontVariantNumeric.StackedFractions:
                return "stacked-fractions";

            case FontVariantNumeric.Ordinal:
                return "ordinal";

            case FontVariantNumeric.SlashedZero:
                return "slashed-zero";

			// Values without a keyword here, including any combination of flags, throw instead of
			// producing text.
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
    public override bool TryParse(string stringValue, out FontVariantNumeric value)
	{
		// Matching ignores case, so "Slashed-Zero" parses. A null string throws
		// NullReferenceException in ToLower before any match is tried.
		switch (stringValue.ToLower())
		{
            case "normal":
                value = FontVariantNumeric.Normal;
                return true;

            case "lining-nums":
                value = FontVariantNumeric.LiningNums;
                return true;

            case "oldstyle-nums":
                value = FontVariantNumeric.OldstyleNums;
                return true;

            case "proportional-nums":
                value = FontVariantNumeric.ProportionalNums;
                return true;

            case "tabular-nums":
                value = FontVariantNumeric.TabularNums;
                return true;

            case "diagonal-fractions":
                value = FontVariantNumeric.DiagonalFractions;
                return true;

            case "stacked-fractions":
                value = FontVariantNumeric.StackedFractions;
                return true;

            case "ordinal":
                value = FontVariantNumeric.Ordinal;
                return true;

            case "slashed-zero":
                value = FontVariantNumeric.SlashedZero;
                return true;
		}

		// An unknown keyword throws rather than returning false, so callers must catch
		// ArgumentException instead of testing the result.
		throw new ArgumentException("Cannot convert value to its string representation");
	}
}
