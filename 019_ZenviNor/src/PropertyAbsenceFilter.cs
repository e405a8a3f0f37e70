/// <summary>
/// Matches documents in a recognized format that do not contain a resource-named string; the name
/// argument is ignored.
/// </summary>
internal sealed class PropertyAbsenceFilter : FormatMatcher
{
	public override bool Matches(IDrawingDocument document, string name)
	{
		if (!FormatMatcher.IsRecognizedFormat(document))
		{
			return false;
		}
		return !document.Contains(ResourceStrings2.GetString(-923506141));
	}
}
