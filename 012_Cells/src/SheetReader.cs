/*
 * Reads one worksheet element from a TokenReader and builds the sheet's cells, columns, row
 * formats, merges, formulas, rich text, hyperlinks, comments, shapes and conditional formats. Load
 * handles the sheet attributes and then passes child elements to Read methods. Those methods share
 * cursor fields (rowIndex, columnIndex, groupLevel, rowSlot, cellSlot) that record how far the
 * stream has been consumed, so elements must be handled in document order. Rows are reached
 * through LocateRow, which keeps an ordered list of RunNode entries near the current row and
 * creates missing rows in the matrix. Style and validation names gathered by RegisterRanges are
 * applied only after all rows exist, at the end of Load.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

#endregion

/// <summary>
/// Parsing position and the row being filled are kept in fields so the many Read methods can share
/// them without passing them along. An instance is bound to one Document2 for its lifetime; each
/// Load call rebinds it to a new reader and export context.
/// </summary>
internal sealed class SheetReader
{

	#region Private fields

	/// <summary>
	/// Token stream being read. Every Read method expects it to sit on the element it handles and
	/// leaves it past that element, so callers can keep looping over siblings.
	/// </summary>
	[Tracked]
	private TokenReader reader;
	private Document2 document;
	private ExportContext2 context;
	[Tracked]
	private IItemStore itemStore;
	/// <summary>
	/// Current nesting depth of column or row group elements. Group readers raise it on entry and
	/// lower it on exit, and it is written as the outline level of columns and rows read inside.
	/// </summary>
	private int groupLevel;
	/// <summary>
	/// Zero-based index of the current row. It is -1 before the first row, and after a repeated row
	/// it points at the last row the repeat covered.
	/// </summary>
	private int rowIndex;
	/// <summary>
	/// Zero-based index of the last column consumed. It is reset to -1 at the start of each row, so
	/// the first cell or column element lands on index 0.
	/// </summary>
	private int columnIndex;
	[Tracked]
	private Worksheet3 worksheet;
	[Tracked]
	private Worksheet2 sheet;
	private ElementReader elementReader;
	internal ShapeLoader shapeLoader;
	internal DocumentParser documentParser;
	[Tracked]
	private RowCollection2 rows;
	[Tracked]
	private IMatrixSource matrix;
	/// <summary>
	/// Cell buffer of the row last located by LocateRow or CreateNode. It is null until the first
	/// row has been located.
	/// </summary>
	private ValueBuffer currentCells;
	private Row currentRow;
	/// <summary>
	/// Position of the current row in the matrix, passed back to SearchRange as a starting hint. A
	/// negative search result encodes a missing row as -(insertion point) - 1.
	/// </summary>
	private int rowSlot;
	/// <summary>
	/// Position of the current cell in currentCells, used with the same hint and negative encoding
	/// as rowSlot. It is reset to -1 for each new row.
	/// </summary>
	private int cellSlot;
	/// <summary>
	/// Highest column index that received a cell. It stays -1 when no cell was written and is
	/// stored on the sheet when Load finishes.
	/// </summary>
	private int maxColumn;
	/// <summary>
	/// Row format holding the sheet's defaults. Its Index names the row that LocateRow and
	/// CreateNode target, so loops over repeated or merged rows move this Index and then restore
	/// it.
	/// </summary>
	private BorderInfo rowTemplate;
	/// <summary>
	/// Per-row copy of rowTemplate carrying the current row's own attributes. CreateNode uses it
	/// only when the target row is rowIndex itself.
	/// </summary>
	private BorderInfo rowFormat;
	[Tracked]
	private CellValue2 currentValue;
	/// <summary>
	/// Cursor into the doubly linked RunNode list. The list is ordered by row index and holds the
	/// rows located since the last trim.
	/// </summary>
	private RunNode currentNode;
	/// <summary>
	/// Labels gathered by ReadLabel while cells are read. ApplyLabels turns them into workbook
	/// items once the sheet is complete.
	/// </summary>
	private List<LabelInfo2> labels;
	/// <summary>
	/// Hyperlink created by ReadFormula for the cell being read. AssignRuns gives it the cell's
	/// text as display text and then clears it.
	/// </summary>
	[Tracked]
	private CellLink currentLink;
	/// <summary>
	/// Reused as the starting value for cells that do not exist yet. Its column and style are set
	/// before each use.
	/// </summary>
	private CellValue2 scratchValue = new CellValue2();
	/// <summary>
	/// Set when a rows element is met, to one past the row index reached so far.
	/// </summary>
	internal int headerRowEnd = -1;

	#endregion

	/// <summary>
	/// Collects the workbook's item store and creates the helper readers that cells, shapes and
	/// document-level elements delegate to.
	/// </summary>
	internal SheetReader(Document2 document)
	{
		this.document = document;
		itemStore = document.Owner.GetWorkbook().ItemStore;
		elementReader = new ElementReader(document);
		shapeLoader = new ShapeLoader(document);
		documentParser = new DocumentParser(document);
		labels = new List<LabelInfo2>();
	}

	#region Methods

	/// <summary>
	/// Reads one sheet element. Protection attributes are applied first. An empty element returns
	/// before any parser or matrix is touched. Otherwise child elements are dispatched in order,
	/// and the trailing steps flush the row list, compact the sheet, record the widest column and
	/// apply the collected style maps, validations and labels.
	/// </summary>
	internal void Load(TokenReader reader, ExportContext2 context)
	{
		// Fresh range sets let RegisterRanges detect the first use of each definition on this
		// sheet by its empty size.
		this.ResetRanges();
		this.reader = reader;
		this.context = context;
		worksheet = context.Worksheet;
		sheet = worksheet.GetSheet();
		// The cursors start before the first row and column, because each Read method advances
		// them before use.
		columnIndex = -1;
		rowIndex = -1;
		groupLevel = 0;
		string name;
		if (reader.HasAttributes())
		{
			while (reader.MoveToNextAttribute())
			{
				name = reader.GetLocalName();
				if (name == StringPool.Lookup(-187955469))
				{
					if (reader.GetBoolean(false))
					{
						context.Worksheet.Protect(NameAction.All);
					}
				}
				else if (name == StringPool.Lookup(-187955517))
				{
					// Convert.FromBase64String throws FormatException when the attribute is not
					// valid base 64, and nothing here catches it.
					context.Worksheet.GetProtection().GetOptions().PasswordData = Convert.FromBase64String(reader.GetValue());
				}
			}
			// Returns from the attribute list to the element itself, so IsEmptyElement and Skip
			// act on the element.
			reader.MoveToElement();
		}
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		// Both parsers are attached to this worksheet and reset, so that formulas compiled while
		// reading cells resolve against it rather than against a sheet read earlier.
		if (document.FormulaParser != null)
		{
			document.FormulaParser.Attach(worksheet);
			document.FormulaParser.ResetFormulaState();
		}
		if (document.LegacyFormulaParser != null)
		{
			document.LegacyFormulaParser.Attach(worksheet);
			document.LegacyFormulaParser.ResetFormulaState();
		}
		sheet.Reserve(1024, 1024, 64);
		matrix = worksheet.GetSheet().GetMatrix();
		rows = sheet.GetRows();
		// The slot hints of -1 make the first SearchRange calls start from the beginning of the
		// matrix and the row.
		rowSlot = -1;
		cellSlot = -1;
		maxColumn = -1;
		currentCells = null;
		currentRow = null;
		rowTemplate = null;
		currentNode = null;
		reader.EnterElement();
		while (NodeLookup.ReadToElement(reader))
		{
			// Element names are compared in lower case here. The nested loop below compares
			// without lowering.
			name = reader.GetLocalName().ToLower();
			if (name == StringPool.Lookup(-187955490))
			{
				documentParser.ReadDocument(context, reader);
			}
			else if (name == StringPool.Lookup(-187955550))
			{
				this.ReadShapes(null);
			}
			else if (name == StringPool.Lookup(-187955535))
			{
				ReadColumn();
			}
			else if (name == StringPool.Lookup(-187955582))
			{
				ReadRow();
			}
			else if (name == StringPool.Lookup(-187955566))
			{
				// Records where header rows start before ReadRows consumes them.
				headerRowEnd = rowIndex + 1;
				ReadRows();
			}
			else if (name == StringPool.Lookup(-187950742))
			{
				ReadColumns();
			}
			else if (name == StringPool.Lookup(-187950769))
			{
				ReadColumnGroup();
			}
			else if (name == StringPool.Lookup(-187950810))
			{
				ReadRowGroup();
			}
			else if (name == StringPool.Lookup(-187950788))
			{
				// Reads only the row children of this element; other children are skipped.
				reader.EnterElement();
				while (NodeLookup.ReadToElement(reader))
				{
					if (reader.GetLocalName() == StringPool.Lookup(-187955582))
					{
						ReadRow();
					}
					else
					{
						reader.Skip();
					}
				}
			}
			else if (name == StringPool.Lookup(-187950833))
			{
				ReadConditionalFormats();
			}
			else if (name == StringPool.Lookup(-187950623))
			{
				ReadNamedRanges();
			}
			else
			{
				reader.Skip();
			}
		}
		// int.MaxValue is larger than any row index, so every node left in the list is finished
		// and unlinked, and currentNode ends as null.
		this.TrimNodes(int.MaxValue);
		matrix.Shift(-10, 0, 0, 0);
		sheet.Compact();
		// The cast to short keeps -1 when no cell was written.
		sheet.SetMaxColumn((short)maxColumn);
		// Runs last because RegisterRanges has collected every range only once all rows and
		// columns have been read.
		ApplyPending();
	}

	/// <summary>
	/// Gives every document-level validation and style map an empty range set of initial size 4.
	/// This is what makes the Size() == 0 test in RegisterRanges mean first use on this sheet.
	/// </summary>
	private void ResetRanges()
	{
		foreach (ValidationDefinition validation in document.Validations.Values)
		{
			validation.Ranges = new SequenceMatcher(4);
		}
		foreach (ConditionalStyleMap map in document.StyleMaps.Values)
		{
			map.Ranges = new SequenceMatcher(4);
		}
	}

	/// <summary>
	/// Style maps are applied before validations, and both before labels. Each step returns at once
	/// when it has nothing collected.
	/// </summary>
	private void ApplyPending()
	{
		ApplyStyleMaps();
		ApplyValidations();
		ApplyLabels();
	}

	/// <summary>
	/// Turns each collected label into a workbook item. A link with a known scheme becomes a
	/// NodeState holding the label text; any other link becomes a ClassDefinition named after the
	/// link. Each item is then added to the link tables together with the label's cell range, and
	/// the sheet gets a disabled, hidden ListLink pointing at the item.
	/// </summary>
	private void ApplyLabels()
	{
		if (labels.Count == 0)
		{
			return;
		}
		// The sheet index ties each label range to this worksheet in the link table.
		int sheetIndex = worksheet.GetIndex();
		foreach (LabelInfo2 label in labels)
		{
			string link = label.Link;
			int index = -1;
			bool created;
			BaseItem item = null;
			if (UriPathEncoder.HasKnownScheme(link))
			{
				// The factory result is cast directly, so Create must return a NodeState for these
				// arguments.
				NodeState node = (NodeState)document.Owner.GetFactory().Create(0, 4, document.Owner, null, out created);
				item = node;
				node.notes = label.Link;
				index = node.Index;
				ValueHolder4 holder = new ValueHolder4();
				holder.Value = label.Text;
				node.GetChildren().Add(holder);
				node.SetDirty(true);
				node.SetSelected(true);
				node.SetExpanded(true);
				node.SetLoaded(true);
				node.SetVisible(true);
			}
			else
			{
				ClassDefinition definition = (ClassDefinition)document.Owner.GetFactory().Create(0, 6, document.Owner, null, out created);
				item = definition;
				definition.SetName(label.Link);
				index = definition.Index;
				definition.GetColors().Set(0, ColorIndex.Black);
			}
			if (item != null)
			{
				item.Placement = 3;
				item.SetPrintable(true);
				item.SetAutoSize(true);
			}
			// Add returns the position of the new table, and its range list then receives the
			// label's cell rectangle on this sheet.
			int tableIndex = worksheet.workbook.GetLinkTables().Add(0, item.Key);
			worksheet.workbook.GetLinkTables()[tableIndex].AddRange(sheetIndex, label.Style);
			// index stays -1 only when neither branch assigned it. Both branches read it from the
			// created item.
			if (index != -1)
			{
				ListLink listLink = new ListLink(worksheet);
				worksheet.GetListLinks().Add(listLink);
				listLink.Key = item.Key;
				listLink.ItemIndex = index;
				listLink.Position = 0;
				listLink.SetEnabled(false);
				listLink.SetVisible(false);
				listLink.SetLocked(false);
				listLink.SetPrinted(false);
				listLink.SetMoved(false);
				listLink.SetSized(false);
			}
		}
	}

	/// <summary>
	/// Builds one DataValidation for each validation definition registered while reading cells. A
	/// formula parser is created and attached on demand, and BeginString runs once before any
	/// definition is applied.
	/// </summary>
	private void ApplyValidations()
	{
		if (context.Validations.Count == 0)
		{
			return;
		}
		if (document.FormulaParser == null)
		{
			document.CreateFormulaParser(true);
			document.FormulaParser.Attach(worksheet);
		}
		document.FormulaParser.BeginString();
		foreach (ValidationDefinition definition in context.Validations)
		{
			DataValidation validation = new DataValidation(worksheet.GetValidations());
			definition.ApplyTo(validation, context);
			worksheet.GetValidations().Add(validation);
		}
	}

	/// <summary>
	/// Merges style maps that Matches reports as equal into the earliest such map, then applies
	/// what remains. For example, with maps A, B, A2 where A.Matches(A2), i = 2 matches j = 0: A
	/// takes A2's ranges, A2 is removed, and i is decremented so the next entry is not skipped.
	/// </summary>
	private void ApplyStyleMaps()
	{
		if (context.StyleMaps.Count == 0)
		{
			return;
		}
		if (document.FormulaParser == null)
		{
			document.CreateFormulaParser(true);
			document.FormulaParser.Attach(worksheet);
		}
		for (int i = 1; i < context.StyleMaps.Count; i++)
		{
			ConditionalStyleMap current = context.StyleMaps[i];
			for (int j = 0; j < i; j++)
			{
				ConditionalStyleMap earlier = context.StyleMaps[j];
				if (earlier.Matches(current))
				{
					earlier.Ranges.AddAll(current.Ranges);
					context.StyleMaps.RemoveAt(i);
					i--;
					break;
				}
			}
		}
		foreach (ConditionalStyleMap map in context.StyleMaps)
		{
			map.Apply(document, worksheet);
		}
	}

	/// <summary>
	/// Reads a shapes container. When attributes is not null, one named attribute of the container
	/// is copied into it, so the nested shapes see it. An "a" child recurses with a fresh table,
	/// "g" is read as a group element, listed names are read as objects of that kind, and anything
	/// else is read with no kind. Sheet-level shapes are anchored at row 0, column 0.
	/// </summary>
	private void ReadShapes(Hashtable attributes)
	{
		if (reader.HasAttributes())
		{
			while (reader.MoveToNextAttribute())
			{
				if (reader.GetLocalName() == StringPool.Lookup(-187814886) && attributes != null)
				{
					attributes[StringPool.Lookup(-187814886)] = reader.GetRawValue();
				}
			}
			reader.MoveToElement();
		}
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		string name;
		// Shapes read here carry no cell position; the cell-level path passes rowIndex and
		// columnIndex instead.
		int row = 0;
		int column = 0;
		reader.EnterElement();
		while (NodeLookup.ReadToElement(reader))
		{
			name = reader.GetLocalName();
			if (name == "a")
			{
				attributes = new Hashtable();
				this.ReadShapes(attributes);
				attributes = null;
			}
			else if (name == "g")
			{
				shapeLoader.ReadElement(context, StringPool.Lookup(-187950629), row, column, reader);
			}
			else if (name == StringPool.Lookup(-187826442)
				|| name == StringPool.Lookup(-187856374)
				|| name == StringPool.Lookup(-187950594)
				|| name == StringPool.Lookup(-187774346)
				|| name == StringPool.Lookup(-187950642)
				|| name == StringPool.Lookup(-187703789)
				|| name == StringPool.Lookup(-187846617))
			{
				shapeLoader.ReadObject(context, name, row, column, reader, attributes);
			}
			else
			{
				shapeLoader.ReadObject(context, null, row, column, reader, attributes);
			}
		}
	}

	/// <summary>
	/// Reads a columns container. Nested containers and groups recurse, so columnIndex keeps
	/// advancing across all of them in document order.
	/// </summary>
	private void ReadColumns()
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		reader.EnterElement();
		while (NodeLookup.ReadToElement(reader))
		{
			string name = reader.GetLocalName().ToLower();
			if (name == StringPool.Lookup(-187955535))
			{
				ReadColumn();
			}
			else if (name == StringPool.Lookup(-187950742))
			{
				ReadColumns();
			}
			else if (name == StringPool.Lookup(-187950769))
			{
				ReadColumnGroup();
			}
			else
			{
				reader.Skip();
			}
		}
	}

	/// <summary>
	/// Reads a column group. groupLevel is raised for the columns inside and lowered afterwards, so
	/// nested groups give deeper outline levels.
	/// </summary>
	private void ReadColumnGroup()
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		groupLevel++;
		reader.EnterElement();
		while (NodeLookup.ReadToElement(reader))
		{
			string name = reader.GetLocalName().ToLower();
			if (name == StringPool.Lookup(-187955535))
			{
				ReadColumn();
			}
			else if (name == StringPool.Lookup(-187950742))
			{
				ReadColumns();
			}
			else if (name == StringPool.Lookup(-187950769))
			{
				ReadColumnGroup();
			}
			else
			{
				reader.Skip();
			}
		}
		groupLevel--;
	}

	/// <summary>
	/// Converts a width in points to pixels at the document's Dpi, truncating, and then to the
	/// workbook's width units. For example, 64.8 points at 96 dpi gives 86.4, which becomes 86
	/// pixels.
	/// </summary>
	private double ToColumnWidth(double points)
	{
		int pixels = (int)(points * document.Dpi / 72d);
		Workbook3 workbook = document.Owner.GetWorkbook();
		return UnitConverter.PixelsToWidth(pixels, workbook);
	}

	/// <summary>
	/// Reads one column element, which may stand for repeat adjacent columns starting at
	/// columnIndex + 1. Width, page break and outline come from the attributes and the column
	/// style. A column entry is written only where the column differs from the defaults, and
	/// columnIndex finally advances past the repeated columns.
	/// </summary>
	private void ReadColumn()
	{
		int i;
		bool visible;
		int repeat;
		string name;
		int styleIndex;
		string styleName = null;
		repeat = 1;
		bool filtered;
		string visibility;
		double width;
		DataTable2 columnStyle;
		string defaultCellStyle = null;
		visible = true;
		filtered = false;
		if (reader.HasAttributes())
		{
			while (reader.MoveToNextAttribute())
			{
				name = reader.GetLocalName().ToLower();
				if (name == StringPool.Lookup(-187950673))
				{
					// The style name is lower-cased before the lookup in ColumnStyles. Row style
					// names are used as read.
					styleName = reader.GetValue().ToLower();
				}
				else if (name == StringPool.Lookup(-187950658))
				{
					repeat = reader.GetInt(1);
				}
				else if (name == StringPool.Lookup(-187950692))
				{
					defaultCellStyle = reader.GetRawValue();
				}
				else if (name == StringPool.Lookup(-187950990))
				{
					// Three visibility values are recognised. The second hides the column and
					// marks it collapsed, the third only hides it, and any other value leaves it
					// visible.
					visibility = reader.GetValue();
					if (visibility == StringPool.Lookup(-187886468))
					{
						visible = true;
					}
					else if (visibility == StringPool.Lookup(-187951027))
					{
						visible = false;
						filtered = true;
					}
					else if (visibility == StringPool.Lookup(-187951022))
					{
						visible = false;
						filtered = false;
					}
				}
			}
		}
		reader.Skip();
		// Default width in points, used when no column style is found.
		width = 64.8;
		if (styleName != null)
		{
			columnStyle = (DataTable2)document.ColumnStyles[styleName];
			if (columnStyle != null)
			{
				width = columnStyle.GetWidth();
				if ((int)columnStyle.GetBreakType() != 0)
				{
					// The break is placed at the first column of this element.
					sheet.workbook.GetVerticalBreaks().Add(columnIndex + 1);
				}
			}
		}
		styleIndex = 15;
		if (groupLevel > sheet.GetColumnOutlineLevel())
		{
			sheet.SetColumnOutlineLevel((byte)groupLevel);
		}
		// The default cell style covers every row, 0 to 1048575, of all repeated columns.
		this.RegisterRanges(defaultCellStyle, null, 0, columnIndex + 1, 1048576, repeat);
		for (i = 0; i < repeat; i++)
		{
			// Column indexes above 16383 are dropped, but columnIndex still advances by the full
			// repeat.
			if (columnIndex + i + 1 <= 16383)
			{
				RowEntry entry = context.GetColumnEntry(columnIndex + i + 1);
				styleIndex = entry == null ? 15 : entry.StyleIndex;
				// Columns that match the defaults get no entry. For example, a visible, ungrouped
				// column whose width is within 0.0001 of the context default and whose style is 15
				// stays implicit.
				if (!visible || groupLevel != 0 || Math.Abs(width - context.DefaultColumnWidth) > 0.0001 || styleIndex != 15 && styleIndex != sheet.GetColumns().GetDefault().GetStyleIndex())
				{
					ColumnInfo2 column = sheet.GetColumns()[columnIndex + i + 1];
					column.SetWidth(this.ToColumnWidth(width));
					column.SetStyleIndex(styleIndex);
					column.SetOutlineLevel((byte)groupLevel);
					column.SetHidden(!visible);
					column.SetCollapsed(filtered);
				}
			}
		}
		// Leaves columnIndex on the last column this element covered.
		columnIndex += repeat;
	}

	/// <summary>
	/// Reads a rows container. Nested containers and row groups recurse, so rowIndex keeps
	/// advancing in document order.
	/// </summary>
	private void ReadRows()
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		reader.EnterElement();
		while (NodeLookup.ReadToElement(reader))
		{
			string name = reader.GetLocalName().ToLower();
			if (name == StringPool.Lookup(-187955582))
			{
				ReadRow();
			}
			else if (name == StringPool.Lookup(-187955566))
			{
				ReadRows();
			}
			else if (name == StringPool.Lookup(-187950810))
			{
				ReadRowGroup();
			}
			else
			{
				reader.Skip();
			}
		}
	}

	/// <summary>
	/// Reads a row group. groupLevel is raised for the rows inside and lowered afterwards.
	/// </summary>
	private void ReadRowGroup()
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		groupLevel++;
		reader.EnterElement();
		while (NodeLookup.ReadToElement(reader))
		{
			string name = reader.GetLocalName().ToLower();
			if (name == StringPool.Lookup(-187955582))
			{
				ReadRow();
			}
			else if (name == StringPool.Lookup(-187955566))
			{
				ReadRows();
			}
			else if (name == StringPool.Lookup(-187950810))
			{
				ReadRowGroup();
			}
			else
			{
				reader.Skip();
			}
		}
		groupLevel--;
	}

	/// <summary>
	/// Finishes and unlinks every list node whose row index, read from its buffer's Capacity(), is
	/// below row. The list first rewinds to its head, and then head nodes are processed and dropped
	/// until a node at or after row is reached. For example, nodes 3, 5 and 9 trimmed with 6 leave
	/// only node 9 as the head.
	/// </summary>
	private void TrimNodes(int row)
	{
		if (currentNode == null)
		{
			return;
		}
		while (currentNode.Previous != null)
		{
			currentNode = currentNode.Previous;
		}
		// Each dropped node's buffer gets the same two finishing calls before the head moves on.
		while (currentNode.Row.Data.Capacity() < row)
		{
			currentNode.Row.Data.Count2();
			currentNode.Row.Data.Contains(0, 0);
			currentNode = currentNode.Next;
			if (currentNode == null)
			{
				break;
			}
			// Detaching the new head lets the dropped nodes fall out of the list.
			currentNode.Previous = null;
		}
	}

	/// <summary>
	/// Reads one row element, which may stand for repeat identical rows. Rows after index 1048575
	/// are skipped whole. Row attributes are applied first, then the cells. Repeats with content,
	/// or with fewer than 10 rows, are copied row by row. Other repeats only advance rowIndex;
	/// their formats were already set by ReadRowAttributes.
	/// </summary>
	private void ReadRow()
	{
		if (rowIndex > 1048575)
		{
			reader.Skip();
			return;
		}
		int repeat = 1;
		int i;
		bool hasContent;
		int rowStyle = -1;
		rowIndex++;
		// Rows arrive in increasing order, so list nodes for earlier rows are no longer needed and
		// are finished here.
		this.TrimNodes(rowIndex);
		if (rowTemplate == null)
		{
			// Created once per Load. The template holds the sheet defaults, and rowFormat is reset
			// from it for every row.
			rowTemplate = new BorderInfo();
			rowTemplate.Load(0, sheet);
			rowFormat = new BorderInfo();
		}
		rowTemplate.Index = rowIndex;
		rowFormat.CopyFrom(rowTemplate);
		this.ReadRowAttributes(out repeat, out rowStyle);
		hasContent = false;
		if (reader.IsEmptyElement())
		{
			reader.Skip();
		}
		else
		{
			// Each row restarts the column cursor and the cell hint.
			columnIndex = -1;
			cellSlot = -1;
			reader.EnterElement();
			while (NodeLookup.ReadToElement(reader))
			{
				string name = reader.GetLocalName().ToLower();
				if (name == StringPool.Lookup(-187951071))
				{
					hasContent |= this.ReadCell(repeat, rowStyle, false);
				}
				else if (name == StringPool.Lookup(-187951056))
				{
					// Covered cells still advance the column cursor but do not count as content.
					this.ReadCell(repeat, rowStyle, true);
				}
				else
				{
					reader.Skip();
				}
			}
		}
		if (repeat > 1)
		{
			if (repeat < 10 || hasContent)
			{
				for (i = 1; i < repeat; i++)
				{
					// For example, repeat 3 with content copies row r to r + 1 and r + 2, and the
					// step below moves rowIndex to r + 2.
					sheet.CopyRow(sheet, rowIndex, rowIndex + i);
				}
			}
			rowIndex += repeat - 1;
		}
	}

	/// <summary>
	/// Reads a row's attributes into rowFormat and returns the repeat count and any row style
	/// index. Height, page break and style come from the named row style, and the style index from
	/// the row entry's caption. The row is materialised only when something differs from the
	/// defaults: grouping, a height more than 1 from the sheet default, a style, or hidden.
	/// </summary>
	[Toggle(true)]
	private void ReadRowAttributes(out int repeat, out int rowStyle)
	{
		bool visible;
		Column2 style;
		string styleName = null;
		rowStyle = -1;
		repeat = 1;
		visible = true;
		bool filtered = false;
		string name, visibility;
		if (reader.HasAttributes())
		{
			while (reader.MoveToNextAttribute())
			{
				name = reader.GetLocalName().ToLower();
				if (name == StringPool.Lookup(-187950673))
				{
					// Row style names are looked up exactly as read, unlike column style names.
					styleName = reader.GetRawValue();
				}
				else if (name == StringPool.Lookup(-187951093))
				{
					repeat = reader.GetInt(1);
				}
				else if (name == StringPool.Lookup(-187950990))
				{
					visibility = reader.GetValue();
					if (visibility == StringPool.Lookup(-187886468))
					{
						visible = true;
					}
					else if (visibility == StringPool.Lookup(-187951027))
					{
						visible = false;
						filtered = true;
					}
					else if (visibility == StringPool.Lookup(-187951022))
					{
						visible = false;
						filtered = false;
					}
				}
			}
			reader.MoveToElement();
		}
		// Default height value, replaced by the row style's height when a style is found.
		int height = 274;
		RangeEntry entry;
		int first, i;
		bool customHeight = true;
		if (!string.IsNullOrEmpty(styleName))
		{
			style = (Column2)document.RowStyles[styleName];
			if (style != null)
			{
				height = style.GetHeight();
				customHeight = style.IsCustomHeight();
				if ((int)style.GetBreakType() != 0)
				{
					// The break is placed at the current row.
					sheet.workbook.GetHorizontalBreaks().Add(rowIndex);
				}
			}
		}
		// The caption of the context's row entry selects a master page index, which becomes the
		// row style.
		entry = context.GetRowEntry(rowIndex);
		if (entry != null && entry.Caption != null)
		{
			object index = document.MasterPageIndexes[entry.Caption];
			if (index != null)
			{
				rowStyle = (int)index;
			}
		}
		if (groupLevel > sheet.GetRowOutlineLevel())
		{
			sheet.SetRowOutlineLevel((byte)groupLevel);
		}
		// Very long repeats that would reach index 65535 are left entirely unformatted and return
		// before any row is created.
		if (repeat > 1204 && rowFormat.Index + repeat >= 65535)
		{
			return;
		}
		if (groupLevel != 0 || Math.Abs(height - sheet.GetDefaultRowHeight()) > 1 || rowStyle != -1 || !visible)
		{
			if (rowStyle != -1)
			{
				rowFormat.StyleIndex = rowStyle;
				rowFormat.SetEmphasized(true);
			}
			rowFormat.Height = (short)height;
			rowFormat.SetHidden(customHeight);
			rowFormat.SetOutlined(!visible);
			rowFormat.SetShaded(filtered);
			if (groupLevel != 0)
			{
				rowFormat.SetWeightCode((byte)groupLevel);
			}
			if (repeat > 1)
			{
				first = rowIndex;
				// Each repeated row is located in turn. A new row gets rowFormat through
				// CreateNode, because rowTemplate.Index equals rowIndex there; an existing row
				// gets it through SetBit.
				for (i = 0; i < repeat; i++)
				{
					rowFormat.Index = rowIndex;
					rowTemplate.Index = rowIndex;
					if (!LocateRow(1))
					{
						currentCells.SetBit(rowFormat, 13);
					}
					rowIndex++;
				}
				// The indexes are restored so the cells of this element are read against its first
				// row.
				rowIndex = first;
				rowFormat.Index = first;
				rowTemplate.Index = first;
				return;
			}
			// Same rule for a single row: only an already existing row needs rowFormat applied
			// afterwards.
			if (!LocateRow(256))
			{
				currentCells.SetBit(rowFormat, 13);
			}
		}
	}

	/// <summary>
	/// Makes currentRow and currentCells refer to row rowTemplate.Index and returns true when that
	/// row had to be created. It checks currentCells first, then walks the ordered list from
	/// currentNode forward or backward, inserting a new node where the index fits or at the end
	/// reached. For example, with nodes 4 and 8, currentNode on 4 and target 6, it steps to 8 and
	/// inserts 6 between them.
	/// </summary>
	private bool LocateRow(int capacity)
	{
		// This fast path serves repeated calls for the row just used.
		if (currentCells != null && currentCells.Capacity() == rowTemplate.Index)
		{
			currentCells.Count2();
			return false;
		}
		if (currentNode == null)
		{
			currentNode = CreateNode(capacity);
			return true;
		}
		if (currentNode.Row.Data.Capacity() == rowTemplate.Index)
		{
			currentRow = currentNode.Row;
			currentCells = currentRow.Data;
			currentCells.Count2();
			return false;
		}
		if (currentNode.Row.Data.Capacity() < rowTemplate.Index)
		{
			while (currentNode.Next != null)
			{
				currentNode = currentNode.Next;
				if (currentNode.Row.Data.Capacity() == rowTemplate.Index)
				{
					currentRow = currentNode.Row;
					currentCells = currentRow.Data;
					currentCells.Count2();
					return false;
				}
				if (currentNode.Row.Data.Capacity() > rowTemplate.Index)
				{
					// currentNode was reached by stepping forward, so its Previous is not null and
					// the new node can be linked in before it.
					RunNode inserted = CreateNode(capacity);
					inserted.Previous = currentNode.Previous;
					inserted.Next = currentNode;
					currentNode.Previous.Next = inserted;
					currentNode.Previous = inserted;
					currentNode = inserted;
					return true;
				}
			}
			// No node with a higher index exists, so the new node becomes the tail.
			currentNode.Next = CreateNode(capacity);
			currentNode.Next.Previous = currentNode;
			currentNode = currentNode.Next;
			return true;
		}
		while (currentNode.Previous != null)
		{
			currentNode = currentNode.Previous;
			if (currentNode.Row.Data.Capacity() == rowTemplate.Index)
			{
				currentRow = currentNode.Row;
				currentCells = currentRow.Data;
				currentCells.Count2();
				return false;
			}
			if (currentNode.Row.Data.Capacity() < rowTemplate.Index)
			{
				// currentNode was reached by stepping backward, so its Next is not null and the
				// new node can be linked in after it.
				RunNode inserted = CreateNode(capacity);
				inserted.Previous = currentNode;
				inserted.Next = currentNode.Next;
				currentNode.Next.Previous = inserted;
				currentNode.Next = inserted;
				currentNode = inserted;
				return true;
			}
		}
		// No node with a lower index exists, so the new node becomes the head.
		currentNode.Previous = CreateNode(capacity);
		currentNode.Previous.Next = currentNode;
		currentNode = currentNode.Previous;
		return true;
	}

	/// <summary>
	/// Finds or inserts row rowTemplate.Index in the matrix and wraps its cells in a Row and a new
	/// list node. A missing row is inserted with rowFormat when it is the current row and with the
	/// plain template otherwise. For example, SearchRange returning -4 inserts at slot 3. If the
	/// matrix already holds the row, its cells are reused.
	/// </summary>
	private RunNode CreateNode(int capacity)
	{
		rowSlot = matrix.SearchRange(rowTemplate.Index, rowSlot);
		if (rowSlot < 0)
		{
			rowSlot = matrix.InsertRow(-rowSlot - 1, rowTemplate.Index == rowIndex ? rowFormat : rowTemplate, capacity);
		}
		currentCells = matrix.GetCells(rowSlot);
		currentRow = new Row(sheet, rows, currentCells, false);
		return new RunNode { Row = currentRow };
	}

	/// <summary>
	/// Adds the rectangle from row, column spanning rowCount rows and columnCount columns to the
	/// named style map and validation. Each definition joins the context list the first time it
	/// gets a range on this sheet. For example, row 2, column 3, 1 row and 4 columns covers rows 2
	/// to 2 and columns 3 to 6.
	/// </summary>
	private void RegisterRanges(string styleName, string validationName, int row, int column, int rowCount, int columnCount)
	{
		if (!string.IsNullOrEmpty(styleName))
		{
			ConditionalStyleMap map = document.StyleMaps[styleName] as ConditionalStyleMap;
			if (map != null)
			{
				// Size() is zero only before the first range on this sheet, because ResetRanges
				// emptied it, so a definition joins the context list once.
				if (map.Ranges.Size() == 0)
				{
					context.StyleMaps.Add(map);
				}
				CellRange6 range = CellRange6.Create(row, column, row + rowCount - 1, column + columnCount - 1);
				map.Ranges.IndexOfSpan(range);
			}
		}
		if (!string.IsNullOrEmpty(validationName))
		{
			ValidationDefinition validation = document.Validations[validationName] as ValidationDefinition;
			if (validation != null)
			{
				if (validation.Ranges.Size() == 0)
				{
					context.Validations.Add(validation);
				}
				CellRange6 range = CellRange6.Create(row, column, row + rowCount - 1, column + columnCount - 1);
				validation.Ranges.IndexOfSpan(range);
			}
		}
	}

	/// <summary>
	/// Reads one cell element and returns true when it carried a value type or a formula.
	/// columnIndex advances first and ends on the last repeated column. Style-only cells are stored
	/// only when their style differs from the row or column style. Valued cells get a formula,
	/// typed value, merge, rich text and annotations, and are then copied to the remaining repeated
	/// columns.
	/// </summary>
	private bool ReadCell(int rowRepeat, int rowStyle, bool covered)
	{
		string name;
		CellEditor editor;
		int columnRepeat = 1;
		string valueType, formula, value;
		bool[] selected;
		FormulaParser parser;
		string styleName = null;
		valueType = null;
		value = null;
		formula = null;
		int i, k;
		bool needsCell;
		int cellStyle, spannedColumns, spannedRows;
		CellValue2 filler;
		int matrixRows, matrixColumns;
		bool hasContent;
		byte[] compiled;
		ArrayList runs;
		FormulaCell2 formulaCell;
		string validationName = null;
		spannedRows = 1;
		spannedColumns = 1;
		matrixRows = -1;
		matrixColumns = -1;
		// The cursor advances before reading, so the first cell of a row is column 0.
		columnIndex++;
		string attributeValue;
		if (reader.HasAttributes())
		{
			while (reader.MoveToNextAttribute())
			{
				name = reader.GetLocalName().ToLower();
				if (name == StringPool.Lookup(-187950868))
				{
					matrixColumns = reader.GetInt(1);
				}
				else if (name == StringPool.Lookup(-187950904))
				{
					matrixRows = reader.GetInt(1);
				}
				else if (name == StringPool.Lookup(-187950658))
				{
					columnRepeat = reader.GetInt(1);
				}
				else if (name == StringPool.Lookup(-187950673))
				{
					attributeValue = reader.GetRawValue();
					if (!string.IsNullOrEmpty(attributeValue))
					{
						styleName = attributeValue;
					}
				}
				else if (name == StringPool.Lookup(-187950967))
				{
					valueType = reader.GetValue();
				}
				else if (name == StringPool.Lookup(-187950952)
					|| name == StringPool.Lookup(-187950229)
					|| name == StringPool.Lookup(-187750068)
					|| name == StringPool.Lookup(-187950214))
				{
					value = reader.GetValue();
				}
				else if (name == StringPool.Lookup(-187950250))
				{
					spannedColumns = reader.GetInt(1);
				}
				else if (name == StringPool.Lookup(-187950283))
				{
					spannedRows = reader.GetInt(1);
				}
				else if (name == StringPool.Lookup(-187747893))
				{
					formula = reader.GetValue();
				}
				else if (name == StringPool.Lookup(-187950933))
				{
					validationName = reader.GetRawValue();
				}
			}
			reader.MoveToElement();
		}
		hasContent = false;
		editor = null;
		double serial;
		ErrorValue error;
		bool merged;
		int paragraphCount;
		// Cells without a value type or formula carry at most a style, and are created only when
		// that style matters.
		if (string.IsNullOrEmpty(valueType) && string.IsNullOrEmpty(formula))
		{
			if (!covered)
			{
				// Style-only cells below index 65535 are skipped; they register no ranges and read
				// no children.
				if (rowIndex > 65535)
				{
					reader.Skip();
					columnIndex += columnRepeat - 1;
					return hasContent;
				}
				cellStyle = document.GetStyleIndex(styleName);
				needsCell = false;
				selected = null;
				if (columnRepeat > 1)
				{
					if (styleName == null)
					{
						if (rowStyle > -1)
						{
							needsCell = true;
						}
					}
					else if (rowStyle > -1)
					{
						if (rowStyle != cellStyle)
						{
							needsCell = true;
						}
					}
					else
					{
						// When the column styles vary across the repeat, selected marks which
						// columns need a cell and stays null when all do. For example, cell style
						// 7 over column styles 7, 5, 5 gives false, true, true; over 5, 7, 7 it
						// gives true, false, false.
						for (i = 0; i < columnRepeat; i++)
						{
							if (context.GetColumnStyle(columnIndex + i) != cellStyle)
							{
								if (needsCell)
								{
									if (selected != null)
									{
										selected[i] = true;
									}
								}
								else
								{
									needsCell = true;
									if (i > 0)
									{
										selected = new bool[columnRepeat];
										for (k = 0; k < i; k++)
										{
											selected[k] = false;
										}
										selected[i] = true;
									}
								}
							}
							else if (needsCell)
							{
								if (selected == null)
								{
									selected = new bool[columnRepeat];
									for (k = 0; k < i; k++)
									{
										selected[k] = true;
									}
								}
								selected[i] = false;
							}
						}
					}
				}
				else if (styleName == null)
				{
					if (rowStyle > -1)
					{
						needsCell = true;
					}
				}
				else if (rowStyle > -1)
				{
					if (rowStyle != cellStyle)
					{
						needsCell = true;
					}
				}
				else if (context.GetColumnStyle(columnIndex) != cellStyle)
				{
					needsCell = true;
				}
				if (needsCell)
				{
					scratchValue.SetColumn(columnIndex);
					scratchValue.StyleIndex = cellStyle;
					if (rowRepeat == 1)
					{
						LocateRow(columnRepeat);
						if (columnRepeat == 1)
						{
							cellSlot = currentCells.SearchRange(columnIndex, cellSlot);
							if (cellSlot < 0)
							{
								scratchValue.Column = (short)columnIndex;
								cellSlot = currentCells.Add(-cellSlot - 1, scratchValue);
							}
							else
							{
								// An existing cell only takes the new style.
								currentCells.Swap(cellSlot, cellStyle);
							}
							editor = new CellEditor(currentRow, cellSlot);
						}
						else
						{
							for (k = 0; k < columnRepeat; k++)
							{
								if (selected == null || selected[k])
								{
									cellSlot = currentCells.SearchRange(columnIndex + k, cellSlot);
									if (cellSlot < 0)
									{
										scratchValue.Column = (short)(columnIndex + k);
										cellSlot = currentCells.Add(-cellSlot - 1, scratchValue);
									}
									else
									{
										currentCells.Swap(cellSlot, cellStyle);
									}
									if (k == 0)
									{
										editor = new CellEditor(currentRow, cellSlot);
									}
								}
							}
						}
					}
					else if (rowRepeat < 1024)
					{
						// Rows below the current one are reached by moving rowTemplate.Index, so
						// LocateRow creates them with the plain template. Repeats of 1024 rows or
						// more create no cells.
						for (i = 0; i < rowRepeat; i++)
						{
							LocateRow(columnRepeat);
							cellSlot = -1;
							for (k = 0; k < columnRepeat; k++)
							{
								if (selected == null || selected[k])
								{
									cellSlot = currentCells.SearchRange(columnIndex + k, cellSlot);
									if (cellSlot < 0)
									{
										scratchValue.Column = (short)(columnIndex + k);
										cellSlot = currentCells.Add(-cellSlot - 1, scratchValue);
									}
									else
									{
										currentCells.Swap(cellSlot, cellStyle);
									}
									if (k == 0 && i == 0)
									{
										editor = new CellEditor(currentRow, cellSlot);
									}
								}
							}
							rowTemplate.Index += 1;
						}
						// Restores the target to the current row after the loop.
						rowTemplate.Index = rowIndex;
						if (editor != null)
						{
							editor.MoveToNextRow();
						}
					}
					if (columnIndex + columnRepeat - 1 > maxColumn)
					{
						maxColumn = columnIndex + columnRepeat - 1;
					}
					if (editor != null)
					{
						currentValue = editor.Cell;
					}
				}
			}
		}
		else
		{
			hasContent = true;
			// Without a style name, the column's default cell style applies.
			cellStyle = 15;
			if (styleName == null)
			{
				cellStyle = context.GetDefaultCellStyle(columnIndex);
			}
			else
			{
				cellStyle = document.GetStyleIndex(styleName);
			}
			LocateRow(columnRepeat);
			cellSlot = currentCells.SearchRange(columnIndex, cellSlot);
			if (cellSlot > -1)
			{
				// An existing cell's value is taken into scratchValue so that formula and value
				// handling work on one object.
				currentValue = currentCells.Extract(cellSlot, scratchValue, 7);
			}
			else
			{
				scratchValue.SetColumn(columnIndex);
				currentValue = scratchValue;
			}
			currentValue.StyleIndex = cellStyle;
			if (columnIndex + columnRepeat - 1 > maxColumn)
			{
				maxColumn = columnIndex + columnRepeat - 1;
			}
			if (formula != null)
			{
				// The prefix picks the formula parser and is stripped before compiling: 6
				// characters for the legacy parser, and 5 or 3 for the other two recognised
				// prefixes.
				if (formula.StartsWith(StringPool.Lookup(-187950321)))
				{
					if (document.LegacyFormulaParser == null)
					{
						document.CreateFormulaParser(false);
						document.LegacyFormulaParser.Attach(worksheet);
						document.LegacyFormulaParser.ResetFormulaState();
					}
					parser = document.LegacyFormulaParser;
					formula = formula.Substring(6);
				}
				else
				{
					if (document.FormulaParser == null)
					{
						document.CreateFormulaParser(true);
						document.FormulaParser.Attach(worksheet);
						document.FormulaParser.ResetFormulaState();
					}
					parser = document.FormulaParser;
					if (formula.StartsWith(StringPool.Lookup(-187954612)))
					{
						formula = formula.Substring(5);
					}
					else if (formula.StartsWith(StringPool.Lookup(-187954598)))
					{
						formula = formula.Substring(3);
					}
				}
				// The formula is compiled relative to the cell's own position.
				parser.Row = rowIndex;
				parser.Column = currentValue.Column;
				// Array mode is used when both matrix attributes were present, and is switched off
				// again so later formulas compile normally.
				if (matrixRows != -1 && matrixColumns != -1)
				{
					parser.ArrayMode = true;
					compiled = parser.CompileFormula(formula);
					parser.ArrayMode = false;
				}
				else
				{
					compiled = parser.CompileFormula(formula);
				}
				// A null result leaves the cell without a formula; its typed value, if any, is
				// still stored below.
				if (compiled != null)
				{
					if (cellSlot < 0)
					{
						NumericEncoder.StoreInteger(sheet.Settings.FormulaVersion, currentValue);
						cellSlot = currentCells.Add(-cellSlot - 1, currentValue);
					}
					else
					{
						currentCells.Swap(cellSlot, cellStyle);
					}
					editor = new CellEditor(currentRow, cellSlot);
					currentValue = editor.Cell;
					if (matrixRows > 0 && matrixColumns > 0)
					{
						parser.ArrayMode = true;
						// The array formula covers matrixRows by matrixColumns cells starting at
						// this cell.
						editor.SetArrayFormula(compiled, CellRange6.Create(currentRow.GetCount(), currentValue.Column, currentRow.GetCount() + matrixRows - 1, currentValue.Column + matrixColumns - 1), parser, null, -1, -1);
						parser.ArrayMode = false;
					}
					else
					{
						FormulaCell2 created = CellEditor.CreateFormula(sheet, currentCells, cellSlot, currentValue, compiled);
						if (parser.IsInString)
						{
							created.SetStringResult(true);
						}
					}
				}
			}
			if (valueType != null)
			{
				if (valueType == StringPool.Lookup(-187811481))
				{
					CellWriter2.SetCellValue(currentValue, ValueKind11.Bool, value.ToLower() == StringPool.Lookup(-187809282) ? LocaleConstants.TrueValue : LocaleConstants.FalseValue);
				}
				else if (valueType == StringPool.Lookup(-187814521))
				{
					try
					{
						serial = DateConverter.ToSerialDate(TextHelper.ParseTimestamp(value), worksheet.GetWorkbook().GetSettings().Is1904());
						// A negative serial cannot be stored as a date, so the original text is
						// kept as a string.
						if (serial < 0d)
						{
							CellWriter2.SetCellString(currentValue, value, itemStore);
						}
						else
						{
							CellWriter2.SetCellValue(currentValue, ValueKind11.Double, serial);
						}
					}
					catch
					{
						if (ErrorLogger.IsEnabled())
						{
							ErrorLogger.Log(string.Concat(StringPool.Lookup(-187950099), value));
						}
					}
				}
				else if (valueType == StringPool.Lookup(-187811467))
				{
					try
					{
						CellWriter2.SetCellValue(currentValue, ValueKind11.Double, FormatConverter.ParseElapsedTime(value));
					}
					catch
					{
						if (ErrorLogger.IsEnabled())
						{
							ErrorLogger.Log(string.Concat(StringPool.Lookup(-187950131), value));
						}
					}
				}
				else if (valueType == StringPool.Lookup(-187871112)
					|| valueType == StringPool.Lookup(-187950318)
					|| valueType == StringPool.Lookup(-187816308))
				{
					try
					{
						CellWriter2.SetCellValue(currentValue, ValueKind11.Double, FormatConverter.ParseInvariantDouble(value));
					}
					catch
					{
					}
				}
				else if (valueType == StringPool.Lookup(-187747879))
				{
					if (value != null)
					{
						// Text that parses as an error value is stored as that error code;
						// anything else is stored as a string.
						error = ErrorValue.Parse(value);
						if (error != null)
						{
							CellWriter2.SetCellValue(currentValue, ValueKind11.Error, ValueConverter.ByteToObject(error.Code()));
						}
						else
						{
							CellWriter2.SetCellString(currentValue, value, itemStore);
						}
					}
				}
			}
			// No formula was stored, so the value is written here, either as a new cell or over
			// the existing slot.
			if (editor == null)
			{
				if (cellSlot < 0)
				{
					cellSlot = currentCells.Add(-cellSlot - 1, currentValue);
				}
				else
				{
					currentCells.Store(cellSlot, currentValue, 6);
				}
				editor = new CellEditor(currentRow, cellSlot);
			}
		}
		merged = false;
		// Any span other than 1 by 1 merges the rectangle starting at this cell.
		if (spannedColumns != 1 || spannedRows != 1)
		{
			merged = true;
			sheet.Merge(rowIndex, columnIndex, spannedRows, spannedColumns);
			if (editor != null)
			{
				editor.MoveToNextRow();
				// A non-default style with its own format is copied into every other cell of the
				// merged area. For example, a 2 by 3 span adds or restyles five filler cells.
				if (currentValue.StyleIndex != -1 && currentValue.StyleIndex != 15 && editor.GetCellStyle().HasOwnFormat())
				{
					filler = new CellValue2();
					filler.StyleIndex = currentValue.StyleIndex;
					for (i = 0; i < spannedRows; i++)
					{
						LocateRow(spannedColumns);
						for (k = 0; k < spannedColumns; k++)
						{
							if (i != 0 || k != 0)
							{
								filler.Column = (short)(columnIndex + k);
								cellSlot = currentCells.SearchRange(columnIndex + k, cellSlot);
								if (cellSlot < 0)
								{
									cellSlot = currentCells.Add(-cellSlot - 1, filler);
								}
								else
								{
									currentCells.Swap(cellSlot, filler.StyleIndex);
								}
								if (filler.Column > maxColumn)
								{
									maxColumn = filler.Column;
								}
							}
						}
						// Moves the target to the next spanned row, and the step after the loop
						// restores it.
						rowTemplate.Index += 1;
					}
					rowTemplate.Index = rowIndex;
					editor.MoveToNextRow();
				}
			}
		}
		// The registered range uses the row repeat as height and the spanned columns as width.
		this.RegisterRanges(styleName, validationName, rowIndex, columnIndex, rowRepeat, spannedColumns);
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			columnIndex += columnRepeat - 1;
			return hasContent;
		}
		// A link left over from an earlier cell must not receive this cell's text.
		currentLink = null;
		runs = new ArrayList();
		paragraphCount = 0;
		reader.EnterElement();
		while (NodeLookup.ReadToElement(reader))
		{
			name = reader.GetLocalName().ToLower();
			if (name == StringPool.Lookup(-187746102))
			{
				// Spaces are preserved only while text runs are read.
				reader.SetMode(ParseMode.PreserveSpace);
				this.ReadRunElements(runs, null, editor, spannedRows, spannedColumns, !string.IsNullOrEmpty(styleName));
				reader.SetMode(ParseMode.Default);
				if (reader.GetNodeKind() != NodeKind2.Text)
				{
					continue;
				}
				reader.Skip();
			}
			else if (name == "g")
			{
				shapeLoader.ReadElement(context, StringPool.Lookup(-187950629), rowIndex, columnIndex, reader);
			}
			else if (name == StringPool.Lookup(-187826442)
				|| name == StringPool.Lookup(-187856374)
				|| name == StringPool.Lookup(-187950642)
				|| name == StringPool.Lookup(-187950594)
				|| name == StringPool.Lookup(-187774346)
				|| name == StringPool.Lookup(-187829817)
				|| name == StringPool.Lookup(-187703789))
			{
				shapeLoader.ReadObject(context, name, rowIndex, columnIndex, reader, null);
			}
			else if (name == StringPool.Lookup(-187845650))
			{
				shapeLoader.ReadObject(context, null, rowIndex, columnIndex, reader, null);
			}
			else if (name == "p")
			{
				// Paragraphs hold the text of untyped cells and of cells of the value type handled
				// at the error check above.
				if (valueType == null || valueType == StringPool.Lookup(-187747879))
				{
					reader.SetMode(ParseMode.PreserveSpace);
					this.ReadRichText(editor, runs, rowRepeat, columnRepeat, !string.IsNullOrEmpty(styleName), paragraphCount++);
					reader.SetMode(ParseMode.Default);
					if (reader.GetNodeKind() == NodeKind2.Text)
					{
						reader.Skip();
					}
					continue;
				}
				if (editor != null && editor.HasFormula())
				{
					// A particular paragraph text on a formula cell sets its cached result to
					// error code 29.
					if (reader.ReadInnerValue() == StringPool.Lookup(-187722297))
					{
						FormulaCell2 errorCell = (FormulaCell2)editor.Cell.Content;
						errorCell.ResultKind = ValueKind11.Error;
						errorCell.Result = ValueConverter.ByteToObject((byte)29);
					}
					continue;
				}
				reader.Skip();
			}
			else if (name == StringPool.Lookup(-187855500))
			{
				int commentIndex = worksheet.GetComments().Add(rowIndex, columnIndex);
				elementReader.ReadElement((CellData)worksheet.GetComments()[commentIndex].GetShape(), reader);
			}
			else if (name == "a")
			{
				Hashtable shapeAttributes = new Hashtable();
				this.ReadShapes(shapeAttributes);
			}
			else if (name == StringPool.Lookup(-187950163))
			{
				this.ReadLabel(rowIndex, columnIndex);
			}
			else
			{
				reader.Skip();
			}
		}
		// Text read from paragraphs or spans replaces the cell's value, and the cell is created
		// first if it does not exist yet.
		if (runs.Count != 0)
		{
			if (editor == null)
			{
				LocateRow(columnRepeat);
				cellSlot = currentCells.SearchRange(columnIndex, cellSlot);
				scratchValue.SetColumn(columnIndex);
				if (cellSlot < 0)
				{
					cellSlot = currentCells.Add(-cellSlot - 1, scratchValue);
				}
				editor = new CellEditor(currentRow, cellSlot);
				currentValue = editor.Cell;
			}
			this.AssignRuns(editor, runs);
		}
		else if (valueType == StringPool.Lookup(-187747879) && value == null)
		{
			if (editor.HasFormula())
			{
				formulaCell = (FormulaCell2)editor.Cell.Content;
				if (formulaCell.ResultKind == ValueKind11.None)
				{
					formulaCell.ResultKind = ValueKind11.String;
					formulaCell.Result = string.Empty;
				}
			}
			else if (editor.Cell.Kind == ValueKind11.None)
			{
				editor.SetRawValue(ValueKind11.String, string.Empty);
			}
		}
		// Merged cells are not copied, because the merge already spans the area.
		if (editor != null && columnRepeat > 1 && !merged)
		{
			CellEditor source = editor;
			for (k = 1; k < columnRepeat; k++)
			{
				editor = currentRow.LoadCell(columnIndex + k, false, false);
				editor.CopyFrom(source);
			}
		}
		// Leaves columnIndex on the last repeated column.
		columnIndex += columnRepeat - 1;
		return hasContent;
	}

	/// <summary>
	/// Records a label anchored at the given cell. The span attributes extend its range to start +
	/// count - 1, so a count of 3 at column 2 ends at column 4. The link and text are kept for
	/// ApplyLabels.
	/// </summary>
	private void ReadLabel(int row, int column)
	{
		LabelInfo2 label = new LabelInfo2();
		labels.Add(label);
		label.Style = default(CellRange6);
		label.Style.LastRow = row;
		label.Style.FirstRow = row;
		label.Style.LastColumn = column;
		label.Style.FirstColumn = column;
		if (reader.HasAttributes())
		{
			while (reader.MoveToNextAttribute())
			{
				string name = reader.GetLocalName();
				if (name == StringPool.Lookup(-187747854))
				{
					label.Text = reader.GetRawValue();
				}
				else if (name == StringPool.Lookup(-187950203))
				{
					label.Style.LastColumn = reader.GetInt(0) + column - 1;
				}
				else if (name == StringPool.Lookup(-187950177))
				{
					label.Style.LastRow = reader.GetInt(0) + row - 1;
				}
				else if (name == StringPool.Lookup(-187814886))
				{
					label.Link = reader.GetRawValue();
				}
			}
			reader.MoveToElement();
		}
		reader.Skip();
	}

	/// <summary>
	/// Rewrites formula text with bracketed references into plain references. A formula starting
	/// with the legacy prefix is returned without those 6 characters and is not otherwise changed.
	/// The method also strips one of two other prefixes, adds a leading '=' when missing, rewrites
	/// bracketed references, copies quoted strings as they are and turns ';' into ','. It returns
	/// null when only a prefix remains.
	/// </summary>
	internal static string NormalizeFormula(string formula, string sheetName)
	{
		if (formula.StartsWith(StringPool.Lookup(-187950321)))
		{
			return formula.Substring(6);
		}
		formula = formula.Replace(StringPool.Lookup(-187950476), StringPool.Lookup(-187722323));
		formula = formula.Replace(StringPool.Lookup(-187950514), StringPool.Lookup(-187722323));
		int index;
		StringBuilder builder = new StringBuilder();
		index = 0;
		if (formula.StartsWith(StringPool.Lookup(-187954612)))
		{
			index = 5;
		}
		else if (formula.StartsWith(StringPool.Lookup(-187954598)))
		{
			index = 3;
		}
		if (formula.Length <= index)
		{
			return null;
		}
		if (formula[index] != '=')
		{
			builder.Append('=');
		}
		while (index < formula.Length)
		{
			char ch = formula[index];
			switch (ch)
			{
				case '$':
					// A doubled '$' is dropped entirely. The inner step passes the second '$' and
					// the loop step passes the next character, so "$$A" becomes "A".
					if (index + 1 < formula.Length && formula[index + 1] == '$')
					{
						index++;
					}
					else
					{
						builder.Append('$');
					}
					break;
				case '[':
					string reference;
					// A '[' without an unquoted ']' is copied, and the rest of the text is then
					// handled as ordinary characters.
					int end = FindUnquoted(']', formula, index + 1);
					if (end == -1)
					{
						builder.Append(ch);
					}
					else
					{
						reference = formula.Substring(index + 1, end - (index + 1));
						if (reference.IndexOf(StringPool.Lookup(-187807965)) != -1)
						{
							builder.Append(StringPool.Lookup(-187722323));
						}
						else
						{
							int colon = FindUnquoted(':', reference, 0);
							if (colon == -1)
							{
								AppendCellReference(builder, reference);
							}
							else
							{
								string start = reference.Substring(0, colon);
								string last = reference.Substring(colon + 1);
								AppendAreaReference(builder, sheetName, start, last);
							}
						}
						// Moves index onto the ']', so the loop step continues after it.
						index = end;
					}
					break;
				case '"':
					builder.Append(ch);
					index++;
					// Quoted text is copied up to and including the closing quote, so the
					// characters inside are not treated as references or separators.
					for (; index < formula.Length; index++)
					{
						ch = formula[index];
						builder.Append(ch);
						if (ch == '"')
						{
							break;
						}
					}
					break;
				case ';':
					builder.Append(',');
					break;
				default:
					builder.Append(ch);
					break;
			}
			index++;
		}
		return builder.ToString();
	}

	/// <summary>
	/// Splits text at the first separator outside quotes into at most two parts. For example, ".A1"
	/// gives an empty string and "A1"; text without the separator is returned as one part.
	/// </summary>
	private static string[] SplitUnquoted(char separator, string text)
	{
		int index = FindUnquoted(separator, text, 0);
		if (index == -1)
		{
			return new string[] { text };
		}
		if (index == 0)
		{
			return new string[] { string.Empty, text.Substring(1) };
		}
		return new string[] { text.Substring(0, index), text.Substring(index + 1) };
	}

	/// <summary>
	/// Returns the index of the first separator at or after start that lies outside double- or
	/// single-quoted runs, or -1. For example, ':' in "'a:b'.A1:B2" is found at 8, because the
	/// quoted colon at 2 is skipped. An unclosed quote hides everything after it.
	/// </summary>
	internal static int FindUnquoted(char separator, string text, int start)
	{
		for (; start < text.Length; start++)
		{
			char ch = text[start];
			if (ch == '"')
			{
				start++;
				for (; start < text.Length; start++)
				{
					if (text[start] == '"')
					{
						break;
					}
				}
			}
			else if (ch == '\'')
			{
				start++;
				for (; start < text.Length; start++)
				{
					if (text[start] == '\'')
					{
						break;
					}
				}
			}
			else if (ch == separator)
			{
				return start;
			}
		}
		return -1;
	}

	/// <summary>
	/// Writes an area reference as an optional sheet part, '!', and then first:last cells. A
	/// leading '$' and surrounding quotes are removed from sheet names, and the sheet part is
	/// quoted when either name needs it. When only the end has a sheet, it is written alone if it
	/// equals sheetName and as "sheetName:last" otherwise. For example, ".A1" and ".B2" give
	/// "A1:B2".
	/// </summary>
	private static void AppendAreaReference(StringBuilder builder, string sheetName, string start, string end)
	{
		string lastSheet, firstSheet;
		string[] parts = SplitUnquoted('.', start);
		firstSheet = parts.Length == 1 ? null : parts[0] == string.Empty ? null : parts[0];
		bool quote = false;
		if (firstSheet != null)
		{
			if (firstSheet[0] == '$')
			{
				firstSheet = firstSheet.Substring(1);
			}
			if (firstSheet[0] == '\'')
			{
				// Assumes the name ends with a matching quote and drops both quote characters.
				firstSheet = firstSheet.Substring(1, firstSheet.Length - 2);
			}
			quote = FormatUtilities.IsLikelyReference(firstSheet);
		}
		string firstCell = parts.Length == 1 ? start : parts[1];
		parts = SplitUnquoted('.', end);
		lastSheet = parts.Length == 1 ? null : parts[0] == string.Empty ? null : parts[0];
		if (lastSheet != null)
		{
			if (lastSheet[0] == '$')
			{
				lastSheet = lastSheet.Substring(1);
			}
			if (lastSheet[0] == '\'')
			{
				lastSheet = lastSheet.Substring(1, lastSheet.Length - 2);
			}
			if (!quote)
			{
				quote = FormatUtilities.IsLikelyReference(lastSheet);
			}
		}
		string lastCell = parts.Length == 1 ? end : parts[1];
		if (firstSheet != null || lastSheet != null)
		{
			if (quote)
			{
				builder.Append('\'');
			}
			if (firstSheet == null)
			{
				if (lastSheet == sheetName)
				{
					builder.Append(lastSheet);
				}
				else
				{
					builder.Append(sheetName);
					builder.Append(':');
					builder.Append(lastSheet);
				}
			}
			else if (lastSheet == null || firstSheet == lastSheet)
			{
				// One sheet name suffices when both ends name the same sheet or only the start
				// does.
				builder.Append(firstSheet);
			}
			else
			{
				builder.Append(firstSheet);
				builder.Append(':');
				builder.Append(lastSheet);
			}
			if (quote)
			{
				builder.Append('\'');
			}
			builder.Append('!');
		}
		builder.Append(firstCell);
		builder.Append(':');
		builder.Append(lastCell);
	}

	/// <summary>
	/// Writes a single cell reference. A reference without a sheet part is copied, and a leading
	/// dot is skipped. A sheet part is quoted when needed, and a quoted part that does not end in a
	/// quote is rewritten with its path in brackets. Unless the marker check applies, "'a b'.C3"
	/// becomes "'a b'!C3".
	/// </summary>
	private static void AppendCellReference(StringBuilder builder, string reference)
	{
		if (reference.IndexOf(StringPool.Lookup(-187807965)) != -1)
		{
			builder.Append(StringPool.Lookup(-187722323));
			return;
		}
		int index = FindUnquoted('.', reference, 0);
		if (index == -1)
		{
			builder.Append(reference);
			return;
		}
		if (index == 0)
		{
			ReferenceAppender.AppendTail(builder, reference, 1);
			return;
		}
		string[] parts = new string[2];
		parts[0] = reference.Substring(0, index);
		parts[1] = reference.Substring(index + 1);
		if (parts[0][0] == '$')
		{
			parts[0] = parts[0].Substring(1);
		}
		if (parts[0][0] != '\'')
		{
			if (FormatUtilities.IsLikelyReference(parts[0]))
			{
				builder.Append('\'');
				builder.Append(parts[0]);
				builder.Append('\'');
			}
			else
			{
				builder.Append(parts[0]);
			}
		}
		else if (parts[0][parts[0].Length - 1] != '\'')
		{
			// The last quote closes the quoted path, and the part of the name after it is written
			// after the bracketed path.
			index = parts[0].LastIndexOf('\'');
			if (index != -1)
			{
				builder.Append('\'');
				builder.Append('[');
				builder.Append(parts[0], 1, index - 1);
				builder.Append(']');
				// One character after the closing quote is skipped when it is '$', otherwise two.
				if (parts[0][index + 1] == '$')
				{
					ReferenceAppender.AppendTail(builder, parts[0], index + 2);
				}
				else
				{
					ReferenceAppender.AppendTail(builder, parts[0], index + 3);
				}
				builder.Append('\'');
			}
			else
			{
				builder.Append(parts[0]);
			}
		}
		else
		{
			builder.Append(parts[0]);
		}
		builder.Append('!');
		builder.Append(parts[1]);
	}

	/// <summary>
	/// Stores the collected runs in the cell. A single run becomes plain text, or the cached value
	/// of a formula cell. Several runs become rich text with one layout per run, placed at its
	/// offset in the joined text. For example, runs "ab" and "cde" give "abcde" with layouts at 0
	/// of length 2 and at 2 of length 3. A pending hyperlink gets the full text.
	/// </summary>
	private void AssignRuns(CellEditor editor, ArrayList runs)
	{
		if (runs.Count == 1)
		{
			if (editor.HasFormula())
			{
				((FormulaCell2)editor.Cell.Content).SetValue(editor.Context, ((TextRun4)runs[0]).Name);
			}
			else
			{
				editor.SetText(((TextRun4)runs[0]).Name);
			}
			if (currentLink != null)
			{
				currentLink.SetDisplayText(((TextRun4)runs[0]).Name);
				currentLink = null;
			}
			return;
		}
		StringBuilder text = new StringBuilder();
		int i;
		TextRun4 run;
		LayoutCell layout;
		ArrayList layouts = new ArrayList();
		for (i = 0; i < runs.Count; i++)
		{
			run = (TextRun4)runs[i];
			layout = new LayoutCell(text.Length, run.Name.Length, document.Owner.GetWorkbook());
			layouts.Add(layout);
			text.Append(run.Name);
			if (run.Target == null)
			{
				// Runs without their own font use the cell's font.
				layout.GetFormatter().Apply(editor.GetCellStyle().GetFont(), null);
			}
			else
			{
				layout.GetFormatter().Apply(run.Target, null);
			}
		}
		editor.SetRichText(text.ToString(), layouts);
		if (currentLink != null)
		{
			currentLink.SetDisplayText(text.ToString());
			currentLink = null;
		}
	}

	/// <summary>
	/// Reads one paragraph into runs. Every paragraph after the first starts with a separator
	/// token, which is appended to the last run or added as a new run. Text nodes, fields, spans,
	/// space elements and links are turned into runs, and the loop stops at the paragraph's end
	/// element.
	/// </summary>
	[Toggle(true)]
	internal void ReadRichText(CellEditor editor, ArrayList runs, int rowRepeat, int columnRepeat, bool styled, int paragraph)
	{
		string name;
		TextRun4 spaces;
		int count, i;
		if (paragraph != 0)
		{
			if (runs.Count != 0)
			{
				((TextRun4)runs[runs.Count - 1]).Name += StringPool.Lookup(-187721542);
			}
			else
			{
				TextRun4 breakRun = new TextRun4();
				breakRun.Name = StringPool.Lookup(-187721542);
				runs.Add(breakRun);
			}
		}
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		reader.EnterElement();
		while (reader.GetNodeKind() != NodeKind2.EndElement)
		{
			reader.Read();
			if (reader.GetNodeKind() != NodeKind2.Element)
			{
				if (reader.GetNodeKind() == NodeKind2.Text)
				{
					TextRun4 textRun = new TextRun4();
					textRun.Name = reader.GetRawValue();
					// Plain paragraph text has no font, so it merges with a preceding run that
					// also has none.
					AppendRun(runs, textRun);
				}
				reader.Skip();
			}
			else
			{
				name = reader.GetLocalName().ToLower();
				if (name == StringPool.Lookup(-187814521))
				{
					this.ReadField(EntryKind.Date, editor.GetRow(), editor.GetColumn(), runs);
				}
				else if (name == StringPool.Lookup(-187950501))
				{
					this.ReadField(EntryKind.Time, editor.GetRow(), editor.GetColumn(), runs);
				}
				else if (name == StringPool.Lookup(-187815916))
				{
					this.ReadField(EntryKind.SheetName, editor.GetRow(), editor.GetColumn(), runs);
				}
				else if (name == StringPool.Lookup(-187746102))
				{
					this.ReadRunElements(runs, null, editor, rowRepeat, columnRepeat, styled);
				}
				else if (name == StringPool.Lookup(-187799214))
				{
					spaces = new TextRun4();
					count = reader.GetIntAttribute(StringPool.Lookup(-187942291), null, -1);
					spaces.Name = StringPool.Lookup(-187746057);
					// Counts from 1 to 4095 produce that many spaces; any other count keeps the
					// default space text.
					if (count > 0 && count < 4096)
					{
						StringBuilder builder = new StringBuilder();
						for (i = 0; i < count; i++)
						{
							builder.Append(' ');
						}
						spaces.Name = builder.ToString();
					}
					AppendRun(runs, spaces);
					reader.Skip();
				}
				else if (name == StringPool.Lookup(-187829861))
				{
					this.ReadFormula(runs, editor, null, rowRepeat, columnRepeat, styled);
				}
				else
				{
					reader.Skip();
				}
			}
		}
		reader.ReadEndElement();
	}

	/// <summary>
	/// Registers a field of the given kind at the cell, with its format name resolved through the
	/// document's data styles when one matches, and adds the element's text as a run.
	/// </summary>
	private void ReadField(EntryKind kind, int row, int column, ArrayList runs)
	{
		string format = reader.GetAttribute(StringPool.Lookup(-187950550), null);
		object[] resolved;
		if (format != null)
		{
			resolved = document.DataStyles.Resolve(format, worksheet.GetWorkbook());
			if (resolved != null)
			{
				format = resolved[0] as string;
			}
		}
		sheet.GetFields().Add(row, column, kind, format);
		TextRun4 run = new TextRun4();
		run.Name = reader.ReadElementText();
		AppendRun(runs, run);
	}

	/// <summary>
	/// Joins run to the last run when both have the same Target reference, with two null targets
	/// also counting as the same; otherwise appends it. For example, "ab" then "c", both without a
	/// font, give one run "abc".
	/// </summary>
	private static void AppendRun(ArrayList runs, TextRun4 run)
	{
		if (runs.Count > 0)
		{
			TextRun4 last = (TextRun4)runs[runs.Count - 1];
			if (ReferenceEquals(last.Target, run.Target))
			{
				if (last.Name == null)
				{
					last.Name = run.Name;
					return;
				}
				last.Name = last.Name + run.Name;
				return;
			}
		}
		runs.Add(run);
	}

	/// <summary>
	/// Reads a span into runs. A style attribute selects the span's font, and text without one
	/// inherits font from the caller. Nested spans pass their font down, and space elements and
	/// links are read with the same font.
	/// </summary>
	[Toggle(true)]
	internal void ReadRunElements(ArrayList runs, FontSpec font, CellEditor editor, int rowCount, int columnCount, bool styled)
	{
		TextRun4 span = new TextRun4();
		if (reader.HasAttributes())
		{
			while (reader.MoveToNextAttribute())
			{
				if (reader.GetLocalName() == StringPool.Lookup(-187950673))
				{
					span.Target = (FontSpec)document.FontStyles[reader.GetRawValue()];
				}
			}
			reader.MoveToElement();
		}
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		reader.EnterElement();
		while (reader.GetNodeKind() != NodeKind2.EndElement)
		{
			reader.Read();
			if (reader.GetNodeKind() != NodeKind2.Element)
			{
				if (reader.GetNodeKind() == NodeKind2.Text)
				{
					TextRun4 textRun = new TextRun4();
					textRun.Target = span.Target == null ? font : span.Target;
					textRun.Name = reader.GetRawValue();
					AppendRun(runs, textRun);
				}
				reader.Skip();
			}
			else
			{
				string name = reader.GetLocalName().ToLower();
				if (name == StringPool.Lookup(-187746102))
				{
					this.ReadRunElements(runs, span.Target, editor, rowCount, columnCount, styled);
				}
				else if (name == StringPool.Lookup(-187799214))
				{
					TextRun4 spaces = new TextRun4();
					int count = reader.GetIntAttribute(StringPool.Lookup(-187942291), null, -1);
					spaces.Name = StringPool.Lookup(-187746057);
					if (count > 0 && count < 4096)
					{
						StringBuilder builder = new StringBuilder();
						for (int i = 0; i < count; i++)
						{
							builder.Append(' ');
						}
						spaces.Name = builder.ToString();
					}
					spaces.Target = span.Target == null ? font : span.Target;
					AppendRun(runs, spaces);
					reader.Skip();
				}
				else if (name == StringPool.Lookup(-187829861))
				{
					this.ReadFormula(runs, editor, span.Target, rowCount, columnCount, styled);
				}
				else
				{
					reader.Skip();
				}
			}
		}
		reader.ReadEndElement();
	}

	/// <summary>
	/// Named ranges are read by a separate reader that shares the token stream.
	/// </summary>
	private void ReadNamedRanges()
	{
		NamedRangeReader namedRangeReader = new NamedRangeReader(document, worksheet, reader);
		namedRangeReader.Read();
	}

	/// <summary>
	/// Reads a conditional formats container. It clears context.StyleMaps before reading, so
	/// ApplyStyleMaps later sees only maps registered after this point.
	/// </summary>
	private void ReadConditionalFormats()
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		reader.EnterElement();
		context.StyleMaps.Clear();
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.GetLocalName() == StringPool.Lookup(-187950592))
			{
				ReadConditionalFormat();
			}
			else
			{
				reader.Skip();
			}
		}
	}

	/// <summary>
	/// Reads one conditional format. The target attribute is parsed into cell areas, and if that
	/// fails the element is skipped. The areas become the span set of a new RangeGroup added to the
	/// worksheet, and each child element adds one condition to that group.
	/// </summary>
	private void ReadConditionalFormat()
	{
		RangeGroup group;
		string name;
		CellRange4[] areas = FormatConverter.ReadSpreadsheetRecords(reader.GetAttributeToken(StringPool.Lookup(-187950565), null).GetText(), document, worksheet, null);
		if (areas == null || reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		reader.EnterElement();
		int i;
		// The set is sized to the number of areas plus 4.
		SequenceMatcher ranges = new SequenceMatcher(areas.Length + 4);
		for (i = 0; i < areas.Length; i++)
		{
			ranges.IndexOfSpan(areas[i].Area());
		}
		group = new RangeGroup(worksheet.GetFormatOwner());
		worksheet.protectedRanges.Add(group);
		group.spans = ranges;
		while (NodeLookup.ReadToElement(reader))
		{
			name = reader.GetLocalName();
			if (name == StringPool.Lookup(-187954128))
			{
				ReadCondition(group);
			}
			else if (name == StringPool.Lookup(-187950340))
			{
				this.ReadDateCondition(group);
			}
			else if (name == StringPool.Lookup(-187950398))
			{
				ReadColorScale(group);
			}
			else if (name == StringPool.Lookup(-187950372))
			{
				ReadDataBar(group);
			}
			else if (name == StringPool.Lookup(-187950419))
			{
				ReadIconSet(group);
			}
			else
			{
				reader.Skip();
			}
		}
	}

	/// <summary>
	/// Adds a time-period condition with the style and period given by the element's attributes.
	/// </summary>
	private void ReadDateCondition(RangeGroup group)
	{
		Cell4 condition = new Cell4(group);
		condition.SetType(CellKind7.TimePeriod);
		group.PushEntry(condition);
		if (reader.HasAttributes())
		{
			while (reader.MoveToNextAttribute())
			{
				string name = reader.GetLocalName();
				if (name == StringPool.Lookup(-187747897))
				{
					ConditionalStyleMap.AssignStyle(condition, reader.GetRawValue(), document);
				}
				else if (name == StringPool.Lookup(-187814521))
				{
					condition.SetTimePeriod(FormatConverter.ParseLegacyTypeName(reader.GetValue()));
				}
			}
			reader.MoveToElement();
		}
		reader.Skip();
	}

	/// <summary>
	/// Adds one condition. Its value attribute has the form kind(args), and the kind selects the
	/// condition type while args supply ranks, text or formulas. For example, "kind(1,2)" gives
	/// kind "kind" and args "1,2". A value that matches no kind is parsed as a comparison. Without
	/// a value attribute, the pushed condition keeps the default cell-value type and no style.
	/// </summary>
	private void ReadCondition(RangeGroup group)
	{
		Cell4 condition = new Cell4(group);
		condition.SetType(CellKind7.CellValue);
		group.PushEntry(condition);
		string kind, value;
		int paren;
		string name;
		string[] operands;
		string styleName = null;
		value = null;
		if (reader.HasAttributes())
		{
			while (reader.MoveToNextAttribute())
			{
				name = reader.GetLocalName();
				if (name == StringPool.Lookup(-187954176))
				{
					styleName = reader.GetRawValue();
				}
				else if (name == StringPool.Lookup(-187750068))
				{
					value = reader.GetValue();
				}
			}
			reader.MoveToElement();
		}
		if (value == null)
		{
			reader.Skip();
			return;
		}
		ConditionalStyleMap.AssignStyle(condition, styleName, document);
		reader.Skip();
		paren = value.IndexOf('(');
		kind = value;
		if (paren != -1)
		{
			kind = value.Substring(0, paren);
			// Drops the last character of the value along with the opening parenthesis, on the
			// assumption that the value ends with ')'.
			value = value.Substring(paren + 1, value.Length - (paren + 2));
		}
		if (kind == StringPool.Lookup(-187950454))
		{
			condition.SetType(CellKind7.Expression);
			condition.SetFormulas(value, null, document.FormulaParser);
		}
		else if (kind == StringPool.Lookup(-187826329))
		{
			condition.SetType(CellKind7.DuplicateValues);
		}
		else if (kind == StringPool.Lookup(-187949707))
		{
			condition.SetType(CellKind7.UniqueValues);
		}
		else if (kind == StringPool.Lookup(-187949704))
		{
			condition.SetType(CellKind7.Top10);
			if (!string.IsNullOrEmpty(value))
			{
				condition.GetTop10().SetRank(FormatConverter.ParseIntegerValue(value));
			}
		}
		else if (kind == StringPool.Lookup(-187949739))
		{
			condition.SetType(CellKind7.Top10);
			condition.GetTop10().SetIsBottom(true);
			if (!string.IsNullOrEmpty(value))
			{
				condition.GetTop10().SetRank(FormatConverter.ParseIntegerValue(value));
			}
		}
		else if (kind == StringPool.Lookup(-187949789) || kind == StringPool.Lookup(-187949589))
		{
			condition.SetType(CellKind7.Top10);
			condition.GetTop10().SetIsPercent(true);
			if (!string.IsNullOrEmpty(value))
			{
				condition.GetTop10().SetRank(FormatConverter.ParseIntegerValue(value));
			}
		}
		else if (kind == StringPool.Lookup(-187949626))
		{
			condition.SetType(CellKind7.AboveAverage);
		}
		else if (kind == StringPool.Lookup(-187949638))
		{
			condition.SetType(CellKind7.AboveAverage);
			condition.GetAboveAverage().SetIsEqualAverage(true);
		}
		else if (kind == StringPool.Lookup(-187949614))
		{
			condition.SetType(CellKind7.AboveAverage);
			condition.GetAboveAverage().SetIsAboveAverage(false);
		}
		else if (kind == StringPool.Lookup(-187949668))
		{
			condition.SetType(CellKind7.AboveAverage);
			condition.GetAboveAverage().SetIsAboveAverage(false);
			condition.GetAboveAverage().SetIsEqualAverage(true);
		}
		else if (kind == StringPool.Lookup(-187949962))
		{
			condition.SetType(CellKind7.ContainsErrors);
		}
		else if (kind == StringPool.Lookup(-187949763))
		{
			condition.SetType(CellKind7.NotContainsErrors);
		}
		else if (kind == StringPool.Lookup(-187949809))
		{
			condition.SetType(CellKind7.BeginsWith);
			condition.SetText(value);
		}
		else if (kind == StringPool.Lookup(-187949723))
		{
			condition.SetType(CellKind7.EndsWith);
			condition.SetText(value);
		}
		else if (kind == StringPool.Lookup(-187949650))
		{
			condition.SetType(CellKind7.ContainsText);
			condition.SetText(value);
		}
		else if (kind == StringPool.Lookup(-187950009))
		{
			condition.SetType(CellKind7.NotContainsText);
			condition.SetText(value);
		}
		else if (kind == StringPool.Lookup(-187785470))
		{
			condition.SetType(CellKind7.CellValue);
			condition.SetOperator(ArgumentKind.Between);
			operands = new string[2];
			ConditionalStyleMap.SplitOperands(value, -1, operands);
			condition.SetFormulas(operands[0], operands[1], document.FormulaParser);
		}
		else if (kind == StringPool.Lookup(-187949799))
		{
			condition.SetType(CellKind7.CellValue);
			condition.SetOperator(ArgumentKind.NotBetween);
			operands = new string[2];
			ConditionalStyleMap.SplitOperands(value, -1, operands);
			condition.SetFormulas(operands[0], operands[1], document.FormulaParser);
		}
		else if (!string.IsNullOrEmpty(value))
		{
			operands = new string[2];
			condition.SetType(CellKind7.CellValue);
			ArgumentKind comparison = ConditionalStyleMap.ParseOperator(value, -1, operands);
			condition.SetType(CellKind7.CellValue);
			condition.SetOperator(comparison);
			condition.SetFormulas(operands[0], operands[1], document.FormulaParser);
		}
	}

	/// <summary>
	/// Reads one scale or bar entry into rule and returns its color, or null when it has none. The
	/// value is stored with exactly one copy of the recognised prefix, whether or not the source
	/// had one.
	/// </summary>
	private CellColor ReadRuleEntry(ConditionalRule rule)
	{
		CellColor color = null;
		string value = null;
		if (reader.HasAttributes())
		{
			while (reader.MoveToNextAttribute())
			{
				string name = reader.GetLocalName();
				if (name == StringPool.Lookup(-187750068))
				{
					value = reader.GetValue();
					if (value.StartsWith(StringPool.Lookup(-187751041)))
					{
						value = value.Substring(1);
					}
				}
				else if (name == StringPool.Lookup(-187747941))
				{
					rule.SetKind(FormatConverter.ParseBorderStyle(reader.GetValue()));
				}
				else if (name == StringPool.Lookup(-187747500))
				{
					color = new CellColor(false, ColorModel.Rgb, FormatConverter.ParseColorValue(reader.GetValue()).ToArgb());
				}
			}
			reader.MoveToElement();
		}
		reader.Skip();
		if (!string.IsNullOrEmpty(value))
		{
			rule.SetValue(StringPool.Lookup(-187751041) + value);
		}
		return color;
	}

	/// <summary>
	/// Adds a color scale built from two or three entries. Colors are collected in entry order, and
	/// entries without a color are skipped. Two entries give minimum and maximum, and three give
	/// minimum, middle and maximum, with the maximum color set only when a third color was read.
	/// Other counts leave the condition without a scale.
	/// </summary>
	private void ReadColorScale(RangeGroup group)
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		Cell4 condition = new Cell4(group);
		condition.SetType(CellKind7.ColorScale);
		group.PushEntry(condition);
		BorderSet2 scale = new BorderSet2(condition);
		RuleCollection rules = new RuleCollection(condition);
		ArrayList colors = new ArrayList(3);
		reader.EnterElement();
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.GetLocalName() == StringPool.Lookup(-187949985))
			{
				ConditionalRule rule = new ConditionalRule(condition);
				CellColor color = this.ReadRuleEntry(rule);
				if (color != null)
				{
					colors.Add(color);
				}
				rules.AddEntry(rule);
			}
			else
			{
				reader.Skip();
			}
		}
		if (rules.Count == 2)
		{
			scale.MinRule = rules[0];
			scale.MaxRule = rules[1];
			scale.SetMinColor((CellColor)colors[0]);
			scale.SetMaxColor((CellColor)colors[1]);
		}
		else if (rules.Count == 3)
		{
			scale.MinRule = rules[0];
			scale.MidRule = rules[1];
			scale.MaxRule = rules[2];
			scale.SetMinColor((CellColor)colors[0]);
			scale.SetMidColor((CellColor)colors[1]);
			if (colors.Count > 2)
			{
				scale.SetMaxColor((CellColor)colors[2]);
			}
		}
		else
		{
			return;
		}
		condition.SetColorScale(scale);
	}

	/// <summary>
	/// Adds a data bar. Lengths default to 10 and 90 when unparsable, and colors come from the
	/// attributes. The first entry becomes the minimum rule and later ones the maximum, except that
	/// an automatic-minimum entry always replaces the minimum.
	/// </summary>
	private void ReadDataBar(RangeGroup group)
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		Cell4 condition = new Cell4(group);
		condition.SetType(CellKind7.DataBar);
		group.PushEntry(condition);
		CellFormatData bar = new CellFormatData(condition);
		if (reader.HasAttributes())
		{
			while (reader.MoveToNextAttribute())
			{
				string name = reader.GetLocalName();
				if (name == StringPool.Lookup(-187950025))
				{
					bar.SetMinLength(reader.GetInt(10));
				}
				else if (name == StringPool.Lookup(-187950074))
				{
					bar.SetMaxLength(reader.GetInt(90));
				}
				else if (name == StringPool.Lookup(-187950063))
				{
					bar.GetFill().SetColor(FormatConverter.ParseColorValue(reader.GetValue()));
				}
				else if (name == StringPool.Lookup(-187949844))
				{
					bar.SetNegativeColor(FormatConverter.ParseColorValue(reader.GetValue()));
				}
				else if (name == StringPool.Lookup(-187949829))
				{
					bar.SetAxisColor(FormatConverter.ParseColorValue(reader.GetValue()));
				}
			}
			reader.MoveToElement();
		}
		reader.EnterElement();
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.GetLocalName() == StringPool.Lookup(-187949878))
			{
				ConditionalRule rule = new ConditionalRule(condition);
				this.ReadRuleEntry(rule);
				if (rule.GetKind() == BorderStyle6.AutomaticMinimum)
				{
					bar.MinRule = null;
				}
				if (bar.MinRule == null)
				{
					bar.MinRule = rule;
				}
				else
				{
					bar.MaxRule = rule;
				}
			}
			else
			{
				reader.Skip();
			}
		}
		condition.SetDataBar(bar);
	}

	/// <summary>
	/// Adds an icon set whose palette comes from an attribute. Each entry is added to the gradient
	/// before its attributes are read into it, and entry colors are ignored.
	/// </summary>
	private void ReadIconSet(RangeGroup group)
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		Cell4 condition = new Cell4(group);
		condition.SetType(CellKind7.IconSet);
		group.PushEntry(condition);
		ColorScaleModel icons = new ColorScaleModel(condition);
		condition.SetIconSet(icons);
		if (reader.HasAttributes())
		{
			while (reader.MoveToNextAttribute())
			{
				if (reader.GetLocalName() == StringPool.Lookup(-187949917))
				{
					icons.SetPaletteRaw(ColorCodec.ParseIconSet(reader.GetValue()));
				}
			}
			reader.MoveToElement();
		}
		reader.EnterElement();
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.GetLocalName() == StringPool.Lookup(-187949878))
			{
				ConditionalRule rule = new ConditionalRule(condition);
				icons.GetGradient().AddEntry(rule);
				this.ReadRuleEntry(rule);
			}
			else
			{
				reader.Skip();
			}
		}
	}

	/// <summary>
	/// Reads a link element. Its text becomes runs in the current font, and a hyperlink covering
	/// rowCount by columnCount cells is placed at the current cell. An internal '#' target that
	/// names a sheet gets that sheet's first cell appended; otherwise its dots become '!'. Unstyled
	/// cells take the hyperlink style, and styled cells turn blue only when the document settings
	/// ask for it.
	/// </summary>
	[Toggle(true)]
	internal void ReadFormula(ArrayList runs, CellEditor editor, FontSpec font, int rowCount, int columnCount, bool styled)
	{
		string target = null;
		if (reader.HasAttributes())
		{
			while (reader.MoveToNextAttribute())
			{
				if (reader.GetLocalName() == StringPool.Lookup(-187814886))
				{
					target = reader.GetRawValue();
				}
			}
			reader.MoveToElement();
		}
		this.ReadRunElements(runs, font, editor, rowCount, columnCount, styled);
		if (!string.IsNullOrEmpty(target))
		{
			RegionCollection links = context.Worksheet.GetHyperlinks();
			if (target[0] == '#')
			{
				target = target.Substring(1);
				if (document.Owner.GetWorkbook().GetWorksheet(target) == null)
				{
					if (target.IndexOf('.') != -1)
					{
						target = target.Replace('.', '!');
					}
				}
				else
				{
					target = target + StringPool.Lookup(-187751250) + document.Owner.GetWorkbook().GetWorksheet(target).GetFirstCell();
				}
			}
			int index = links.InsertRegion(rowIndex, columnIndex, rowCount, columnCount, target, false, AccessMode2.Default);
			// Kept so AssignRuns can give the link the cell's final text.
			currentLink = links[index];
			if (!styled)
			{
				currentLink.ApplyHyperlinkStyle(editor);
				return;
			}
			if (document.Settings.IsHyperlinkColored())
			{
				CellFormat7 style = editor.GetStyle(false);
				style.GetFont().SetColor(Color.Blue);
				editor.ApplyStyle(style);
				return;
			}
		}
	}

	#endregion

	/// <summary>
	/// Doubly linked list node for a located row. LocateRow keeps the nodes ordered by the row
	/// index held in the row's buffer.
	/// </summary>
	private sealed class RunNode
	{
		internal RunNode Next;
		internal RunNode Previous;
		internal Row Row;
	}
}
