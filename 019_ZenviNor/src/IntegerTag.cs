/*
 * Holds one integer read from a text line, taken from everything after the first '='. Accept
 * passes it to the context's SetWidth, and ToString substitutes it into a resource template.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class IntegerTag : NumericFormatBase
{
	private int value;

	[SpecialName]
	public override string GetName()
	{
		return ResourceStrings2.GetString(-922803400);
	}

	public int GetValue()
	{
		return value;
	}

	public void SetValue(int newValue)
	{
		value = newValue;
	}

	public override int IndexOf(string line)
	{
		// With no '=', IndexOf gives -1 so the whole trimmed line is parsed; non-numeric text
		// makes int.Parse throw.
		string text = line.Substring(line.IndexOf('=') + 1).Trim();
		value = int.Parse(text);
		return 0;
	}

	public override void Accept(IDocumentState state)
	{
		state.GetContext().SetWidth(value);
	}

	public override string ToString()
	{
		return ResourceStrings2.GetString(-922803437).Replace(ResourceStrings2.GetString(-923331296), value.ToString());
	}
}
