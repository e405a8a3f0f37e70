/*
 * Turns the body of the first section of a layout-collected document into text. The formatter,
 * reader and table handler it uses are all created from the ReadOnlyHandler. The body's direct
 * children are walked; paragraphs go through run formatting and list numbering, and tables are
 * measured into column widths from layout positions. Each table cell is extracted recursively
 * through ExtractNode. When _topNumber is set, nodes on earlier pages are skipped and the walk
 * stops at the first node ending past that page. An optional LengthTracker receives each
 * paragraph's text.
 */
using GalnoRas.Parser.Data;
using System;
using System.Collections.Generic;
using System.Text;
using ZenbeMex;
using ZenbeMex.Layout;
using ZenbeMex.Lists;
using ZenbeMex.Tables;

internal sealed class DocumentTextWriter
{
	private readonly LayoutCollector _layoutCollector;

	/// <summary>
	/// Page bound compared against node start and end pages; null turns off all page filtering.
	/// </summary>
	private readonly int? _topNumber;

	private readonly ReadOnlyHandler _handler;

	private readonly LengthTracker _lengthTracker;

	private readonly TextFormatterBase _formatter;

	/// <summary>
	/// The formatter is created once and reused for every run formatting call in this instance.
	/// </summary>
	private DocumentTextWriter(int? topNumber, ReadOnlyHandler handler, LayoutCollector layoutCollector, LengthTracker lengthTracker)
	{
		this._topNumber = topNumber;
		this._handler = handler;
		this._layoutCollector = layoutCollector;
		this._lengthTracker = lengthTracker;
		this._formatter = this._handler.CreateWriter();
	}

	public static string ExtractText(int? topNumber, ReadOnlyHandler handler, LayoutCollector layoutCollector, LengthTracker lengthTracker)
	{
		return new DocumentTextWriter(topNumber, handler, layoutCollector, lengthTracker).Extract();
	}

	private string Extract()
	{
		return this.ExtractNode(this._layoutCollector.Document.FirstSection.Body, null);
	}

	private static char GetBulletChar(ListFormat listFormat)
	{
		char result = listFormat.ListLevel.NumberFormat[0];
		// The private-use character U+F0B7 is replaced by a middle dot, and any other first
		// character of the number format is used unchanged.
		bool flag = result == '\uf0b7';
		char result2;
		if (flag)
		{
			result2 = '·';
		}
		else
		{
			result2 = result;
		}
		return result2;
	}

	private static ListKind GetListType(ListFormat listFormat)
	{
		bool flag = listFormat.ListLevel.NumberStyle == NumberStyle.Bullet;
		ListKind result;
		if (flag)
		{
			result = ListKind.ListItem;
		}
		else
		{
			result = ListKind.NumberedListItem;
		}
		return result;
	}

	private static string GetHeadingStyle(Paragraph paragraph)
	{
		bool flag = paragraph == null || paragraph.ParagraphFormat == null;
		string result;
		if (flag)
		{
			result = string.Empty;
		}
		else
		{
			int num = (int)paragraph.ParagraphFormat.StyleIdentifier;
			// Only style identifiers 1 through 6 give a heading style, built as the resource
			// string followed by the number; identifier 3, for example, appends "3". Every other
			// identifier gives an empty string.
			bool flag2 = num >= 1 && num <= 6;
			if (flag2)
			{
				result = ResourceStrings.GetString(844073750) + num.ToString();
			}
			else
			{
				result = string.Empty;
			}
		}
		return result;
	}

	private static string FormatListItem(ExtractorBase extractor, ListFormat listFormat, string content, int? topNumber)
	{
		FormatKey key = DocumentTextWriter.GetFormatKey(listFormat);
		NamedOptions element = new NamedOptions(content, key);
		string result = extractor.ProcessTarget(element, new ParserSettings2(topNumber));
		return result;
	}

	private static FormatKey GetFormatKey(ListFormat listFormat)
	{
		int level = listFormat.ListLevelNumber;
		char character = DocumentTextWriter.GetBulletChar(listFormat);
		ListKind container = DocumentTextWriter.GetListType(listFormat);
		return new FormatKey(container, level, character);
	}

	private static int ToColumnWidth(double points)
	{
		double num = points;
		// Divides by 5 and rounds with Math.Round's default to-even rule, so 72 gives 14.4 → 14
		// and 62.5 gives 12.5 → 12.
		int result = (int)Math.Round(num / 5.0);
		return result;
	}

	/// <summary>
	/// Leading null cache entries are skipped until a value appears; after that, nulls add zero.
	/// Widths null, 10, null, 4 give 14, and the result is null only if every entry is null or
	/// colSpan is 0.
	/// </summary>
	private static int? SumWidths(ChildBase handler, int index, int colSpan)
	{
		int? result = null;
		for (int i = 0; i < colSpan; i++)
		{
			int? num = handler.GetCache()[index + i];
			int? num2 = result;
			if (!num2.HasValue)
			{
				result = num;
			}
			else
			{
				result = num2.GetValueOrDefault() + num.GetValueOrDefault();
			}
		}
		return result;
	}

