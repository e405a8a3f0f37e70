using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using GalnoRas.Parser.Data;

namespace GalnoRas.Parser.Options
{
	/// <summary>
	/// Represents document preview options.
	/// </summary>
	[ComVisible(false)]
	public class PreviewOptions
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:GalnoRas.Parser.Options.PreviewOptions" /> class.
		/// </summary>
		/// <param name="createPageStream">Create page stream delegate</param>
		public PreviewOptions(CreatePageStream createPageStream)
		{
			// Only the create delegate is set here, so ReleasePageStream stays null unless
			// assigned later.
			CreatePageStream = createPageStream;
			// Both constructors start resolution at 96 dots per inch for X and Y. Change them
			// together.
			Dpi = 96;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:GalnoRas.Parser.Options.PreviewOptions" /> class.
		/// </summary>
		/// <param name="createPageStream">Create page stream delegate</param>
		/// <param name="releasePageStream">Release page stream delegate</param>
		public PreviewOptions(CreatePageStream createPageStream, ReleasePageStream releasePageStream)
		{
			CreatePageStream = createPageStream;
			ReleasePageStream = releasePageStream;
			Dpi = 96;
		}

		/// <summary>Gets or sets the preview page width. </summary>
		public int Width { get; set; }

		/// <summary>Gets or sets the preview page height. </summary>
		public int Height { get; set; }

		/// <summary>Gets or sets the zero based array of preview page numbers. </summary>
		public int[] PageNumbers { get; set; }

		/// <summary>Gets or sets the preview format. </summary>
		public PreviewFormats PreviewFormat { get; set; }

		/// <summary>
		/// Gets or sets delegate responsible for creating streams for saving of preview pages.
		/// </summary>
		public CreatePageStream CreatePageStream { get; set; }

		/// <summary>
		/// Gets or sets delegate responsible for releasing streams for saving of preview pages.
		/// </summary>
		public ReleasePageStream ReleasePageStream { get; set; }

		/// <summary>
		/// Gets or sets resolution in dots per inch used for both the X and Y value.
		/// </summary>
		public int Dpi { get; set; }

		/// <summary>
		/// Gets or sets callback delegate with a custom implementation for rendering of the preview pages.
		/// </summary>
		public PreviewPageRender PreviewPageRender { get; set; }

		/// <summary>
		/// A size counts only when both dimensions are strictly positive. Width and Height default
		/// to 0, so the size is invalid until both are set. For example, 800 by 0 fails.
		/// </summary>
		internal bool HasValidSize()
		{
			if (this.Width > 0)
			{
				return this.Height > 0;
			}
			return false;
		}

		/// <summary>Represents the preview formats.</summary>
		public enum PreviewFormats
		{
			/// <summary>PNG format.</summary>
			PNG = 0,

			/// <summary>JPEG format.</summary>
			JPEG = 1,

			/// <summary>BMP format.</summary>
			BMP = 2,
		}
	}

	/// <summary>Represents search options.</summary>
	[ComVisible(false)]
	public sealed class SearchOptions
	{
		/// <summary>Gets a value that indicates whether the search should be case-sensitive.</summary>
		public bool MatchCase { get; private set; }

		/// <summary>Gets a value that indicates whether the search should match whole words only.</summary>
		public bool MatchWholeWord { get; private set; }

		/// <summary>Gets a value that indicates whether the search query is a regular expression.</summary>
		public bool UseRegularExpression { get; private set; }

		/// <summary>Gets a value that indicates whether the "SearchByPages" option should be used.</summary>
		public bool SearchByPages { get; private set; }

		/// <summary>Gets the highlight options that will be used for formatted left part of search result.</summary>
		public HighlightOptions LeftHighlightOptions { get; private set; }

