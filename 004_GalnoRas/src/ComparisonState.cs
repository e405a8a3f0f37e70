/*
 * Holds the working values shared during a comparison as private fields, each read and written
 * through a Get/Set method pair with no checks, copying or defaults. Reference values, lists
 * included, are stored as given. A caller that changes a list it passed in or got back therefore
 * changes what every other holder of this state sees.
 */
using System.Collections.Generic;
using DraneZo.Text;
using GalnoRas.Comparison.Options;

internal sealed class ComparisonState
{
	private ComparisonTextBuilder sourceDocument;
	private double scale;
	private int pageIndex;
	/// <summary>
	/// startOffset and endOffset are independent ints; nothing here keeps them ordered or in range.
	/// </summary>
	private int startOffset;
	private int endOffset;
	private BoxLayout layout;
	private IDocumentElementFactory tracker;
	private List<ShapeStyleBase> textRuns;
	private TextBuilder textBuilder;
	private List<IPageMetrics> pageMarkups;
	private CompareOptions compareOptions;
	private List<ComparisonOptionsBase> revisions;
	private bool isRunning;
	private SignatureGrouper changeSet;
	private IPageMetrics currentPage;
	private DraneZo.Document pdfDocument;
	private CoordinateCalculator session;
	private List<StyleChangeApplier> imageRegions;

	internal ComparisonTextBuilder GetSourceDocument()
	{
		return sourceDocument;
	}

	internal void SetSourceDocument(ComparisonTextBuilder value)
	{
		sourceDocument = value;
	}

	internal double GetScale()
	{
		return scale;
	}

	internal void SetScale(double value)
	{
		scale = value;
	}

	internal int GetPageIndex()
	{
		return pageIndex;
	}

	internal void SetPageIndex(int value)
	{
		pageIndex = value;
	}

	internal int GetStartOffset()
	{
		return startOffset;
	}

	internal void SetStartOffset(int value)
	{
		startOffset = value;
	}

	internal int GetEndOffset()
	{
		return endOffset;
	}

	internal void SetEndOffset(int value)
	{
		endOffset = value;
	}

	internal BoxLayout GetLayout()
	{
		return layout;
	}

	internal void SetLayout(BoxLayout value)
	{
		layout = value;
	}

	internal IDocumentElementFactory GetTracker()
	{
		return tracker;
	}

	internal void SetTracker(IDocumentElementFactory value)
	{
		tracker = value;
	}

	internal List<ShapeStyleBase> GetTextRuns()
	{
		return textRuns;
	}

	/// <summary>
	/// This SetImageRegions overload stores into textRuns, which GetTextRuns reads back. The
	/// overloads are chosen by the list's element type, and only the StyleChangeApplier overload
	/// feeds GetImageRegions.
	/// </summary>
	internal void SetImageRegions(List<ShapeStyleBase> value)
	{
		textRuns = value;
	}

	internal TextBuilder GetTextBuilder()
	{
		return textBuilder;
	}

	internal void SetTextBuilder(TextBuilder value)
	{
		textBuilder = value;
	}

	internal List<IPageMetrics> GetPageMarkups()
	{
		return pageMarkups;
	}

	/// <summary>
	/// This overload stores into pageMarkups, which GetPageMarkups returns.
	/// </summary>
	internal void SetImageRegions(List<IPageMetrics> value)
	{
		pageMarkups = value;
	}

	internal CompareOptions GetCompareOptions()
	{
		return compareOptions;
	}

	internal void SetCompareOptions(CompareOptions value)
	{
		compareOptions = value;
	}

	internal List<ComparisonOptionsBase> GetRevisions()
	{
		return revisions;
	}

	/// <summary>
	/// This overload stores into revisions, which GetRevisions returns.
	/// </summary>
	internal void SetImageRegions(List<ComparisonOptionsBase> value)
	{
		revisions = value;
	}

	internal bool GetIsRunning()
	{
		return isRunning;
	}

	internal void SetIsRunning(bool value)
	{
		isRunning = value;
	}

	internal SignatureGrouper GetChangeSet()
	{
		return changeSet;
	}

	internal void SetChangeSet(SignatureGrouper value)
	{
		changeSet = value;
	}

	internal IPageMetrics GetCurrentPage()
	{
		return currentPage;
	}

	internal void SetCurrentPage(IPageMetrics value)
	{
		currentPage = value;
	}

	internal DraneZo.Document GetPdfDocument()
	{
		return pdfDocument;
	}

	internal void SetPdfDocument(DraneZo.Document value)
	{
		pdfDocument = value;
	}

	internal CoordinateCalculator GetSession()
	{
		return session;
	}

	internal void SetSession(CoordinateCalculator value)
	{
		session = value;
	}

	internal List<StyleChangeApplier> GetImageRegions()
	{
		return imageRegions;
	}

	/// <summary>
	/// Only this overload sets the list that GetImageRegions returns.
	/// </summary>
	internal void SetImageRegions(List<StyleChangeApplier> value)
	{
		imageRegions = value;
	}
}