	private static TextRun Coalesce(TextRun a, TextRun b)
	{
		bool flag = a == null;
		TextRun result;
		if (flag)
		{
			result = b;
		}
		else
		{
			result = a;
		}
		return result;
	}

	private string ExtractNode(CompositeNode node, int? topNumber)
	{
		StringBuilder stringBuilder = new StringBuilder();
		this.AppendNodes(stringBuilder, node, topNumber);
		return stringBuilder.ToString();
	}

	private void AppendNodes(StringBuilder text, CompositeNode node, int? topNumber)
	{
		// Each call makes its own reader for all children of this node, so a table cell's list
		// items are counted apart from the body's.
		ExtractorBase extractor = this._handler.CreateReader();
		foreach (Node current in node.GetChildNodes(NodeType.Any, false))
		{
			// The walk stops at the first child whose end page is past _topNumber, and no later
			// sibling is examined.
			bool flag = this._topNumber.HasValue && DocumentFactory.GetEndPage(this._layoutCollector, current) > this._topNumber.Value;
			if (flag)
			{
				break;
			}
			// Children that start on a page before _topNumber are skipped, but the walk continues
			// past them.
			bool flag2 = !this._topNumber.HasValue || DocumentFactory.GetStartPage(this._layoutCollector, current) >= this._topNumber.Value;
			if (flag2)
			{
				bool flag3 = !(current is Paragraph && (current as Paragraph).IsListItem) && !extractor.IsEmpty();
				if (flag3)
				{
					text.Append(extractor.GetName());
				}
				this.AppendNode(text, extractor, current, topNumber);
			}
		}
	}

	private void AppendNode(StringBuilder text, ExtractorBase extractor, Node node, int? topNumber)
	{
		NodeType nodeType = node.NodeType;
		// Only tables and paragraphs produce text; every other node type adds nothing.
		if (nodeType != NodeType.Table)
		{
			if (nodeType == NodeType.Paragraph)
			{
				text.Append(this.ExtractParagraph(extractor, node as Paragraph, topNumber));
			}
		}
		else
		{
			text.Append(this.ExtractTable(node as Table, topNumber));
		}
	}

	private string ExtractParagraph(ExtractorBase extractor, Paragraph paragraph, int? topNumber)
	{
		bool flag = paragraph.IsListItem;
		string text;
		if (flag)
		{
			FormatKey style = DocumentTextWriter.GetFormatKey(paragraph.ListFormat);
			// The item number comes from the reader, keyed by level, bullet character and list
			// kind. The runs are formatted with that number before the text is wrapped as a list
			// item.
			int? startNumber = extractor.GetCount(style, new ParserSettings2(topNumber));
			text = this.ExtractRuns(paragraph.Runs, new ParserSettings2(startNumber, null, null, true));
			text = DocumentTextWriter.FormatListItem(extractor, paragraph.ListFormat, text, topNumber);
		}
		else
		{
			// Non-list paragraphs pass topNumber, the value 2 and the heading style name, which is
			// empty unless the paragraph is a level 1–6 heading.
			ParserSettings2 tag = new ParserSettings2(topNumber, new int?(2), DocumentTextWriter.GetHeadingStyle(paragraph));
			text = this.ExtractRuns(paragraph.Runs, tag);
		}
		bool flag2 = this._lengthTracker != null;
		if (flag2)
		{
			bool flag3 = this._lengthTracker.HasRoom();
			this._lengthTracker.Append(text);
			bool flag4 = this._lengthTracker.HasRoom();
			if (flag4)
			{
				text = (flag3 ? string.Empty : this._formatter.FormatWith(ResourcePaths.GetLogPath(), ParserSettings2.Empty));
			}
		}
		return text;
	}

	private string ExtractTable(Table table, int? topNumber)
	{
		// A new handler per table holds the column width cache that AppendRows fills; its display
		// name is appended after all rows.
		ChildBase handler = this._handler.CreateHandler();
		StringBuilder stringBuilder = new StringBuilder();
		this.AppendRows(stringBuilder, table, handler, topNumber);
		stringBuilder.Append(handler.GetDisplayName());
		return stringBuilder.ToString();
	}

