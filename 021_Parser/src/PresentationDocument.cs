using Aspose.Slides;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Exceptions;
using GalnoRas.Parser.Options;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Answers the document interface for a slide presentation loaded through Aspose.Slides. The
/// presentation, a separate text-line loader and the embedded-object container are each created on
/// first use and cached in fields. All three read the stream from GetSource() with the load
/// options, and the slide count is cached too. Page images, text, tables, text, image and hyperlink
/// areas, embedded items and metadata are all derived from these cached objects. Template
/// recognition and extraction go to ExtractionService with this object. Table requests funnel
/// through GetPageTableAreas into GetTableAreasInRectangle and GetSlideTables, where a negative
/// page index means every slide.
/// </summary>
internal sealed class PresentationDocument : DocumentBase
{
	/// <summary>
	/// Loaded once by GetPresentation, and slide-based methods read it through that getter.
	/// GetPageStream is the exception: it reads the field directly and relies on GetId having
	/// loaded it.
	/// </summary>
	private Aspose.Slides.Presentation presentation;

	private TextLines textLines;

	/// <summary>
	/// Slide count cached by GetId; null until it is first asked for.
	/// </summary>
	private int? pageCount;

	private EmbeddedObjectContainer embeddedObjects;

	/// <summary>
	/// Returns the slide count, reading it from the presentation only on the first call and from
	/// the cache afterwards.
	/// </summary>
	public override int GetId()
	{
		if (!pageCount.HasValue)
		{
			pageCount = GetPresentation().Slides.Count;
		}
		return pageCount.Value;
	}

	/// <summary>
	/// Counts lines through the text-line loader, not through the loaded presentation.
	/// </summary>
	public override int GetLineCount()
	{
		return GetTextLines().GetCount();
	}

	public override Stream GetPageStream(int pageIndex, PagePreviewSettings settings)
	{
		// Valid indexes run from 0 to the slide count minus one. This call also ensures the
		// presentation field is loaded before it is used below.
		if (pageIndex < 0 || pageIndex >= GetId())
		{
			throw new ArgumentOutOfRangeException(ResourceStrings.Get(844071846));
		}
		// Resolution is taken as dots per inch against a base of 72, so a resolution of 144 gives
		// a scale of 2 and no settings give a scale of 1.
		float scaleFactor = ((settings != null) ? (settings.GetResolution() / 72f) : 1f);
		using (IImage image = presentation.Slides[pageIndex].GetImage(scaleFactor, scaleFactor))
		{
			MemoryStream result = new MemoryStream();
			image.Save(result, GetImageFormat(settings));
			// Rewound so the caller reads the image from its start; the stream is not disposed
			// here and is left to the caller.
			result.Position = 0L;
			return result;
		}
	}

	/// <summary>
	/// Null settings, Auto and Png all map to PNG, while Jpeg and Bmp map to their own formats. Any
	/// other value throws NotSupportedException with the format name appended.
	/// </summary>
	private Aspose.Slides.ImageFormat GetImageFormat(PagePreviewSettings settings)
	{
		if (settings == null)
		{
			return Aspose.Slides.ImageFormat.Png;
		}
		PagePreviewFormat num = settings.GetFormat();
		if (num != PagePreviewFormat.Auto && num != PagePreviewFormat.Png)
		{
			if (num == PagePreviewFormat.Jpeg)
			{
				return Aspose.Slides.ImageFormat.Jpeg;
			}
			if (num == PagePreviewFormat.Bmp)
			{
				return Aspose.Slides.ImageFormat.Bmp;
			}
			throw new NotSupportedException(ResourceStrings.Get(844077346) + settings.GetFormat().ToString());
		}
		return Aspose.Slides.ImageFormat.Png;
	}

	public override IList<PageInfo> GetPages()
	{
		// Unless this feature check passes, page info comes from the base class instead.
		if (!IsValid(ResourceStrings.Get(844098562)))
		{
			return base.GetPages();
		}
		List<PageInfo> list = new List<PageInfo>();
		for (int i = 0; i < GetPresentation().Slides.Count; i++)
		{
			// All slides share one slide size, so every page gets the same width and height,
			// truncated to whole numbers.
			ISlideSize slideSize = GetPresentation().SlideSize;
			list.Add(new PageInfo(i, (int)slideSize.Size.Width, (int)slideSize.Size.Height));
		}
		return list;
	}

