/// <summary>
/// Matches when the document has a parent of node kind 1 and no earlier sibling of kind 1, walking
/// PreviousSibling back to the first sibling. The value argument is ignored.
/// </summary>
internal sealed class SingleChildNodeRule : NamedObject
{
	public override bool Matches(IDrawingDocument document, string value)
	{
		if (document.GetParent() == null || document.GetParent().GetStyle() != (NodeKind)1)
		{
			return false;
		}
		for (IDocumentNode2 sibling = document.PreviousSibling(); sibling != null; sibling = sibling.PreviousSibling())
		{
			if (sibling.GetStyle() == (NodeKind)1)
			{
				return false;
			}
		}
		return true;
	}
}
