/// <summary>
/// Holds an index that starts at -10. IndexOf parses it from the text minus its first two
/// characters and its last one, so "ab12c" gives 12; text shorter than three characters makes
/// Substring throw. Accept applies the index as alignment only when it is zero or more, and
/// ToString places it into a resource template.
/// </summary>
internal sealed class IndexedItem3 : NumericFormatBase
{
	private int index = -10;

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetName()
	{
		return ResourceStrings2.GetString(-922797073);
	}

	public int GetIndex()
	{
		return index;
	}

	public void SetIndex(int value)
	{
		index = value;
	}

	public override int IndexOf(string text)
	{
		string s = text.Substring(2, text.Length - 1 - 2);
		index = int.Parse(s);
		return 0;
	}

	public override void Accept(IDocumentState state)
	{
		if (index > -1)
		{
			state.GetContext().SetAlignment(index);
		}
	}

	public override string ToString()
	{
		return NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922797067).Replace(ResourceStrings2.GetString(-923331296), index.ToString());
	}
}
