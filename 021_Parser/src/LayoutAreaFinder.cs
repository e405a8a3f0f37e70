/*
 * Finds text, image and hyperlink areas on rendered pages, either on one page or on all pages,
 * filtered by placement bounds or search options. Text and images come from walking a shared
 * LayoutEnumerator. Each public extraction resets it and visits pages in ascending order. The
 * recursive helpers step into children and back with MoveFirstChild and MoveParent, so every
 * descent must be undone before moving to siblings. Hyperlinks come from a HyperlinkCollector
 * visitor run over the whole document. Layout page indexes are 1-based while Page indexes are
 * 0-based, hence the +1 and -1 conversions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Layout;
using GalnoRas.Parser.Data;

internal sealed partial class LayoutAreaFinder
{
	private sealed partial class HyperlinkCollector : DocumentVisitor
	{
		private readonly LayoutAreaFinder owner;

		/// <summary>
		/// Null means every page; otherwise only hyperlinks on this 0-based page are kept.
		/// </summary>
		private readonly int? pageIndex;

		private readonly PlacedBounds bounds;

		private readonly List<PageHyperlinkArea> areas;

		private Page currentPage;

		/// <summary>
		/// Set once a hyperlink lies past the requested page, after which remaining paragraphs are
		/// skipped; stays false when pageIndex is null.
		/// </summary>
		private bool finished;

		public HyperlinkCollector(LayoutAreaFinder finder, int? page, PlacedBounds area)
		{
			owner = finder;
			pageIndex = page;
			bounds = area;
			areas = new List<PageHyperlinkArea>();
			finished = false;
		}

		public override VisitorAction VisitParagraphStart(Paragraph paragraph)
		{
			return finished ? VisitorAction.SkipThisNode : VisitorAction.Continue;
		}

		public override VisitorAction VisitFieldEnd(FieldEnd fieldEnd)
		{
			Field field = fieldEnd.GetField();
			if (field.Type != FieldType.FieldHyperlink)
			{
				return VisitorAction.Continue;
			}
			FieldHyperlink fieldHyperlink = field as FieldHyperlink;
			if (fieldHyperlink == null)
			{
				return VisitorAction.Continue;
			}
			LocateField(fieldEnd);
			StringBuilder stringBuilder = new StringBuilder();
			Rectangle rectangle = ReadFieldText(stringBuilder);
			// A hyperlink is kept only if its text rectangle passes the bounds check and, when a
			// page was requested, it sits on that page.
			if (DocumentUtilities.IsHorizontallyAligned(rectangle, bounds))
			{
				if (!pageIndex.HasValue || pageIndex.Value == currentPage.Index)
				{
					areas.Add(new PageHyperlinkArea(stringBuilder.ToString(), fieldHyperlink.Address, currentPage, rectangle));
				}
			}
			// Once a link on a later page is seen, finished stays true, and VisitParagraphStart
			// skips every paragraph after that.
			finished = finished || (pageIndex.HasValue && pageIndex.Value < currentPage.Index);
			return VisitorAction.Continue;
		}
	}

	private readonly LayoutEnumerator layoutEnumerator;

	private readonly LayoutCollector layoutCollector;

	public LayoutAreaFinder(LayoutEnumerator enumerator, LayoutCollector collector)
	{
		layoutEnumerator = enumerator;
		layoutCollector = collector;
	}

	public IList<PageTextArea> ExtractTextAreas(int? pageIndex, RegionSearchOptions options)
	{
		// Reset returns the shared enumerator to the start, so pages are found from the beginning.
		layoutEnumerator.Reset();
		List<PageTextArea> result = new List<PageTextArea>();
		// With pageIndex 3, first and last are both 3; with null, pages 0 to PageCount - 1 are
		// visited.
		int first = pageIndex ?? 0;
		int last = pageIndex ?? (layoutCollector.Document.PageCount - 1);
		for (int i = first; i <= last; i++)
		{
			IEnumerable<PageTextArea> enumerable = ExtractPageTextAreas(i, options);
			if (enumerable != null)
			{
				result.AddRange(enumerable);
			}
		}
		return result;
	}

	public IList<PageImageArea> ExtractImageAreas(int? pageIndex, PlacedBounds bounds)
	{
		layoutEnumerator.Reset();
		List<PageImageArea> result = new List<PageImageArea>();
		int first = pageIndex ?? 0;
		int last = pageIndex ?? (layoutCollector.Document.PageCount - 1);
		for (int i = first; i <= last; i++)
		{
			IEnumerable<PageImageArea> enumerable = ExtractPageImageAreas(i, bounds);
			if (enumerable != null)
			{
				result.AddRange(enumerable);
			}
		}
		return result;
	}

	public IList<PageHyperlinkArea> ExtractHyperlinks(int? pageIndex, PlacedBounds bounds)
	{
		HyperlinkCollector collector = new HyperlinkCollector(this, pageIndex, bounds);
		layoutEnumerator.Document.Accept(collector);
		return collector.GetHyperlinks();
	}

	private static bool IsTextKind(string kind)
	{
		// A kind counts as text only if it equals the single string from the resource table.
		string[] array = new string[1]
		{
			ResourceStrings.GetString(844072588)
		};
		string value = kind;
		return Array.IndexOf(array, value) != -1;
	}

	private IEnumerable<PageTextArea> ExtractPageTextAreas(int pageIndex, RegionSearchOptions options)
	{
		Page page = GetPage(pageIndex);
		List<PageTextArea> list = ((page != null) ? ExtractEntityTextAreas(page, options) : null);
		if (list == null)
		{
			return null;
		}
		return list;
	}

	/// <summary>
	/// For each shape with a first paragraph on this page, moves the enumerator to the paragraph's
	/// layout entity and up to its parent. Then, for that entity and each following sibling, it
	/// joins the children's text with the sibling's rectangle, keeping areas that pass both the
	/// bounds and pattern checks.
	/// </summary>
	private IList<PageTextArea> ExtractShapeTextAreas(Page page, RegionSearchOptions options)
	{
		List<PageTextArea> list = new List<PageTextArea>();
		foreach (Shape item in layoutEnumerator.Document.GetChildNodes(NodeType.Shape, true))
		{
			if (item == null || item.FirstParagraph == null)
			{
				continue;
			}
			object layoutEntity = DocumentFactory.GetEntity(layoutCollector, item.FirstParagraph);
			if (layoutEntity == null)
			{
				continue;
			}
			layoutEnumerator.Current = layoutEntity;
			layoutEnumerator.MoveParent();
			// PageIndex is 1-based, so page.Index 0 matches PageIndex 1.
			if (layoutEnumerator.PageIndex - 1 != page.Index)
			{
				continue;
			}
			do
			{
				StringBuilder stringBuilder = new StringBuilder();
				layoutEnumerator.MoveFirstChild();
				do
				{
					stringBuilder.Append(layoutEnumerator.Text);
				}
				while (layoutEnumerator.MoveNext());
				layoutEnumerator.MoveParent();
				System.Drawing.RectangleF rectangle = layoutEnumerator.Rectangle;
				double x = rectangle.X;
				rectangle = layoutEnumerator.Rectangle;
				Point point = new Point(x, rectangle.Y);
				rectangle = layoutEnumerator.Rectangle;
				double width = rectangle.Width;
				rectangle = layoutEnumerator.Rectangle;
				Rectangle box = new Rectangle(point, new Size(width, rectangle.Height));
				PageTextArea pageTextArea = new PageTextArea(stringBuilder.ToString(), page, box);
				if (DocumentUtilities.IsHorizontallyAligned(pageTextArea.Rectangle, options) && DocumentUtilities.MatchesPattern(pageTextArea.Text, options))
				{
					list.Add(pageTextArea);
				}
			}
			while (layoutEnumerator.MoveNext());
		}
		return list;
	}

	private Page GetPage(int pageIndex)
	{
		// The enumerator is advanced only when it sits on a Page entity; otherwise it stays where
		// the previous page's walk stopped.
		if (layoutEnumerator.Type == LayoutEntityType.Page)
		{
			MoveToPage(pageIndex);
		}
		// Page size is taken at scale 1 and 72 dpi.
		System.Drawing.Size sizeInPixels = layoutCollector.Document.GetPageInfo(pageIndex).GetSizeInPixels(1f, 72f);
		return new Page(pageIndex, new Size(sizeInPixels.Width, sizeInPixels.Height));
	}

	private void MoveToPage(int pageIndex)
	{
		// Steps forward until the 1-based PageIndex reaches the target or MoveNext fails; it never
		// moves backward, so pages must be requested in ascending order.
		while (layoutEnumerator.PageIndex != pageIndex + 1 && layoutEnumerator.MoveNext())
		{
		}
	}

	/// <summary>
	/// Depth-first walk over the current entity and its siblings. An entity that yields line areas
	/// contributes them; otherwise its children are searched and the enumerator is returned to it.
	/// The walk ends when MoveNext fails or the page index changes, leaving the enumerator on the
	/// first entity past this page.
	/// </summary>
	private List<PageTextArea> ExtractEntityTextAreas(Page page, RegionSearchOptions options)
	{
		int pageIndex = layoutEnumerator.PageIndex;
		List<PageTextArea> list = new List<PageTextArea>();
		do
		{
			IList<PageTextArea> list2 = ExtractLineTextAreas(page, options);
			if (list2.Count != 0)
			{
				list.AddRange(list2);
			}
			else if (layoutEnumerator.MoveFirstChild())
			{
				list.AddRange(ExtractEntityTextAreas(page, options));
				layoutEnumerator.MoveParent();
			}
		}
		while (layoutEnumerator.MoveNext() && pageIndex == layoutEnumerator.PageIndex);
		return list;
	}

	private IList<PageTextArea> ExtractLineTextAreas(Page page, RegionSearchOptions options)
	{
		if (layoutEnumerator.Type == LayoutEntityType.Line && layoutEnumerator.MoveFirstChild())
		{
			List<PageTextArea> matches = new List<PageTextArea>();
			List<PageTextArea> list = CollectLineSpans(page, options, matches);
			// With a query, only the runs that matched are returned; without one, all kept spans
			// of the line become one combined area.
			if (options != null && !string.IsNullOrEmpty(options.GetQuery()))
			{
				return matches;
			}
			if (list.Count > 0)
			{
				return new PageTextArea[1]
				{
					new PageTextArea(list, page)
				};
			}
			return new PageTextArea[0];
		}
		return ExtractSpanTextArea(page, options);
	}

	private IList<PageTextArea> ExtractSpanTextArea(Page page, RegionSearchOptions options)
	{
		// A lone text span outside a line is kept only if it passes both the bounds and pattern
		// checks.
		if (layoutEnumerator.Type == LayoutEntityType.Span && IsTextKind(layoutEnumerator.Kind))
		{
			Rectangle bounds = DocumentFactory.GetBounds(layoutEnumerator);
			string text = layoutEnumerator.Text;
			PageTextArea pageTextArea = (DocumentUtilities.IsHorizontallyAligned(bounds, options) && DocumentUtilities.MatchesPattern(text, options)) ? new PageTextArea(layoutEnumerator.Text, null, null, page, bounds) : null;
			if (pageTextArea != null)
			{
				return new PageTextArea[1]
				{
					pageTextArea
				};
			}
			return new PageTextArea[0];
		}
		return new PageTextArea[0];
	}

	private List<PageTextArea> CollectLineSpans(Page page, RegionSearchOptions options, List<PageTextArea> matches)
	{
		List<PageTextArea> list = new List<PageTextArea>();
		do
		{
			if (layoutEnumerator.Type == LayoutEntityType.Span && IsTextKind(layoutEnumerator.Kind))
			{
				Rectangle bounds = DocumentFactory.GetBounds(layoutEnumerator);
				string text = layoutEnumerator.Text;
				if (DocumentUtilities.IsHorizontallyAligned(bounds, options))
				{
					list.Add(new PageTextArea(text, null, null, page, bounds));
				}
				// With a query, the spans gathered so far are tested as one combined text after
				// each addition. On a match they are recorded and cleared, so the next match
				// starts from the following span; e.g. spans "Total" and "42" are tested first
				// alone, then joined.
				if (list.Count > 0 && options != null && !string.IsNullOrEmpty(options.GetQuery()))
				{
					PageTextArea pageTextArea = new PageTextArea(list, page);
					if (DocumentUtilities.MatchesPattern(pageTextArea.Text, options))
					{
						matches.Add(pageTextArea);
						list.Clear();
					}
				}
			}
		}
		while (layoutEnumerator.MoveNext());
		// Returns to the line entity so the caller's sibling walk resumes there.
		layoutEnumerator.MoveParent();
		return list;
	}

	private IList<PageImageArea> ExtractPageImageAreas(int pageIndex, PlacedBounds bounds)
	{
		Page page = GetPage(pageIndex);
		if (page == null)
		{
			return null;
		}
		IList<PageImageArea> list = new List<PageImageArea>();
		foreach (Node item in layoutEnumerator.Document.GetChildNodes(NodeType.Shape, true))
		{
			if (!(item is Shape shape))
			{
				continue;
			}
			// GetStartPageIndex is 1-based, hence the -1.
			int startPage = layoutCollector.GetStartPageIndex(shape) - 1;
			// Shapes are taken in document order, and the loop stops at the first one that starts
			// after this page.
			if (startPage > pageIndex)
			{
				break;
			}
			if (shape.HasImage && startPage == pageIndex)
			{
				Rectangle rectangle = DocumentFactory.ToRectangle(shape.Bounds);
				if (DocumentUtilities.IsHorizontallyAligned(rectangle, bounds))
				{
					// The image stream is disposed as soon as the PageImageArea constructor
					// returns.
					using (Stream sourceStream = shape.ImageData.ToStream())
					{
						list.Add(new PageImageArea(sourceStream, DocumentFactory.GetImageType(shape.ImageData), shape.Rotation, page, rectangle));
					}
				}
			}
		}
		return list;
	}
}
