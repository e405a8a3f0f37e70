using System.Collections.Generic;
using System.IO;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;

/// <summary>
/// Represents a document stored as an archive of pages.
/// </summary>
internal sealed class DocumentAdapter : DocumentBase
{
	/// <summary>
	/// The document.
	/// </summary>
	private ArchiveReader document;

	/// <summary>
	/// Gets the page count.
	/// </summary>
	/// <returns>The page count.</returns>
	public override int GetId()
	{ 
		// A chunked document reports its table of contents entry count; otherwise 0.
		return this.GetDocument().IsChunked() ? this.GetDocument().GetTableOfContents().Count : 0; 
	}
	
	/// <summary>
	/// Determines whether the feature is supported.
	/// </summary>
	/// <param name="type">The feature constant.</param>
	/// <returns>True if supported; otherwise - false.</returns>
	public override bool IsValid(string type)
	{
		// This feature is always supported; the listed ones only when the archive is chunked, and
		// anything else never.
		if (type == ResourceStrings.GetString(844097990))
			return true;
		if (type == ResourceStrings.GetString(844097995) ||
			type == ResourceStrings.GetString(844098582) ||
			type == ResourceStrings.GetString(844098040) ||
			type == ResourceStrings.GetString(844098562) ||
			type == ResourceStrings.GetString(844098618) ||
			type == ResourceStrings.GetString(844098219) ||
			type == ResourceStrings.GetString(844098601) ||
			type == ResourceStrings.GetString(844098777))
			return this.GetDocument().IsChunked();
		return false;
	}

	/// <summary>
	/// Extracts text from the document.
	/// </summary>
	/// <param name="pageNumber">Index of the page.</param>
	/// <param name="options">Text extraction options.</param>
	/// <returns>Text.</returns>
	public override TextReader GetPageReader(int? pageNumber, FlagsState options)
	{
		if (this.GetDocument().IsChunked())
			return new PagedTextReader(this.GetDocument(), pageNumber, null);
		// Without chunking the whole source is read as one text, so the page number is ignored.
		return new StringReader(DocumentFactory.ReadText(this.GetSource().OpenStream()));
	}

	/// <summary>
	/// Extracts formatted text from the document.
	/// </summary>
	/// <param name="pageNumber">Index of the page.</param>
	/// <param name="options">Formatted text extraction options.</param>
	/// <returns>Extracted document text.</returns>
	public override TextReader GetPageTextReader(int? pageNumber, FormattedTextOptions2 options)
	{
		// Falls back to the base behaviour whenever this feature is unsupported; the same pattern
		// guards the other overrides.
		if (!IsValid(ResourceStrings.GetString(844098582)))
			return base.GetPageTextReader(pageNumber, options);
        return new PagedTextReader(this.GetDocument(), pageNumber, options);

    }

	
	/// <summary>
	/// Extracts table of contents from the document.
	/// </summary>
	/// <returns>TOC entries.</returns>
	public override IEnumerable<TocItem> GetEncoding()
	{
		if (!IsValid(ResourceStrings.GetString(844098562)))
			return base.GetEncoding();
		
		return this.GetDocument().GetTableOfContents();
	}

	/// <summary>
	/// Gets page images as areas.
	/// </summary>
	/// <param name="pageNumber">Number of the page.</param>
	/// <param name="options">Image extraction options.</param>
	/// <returns>Page image areas.</returns>
	public override IEnumerable<PageImageArea> GetImageAreas(int? pageNumber, PlacedBounds options)
	{
		if (!IsValid(ResourceStrings.GetString(844098219)))
			return base.GetImageAreas(pageNumber, options);
		
		var areas = new List<PageImageArea>();

		var pagePaths = this.GetDocument().GetTitles();
		// A given page yields a one-page range; without one all pages from 0 to the last index are
		// covered.
		var pageRange = new IntRangeEnumerator(pageNumber.HasValue ? pageNumber.Value : 0, pageNumber.HasValue ? pageNumber.Value : pagePaths.Count - 1);

		// Uses the document field, which GetDocument above has already created.
		var resourceContext = new ImageResourceContext(document);

		while (pageRange.MoveNext())
		{
            var pagePath = pagePaths[pageRange.Current.Value];

            // add document folder info
            var pageFolder = Path.GetDirectoryName(pagePath) + ResourceStrings.GetString(844097642);
            resourceContext.SetBasePath(pageFolder);

			// Each page is opened as HTML and disposed after its images are collected.
			using (var pageReader = new WordProcessingReader(new SourceInfo(document.OpenPath(pagePath), FileType.HTML), new ConversionContext(null, null, null, resourceContext)))
			{
				areas.AddRange(pageReader.ExtractImageAreas());
			}
        }

		return areas;
	}

	/// <summary>
	/// Releases unmanaged and - optionally - managed resources.
	/// </summary>
	/// <param name="disposing">
	/// True to release both managed and unmanaged resources; false to release only unmanaged resources.
	/// </param>
	protected override void ReleaseResources(bool disposing)
	{
		if (disposing && document != null)
		{
			document.Dispose();
			// Cleared so a repeated call does not dispose twice.
			document = null;
		}
		base.ReleaseResources(disposing);
	}
	
	protected override ArchiveEntryBase GetContainerItems()
	{
		if (!IsValid(ResourceStrings.GetString(844098777)))
			return base.GetContainerItems();
		
        return new NameIndexEnumerable(this.GetDocument());
    }
	
	/// <summary>
	/// Gets or create instance of document.
	/// </summary>
	/// <returns>The document.</returns>
	private ArchiveReader GetDocument()
	{ 
		// Created on first use from the source stream and reused after that.
		if (document == null)
			document = new ArchiveReader(GetSource().OpenStream());
		return document;
	}
}
