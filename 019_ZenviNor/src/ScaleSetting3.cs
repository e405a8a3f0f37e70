/*
 * Width setting named W that is parsed from text, applied to the document header and written back.
 * IndexOf reads the number between the first two characters and the last one.
 */
using System;

internal sealed class ScaleSetting3 : DelimitedElement
{
	private float amount;

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetName()
	{
		return "W";
	}

	public float GetAmount()
	{
		return amount;
	}

	public void SetAmount(float value)
	{
		amount = value;
	}

	public override int IndexOf(string text)
	{
		ParseDelimiter(text);
		// For example, a seven-character text yields the four characters from index 2. Text
		// shorter than three characters, or a non-number, throws.
		amount = float.Parse(text.Substring(2, text.Length - 1 - 2), NumericFormatBase.DefaultFormat);
		return 0;
	}

	public override void Accept(IDocumentState state)
	{
		// Widths outside 0.25 to 999.75 inclusive are parsed but not applied.
		if (amount >= 0.25f && amount <= 999.75f)
		{
			state.GetHeader().ApplyWidth(amount, GetIsOpening());
		}
	}

	public override string ToString()
	{
		string text = FormatSingle(amount, NumericFormatBase.TwoDigitFormat);
		string value = NumericFormatBase.TextSeparator + "-".Replace("-", text);
		return Enclose(value);
	}
}
