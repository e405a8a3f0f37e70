/*
 * Applies a template to every page of a parsed document and collects the field and barcode data it
 * finds. One private instance is built per page: its constructor runs each template item that
 * applies to that page, in template order, and stores the results in a FieldStore. Extract drives
 * this eagerly over all pages, while CreatePageEnumerable returns an enumerable whose enumerator
 * builds one page's extractor per MoveNext. Linked fields read back fields already stored for the
 * same page, so a linked item finds only fields placed before it in the template.
 */
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;
using GalnoRas.Parser.Templates;
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed partial class TemplateExtractor
{
	private readonly DocumentParserBase parser;
	private readonly FieldStore fields;
	private readonly int pageIndex;
	/// <summary>
	/// Fraction of an area's height used to shrink areas in Intersects; 0 when the template has no
	/// options.
	/// </summary>
	private readonly double tolerance;

	private TemplateExtractor(DocumentParserBase formatParser, Template template, int page)
	{
		parser = formatParser;
		pageIndex = page;
		tolerance = (template.Options == null) ? 0.0 : template.Options.RectangleTolerance;
		fields = new FieldStore();
		foreach (TemplateItem item in template)
		{
			// Items without a page index apply to every page; others apply only to the page they
			// name.
			if (item.PageIndex != null)
			{
				if (item.PageIndex.Value != page)
				{
					continue;
				}
			}
			if (item is TemplateField)
			{
				Process(item as TemplateField);
			}
			else if (item is TemplateTable)
			{
				Process(item as TemplateTable);
			}
			else if (item is TemplateBarcode)
			{
				Process(item as TemplateBarcode);
			}
			else
			{
				// Any item that is not a field, table or barcode stops extraction of the whole
				// page.
				throw new NotSupportedException();
			}
		}
	}

	public static DocumentData Extract(DocumentParserBase formatParser, Template template)
	{
		if (formatParser == null)
		{
			throw new ArgumentNullException("formatParser");
		}
		if (template == null)
		{
			throw new ArgumentNullException("template");
		}
		// Parsers lacking the TextAreas feature yield null rather than empty data.
		if (!formatParser.SupportsFeature("TextAreas"))
		{
			return null;
		}
		List<FieldData> result = new List<FieldData>();
		int page = 0;
		while (page < formatParser.GetPageCount())
		{
			TemplateExtractor extractor = new TemplateExtractor(formatParser, template, page);
			result.AddRange(extractor.fields.GetAll());
			page++;
		}
		return new DocumentData(result);
	}

	public static IEnumerable<DocumentPageData> CreatePageEnumerable(DocumentParserBase formatParser, Template template)
	{
		if (formatParser == null)
		{
			throw new ArgumentNullException("formatParser");
		}
		if (template == null)
		{
			throw new ArgumentNullException("template");
		}
		if (!formatParser.SupportsFeature("TextAreas"))
		{
			return null;
		}
		// Nothing is extracted here; each enumeration of the returned object walks the pages
		// again.
		return new DocumentPageEnumerable(formatParser, template);
	}

	private void Process(TemplateBarcode barcode)
	{
		// Every barcode area found inside the template rectangle on this page becomes its own
		// field under the barcode's name.
		foreach (PageBarcodeArea barcodeArea in parser.GetBarcodeAreas(pageIndex, new BarcodeOptions(barcode.Rectangle)))
		{
			this.fields.Add(new FieldData(barcode.Name, barcodeArea, barcode.UseUpperCaseName));
		}
	}

	private void Process(TemplateField field)
	{
		if (field.Position is TemplateFixedPosition)
		{
			ProcessFixedField(field);
			return;
		}
		if (field.Position is TemplateRegexPosition)
		{
			ProcessRegexField(field);
			return;
		}
		if (field.Position is TemplateLinkedPosition)
		{
			ProcessLinkedField(field);
			return;
		}
		throw new NotSupportedException();
	}

	private void ProcessFixedField(TemplateField field)
	{
		Rectangle rectangle = (field.Position as TemplateFixedPosition).Rectangle;
		string name = field.Name;
		ExtractFieldArea(rectangle, name, field.UseUpperCaseName, null);
	}

	private void ProcessLinkedField(TemplateField field)
	{
		TemplateLinkedPosition position = field.Position as TemplateLinkedPosition;
		// Only fields of the linked name already stored from this page are used, and each one
		// yields up to four areas, one per enabled edge.
		foreach (FieldData linkedField in this.fields.GetByName(position.LinkedFieldName))
		{
			if (linkedField.PageIndex != pageIndex)
			{
				continue;
			}
			Rectangle rectangle = linkedField.PageArea.Rectangle;
			// With AutoScale the search size follows the linked field's height: a 20-high linked
			// field and a 10-high search area give scale 2, doubling both dimensions.
			double scale = (!position.AutoScale) ? 1 : (linkedField.PageArea.Rectangle.Size.Height / position.SearchArea.Height);
			Size size = new Size(scale * position.SearchArea.Width, scale * position.SearchArea.Height);
			// A gap of a third of the linked height plus one separates the side areas from the
			// linked field; height 20 gives about 7.67.
			double gap = rectangle.Size.Height / 3.0 + 1.0;
			if (position.Edges.Right)
			{
				Rectangle rightArea = new Rectangle(new Point(rectangle.Right + gap, rectangle.Top + 1.0), new Size(size.Width, size.Height - 2.0));
				ExtractFieldArea(rightArea, field.Name, field.UseUpperCaseName, linkedField);
			}
			if (position.Edges.Left)
			{
				// The left area is clamped at 0 and ends one gap before the linked field: Left 50,
				// width 100 and gap 7 give left 0 and width 43.
				double left = Math.Max(0.0, rectangle.Left - size.Width - 1.0 - gap);
				Rectangle leftArea = new Rectangle(new Point(left, rectangle.Top + 1.0), new Size(rectangle.Left - left - gap, size.Height - 2.0));
				ExtractFieldArea(leftArea, field.Name, field.UseUpperCaseName, linkedField);
			}
			if (position.Edges.Top)
			{
				double top = Math.Max(0.0, rectangle.Top - size.Height - 1.0);
				Rectangle topArea = new Rectangle(new Point(rectangle.Left, top), new Size(size.Width, rectangle.Top - top - 1.0));
				ExtractFieldArea(topArea, field.Name, field.UseUpperCaseName, linkedField);
			}
			if (position.Edges.Bottom)
			{
				Rectangle bottomArea = new Rectangle(new Point(rectangle.Left, rectangle.Bottom + 1.0), size);
				ExtractFieldArea(bottomArea, field.Name, field.UseUpperCaseName, linkedField);
			}
		}
	}

	private void CollectAreas(PageTextArea textArea, Rectangle rectangle, List<PageTextArea> result)
	{
		// A leaf area that intersects is taken whole; otherwise only the direct children that
		// intersect are added, without descending further.
		if (textArea.Areas.Count == 0 && Intersects(textArea.Rectangle, rectangle))
		{
			result.Add(textArea);
			return;
		}
		foreach (PageTextArea area in textArea.Areas)
		{
			if (!Intersects(area.Rectangle, rectangle))
			{
				continue;
			}
			result.Add(area);
		}
	}

	private bool Intersects(Rectangle area, Rectangle rectangle)
	{
		// Horizontally the area is narrowed by height * tolerance on each side before testing
		// overlap.
		if (!(area.Left + area.Size.Height * tolerance <= rectangle.Right && area.Right - area.Size.Height * tolerance >= rectangle.Left))
		{
			return false;
		}
		double top = rectangle.Top;
		double bottom = rectangle.Bottom;
		double height = area.Size.Height;
		double areaTop = area.Top;
		double areaBottom = area.Bottom;
		// Vertically the overlap must exceed a fraction of the area's height, which is tolerance,
		// or 0.3 when tolerance is zero. An area from 100 to 110 then needs a rectangle bottom
		// above 103 and a top below 107.
		double threshold = (double.Epsilon < Math.Abs(tolerance)) ? tolerance : 0.3;
		return bottom > areaTop + height * threshold && top < areaBottom - height * threshold;
	}

	private sealed partial class FieldStore
	{
		/// <summary>
		/// All stored fields in insertion order.
		/// </summary>
		private readonly List<FieldData> allFields;

		/// <summary>
		/// The same fields grouped by name.
		/// </summary>
		private readonly Dictionary<string, List<FieldData>> fieldsByName;

		public FieldStore()
		{
			allFields = new List<FieldData>();
			fieldsByName = new Dictionary<string, List<FieldData>>();
		}
	}

	private sealed class PageEnumerator : IEnumerator<DocumentPageData>, IDisposable, IEnumerator
	{
		private DocumentParserBase parser;

		private Template template;

		private IntRangeEnumerator pages;

		private DocumentPageData current;

		public PageEnumerator(DocumentParserBase formatParser, Template template)
		{
			if (formatParser == null)
			{
				throw new ArgumentNullException("formatParser");
			}
			if (template == null)
			{
				throw new ArgumentNullException("template");
			}
			parser = formatParser;
			this.template = template;
			pages = new IntRangeEnumerator(0, formatParser.GetPageCount() - 1);
			current = null;
		}

		public DocumentPageData Current => current;

		object IEnumerator.Current => current;

		public void Dispose()
		{
			if (pages != null)
			{
				pages.Dispose();
				pages = null;
			}
		}

		/// <summary>
		/// Each call runs a fresh extractor on the next page; Current stays null until the first
		/// successful call and again after Reset.
		/// </summary>
		public bool MoveNext()
		{
			if (!pages.MoveNext())
			{
				return false;
			}
			TemplateExtractor extractor = new TemplateExtractor(parser, template, pages.Current.Value);
			current = new DocumentPageData(extractor.fields.GetAll(), pages.Current.Value);
			return true;
		}

		public void Reset()
		{
			pages.Reset();
			current = null;
		}
	}

	private sealed class TextAreaLeftComparer : IComparer<PageTextArea>
	{
		/// <summary>
		/// Shared stateless instance that orders text areas by ascending left edge.
		/// </summary>
		public static readonly TextAreaLeftComparer Instance = new TextAreaLeftComparer();

		public int Compare(PageTextArea x, PageTextArea y)
		{
			return x.Rectangle.Left.CompareTo(y.Rectangle.Left);
		}
	}

	private sealed class DocumentPageEnumerable : IEnumerable<DocumentPageData>, IEnumerable
	{
		private DocumentParserBase parser;

		private Template template;

		public DocumentPageEnumerable(DocumentParserBase formatParser, Template template)
		{
			if (formatParser == null)
			{
				throw new ArgumentNullException("formatParser");
			}
			if (template == null)
			{
				throw new ArgumentNullException("template");
			}
			parser = formatParser;
			this.template = template;
		}

		/// <summary>
		/// Every call returns a new enumerator starting before page 0, so each enumeration re-runs
		/// extraction.
		/// </summary>
		public IEnumerator<DocumentPageData> GetEnumerator()
		{
			return new PageEnumerator(parser, template);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