	private void AppendRows(StringBuilder text, Table table, ChildBase handler, int? topNumber)
	{
		List<Row> list = this.GetRows(table);
		int tableRight;
		SortedIntSet columns = DocumentFactory.GetColumnPositions(this._layoutCollector, list, out tableRight);
		for (int i = 0; i < columns.Count(); i++)
		{
			// Column i spans from its boundary to the next one, or to tableRight for the last
			// column. Boundaries 0, 500 and 1200 with a right edge of 2000 give spans 500, 700 and
			// 800, which become widths 100, 140 and 160.
			int num = (i + 1 < columns.Count()) ? columns.GetAt(i + 1) : tableRight;
			num -= columns.GetAt(i);
			handler.GetCache()[i] = new int?(DocumentTextWriter.ToColumnWidth(num));
		}
		DocumentFactory.LayoutCursor cursor = new DocumentFactory.LayoutCursor(this._layoutCollector.Document);
		for (int j = 0; j < list.Count; j++)
		{
			Row row = list[j];
			// Holds the left edge of the next cell. It is null until the first non-null cell reads
			// its left edge from layout, and after that it advances by each cell's width.
			int? num2 = null;
			AreaCollection areas = new AreaCollection(j);
			for (int k = 0; k < row.Cells.Count; k++)
			{
				Cell cell = row.Cells[k];
				bool flag = cell != null;
				if (flag)
				{
					num2 = this.GetCellLeft(cursor, num2, cell);
					int index = columns.IndexOfValue(num2.Value);
					// The span counts the column boundaries the cell covers from its left edge
					// across its width.
					int colSpan = columns.GetRangeLength(num2.Value, DocumentFactory.ToPosition(cell.CellFormat.Width));
					int? width = DocumentTextWriter.SumWidths(handler, index, colSpan);
					// The cell's summed column width is passed as the topNumber argument of its
					// nested extraction.
					areas.Add(new RenderSettings(j, index, this.ExtractNode(cell, width), DefaultStyles.Center, 1, colSpan));
					num2 = new int?(num2.Value + DocumentFactory.ToPosition(cell.CellFormat.Width));
				}
			}
			ParserSettings2 tag = new ParserSettings2(topNumber);
			text.Append(handler.ProcessTarget(areas, tag));
		}
	}

	private int? GetCellLeft(DocumentFactory.LayoutCursor cursor, int? colLeft, Cell cell)
	{
		// Layout is consulted only for a row's first cell: the parent of its first paragraph's
		// layout entity gives the left edge.
		bool flag = !colLeft.HasValue;
		if (flag)
		{
			cursor.SetEntity(DocumentFactory.GetLayoutEntity(this._layoutCollector, cell.FirstParagraph));
			cursor.MoveParent();
			colLeft = new int?(DocumentFactory.ToPosition(cursor.GetRectangle().Left));
		}
		return colLeft;
	}

	private List<Row> GetRows(Table table)
	{
		List<Row> list = new List<Row>();
		foreach (Node node in table.Rows)
		{
			Row row = node as Row;
			bool flag = row == null;
			if (!flag)
			{
				// Only the end page is checked here, so rows that start before _topNumber are
				// still kept; the first row ending past it stops collection.
				bool flag2 = this._topNumber.HasValue && DocumentFactory.GetEndPage(this._layoutCollector, row) > this._topNumber.Value;
				if (flag2)
				{
					break;
				}
				list.Add(row);
			}
		}
		return list;
	}

	private string ExtractRuns(RunCollection runs, ParserSettings2 tag)
	{
		TextRun first = null;
		TextRun fontInfo = null;
		string text = null;
		for (int i = 0; i < runs.Count; i++)
		{
			Run run = runs[i];
			// A run that directly follows a FieldStart is taken as a field code. If it is longer
			// than 14 characters and starts and ends with the two resource strings, the 12 leading
			// and 2 trailing characters are dropped. A 20-character code, for example, keeps
			// Substring(12, 6). Otherwise the value becomes null.
			bool flag = run.Text != null && run.PreviousSibling != null && run.PreviousSibling.NodeType == NodeType.FieldStart;
			if (flag)
			{
				int num = run.Text.Length - 14;
				text = (((num > 0 && run.Text.StartsWith(ResourceStrings.GetString(844073758), System.StringComparison.Ordinal) && run.Text.EndsWith(ResourceStrings.GetString(844073739), System.StringComparison.Ordinal)) ? run.Text.Substring(12, num) : null));
			}
			else
			{
				FlagPair fontFormatting = new FlagPair(run.Font.Bold, run.Font.Italic);
				// The value kept from a field code is attached only to the next text run and is
				// cleared afterwards; a resource string in the run text is replaced by
				// Environment.NewLine.
				fontInfo = (((fontInfo == null) ? new TextRun(run.Text.Replace(ResourceStrings.GetString(844076592), Environment.NewLine), text, fontFormatting) : fontInfo.Append(run.Text.Replace(ResourceStrings.GetString(844076592), Environment.NewLine), text, fontFormatting)));
				text = null;
				// first keeps the TextRun made from the first text run, and that head is what gets
				// formatted; later runs are added through Append on the latest returned run.
				first = DocumentTextWriter.Coalesce(first, fontInfo);
			}
		}
		// A paragraph with no runs, or with only field-code runs, gives an empty string.
		bool flag2 = first != null;
		string result;
		if (flag2)
		{
			result = this._formatter.ProcessTarget(first, tag);
		}
		else
		{
			result = string.Empty;
		}
		return result;
	}
}
