/// <summary>
/// A component holding a text value that starts empty. Its display name is a resource format string
/// filled with that text, and SetText stores any value as given.
/// </summary>
internal sealed class BasicSegment : ComponentBase, ILabeled4, IStyleInfo
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private string text = string.Empty;

	public BasicSegment(XmlBindingContext context, IStyleInfo parent)
		: base(context, parent, (aizj)2)
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetName()
	{
		return string.Format(ResourceStrings2.GetString(-923509658), text);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string GetText()
	{
		return text;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetText(string value)
	{
		text = value;
	}
}
