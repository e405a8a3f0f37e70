/// <summary>
/// Holds one text value that ToString renders as the separator, the item's name string and the
/// text. IndexOf ignores its input and returns 0, and Accept changes no document state.
/// </summary>
internal sealed class NamedStringItem : NumericFormatBase
{
	private string text;

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetName()
	{
		return ResourceStrings2.GetString(-922798044);
	}

	public string GetText()
	{
		return text;
	}

	public void SetText(string value)
	{
		text = value;
	}

	public override int IndexOf(string value)
	{
		return 0;
	}

	public override void Accept(IDocumentState state)
	{
	}

	public override string ToString()
	{
		string separator = NumericFormatBase.TextSeparator;
		string name = ResourceStrings2.GetString(-922798044);
		string result = separator + name + text;
		return result;
	}
}