		/// <summary>Gets the highlight options that will be used for formatted right part of search result.</summary>
		public HighlightOptions RightHighlightOptions { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="T:GalnoRas.Parser.Options.SearchOptions" /> class.
		/// </summary>
		/// <param name="matchCase">
		/// Specifies whether the search should be case-sensitive.
		/// </param>
		/// <param name="matchWholeWord">
		/// Specifies whether the search should match whole words only.
		/// </param>
		/// <param name="useRegularExpression">
		/// Specifies whether the search query is a regular expression.
		/// </param>
		/// <param name="searchByPages">Specifies whether to use the "SearchByPages" option.</param>
		/// <param name="leftHighlightOptions">
		/// The highlight options that will be used for formatted left part of search result.
		/// </param>
		/// <param name="rightHighlightOptions">
		/// The highlight options that will be used for formatted right part of search result.
		/// </param>
		public SearchOptions(bool matchCase, bool matchWholeWord, bool useRegularExpression, bool searchByPages, HighlightOptions leftHighlightOptions, HighlightOptions rightHighlightOptions)
		{
			// Values are stored as given with no checks, so either highlight option may be null.
			MatchCase = matchCase;
			MatchWholeWord = matchWholeWord;
			UseRegularExpression = useRegularExpression;
			SearchByPages = searchByPages;
			LeftHighlightOptions = leftHighlightOptions;
			RightHighlightOptions = rightHighlightOptions;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:GalnoRas.Parser.Options.SearchOptions" /> class.
		/// </summary>
		/// <param name="matchCase">
		/// Specifies whether the search should be case-sensitive.
		/// </param>
		/// <param name="matchWholeWord">
		/// Specifies whether the search should match whole words only.
		/// </param>
		/// <param name="useRegularExpression">
		/// Specifies whether the search query is a regular expression.
		/// </param>
		/// <param name="leftHighlightOptions">
		/// The highlight options that will be used for formatted left part of search result.
		/// </param>
		/// <param name="rightHighlightOptions">
		/// The highlight options that will be used for formatted right part of search result.
		/// </param>
		public SearchOptions(bool matchCase, bool matchWholeWord, bool useRegularExpression, HighlightOptions leftHighlightOptions, HighlightOptions rightHighlightOptions) : this(matchCase, matchWholeWord, useRegularExpression, false, leftHighlightOptions, rightHighlightOptions)
		{
		}
	}

	/// <summary>
	/// Represents information about a text document.
	/// </summary>
	[ComVisible(false)]
	public class TextDocumentInfo : DocumentInfo
	{
		private System.Text.Encoding encoding;

		/// <summary>
		/// Gets the encoding used in the document.
		/// </summary>
		public System.Text.Encoding Encoding
		{
			get
			{
				// A null field means the encoding has not been read yet, so the handle is queried
				// only on first access. If the handle returns null, the query is repeated on every
				// later access.
				if (encoding == null)
				{
					encoding = Handle.GetEncoding();
				}
				return encoding;
			}
		}

		internal TextDocumentInfo(DocumentHandle handle) : base(handle)
		{
			encoding = null;
		}
	}

	/// <summary>Represents text extraction options.</summary>
	[ComVisible(false)]
	public sealed class TextOptions
	{
		/// <summary>
		/// Gets a value that indicates to use raw mode if it is possible.
		/// </summary>
		public bool UseRawModeIfPossible { get; private set; }

		/// <summary>
		/// Gets a value that indicates to use OCR if it is possible.
		/// </summary>
		public bool UseOcr { get; private set; }

		/// <summary>
		/// Gets the options for configuration of optical character recognition.
		/// </summary>
		public OcrOptions OcrOptions { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="T:GalnoRas.Parser.Options.TextOptions" /> class.
		/// </summary>
		/// <param name="useRawModeIfPossible">
		/// Specifies whether to prefer to use raw mode if possible.
		/// </param>
		/// <param name="useOcr">Specifies whether to use OCR if possible.</param>
		/// <param name="ocrOptions">Contains options for OCR engine configuration.</param>
		public TextOptions(bool useRawModeIfPossible, bool useOcr, OcrOptions ocrOptions)
		{
			// Stored without validation. UseOcr and OcrOptions are independent, so ocrOptions may
			// be null even when useOcr is true.
			UseRawModeIfPossible = useRawModeIfPossible;
			UseOcr = useOcr;
			OcrOptions = ocrOptions;
		}
	}

	/// <summary>
	/// Represents optional arguments that can be passed to IWorksheetParser.
	/// </summary>
	[ComVisible(false)]
	public sealed class WorksheetOptions
	{
		private readonly IList<WorksheetRange> ranges;

		/// <summary>
		/// Gets the read-only collection of worksheet ranges to be parsed.
		/// </summary>
		public IList<WorksheetRange> Ranges
		{
			get
			{
				return ranges;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:GalnoRas.Parser.Options.WorksheetOptions" /> class.
		/// </summary>
		/// <param name="ranges">
		/// Specifies the ranges of worksheet data to be parsed.
		/// </param>
		public WorksheetOptions(params WorksheetRange[] ranges)
		{
			// An explicit null array passed to the params parameter is rejected here. Without this
			// check, ranges.Length would throw a NullReferenceException instead.
			if (ranges == null)
			{
				throw new System.ArgumentNullException("ranges");
			}
			// The ranges are copied into a new array rather than wrapped directly, because
			// ReadOnlyCollection only wraps the list it is given. Wrapping the caller's array
			// would let later writes to that array change the options. With params, that array may
			// be one the caller still holds.
			WorksheetRange[] array = new WorksheetRange[ranges.Length];
			for (int i = 0; i < ranges.Length; i++)
			{
				WorksheetRange worksheetRange = ranges[i];
				if (worksheetRange == null)
				{
					// A null element is rejected with a name that carries its index. For example,
					// the third element being null reports "ranges[2]". Elements are checked in
					// order, so only the first null is reported.
					throw new System.ArgumentNullException(string.Format("ranges[{0}]", i));
				}
				array[i] = worksheetRange;
			}
			// The wrapper makes the IList mutators (Add, Remove, the indexer setter) throw
			// NotSupportedException. An empty argument list is accepted and gives an empty
			// collection.
			this.ranges = new ReadOnlyCollection<WorksheetRange>(array);
		}
	}
}
