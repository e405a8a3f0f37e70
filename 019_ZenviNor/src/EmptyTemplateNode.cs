/// <summary>
/// Formatting node whose name and text come from one resource string; IndexOf returns 0 for any
/// input, and Accept makes a single call on the output state.
/// </summary>
internal sealed class EmptyTemplateNode : NumericFormatBase
{
	public override string GetName()
	{
		return ResourceStrings2.GetString(-923302744);
	}

	public override int IndexOf(string v)
	{
		return 0;
	}

	public override void Accept(IDocumentState output)
	{
		output.__nbef2bc907dc7e42cf02334f8();
	}

	public override string ToString()
	{
		return NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-923302744);
	}
}
