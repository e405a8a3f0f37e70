/*
 * Starts from unu(LayoutEntityType.Line, true), follows two chained calls to a node, and returns
 * that node's nearest Footnote ancestor, which GetFootnote casts to Footnote.
 */
using ZenbeMex;
using ZenbeMex.Layout;
using ZenbeMex.Notes;

internal sealed class FootnoteNodeProvider : NodeProvider
{
	public Footnote GetFootnote()
	{
		return (Footnote)FindFootnoteAncestor();
	}

	public override Node FindFootnoteAncestor()
	{
		return unu(LayoutEntityType.Line, true).bpkg().__nb714eb2d3bca11ea1567505b()
			.GetAncestor(NodeType.Footnote);
	}
}