	public override bool IsValid(string feature)
	{
		// Dispatches first on length and, for lengths 6, 8 and 9, on the first character before a
		// full string comparison. Null, lengths 5, 12, 14 and 16, and any unmatched name return
		// false.
		if (feature != null)
		{
			int length = feature.Length;
			char c;
			switch (length)
			{
			case 5:
				break;
			case 12:
				break;
			case 14:
				break;
			case 16:
				break;
			default:
				break;
			case 8:
				c = feature[0];
				if (c == 'B')
				{
					if (feature == ResourceStrings.Get(844077410))
					{
						return true;
					}
				}
				else
				{
					switch (c)
					{
					case 'M':
						if (feature == ResourceStrings.Get(844075296))
						{
							return true;
						}
						break;
					case 'T':
						if (feature == ResourceStrings.Get(844097995))
						{
							return true;
						}
						break;
					}
				}
				break;
			case 6:
				c = feature[0];
				if (c == 'I')
				{
					if (feature == ResourceStrings.Get(844098219))
					{
						return true;
					}
				}
				else
				{
					switch (c)
					{
					case 'S':
						if (feature == ResourceStrings.Get(844098618))
						{
							return true;
						}
						break;
					case 'T':
						if (feature == ResourceStrings.Get(844079002))
						{
							return true;
						}
						break;
					}
				}
				break;
			case 9:
				c = feature[0];
				if (c <= 'H')
				{
					switch (c)
					{
					case 'C':
						if (feature == ResourceStrings.Get(844098235))
						{
							return true;
						}
						break;
					case 'H':
						if (feature == ResourceStrings.Get(844098601))
						{
							return true;
						}
						break;
					}
				}
				else
				{
					switch (c)
					{
					case 'S':
						if (feature == ResourceStrings.Get(844098777))
						{
							return true;
						}
						break;
					case 'T':
						if (feature == ResourceStrings.Get(844077331))
						{
							return true;
						}
						break;
					}
				}
				break;
			case 4:
				if (feature == ResourceStrings.Get(844097990))
				{
					return true;
				}
				break;
			case 13:
				if (feature == ResourceStrings.Get(844098582))
				{
					return true;
				}
				break;
			case 17:
				if (feature == ResourceStrings.Get(844098562))
				{
					return true;
				}
				break;
			case 10:
				if (feature == ResourceStrings.Get(844079033))
				{
					return true;
				}
				break;
			case 15:
				if (feature == ResourceStrings.Get(844077315))
				{
					return true;
				}
				break;
			case 7:
				if (feature == ResourceStrings.Get(844077436))
				{
					return true;
				}
				break;
			case 11:
				if (feature == ResourceStrings.Get(844077826))
				{
					return true;
				}
				break;
			}
		}
		return false;
	}

	public override PageRenderer CreateContext(PreviewSettings settings)
	{
		return new SlideImageRenderer(settings, GetPresentation());
	}

	public override TextReader GetPageReader(int? pageIndex, FlagsState options)
	{
		// An empty presentation yields an empty reader without looking at the options.
		if (GetPresentation().Slides.Count == 0)
		{
			return new StringReader(string.Empty);
		}
		TextReader textReader = null;
		bool flag = options != null && options.IsVisible();
		bool hasPassword = GetLoadOptions() != null && !string.IsNullOrEmpty(GetLoadOptions().Password);
		// The text-line loader is used only when the options ask for it and no password is set.
		// Otherwise, or if it gives back null, slide text is read from the loaded presentation.
		if (flag && !hasPassword)
		{
			try
			{
				textReader = GetTextLines().CreateReader(pageIndex);
			}
			catch (UnsupportedDocumentFormatException)
			{
				// A format failure on an encrypted presentation is reported as a wrong password;
				// any other failure is rethrown unchanged.
				if (PresentationLoader.IsPresentationEncrypted(GetSource().GetStream()))
				{
					throw new InvalidPasswordException();
				}
				throw;
			}
		}
		if (textReader == null)
		{
			textReader = new SlideTextReader(GetPresentation(), pageIndex);
		}
		return textReader;
	}

