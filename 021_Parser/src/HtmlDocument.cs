/*
 * Opens one section of an HTML-based package and serves its pages, table of contents, metadata and
 * image areas through the DocumentBase overrides. The PackageDocument is opened lazily from the
 * source stream and load options on the first call to GetPackage, and every member then reads it.
 * Page readers, metadata and image extraction all select the package entry indexed by _section.
 * The table of contents is fetched once and cached in _toc. ReleaseResources disposes the package
 * only if one was opened.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;

internal sealed class HtmlDocument : DocumentBase
{
	/// <summary>
	/// Index into the package's Entries() and the section number passed to GetMetadata and
	/// GetTableOfContents.
	/// </summary>
	readonly int _section;
	PackageDocument _package;
	IList<TocItem> _toc;

	/// <summary>
	/// The id is the number of cached table-of-contents items, so the first call also loads the
	/// package and its TOC.
	/// </summary>
	public override int GetId()
	{
		return GetToc().Count;
	}

	public override bool IsValid(string name)
	{
		// Only these exact, case-sensitive names return true; any other name, including null,
		// falls through to false.
		switch (name)
		{
			case "HTML:stripInvalid":
			case "Makefile":
			case "TXT:cleanUpCR":
			case "IDML:SkipTagged":
			case "SVG:Background":
			case "HTML:Text":
			case "SWF:Iframe":
			case "Open":
			case "PDF:AccessDate":
			case "PDF":
				return true;
		}
		return false;
	}

	public override TextReader GetPageReader(int? number, FlagsState state)
	{
		// The FlagsState argument is not passed on; the loader gets null options, unlike
		// GetPageTextReader.
		return new HtmlDirectoryLoader(GetPackage(), GetPackage().Entries()[_section], number, null);
	}

	public override TextReader GetPageTextReader(int? number, FormattedTextOptions2 options)
	{
		return new HtmlDirectoryLoader(GetPackage(), GetPackage().Entries()[_section], number, options);
	}

	public override IEnumerable<TocItem> GetTableOfContents()
	{
		return GetToc();
	}

	public override IEnumerable<MetadataItem> GetMetadata()
	{
		return GetPackage().GetMetadata(_section);
	}

	public override IEnumerable<PageImageArea> GetImageAreas(int? index, PlacedBounds options)
	{
		List<PageImageArea> list = new List<PageImageArea>();
		IList<string> htmls = GetPackage().Entries()[_section].GetFileNames();
		// With an index, only that file is visited; without one, the range runs from 0 to the last
		// file name.
		IntRangeEnumerator enumerator = new IntRangeEnumerator(index.HasValue ? index.Value : 0, index.HasValue ? index.Value : htmls.Count - 1);
		// _package is read directly here; the GetPackage call just above has already opened it.
		ImageResourceContext resourceStore = new ImageResourceContext(_package);
		while (enumerator.MoveNext())
		{
			int i = enumerator.Current.Value;
			string image = htmls[i];
			// The directory part plus '/' is handed to the resource context before each file is
			// read; "text/ch1.html" gives "text/", and "ch1.html" gives an empty prefix with no
			// slash.
			StringBuilder prefix = new StringBuilder(Path.GetDirectoryName(image));
			if (prefix.Length > 0)
			{
				prefix.Append('/');
			}
			resourceStore.apq(prefix.ToString());
			WordProcessingReader html = new WordProcessingReader(new SourceInfo(_package.__n9f5fd41ccdedc4e1c088aa48(image), FileType.HTML), new ConversionContext(null, null, null, resourceStore));
			using (html)
			{
				list.AddRange(html.ExtractImageAreas());
			}
		}
		return list;
	}

	protected override void ReleaseResources(bool disposing)
	{
		if (disposing && _package != null)
		{
			_package.Dispose();
			// Cleared so that a later GetPackage call opens a new package rather than reusing the
			// disposed one.
			_package = null;
		}
		base.ReleaseResources(disposing);
	}

	protected override ArchiveEntryBase CreateRootEntry()
	{
		return new SourceWrapper(GetPackage());
	}

	/// <summary>
	/// Loads the table of contents from the package on the first call and returns the same list
	/// afterwards.
	/// </summary>
	IList<TocItem> GetToc()
	{
		if (_toc == null)
		{
			_toc = GetPackage().GetTableOfContents(_section);
		}
		return _toc;
	}

	PackageDocument GetPackage()
	{
		if (_package == null)
		{
			_package = new PackageDocument(GetSource().OpenStream(), GetLoadOptions());
		}
		return _package;
	}
}
