/*
 * Number format for Roman numerals that hands parsing to RomanNumeral.ParseRoman and reports an
 * upper- or lowercase style.
 */
using ZenbeMex;

internal sealed class RomanNumberFormat : NumberFormatBase
{
	/// <summary>
	/// The case flag picks both the lookup string handed to the base and the style reported later.
	/// </summary>
	internal RomanNumberFormat(bool lowercase) : base(lowercase ? StringTable2.Lookup(-2077089348) : StringTable2.Lookup(-2077089442))
	{
		this.lowercase = lowercase;
	}

	protected override int ParseNumber(string text)
	{
		return RomanNumeral.ParseRoman(text);
	}

	protected override NumberStyle GetNumberStyle(string text)
	{
		if (!this.lowercase)
		{
			return NumberStyle.UppercaseRoman;
		}
		return NumberStyle.LowercaseRoman;
	}

	private readonly bool lowercase;
}
