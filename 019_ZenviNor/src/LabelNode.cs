/*
 * StyledElement carrying a settable label string; GetKind always reports the fixed kind byte 21.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class LabelNode : StyledElement
{
	private string label;

	internal string GetLabel()
	{
		return label;
	}

	internal void SetLabel(string value)
	{
		label = value;
	}

	[SpecialName]
	internal override byte GetKind()
	{
		return Convert.ToByte('\u0015');
	}
}