	public override TextReader GetPageTextReader(int? pageIndex, FormattedTextOptions2 options)
	{
		return new StringReader(SlideTextExtractor.ExtractPresentationText(GetPresentation(), pageIndex, CreateFormatter(options.Mode())));
	}

	public override IEnumerable<PageTableArea> GetTableAreas(int? pageIndex, LayoutCell options)
	{
		// With a template layout, each page is handled separately. A given index covers that page
		// alone, and a missing index builds the range from 0 to GetId() minus one, visited page by
		// page.
		if (options != null && options.GetLayout() != null)
		{
			List<PageTableArea> list = new List<PageTableArea>();
			IntRangeEnumerator enumerator = new IntRangeEnumerator(pageIndex.HasValue ? pageIndex.Value : 0, pageIndex.HasValue ? pageIndex.Value : (GetId() - 1));
			while (enumerator.MoveNext())
			{
				int? current = enumerator.Current;
				IEnumerable<PageTableArea> enumerable = GetPageTableAreas(current.Value, options);
				if (enumerable != null)
				{
					list.AddRange(enumerable);
				}
			}
			return list;
		}
		// Without a layout, a missing index becomes -1, which GetTableAreasInRectangle treats as
		// all slides.
		int index = (pageIndex.HasValue ? pageIndex.Value : (-1));
		return GetPageTableAreas(index, options);
	}

	public override IEnumerable<PageTableArea> GetPageTableAreas(int pageIndex, LayoutCell options)
	{
		List<PageTableArea> list = new List<PageTableArea>();
		GalnoRas.Parser.Templates.TemplateTableLayout templateTableLayout = ((options != null) ? options.GetLayout() : null);
		// With no layout, native slide tables are read, passing the options' bounds or null along.
		// With a layout, exactly one table area is built from the page's text areas.
		if (templateTableLayout == null)
		{
			GalnoRas.Parser.Data.Rectangle area = ((options != null) ? options.GetBounds() : null);
			IEnumerable<PageTableArea> enumerable = GetTableAreasInRectangle(pageIndex, area);
			if (enumerable != null)
			{
				list.AddRange(enumerable);
			}
		}
		else
		{
			PageTableArea value = TableAreaBuilder.BuildTableArea(GetTextAreas(pageIndex, null), templateTableLayout);
			list.Add(value);
		}
		return list;
	}

	public override IEnumerable<PageTableArea> GetTableAreasInRectangle(int pageIndex, GalnoRas.Parser.Data.Rectangle rectangle)
	{
		Aspose.Slides.Presentation presentation = GetPresentation();
		int num;
		// A non-negative index reads one slide. A negative one collects the tables of every slide
		// in order, each tagged with its own page index and the shared slide size.
		if (pageIndex >= 0)
		{
			ISlide obj = presentation.Slides[pageIndex];
			ISlideSize slideSize = presentation.SlideSize;
			GalnoRas.Parser.Data.Size size = new GalnoRas.Parser.Data.Size(slideSize.Size.Width, slideSize.Size.Height);
			GalnoRas.Parser.Data.Page page = new GalnoRas.Parser.Data.Page(pageIndex, size);
			return GetSlideTables(obj, page, rectangle);
		}
		List<PageTableArea> list = new List<PageTableArea>();
		ISlideSize slideSize2 = presentation.SlideSize;
		GalnoRas.Parser.Data.Size size2 = new GalnoRas.Parser.Data.Size(slideSize2.Size.Width, slideSize2.Size.Height);
		num = 0;
		while (true)
		{
			if (num < presentation.Slides.Count)
			{
				ISlide slide = presentation.Slides[num];
				GalnoRas.Parser.Data.Page page2 = new GalnoRas.Parser.Data.Page(num, size2);
				IEnumerable<PageTableArea> enumerable = GetSlideTables(slide, page2, rectangle);
				list.AddRange(enumerable);
				num++;
				continue;
			}
			return list;
		}
	}

