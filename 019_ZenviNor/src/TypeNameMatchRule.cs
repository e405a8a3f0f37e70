/// <summary>
/// Matches when HasQualifiedMatch succeeds for the document, ignoring the typeName argument.
/// </summary>
internal sealed class TypeNameMatchRule : QualifiedTypeReference
{
	public override bool Matches(IDrawingDocument document, string typeName)
	{
		return HasQualifiedMatch(document);
	}
}
