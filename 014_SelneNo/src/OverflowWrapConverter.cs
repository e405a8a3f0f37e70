/*
 * Converts overflow-wrap values between the enum and the CSS keywords normal and break-word. Any
 * other enum value or text throws ArgumentException.
 */
using System;
using Aspose.Css.Model.Type;

internal sealed class OverflowWrapConverter : EnumConverterBase<OverflowWrap>
{
	public OverflowWrapConverter()
	{
	}

	public override string ToString(OverflowWrap brief)
	{
		switch (brief)
		{
		case OverflowWrap.Normal:
			return "normal";
		case OverflowWrap.BreakWord:
			return "break-word";
		default:
			throw new ArgumentException("Invalid overflow-wrap");
		}
	}

	public override bool TryParse(string value, out OverflowWrap brief)
	{
		// Matching ignores case, so "Break-Word" parses to BreakWord. An unknown keyword throws,
		// which means false is never returned.
		string text = value.ToLower();
		if (text == "normal")
		{
			brief = OverflowWrap.Normal;
			return true;
		}
		if (text == "break-word")
		{
			brief = OverflowWrap.BreakWord;
			return true;
		}
		throw new ArgumentException("Invalid overflow-wrap");
	}
}
