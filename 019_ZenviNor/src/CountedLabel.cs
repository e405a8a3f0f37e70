/*
 * Parses and prints a label holding a count: IndexOf reads the number between a two-character
 * prefix and one trailing character, Accept turns the header's delimiter off only when the count
 * is 1, and ToString puts the count into a resource template.
 */
using System.Runtime.CompilerServices;

internal sealed class CountedLabel : DelimitedElement
{
	private int count;

	[SpecialName]
	public override string GetName()
	{
		return ResourceStrings2.GetString(-922797828);
	}

	public int GetCount()
	{
		return count;
	}

	public void SetCount(int value)
	{
		count = value;
	}

	public override int IndexOf(string text)
	{
		ParseDelimiter(text);
		if (text.Length > 3)
		{
			// Text of length 6 gives Substring(2, 3), which drops the first two characters and the
			// last one; text of 3 characters or fewer sets the count to 0.
			count = int.Parse(text.Substring(2, text.Length - 1 - 2));
		}
		else
		{
			count = 0;
		}
		return 0;
	}

	public override void Accept(IDocumentState state)
	{
		bool enabled = true;
		if (count == 1)
		{
			enabled = false;
		}
		state.GetHeader().SetEnabled(enabled, Delimiter);
	}

	public override string ToString()
	{
		string text = NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922797886).Replace(ResourceStrings2.GetString(-923331296), count.ToString());
		return ApplyDelimiter(text);
	}
}
