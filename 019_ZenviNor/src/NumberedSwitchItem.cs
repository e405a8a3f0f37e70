/// <summary>
/// Holds an integer selector that is -1 until parsed, read by dropping the text's first two
/// characters and its last one. Accept always fetches a glyph from the document state. Only
/// selector 6 then passes that glyph, with a value read from the same state object, to that
/// object's operation. ToString puts the selector into a template's placeholder.
/// </summary>
internal sealed class NumberedSwitchItem : DelimitedElement
{
	private int index = -1;

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetName()
	{
		return ResourceStrings2.GetString(-922802295);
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
		index = int.Parse(text.Substring(2, text.Length - 1 - 2));
		return 0;
	}

	public override void Accept(IDocumentState state)
	{
		FontGlyph glyph = state.__necac11f8e5590b5bd97c59a9(state.HasPendingData());
		switch (index)
		{
		case 6:
			state.__n57a5f37b9bcbdab2fdebde35().__n31543069ff02f7b00f85ca18(state.__n57a5f37b9bcbdab2fdebde35().__n36ddbe9dfaf6b834fc15ff8f(), glyph);
			break;
		}
	}

	public override string ToString()
	{
		string text = NumericFormatBase.TextSeparator;
		string text2 = ResourceStrings2.GetString(-922802273);
		string text3 = ResourceStrings2.GetString(-923331296);
		string text4 = text + text2.Replace(text3, index.ToString());
		return text4;
	}
}
