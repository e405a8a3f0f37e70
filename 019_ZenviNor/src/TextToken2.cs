/*
 * Styled element holding a text string, with kind byte '(' (0x28).
 */
using System;

internal sealed class TextToken2 : StyledElement
{
	private string text;

	internal string GetText()
	{
		return text;
	}

	internal void SetText(string value)
	{
		text = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override byte GetKind()
	{
		return Convert.ToByte('(');
	}
}
