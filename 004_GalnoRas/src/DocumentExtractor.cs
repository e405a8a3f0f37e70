/*
 * Builds a page layout index of the source document once, then makes new documents that hold only
 * the sections found on one page or an inclusive page range, each imported into a clone of the
 * source document.
 */
using ZenbeMex;

internal sealed class DocumentExtractor
{
	private readonly PageNodeIndex _pageIndex;

	internal DocumentExtractor(Document document)
	{
		_pageIndex = LayoutBuilder2.CreateLayout(document);
	}

	private Document InnerDocument() => _pageIndex.GetDocument();

	internal Document ExtractPage(int pageNumber)
	{
		return ExtractRange(pageNumber, pageNumber);
	}

	internal Document ExtractRange(int fromPageNumber, int toPageNumber)
	{
		var result = (Document)InnerDocument().Clone(false);

		foreach (Node node in _pageIndex.CollectNodesByPage(fromPageNumber, toPageNumber, NodeType.Section)) 
		{
			result.AppendChild<Node>(result.ImportNode(node, true));
		}

		return result;
	}
}
