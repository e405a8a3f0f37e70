/// <summary>
/// Reads one table element from the import reader and appends the finished table to a parent node.
/// ImportContent reads the attributes first, which may bind a TableSink definition, and creates a
/// fresh TableSink when none was bound. ImportBlocks then walks the child elements, sending rows
/// and nested blocks to TableRowReader and runs to DocumentUpdater, all collecting into the same
/// SourceNode2. After that the parent receives, in order, a break paragraph for the sink's
/// BreakBefore, a separator when the parent already ends in a table, the table from BuildTable, and
/// a break paragraph for BreakAfter. Headers and footers are copied last, only into a body section
/// that has none.
/// </summary>
internal static class ContentImporter2 {
	internal static void ImportContent(DocumentContext9 context, ZenbeMex.CompositeNode parent) {
		SourceNode2 source = new SourceNode2(context.GetDefinitions());
		ReadAttributes(context, source);
		// A definition found by ReadAttributes wins; otherwise a blank sink is used so that
		// GetTable is never null for the break and header steps below.
		if (source.GetTable() == null) {
			source.SetTable(new TableSink());
		}
		ImportBlocks(context, source);
		InsertBreak(parent, source.GetTable().BreakBefore);
		// When the parent already ends with a table, a flagged empty paragraph goes in first so
		// the new table does not directly follow the old one.
		if (parent.GetLastNode() is ZenbeMex.Tables.Table) {
			ZenbeMex.Paragraph separator = new ZenbeMex.Paragraph(context.GetDocument());
			separator.GetParagraphAttributes().SetFlag(BoolValueWrapper.True);
			parent.AppendChild(separator);
		}
		ZenbeMex.Tables.Table table = BuildTable(context, source);
		parent.AppendChild(table);
		InsertBreak(parent, source.GetTable().BreakAfter);
		CopyHeadersFooters(context, parent, source.GetTable());
	}
	/// <summary>
	/// Loops over child elements until the end of the table element, whose name is the same one
	/// ReadAttributes uses as the definition kind. Known children are routed to their readers. A
	/// fixed list of names is reported as data loss. Any other element is passed to SkipToEnd, so
	/// the next ReadUntilElement starts at a sibling.
	/// </summary>
	internal static void ImportBlocks(DocumentContext9 context, SourceNode2 source) {
		PathDataStream reader = context.GetReader();
		while (reader.ReadUntilElement(StringTable2.Lookup(-2076873820))) {
			string name = reader.GetLocalName();
			if (name == StringTable2.Lookup(-2076434273)) {
				DocumentUpdater.Apply(context, source.GetRuns());
			} else if (name == StringTable2.Lookup(-2076588241)) {
				ImportRuns(context, source.GetRuns());
			} else if (name == StringTable2.Lookup(-2076434368)) {
				TableRowReader.Read(context, source);
			} else if (name == StringTable2.Lookup(-2076588205) || name == StringTable2.Lookup(-2076588175)) {
				// Two different element names share this path; ImportNestedBlock tells them apart
				// by the name it captures.
				ImportNestedBlock(context, source);
			} else if (name == StringTable2.Lookup(-2076588230)
				|| name == StringTable2.Lookup(-2076588222)
				|| name == StringTable2.Lookup(-2076305284)
				|| name == StringTable2.Lookup(-2076993854)
				|| name == StringTable2.Lookup(-2076873805)
				|| name == StringTable2.Lookup(-2076434424)
				|| name == StringTable2.Lookup(-2076301995)
				|| name == StringTable2.Lookup(-2076313531)
				|| name == StringTable2.Lookup(-2076588135)
				|| name == StringTable2.Lookup(-2076258216)
				|| name == StringTable2.Lookup(-2076434320)
				|| name == StringTable2.Lookup(-2076588150)) {
				context.ReportWarning(ZenbeMex.WarningType.DataLoss, true, StringTable2.Lookup(-2076588105));
			} else {
				reader.SkipToEnd();
			}
		}
	}
	/// <summary>
	/// Same loop pattern as ImportBlocks, one level down: only one child kind is applied to the run
	/// collection and everything else is skipped.
	/// </summary>
	private static void ImportRuns(DocumentContext9 context, RunCollection runs) {
		PathDataStream reader = context.GetReader();
		while (reader.ReadUntilElement(StringTable2.Lookup(-2076588241))) {
			if (reader.GetLocalName() == StringTable2.Lookup(-2076434273)) {
				DocumentUpdater.Apply(context, runs);
			} else {
				reader.SkipToEnd();
			}
		}
	}
	/// <summary>
	/// The name and prefix are captured before the loop because reading moves the reader. Rows read
	/// here pass a flag that is true only for the second of the two names routed from ImportBlocks,
	/// and warnings quote prefix and name.
	/// </summary>
	private static void ImportNestedBlock(DocumentContext9 context, SourceNode2 source) {
		PathDataStream reader = context.GetReader();
		string elementName = reader.GetLocalName();
		string prefix = reader.GetPrefix();
		while (reader.ReadUntilElement(elementName)) {
			string name = reader.GetLocalName();
			if (name == StringTable2.Lookup(-2076434368)) {
				TableRowReader.Read(context, source, elementName == StringTable2.Lookup(-2076588175));
			} else if (name == StringTable2.Lookup(-2076301995)) {
				context.ReportWarning(ZenbeMex.WarningType.DataLoss, true, string.Format(StringTable2.Lookup(-2076723146), prefix, elementName));
			} else {
				reader.SkipToEnd();
			}
		}
	}
	/// <summary>
	/// Walks the attributes of the current element. One attribute holds an id that is resolved
	/// through the definitions under the current scope; the result is cast to TableSink, so a
	/// definition of another type throws. A fixed list of attributes is reported as formatting
	/// loss, and any other attribute gets a warning naming it.
	/// </summary>
	private static void ReadAttributes(DocumentContext9 context, SourceNode2 source) {
		PathDataStream reader = context.GetReader();
		while (reader.HasAttributes()) {
			string name = reader.GetLocalName();
			if (name == StringTable2.Lookup(-2076304612)) {
				string tableId = reader.ReadPathData();
				source.SetTable((TableSink)context.GetDefinitions()[tableId, StringTable2.Lookup(-2076873820), context.GetScope(), true]);
			} else if (name == StringTable2.Lookup(-2076914704)
				|| name == StringTable2.Lookup(-2076936633)
				|| name == StringTable2.Lookup(-2076586743)
				|| name == StringTable2.Lookup(-2076586695)
				|| name == StringTable2.Lookup(-2076586708)
				|| name == StringTable2.Lookup(-2076297046)
				|| name == StringTable2.Lookup(-2076588033)
				|| name == StringTable2.Lookup(-2076588454)
				|| name == StringTable2.Lookup(-2076588473)
				|| name == StringTable2.Lookup(-2076588446)
				|| name == StringTable2.Lookup(-2076903949)
				|| name == StringTable2.Lookup(-2076588123)
				|| name == StringTable2.Lookup(-2076588086)
				|| name == StringTable2.Lookup(-2076588514)
				|| name == StringTable2.Lookup(-2076588488)) {
				context.ReportWarning(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076588105));
			} else {
				context.ReportWarning(StringTable2.Lookup(-2076588105), reader.GetLocalName());
			}
		}
	}
	/// <summary>
	/// The section must be set on the source before its rows are enumerated. Each Scene becomes one
	/// or more rows through AppendRow. A table with no rows is returned bare, with no direction,
	/// alignment, width or column grid applied.
	/// </summary>
	private static ZenbeMex.Tables.Table BuildTable(DocumentContext9 context, SourceNode2 source) {
		SectionInfo section = FieldResultUpdater.FindField(context.GetFieldScope(), context.GetSectionName());
		source.SetSection(section);
		ZenbeMex.Tables.Table table = new ZenbeMex.Tables.Table(context.GetDocument());
		TableSink sink = source.GetTable();
		foreach (Scene rowData in source) {
			AppendRow(source, rowData, table);
		}
		if (table.Rows.Count == 0) {
			return table;
		}
		// One direction value sets Bidi, another clears it, and any other value, including null,
		// leaves the table's default.
		if (sink.GetDirection() == StringTable2.Lookup(-2076433744)) {
			table.Bidi = true;
		} else if (sink.GetDirection() == StringTable2.Lookup(-2076431165)) {
			table.Bidi = false;
		}
		table.Alignment = sink.GetAlignment();
		table.PreferredWidth = sink.GetPreferredWidth();
		bool autoFit = source.IsAutoFit();
		if (table.AllowAutoFit != autoFit) {
			table.AllowAutoFit = autoFit;
		}
		// The column widths built from the runs are stored under the table attribute key 5107.
		table.GetTableAttributes().SetAttribute(5107, BuildColumnWidths(source));
		return table;
	}
	/// <summary>
	/// Gives one width per run, in run order. int.MinValue marks an unset width and is replaced by
	/// the source default. For example, run widths 1440, MinValue and 720 with a default of 2000
	/// give 1440, 2000, 720.
	/// </summary>
	private static ValueWrapper BuildColumnWidths(SourceNode2 source) {
		IntList widths = new IntList(source.GetRuns().GetCount());
		foreach (RunSink run in source.GetRuns()) {
			int width = run.GetWidth() == int.MinValue ? source.GetDefaultWidth() : run.GetWidth();
			widths.Add(width);
		}
		return new ValueWrapper(widths);
	}
	/// <summary>
	/// Only two break kinds produce output, a page break and a column break; any other value adds
	/// nothing.
	/// </summary>
	private static void InsertBreak(ZenbeMex.CompositeNode parent, string breakKind) {
		if (breakKind == StringTable2.Lookup(-2076800281)) {
			AppendBreakParagraph(parent, ZenbeMex.ControlChar.PageBreak);
		} else if (breakKind == StringTable2.Lookup(-2076799657)) {
			AppendBreakParagraph(parent, ZenbeMex.ControlChar.ColumnBreak);
		}
	}
	/// <summary>
	/// Does nothing for a parent with no children, so an empty parent never starts with a break
	/// paragraph. The break character becomes the text of a run inside a flagged paragraph.
	/// </summary>
	private static void AppendBreakParagraph(ZenbeMex.CompositeNode parent, string text) {
		if (!parent.HasChildNodes) {
			return;
		}
		ZenbeMex.Paragraph paragraph = new ZenbeMex.Paragraph(parent.Document);
		paragraph.GetParagraphAttributes().SetFlag(BoolValueWrapper.True);
		ZenbeMex.Run run = new ZenbeMex.Run(parent.Document, text);
		paragraph.AppendChild(run);
		parent.AppendChild(paragraph);
	}
	private static void CopyHeadersFooters(DocumentContext9 context, ZenbeMex.CompositeNode parent, TableSink sink) {
		ZenbeMex.Body body = parent as ZenbeMex.Body;
		if (!NeedsHeadersFooters(body)) {
			return;
		}
		// Deep clones are added, so the section named by the sink keeps its own headers and
		// footers.
		foreach (ZenbeMex.HeaderFooter headerFooter in FieldResultUpdater.FindField(context.GetFieldScope(), sink.GetSectionName()).GetSection().HeadersFooters) {
			body.ParentSection.HeadersFooters.Add(headerFooter.Clone(true));
		}
	}
	/// <summary>
	/// Copying only happens when the parent is a Body inside a section that has no headers or
	/// footers yet.
	/// </summary>
	private static bool NeedsHeadersFooters(ZenbeMex.Body body) {
		if (body == null || body.ParentSection == null || body.ParentSection.HeadersFooters.Count != 0) {
			return false;
		}
		return true;
	}
	/// <summary>
	/// The template cell for cells without content starts as a new blank cell for the first row and
	/// as the previous row's first cell afterwards. A row that starts by continuing a vertical
	/// merge takes the height of the row above. GetVersion acts as a repeat count: a value of 3
	/// adds the row plus two deep clones, while 0 or 1 adds it once.
	/// </summary>
	private static void AppendRow(SourceNode2 source, Scene rowData, ZenbeMex.Tables.Table table) {
		ZenbeMex.Tables.Cell lastCell = new ZenbeMex.Tables.Cell(table.Document);
		ZenbeMex.Tables.Row previousRow = null;
		if (table.FirstRow != null) {
			previousRow = table.LastRow;
			lastCell = previousRow.FirstCell;
		}
		ZenbeMex.Tables.Row row = new ZenbeMex.Tables.Row(table.Document, rowData.GetTransform());
		table.AppendChild(row);
		for (int index = 0; index < rowData.GetItemCount(); index++) {
			lastCell = AppendCell(source, table, rowData, index, lastCell, previousRow);
		}
		if (rowData[0].GetVerticalMerge() == ZenbeMex.Tables.CellMerge.Previous && previousRow != null) {
			table.LastRow.GetRowAttributes().SetHeight(previousRow.GetRowAttributes().GetHeight());
		}
		for (int copy = 1; copy < rowData.GetVersion(); copy++) {
			table.AppendChild(table.LastRow.Clone(true));
		}
	}
	/// <summary>
	/// A slot without a cell gets a shallow clone: the cell above, with its width copied, when it
	/// continues a vertical merge, or else the previous cell in the row. A cell that continues a
	/// horizontal merge gets width 0. A slot that already has a cell takes its width from
	/// GetCellWidth, unless it is horizontally merged. Merge flags are always applied. The returned
	/// cell becomes the template for the next slot.
	/// </summary>
	private static ZenbeMex.Tables.Cell AppendCell(SourceNode2 source, ZenbeMex.Tables.Table table, Scene rowData, int index, ZenbeMex.Tables.Cell lastCell, ZenbeMex.Tables.Row previousRow) {
		CellMergeInfo info = rowData[index];
		if (info.GetCell() == null) {
			if (ContinuesVerticalMerge(info, previousRow, index)) {
				info.SetCell((ZenbeMex.Tables.Cell)previousRow.Cells[index].Clone(false));
				info.GetCell().GetCellAttributes().SetWidth(ZenbeMex.Tables.PreferredWidth.FromRawValue(previousRow.Cells[index].GetCellAttributes().GetWidth()));
			} else {
				info.SetCell((ZenbeMex.Tables.Cell)lastCell.Clone(false));
			}
			if (info.GetHorizontalMerge() == ZenbeMex.Tables.CellMerge.Previous) {
				info.GetCell().GetCellAttributes().SetWidth(ZenbeMex.Tables.PreferredWidth.FromRawValue(0));
			}
		} else if (info.GetHorizontalMerge() != ZenbeMex.Tables.CellMerge.Previous) {
			int width = source.GetCellWidth(info.GetColumnIndex(), index);
			info.GetCell().GetCellAttributes().SetWidth(ZenbeMex.Tables.PreferredWidth.FromRawValue(width));
		}
		info.GetCell().GetCellAttributes().SetHorizontalMerge(info.GetHorizontalMerge());
		info.GetCell().GetCellAttributes().SetVerticalMerge(info.GetVerticalMerge());
		table.LastRow.Cells.Add(info.GetCell());
		lastCell = info.GetCell();
		return lastCell;
	}
	/// <summary>
	/// Requires a vertical merge from the previous row, a previous row to exist, and a cell at the
	/// same index in that row.
	/// </summary>
	private static bool ContinuesVerticalMerge(CellMergeInfo info, ZenbeMex.Tables.Row previousRow, int index) {
		if (info.GetVerticalMerge() == ZenbeMex.Tables.CellMerge.Previous && previousRow != null && previousRow.Cells[index] != null) {
			return true;
		}
		return false;
	}
}
