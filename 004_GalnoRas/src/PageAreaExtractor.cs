/*
 * Collects text, image and hyperlink areas from a laid-out document, either for one zero-based
 * page when pageIndex has a value or for every page otherwise. Each candidate rectangle, and text
 * where relevant, is filtered through AreaFilter with the given options. Text and image collection
 * share one layout enumerator whose position is state passed between the private helpers; each
 * public call resets it and then walks forward page by page. Hyperlinks are gathered instead by a
 * visitor over the document nodes. The enumerator's PageIndex and the collector's start page
 * indices are one-based, which explains the plus and minus one adjustments.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Layout;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;

internal sealed partial class PageAreaExtractor
{
	private sealed partial class HyperlinkVisitor : DocumentVisitor
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly PageAreaExtractor owner;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly int? pageIndex;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly PageAreaOptions options;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly List<PageHyperlinkArea> areas;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Page currentPage;

		/// <summary>
		/// Once a hyperlink ends on a page after the requested one, this flag stays true and the
		/// remaining paragraphs are skipped.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool pastRequestedPage;

		public HyperlinkVisitor(PageAreaExtractor owner, int? pageIndex, PageAreaOptions options)
		{
			this.owner = owner;
			this.pageIndex = pageIndex;
			this.options = options;
			areas = new List<PageHyperlinkArea>();
			pastRequestedPage = false;
		}

		public override VisitorAction VisitParagraphStart(Paragraph paragraph)
		{
			// Skipping the node means a paragraph's contents are never visited once the requested
			// page has been passed.
			if (pastRequestedPage)
			{
				return VisitorAction.SkipThisNode;
			}
			return VisitorAction.Continue;
		}

		public override VisitorAction VisitFieldEnd(FieldEnd fieldEnd)
		{
			// Only hyperlink fields produce areas. The field's end is used because by then the
			// whole link text lies before it.
			if (fieldEnd.GetField().Type != ZenbeMex.Fields.FieldType.FieldHyperlink)
			{
				return VisitorAction.Continue;
			}
			ZenbeMex.Fields.FieldHyperlink fieldHyperlink = fieldEnd.GetField() as ZenbeMex.Fields.FieldHyperlink;
			if (fieldHyperlink == null)
			{
				return VisitorAction.Continue;
			}
			// currentPage is refreshed before it is compared with pageIndex below, and the builder
			// passed to GetHyperlinkRectangle supplies the area's text.
			UpdateCurrentPage(fieldEnd);
			StringBuilder stringBuilder = new StringBuilder();
			Rectangle rectangle = GetHyperlinkRectangle(stringBuilder);
			// A missing pageIndex matches every page. Otherwise the link's page must equal the
			// requested one.
			if (AreaFilter.IsMatch(rectangle, options) && (!pageIndex.HasValue || pageIndex == currentPage.Index))
			{
				areas.Add(new PageHyperlinkArea(stringBuilder.ToString(), fieldHyperlink.Address, currentPage, rectangle));
			}
			pastRequestedPage = pastRequestedPage || (pageIndex.HasValue && pageIndex < currentPage.Index);
			return VisitorAction.Continue;
		}
	}

	private readonly LayoutEnumerator layoutEnumerator;

	private readonly LayoutCollector layoutCollector;

	public PageAreaExtractor(LayoutEnumerator layoutEnumerator, LayoutCollector layoutCollector)
	{
		this.layoutEnumerator = layoutEnumerator;
		this.layoutCollector = layoutCollector;
	}

	public System.Collections.Generic.IList<PageTextArea> GetPageTextAreas(int? pageIndex, PageTextAreaOptions options)
	{
		// The enumerator moves only forward, so a reset is needed before each pass. With a
		// pageIndex the loop runs once. With no pages, lastPage is -1 and the loop never runs.
		layoutEnumerator.Reset();
		System.Collections.Generic.List<PageTextArea> list = new System.Collections.Generic.List<PageTextArea>();
		int firstPage = pageIndex ?? 0;
		int lastPage = pageIndex ?? (layoutCollector.Document.PageCount - 1);
		for (int i = firstPage; i <= lastPage; i++)
		{
			System.Collections.Generic.IEnumerable<PageTextArea> enumerable = GetTextAreasForPage(i, options);
			// A null result means no page was found for that index, and it is skipped.
			if (enumerable != null)
			{
				list.AddRange(enumerable);
			}
		}
		return list;
	}

	public System.Collections.Generic.IList<PageImageArea> GetPageImageAreas(int? pageIndex, PageAreaOptions options)
	{
		layoutEnumerator.Reset();
		System.Collections.Generic.List<PageImageArea> list = new System.Collections.Generic.List<PageImageArea>();
		int firstPage = pageIndex ?? 0;
		int lastPage = pageIndex ?? (layoutCollector.Document.PageCount - 1);
		for (int i = firstPage; i <= lastPage; i++)
		{
			System.Collections.Generic.IEnumerable<PageImageArea> enumerable = GetImageAreasForPage(i, options);
			if (enumerable != null)
			{
				list.AddRange(enumerable);
			}
		}
		return list;
	}

	/// <summary>
	/// Hyperlinks are found by visiting document nodes, so this path does not move or reset the
	/// layout enumerator.
	/// </summary>
	public System.Collections.Generic.IList<PageHyperlinkArea> GetPageHyperlinkAreas(int? pageIndex, PageAreaOptions options)
	{
		HyperlinkVisitor visitor = new HyperlinkVisitor(this, pageIndex, options);
		layoutEnumerator.Document.Accept(visitor);
		return visitor.GetAreas();
	}

	private static bool IsTextKind(string kind)
	{
		// Only the span kind "TEXT" counts as text. Other span kinds are ignored.
		return Array.IndexOf(new string[1] { "TEXT" }, kind) != -1;
	}

	private IEnumerable<PageTextArea> GetTextAreasForPage(int pageIndex, PageTextAreaOptions options)
	{
		Page page = GetPage(pageIndex);
		System.Collections.Generic.List<PageTextArea> list = page == null ? null : CollectTextAreas(page, options);
		return list;
	}

	private IList<PageTextArea> GetShapeTextAreas(Page page, PageTextAreaOptions options)
	{
		System.Collections.Generic.List<PageTextArea> list = new System.Collections.Generic.List<PageTextArea>();
		// Each shape with a first paragraph is mapped to its layout entity. The parent of that
		// entity decides the page, and every sibling at that level becomes one area whose text
		// joins its children and whose rectangle is the sibling's own.
		foreach (Shape shape in layoutEnumerator.Document.GetChildNodes(NodeType.Shape, isDeep: true))
		{
			if (shape == null || shape.FirstParagraph == null)
			{
				continue;
			}
			object entity = DocumentLoader2.GetLayoutEntity(layoutCollector, shape.FirstParagraph);
			if (entity == null)
			{
				continue;
			}
			layoutEnumerator.Current = entity;
			layoutEnumerator.MoveParent();
			// The enumerator's page index is one-based, so 1 is subtracted before comparing with
			// the zero-based page.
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
				Rectangle rectangle = new Rectangle(new Point(layoutEnumerator.Rectangle.X, layoutEnumerator.Rectangle.Y), new Size(layoutEnumerator.Rectangle.Width, layoutEnumerator.Rectangle.Height));
				PageTextArea pageTextArea = new PageTextArea(stringBuilder.ToString(), page, rectangle);
				if (AreaFilter.IsMatch(pageTextArea.Rectangle, options) && AreaFilter.IsMatch(pageTextArea.Text, options))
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
		// The enumerator is advanced only while it sits on a page entity. The page size is always
		// read from the document's page info, not from the enumerator.
		if (layoutEnumerator.Type == LayoutEntityType.Page)
		{
			MoveToPage(pageIndex);
		}
		System.Drawing.Size sizeInPixels = layoutCollector.Document.GetPageInfo(pageIndex).GetSizeInPixels(1f, 72f);
		return new Page(pageIndex, new Size(sizeInPixels.Width, sizeInPixels.Height));
	}

	private void MoveToPage(int pageIndex)
	{
		while (true)
		{
			// Siblings are stepped through until the one-based index equals pageIndex plus one;
			// for example, pageIndex 2 stops at PageIndex 3. If the pages run out, the enumerator
			// stays on the last page.
			if (layoutEnumerator.PageIndex != pageIndex + 1)
			{
				if (!layoutEnumerator.MoveNext())
				{
					break;
				}
				continue;
			}
			return;
		}
	}

	private System.Collections.Generic.List<PageTextArea> CollectTextAreas(Page page, PageTextAreaOptions options)
	{
		// The starting page is recorded so that sibling traversal stops as soon as the enumerator
		// moves onto another page, keeping each call to a single page.
		int pageIndex = layoutEnumerator.PageIndex;
		System.Collections.Generic.List<PageTextArea> list = new System.Collections.Generic.List<PageTextArea>();
		do
		{
			System.Collections.Generic.IList<PageTextArea> list2 = GetLineTextAreas(page, options);
			// An entity that gives no line or span areas is searched in its children. The
			// enumerator is then moved back up so that MoveNext continues among the siblings.
			if (list2.Count != 0)
			{
				list.AddRange(list2);
			}
			else if (layoutEnumerator.MoveFirstChild())
			{
				list.AddRange(CollectTextAreas(page, options));
				layoutEnumerator.MoveParent();
			}
		}
		while (layoutEnumerator.MoveNext() && pageIndex == layoutEnumerator.PageIndex);
		return list;
	}

	private System.Collections.Generic.IList<PageTextArea> GetLineTextAreas(Page page, PageTextAreaOptions options)
	{
		if (layoutEnumerator.Type == LayoutEntityType.Line)
		{
			System.Collections.Generic.List<PageTextArea> matches = new System.Collections.Generic.List<PageTextArea>();
			if (layoutEnumerator.MoveFirstChild())
			{
				System.Collections.Generic.List<PageTextArea> list = CollectSpanTextAreas(page, options, matches);
				// When a search expression is set, only the span groups whose joined text matched
				// are returned. Otherwise all spans that passed the filter are merged into one
				// area for the line.
				if (!string.IsNullOrEmpty(options?.Expression))
				{
					return matches;
				}
				if (list.Count != 0)
				{
					return new PageTextArea[1]
					{
						new PageTextArea(list, page)
					};
				}
				return new PageTextArea[0];
			}
		}
		// A non-line entity, or a line without children, is handled as a possible single text
		// span.
		return GetSpanTextArea(page, options);
	}

	private IList<PageTextArea> GetSpanTextArea(Page page, PageTextAreaOptions options)
	{
		if (layoutEnumerator.Type == LayoutEntityType.Span && IsTextKind(layoutEnumerator.Kind))
		{
			Rectangle rectangle = DocumentLoader2.GetRectangle(layoutEnumerator);
			string text = layoutEnumerator.Text;
			// A single span is kept only if both its rectangle and its text pass the filter.
			PageTextArea pageTextArea = ((!AreaFilter.IsMatch(rectangle, options) || !AreaFilter.IsMatch(text, options)) ? null : new PageTextArea(layoutEnumerator.Text, null, null, page, rectangle));
			if (pageTextArea != null)
			{
				return new PageTextArea[1] { pageTextArea };
			}
			return new PageTextArea[0];
		}
		return new PageTextArea[0];
	}

	private System.Collections.Generic.List<PageTextArea> CollectSpanTextAreas(Page page, PageTextAreaOptions options, System.Collections.Generic.List<PageTextArea> matches)
	{
		System.Collections.Generic.List<PageTextArea> list = new System.Collections.Generic.List<PageTextArea>();
		do
		{
			// Entries that are not text spans are skipped, but the do-while still advances to the
			// next sibling.
			if (layoutEnumerator.Type != LayoutEntityType.Span || !IsTextKind(layoutEnumerator.Kind))
			{
				continue;
			}
			Rectangle rectangle = DocumentLoader2.GetRectangle(layoutEnumerator);
			string text = layoutEnumerator.Text;
			if (AreaFilter.IsMatch(rectangle, options))
			{
				list.Add(new PageTextArea(text, null, null, page, rectangle));
			}
			// With an expression, the spans collected so far are joined and tested after each
			// step. On a match they become one area and the list starts again, so each match holds
			// the spans gathered since the previous match.
			if (list.Count != 0 && options != null && !string.IsNullOrEmpty(options.Expression))
			{
				PageTextArea pageTextArea = new PageTextArea(list, page);
				if (AreaFilter.IsMatch(pageTextArea.Text, options))
				{
					matches.Add(pageTextArea);
					list.Clear();
				}
			}
		}
		while (layoutEnumerator.MoveNext());
		// Moving back to the parent returns the enumerator to the line, so the caller's traversal
		// carries on among lines. The returned list holds only spans not taken by a match.
		layoutEnumerator.MoveParent();
		return list;
	}

	private IList<PageImageArea> GetImageAreasForPage(int pageIndex, PageAreaOptions options)
	{
		Page page = GetPage(pageIndex);
		if (page == null)
		{
			return null;
		}
		IList<PageImageArea> list = new System.Collections.Generic.List<PageImageArea>();
		foreach (Node current in layoutEnumerator.Document.GetChildNodes(NodeType.Shape, isDeep: true))
		{
			if (!(current is Shape shape))
			{
				continue;
			}
			// The collector's start page is one-based. The loop stops at the first shape that
			// starts after the requested page, so it relies on shapes coming in page order.
			int shapePageIndex = layoutCollector.GetStartPageIndex(shape) - 1;
			if (shapePageIndex > pageIndex)
			{
				break;
			}
			// Only shapes that carry an image and start on exactly this page are considered.
			if (!shape.HasImage || shapePageIndex != pageIndex)
			{
				continue;
			}
			Rectangle rectangle = DocumentLoader2.GetRectangle(shape.Bounds);
			if (!AreaFilter.IsMatch(rectangle, options))
			{
				continue;
			}
			using Stream imageStream = shape.ImageData.ToStream();
			list.Add(new PageImageArea(imageStream, DocumentLoader2.GetFileType(shape.ImageData), shape.Rotation, page, rectangle));
		}
		return list;
	}
}