	private IEnumerable<PageTableArea> GetSlideTables(ISlide slideItem, GalnoRas.Parser.Data.Page page, GalnoRas.Parser.Data.Rectangle rectangle)
	{
		List<PageTableArea> list = new List<PageTableArea>();
		// Only shapes that are tables contribute; each becomes one table area with its row
		// heights, column widths and cells.
		foreach (IShape shape in slideItem.Shapes)
		{
			ITable table = shape as ITable;
			if (table == null)
			{
				continue;
			}
			double[] rowHeight = new double[table.Rows.Count];
			int num = 0;
			while (num < table.Rows.Count)
			{
				IRow row = table.Rows[num];
				rowHeight[num] = row.Height;
				num++;
			}
			double[] colWidth = new double[table.Columns.Count];
			for (int j = 0; j < table.Columns.Count; j++)
			{
				IColumn column = table.Columns[j];
				colWidth[j] = column.Width;
			}
			// The indexer takes the column first, then the row. The set keeps each distinct cell
			// once even when it comes back for more than one grid position, and RowSpan and
			// ColSpan carry its extent.
			HashSet<ICell> hashSet = new HashSet<ICell>();
			for (int k = 0; k < table.Rows.Count; k++)
			{
				for (int l = 0; l < table.Columns.Count; l++)
				{
					ICell cell = table[l, k];
					hashSet.Add(cell);
				}
			}
			List<PageTableAreaCell> list2 = new List<PageTableAreaCell>();
			foreach (ICell item in hashSet)
			{
				// The cell's offsets within the table, added to the table's position, give its position here.
				GalnoRas.Parser.Data.Rectangle area = new GalnoRas.Parser.Data.Rectangle(new GalnoRas.Parser.Data.Point(table.X + item.OffsetX, table.Y + item.OffsetY), new GalnoRas.Parser.Data.Size(item.Width, item.Height));
				PageTextArea textArea = new PageTextArea(item.TextFrame.Text, page, area);
				PageTableAreaCell item2 = new PageTableAreaCell(item.FirstRowIndex, item.FirstColumnIndex, textArea, item.RowSpan, item.ColSpan);
				list2.Add(item2);
			}
			// The table's own bounds come from its position and overall size, separate from the
			// cell rectangles.
			GalnoRas.Parser.Data.Rectangle area2 = new GalnoRas.Parser.Data.Rectangle(new GalnoRas.Parser.Data.Point(table.X, table.Y), new GalnoRas.Parser.Data.Size(table.Width, table.Height));
			PageTableArea item3 = new PageTableArea(rowHeight, colWidth, list2, page, area2);
			list.Add(item3);
		}
		return list;
	}

	public override IEnumerable<PageTextArea> GetTextAreas(int? pageIndex, RegionSearchOptions options)
	{
		// Each area query builds a fresh extractor over the cached presentation.
		return new SlideContentExtractor(GetPresentation()).ExtractText(pageIndex, options);
	}

	public override IEnumerable<PageImageArea> GetImageAreas(int? pageIndex, PlacedBounds options)
	{
		return new SlideContentExtractor(GetPresentation()).ExtractImages(pageIndex, options);
	}

	public override IEnumerable<PageHyperlinkArea> GetHyperlinkAreas(int? pageIndex, PlacedBounds options)
	{
		return new SlideContentExtractor(GetPresentation()).ExtractHyperlinks(pageIndex, options);
	}

	public override IEnumerable<ContainerItem> GetEncoding()
	{
		return GetEmbeddedObjects().GetItems();
	}

