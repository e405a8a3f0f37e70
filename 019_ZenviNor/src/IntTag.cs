/*
 * Holds one int parsed from text, applies it to the document geometry only when it lies in
 * 1..32767, and renders it back through a resource template.
 */
using System;

internal sealed class IntTag : NumericFormatBase
{
	private int value;
	[System.Runtime.CompilerServices.SpecialName]
	public override string GetName()
	{
		return ResourceStrings2.GetString(-922797708);
	}

	public int GetValue()
	{
		return this.value;
	}

	public void SetValue(int value)
	{
		this.value = value;
	}

	public override int IndexOf(string str)
	{
		// Parses the text left after dropping the first two characters and the last one. A
		// 6-character input parses characters 2 to 4. The return is always 0.
		this.value = int.Parse(str.Substring(2, str.Length - 1 - 2));
		return 0;
	}

	public override void Accept(IDocumentState state)
	{
		if (this.value > 0 && this.value <= 32767)
		{
			state.GetGeometry().__nee3a2836c8738a41c6c664c0(this.value);
		}
	}

	public override string ToString()
	{
		string text = ResourceStrings2.GetString(-922797702).Replace(ResourceStrings2.GetString(-923331296), this.value.ToString());
		return NumericFormatBase.TextSeparator + text;
	}
}
