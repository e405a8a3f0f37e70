/// <summary>
/// Handler whose IndexOf and GetPriority always return 0 and whose Accept ends the body at the
/// context's current position. Its name and text come from resource strings.
/// </summary>
internal sealed class NamedTagHandler : NumericFormatBase
{
	public override string GetName()
	{
		return ResourceStrings2.GetString(-922797040);
	}

	public int GetPriority()
	{
		return 0;
	}

	public override int IndexOf(string text)
	{
		return 0;
	}

	public override void Accept(IDocumentState state)
	{
		state.GetBody().SetEndPoint(state.GetContext().GetPosition());
	}

	public override string ToString()
	{
		return NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922796570);
	}
}
