/*
 * Parses and prints an index label: IndexOf reads the integer between a two-character prefix and
 * one trailing character, and Accept passes it on as the state's mark.
 */
using System.Runtime.CompilerServices;

internal sealed class IndexedLabel : NumericFormatBase
{
	private int index = -1;

	[SpecialName]
	public override string GetName()
	{
		return ResourceStrings2.GetString(-922802825);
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
		// There is no length check here, so text shorter than 3 characters makes Substring throw.
		index = int.Parse(text.Substring(2, text.Length - 1 - 2));
		return 0;
	}

	public override void Accept(IDocumentState state)
	{
		// Only the values 0, 1, 2 and 6 reach the state; any other value, including the default
		// -1, is ignored.
		if ((index >= 0 && index <= 2) || index == 6)
		{
			state.SetMark(index);
		}
	}

	public override string ToString()
	{
		return NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922802819).Replace(ResourceStrings2.GetString(-923331296), index.ToString());
	}
}
