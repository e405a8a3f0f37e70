/// <summary>
/// Visitor that, for each BarcodeResult node, finds the paragraphs enclosing the node's ansf() and
/// ansg() positions and passes them to RangeAligner.cbnm, together with a fresh RangeCursor over
/// the source nodes and list paragraph.
/// </summary>
internal sealed class NodeRangeCollector : IInlineVisitor
{
	private readonly System.Collections.Generic.IEnumerable<ZenbeMex.Node> sourceNodes;

	private readonly ZenbeMex.Paragraph listParagraph;

	private readonly ZenbeMex.Paragraph levelsParagraph;

	internal NodeRangeCollector(System.Collections.Generic.IEnumerable<ZenbeMex.Node> sourceNodesToCopyIndent, ZenbeMex.Paragraph list, ZenbeMex.Paragraph listLevelsParagraph)
	{
		sourceNodes = sourceNodesToCopyIndent;
		listParagraph = list;
		levelsParagraph = listLevelsParagraph;
	}

	void IInlineVisitor.aiwg(BarcodeResult node)
	{
		// A new cursor is built per visit, so no cursor position carries over between nodes.
		RangeCursor octx = new RangeCursor(sourceNodes, listParagraph);
		// If GetAncestor finds no paragraph, the cast yields null, and that null paragraph is what
		// cbnm receives.
		ZenbeMex.Paragraph sourceParagraph = (ZenbeMex.Paragraph)node.ansf().bhvd().GetAncestor(ZenbeMex.NodeType.Paragraph);
		ZenbeMex.Paragraph targetParagraph = (ZenbeMex.Paragraph)node.ansg().bhvd().GetAncestor(ZenbeMex.NodeType.Paragraph);
		RangeAligner.cbnm(node, sourceParagraph, targetParagraph, octx, levelsParagraph);
	}
}