	public override IEnumerable<MetadataItem> GetMetadata()
	{
		// Properties are read straight from the stream first. A parser exception or a null result
		// falls back to the properties of the loaded presentation.
		IDocumentProperties documentProperties = null;
		try
		{
			documentProperties = PresentationLoader.ReadDocumentProperties2(GetSource().GetStream(), GetLoadOptions());
		}
		catch (GalnoRasParserException)
		{
			documentProperties = null;
		}
		if (documentProperties == null)
		{
			documentProperties = GetPresentation().DocumentProperties;
		}
		List<MetadataItem> list = new List<MetadataItem>
		{
			new MetadataItem(ResourceStrings.Get(844075811), documentProperties.Title),
			new MetadataItem(ResourceStrings.Get(844075550), documentProperties.Subject),
			new MetadataItem(ResourceStrings.Get(844075020), documentProperties.Keywords),
			new MetadataItem(ResourceStrings.Get(844071851), documentProperties.Comments),
			new MetadataItem(ResourceStrings.Get(844071512), documentProperties.ContentStatus),
			new MetadataItem(ResourceStrings.Get(844071543), documentProperties.Category),
			new MetadataItem(ResourceStrings.Get(844071524), documentProperties.Company),
			new MetadataItem(ResourceStrings.Get(844071530), documentProperties.Manager),
			new MetadataItem(ResourceStrings.Get(844076027), documentProperties.Author),
			new MetadataItem(ResourceStrings.Get(844071448), documentProperties.LastSavedBy),
			new MetadataItem(ResourceStrings.Get(844071434), documentProperties.HyperlinkBase),
			new MetadataItem(ResourceStrings.Get(844079016), documentProperties.NameOfApplication),
			new MetadataItem(ResourceStrings.Get(844071457), documentProperties.AppVersion.ToString()),
			new MetadataItem(ResourceStrings.Get(844078682), DocumentUtilities.FormatDateTime(documentProperties.CreatedTime)),
			new MetadataItem(ResourceStrings.Get(844078711), DocumentUtilities.FormatDateTime(documentProperties.LastSavedTime)),
			new MetadataItem(ResourceStrings.Get(844071643), DocumentUtilities.FormatDateTime(documentProperties.LastPrinted)),
			new MetadataItem(ResourceStrings.Get(844071667), DocumentUtilities.FormatInt(documentProperties.RevisionNumber))
		};
		TimeSpan totalEditingTime = documentProperties.TotalEditingTime;
		// Editing time is rounded up to whole minutes, so 90 seconds becomes 2.
		int num = (int)Math.Ceiling(totalEditingTime.TotalMinutes);
		list.Add(new MetadataItem(ResourceStrings.Get(844071657), DocumentUtilities.FormatInt(num)));
		return list;
	}

	public override IEnumerable<GalnoRas.Parser.Templates.TemplateItem> GetTemplateItems(RecognitionOptions options)
	{
		// Template recognition and every extraction overload below are delegated to
		// ExtractionService, passing this document.
		return ExtractionService.Extract(this, options);
	}

	public override DocumentData ExtractData(GalnoRas.Parser.Templates.Template template, ExtractionOptions options)
	{
		return ExtractionService.Extract(this, template, options);
	}

	public override DocumentData ExtractCollectionData(GalnoRas.Parser.Templates.TemplateCollection templates, ExtractionOptions options)
	{
		return ExtractionService.Extract(this, templates, options);
	}

	public override IEnumerable<DocumentPageData> ExtractPageData(GalnoRas.Parser.Templates.Template template, ExtractionOptions options)
	{
		return ExtractionService.ExtractPages(this, template, options);
	}

	protected override ArchiveEntryBase CreateTextEnumerator()
	{
		return new PresentationTextEnumerator(GetPresentation());
	}

	/// <summary>
	/// Opened once from the source stream and load options, then reused by every later call.
	/// </summary>
	private Aspose.Slides.Presentation GetPresentation()
	{
		if (presentation == null)
		{
			presentation = PresentationLoader.OpenPresentation(GetSource().GetStream(), GetLoadOptions());
		}
		return presentation;
	}

	private TextLines GetTextLines()
	{
		if (textLines == null)
		{
			// A separate loader over the same source stream, so counting and reading lines through
			// it does not call GetPresentation.
			textLines = new PresentationTextLoader(GetSource().GetStream(), GetLoadOptions());
		}
		return textLines;
	}

	private EmbeddedObjectContainer GetEmbeddedObjects()
	{
		if (embeddedObjects == null)
		{
			// Built over the loaded presentation, so asking for embedded items also loads the
			// presentation.
			embeddedObjects = new EmbeddedObjectContainer(GetPresentation(), GetRoot());
		}
		return embeddedObjects;
	}
}
