/// <summary>
/// Extracts or reorders a page range from a Words document and returns it as a stream, converted
/// further when GalnoRas.Merger.License.IsLicensed is false. RenderPages lays out the pages and
/// reads the start page from GetWidth and the end page from GetHeight. It extracts the pages from
/// the start page as the source part and records whether pages exist before and after the range and
/// whether the range runs backwards. Equal pages give back pages 1 to pageCount. Otherwise
/// BuildDocument joins the pages before the range, the middle and source parts in an order set by
/// the reversed flag, and the pages after it. For example, with start 2, end 5 and 8 pages, the
/// parts are page 1, pages 3 to 5 and pages 6 to 8.
/// </summary>
internal sealed class PageRangeExtractor : DocumentStreamHelper, IStreamProcessor
{
	public System.IO.Stream Process(System.IO.Stream stream, SizedNode options)
	{
		WordsDocumentSource map = new WordsDocumentSource(options.GetPayload(), options.GetName(), false);
		var memory = RenderPages(stream, map, options);
		return GalnoRas.Merger.License.IsLicensed ? memory : DocumentStreamHelper.ConvertStream(memory, options.GetPayload(), options.GetName());
	}
	
	public System.IO.Stream RenderPages(System.IO.Stream stream, WordsDocumentSource loadOptions, SizedNode options)
	{
		using (var wordsDocument = new DocumentHolder3(stream, loadOptions, true))
		{
			var collector = new ZenbeMex.Layout.LayoutCollector(wordsDocument.Document);
			wordsDocument.Document.UpdatePageLayout();

			var layoutCollector = new PageExtractor2(collector);
			var pageCount = wordsDocument.Document.PageCount;
			var state = new PageRangeState();

			state.pageCount = pageCount;
			state.CurrentPage = options.GetWidth();
			state.endPage = options.GetHeight();
			state.splitter = layoutCollector;
			state.sourceDocument = layoutCollector.ExtractPages(options.GetWidth());

			// When both pages are equal, neither branch runs and the document is kept whole below.
			if (state.CurrentPage < state.endPage)
			{
				state.hasPrefix = state.CurrentPage > 1;
				state.hasSuffix = state.endPage < state.pageCount;
				state.reversed = false;
			}
			else if (state.endPage < state.CurrentPage)
			{
				state.hasPrefix = state.endPage > 1;
				state.hasSuffix = state.CurrentPage < state.pageCount;
				state.reversed = true;
			}

			var result = state.CurrentPage == state.endPage
				? state.splitter.ExtractPages(1, state.pageCount)
				: BuildDocument(state);

			collector.Document = null;
			result = DocumentStreamHelper.ExtractFirstPages(result);

			return DocumentStreamHelper.SaveToStream(options.GetPayload(), result);
		}
	}
	
	private static ZenbeMex.Document BuildDocument(PageRangeState state)
	{
		var endLeftPageNumber = state.reversed ? state.endPage - 1 : state.CurrentPage - 1;
		var startRightPageNumber = state.reversed ? state.CurrentPage + 1 : state.endPage + 1;

		var pageCount = state.pageCount;

		var middleStartPageNumber = state.reversed ? state.endPage : state.CurrentPage + 1;
		var middleEndPageNumber = state.reversed ? startRightPageNumber - 2 : startRightPageNumber - 1;

		var middlePart = state.splitter.ExtractPages(middleStartPageNumber, middleEndPageNumber);

		if (state.reversed)
		{
			state.sourceDocument.AppendDocument(middlePart, ZenbeMex.ImportFormatMode.KeepSourceFormatting);
		}
		else
		{
			middlePart.AppendDocument(state.sourceDocument, ZenbeMex.ImportFormatMode.KeepSourceFormatting);
		}

		ZenbeMex.Document leftPart = state.hasPrefix
			? state.splitter.ExtractPages(1, endLeftPageNumber)
			: new DocumentHolder3(true).Document;

		ZenbeMex.Document rightPart = state.hasSuffix
			? state.splitter.ExtractPages(startRightPageNumber, pageCount)
			: new DocumentHolder3(true).Document;

		if (!state.hasPrefix)
			leftPart.RemoveAllChildren();

		leftPart.AppendDocument(state.reversed ? state.sourceDocument : middlePart, ZenbeMex.ImportFormatMode.KeepSourceFormatting);

		if (state.hasSuffix)
		{
			leftPart.AppendDocument(rightPart, ZenbeMex.ImportFormatMode.KeepSourceFormatting);
		}

		using (var wholePart = new DocumentHolder3(leftPart, true))
		{
			return wholePart.Document;
		}
	}
	
	private sealed class PageRangeState
	{
		public int CurrentPage;
		public PageExtractor2 splitter;
		public int endPage;
		public int pageCount;
		public ZenbeMex.Document sourceDocument;
		public bool hasPrefix;
		public bool hasSuffix;
		public bool reversed;
	}
}
