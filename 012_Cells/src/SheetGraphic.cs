/*
 * Represents one pivot-style table placed on a worksheet. It holds the table's cell footprint, its
 * field layout in per-area stores, its style, its display flags and its cached layout entries, and
 * it offers the operations that build, query, copy, move and restyle the table. Any change that
 * alters the layout sets the cached ChartSeriesBuilder to null, so the next Publish, Refresh,
 * Recalculate or ApplyStyle call builds a fresh one. GetData turns field/item arguments into key
 * arrays and matches them against the Columns and Rows entry lists to find a cell counted from
 * DataLeft and DataTop. GetBounds and Move show that Left..Right is the row span and Top..Bottom
 * the column span, so Move, CopyFrom, ShiftRows and ShiftColumns must shift all of these values
 * together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;

internal sealed partial class SheetGraphic : IDisposable
{
	/// <summary>
	/// The four pooled strings below are looked up once, when the type is initialized.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static string ResourceKeyA = StringPool.Lookup(-188060987);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static string ResourceKeyB = StringPool.Lookup(-188061016);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static string ResourceKeyC = StringPool.Lookup(-188061025);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static string ResourceKeyD = StringPool.Lookup(-188060350);

	/// <summary>
	/// A raw byte that CopyFrom copies as a whole; nothing in this class reads its individual bits.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal byte LockFlags;

	/// <summary>
	/// The collection that holds this graphic. GetSheet, GetSheetList and GetWorkbook all reach the
	/// sheet through it, and SetPrintingEnabled walks its members, so it must be set before any of
	/// these run.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	internal RangeItemCollection Owner;

	/// <summary>
	/// Field record. runs holds every field. italicRuns, boldRuns, underlineRuns and strikeRuns
	/// hold the row, column, data and page areas, in the way RowFields, ColumnFields, PageFields
	/// and DataFields return them. It also carries the table name, the font name and the total
	/// flags.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal StyleRecord2 Fields;

	/// <summary>
	/// Section header that stores the title, author, source, connection, checksum and tag strings.
	/// It also holds the display bit flags and the Options word, which packs fill mode, spacing and
	/// the compact option.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal SectionHeader2 Flags;

	/// <summary>
	/// The data source entry. ApplyRangeNames replaces it with a private copy when another graphic
	/// refers to the same entry.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal EntryBase Source;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal Appearance Display;

	/// <summary>
	/// Both cached positions default to -1, and CopyFrom copies them unchanged.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int CachedRow = -1;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int CachedColumn = -1;

	/// <summary>
	/// ActiveFieldItem returns this field. ResolveKeys and FindRowIndex fill its key slot with a
	/// data-field index rather than an item index.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ColumnInfo5 SelectedField;

	/// <summary>
	/// Layout entries that GetData searches with row keys against RowFields, and that
	/// GetBreakPositions walks in order. In each entry's Keys array, slot 0 gives the offset from
	/// which keys are copied, and item indexes per field start at slot 4.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal List<DataRow2> Columns;

	/// <summary>
	/// Layout entries that GetData searches with column keys against ColumnFields. GetCellFormat
	/// checks them for Blank entries when it formats the Bottom column.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal List<DataRow2> Rows;

	/// <summary>
	/// First row of the footprint; GetBounds maps it to FirstRow.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int Left;

	/// <summary>
	/// Last row of the footprint; GetBounds maps it to LastRow.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int Right;

	/// <summary>
	/// First column of the footprint; Move stores its column argument here.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int Top;

	/// <summary>
	/// Last column of the footprint; GetBounds maps it to LastColumn.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int Bottom;

	/// <summary>
	/// Shifts with Left in Move, ShiftRows and CopyFrom, and InitializeLayout starts it equal to
	/// DataLeft.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int InnerLeft;

	/// <summary>
	/// First data row. GetData adds the matched row offset to it, and HeaderBounds ends one row
	/// before it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int DataLeft;

	/// <summary>
	/// First data column. GetData adds the matched column offset to it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int DataTop;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsEmbedded = false;

	/// <summary>
	/// True while the layout entries are current. GetData, HeaderBounds and ValueBounds call
	/// Compute when it is false, and SetKind clears it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsComputed = false;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsSuppressed = false;

	/// <summary>
	/// These four visibility flags are tested together by IsRowsAndColumnsVisible, IsColumnsOnly
	/// and IsRowsOnlyHidden.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool RowsVisible = true;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool ColumnsVisible = true;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool HeadersVisible = false;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool TotalsVisible = false;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsPinned = false;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int SortOrder;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsSorted = false;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int Depth;

	/// <summary>
	/// Stored one below the public z-index, with 127 meaning index 0; see GetZIndex.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int ZOrder = 1;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsPrintable = true;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsEnabled = true;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsDrawn;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsGrouped;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsNested;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsMerged;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsLinked;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsOverridden;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string Label;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string Subtitle;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsMarked;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsLocked;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsModified;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string Title;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string Subject;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string Caption;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int Width;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int Height;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int Rotation;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string Alias;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string Comment;

	/// <summary>
	/// This list and the four after it hold RecordBase3 entries, which CopyFrom deep-copies one by
	/// one.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ArrayList LeftItems;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ArrayList RightItems;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ArrayList TopItems;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ArrayList BottomItems;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ArrayList ExtraItems;

	/// <summary>
	/// Byte-array records that CopyFrom copies into new arrays.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ArrayList RawRecords;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ArrayList ExtendedItems;

	/// <summary>
	/// Byte-array records. When present, GetBounds reads the footprint from the first record, and
	/// CopyFrom copies only these records and then returns.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ArrayList LocationRecords;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal Properties Settings;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int Revision;

	/// <summary>
	/// Holds the protection state behind IsProtected. CopyFrom copies into the existing object, so
	/// it must not be null when CopyFrom runs.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal Notifier ChangeNotifier;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal BorderFormatCollection Outline;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int[,] ColumnOffsets;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int[,] RowOffsets;

	/// <summary>
	/// Read by IsDataEnabled; SetDataEnabled also copies it to Source.HasData.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool HasDataFlag = true;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int SelectedIndex = -1;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool ShowHeaders = true;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool ShowTips = true;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsAutoFit = true;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsExpandable = true;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsCollapsible = true;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsSelectable = true;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool HasCustomStyle = true;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal EntryCollection11 Entries;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsFrozen;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal Comments CommentItems;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal Hyperlinks Links;

	/// <summary>
	/// Five option bits read by IsOptionOne through IsOptionFive. The default 19 is 16 + 2 + 1, so
	/// options one, two and five start on.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private byte OptionBits = 19;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	internal ColumnInfo5 ActiveItem;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsDirty = false;

	/// <summary>
	/// Holds null, a style name string, a PivotTableStyle value or a CellStyle3. GetStyle,
	/// GetStyleName and GetStyleKind branch on which of these it is.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private object StyleValue;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string AltText;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string Description;

	/// <summary>
	/// Builder cached on demand. Every setter that changes the layout sets it to null, so the next
	/// use builds a new builder from the current fields.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ChartSeriesBuilder Builder;

	/// <summary>
	/// Builds a graphic with no source and no position, and leaves its notifier unattached. Because
	/// Source stays null, members that read Source need it assigned first.
	/// </summary>
	internal SheetGraphic(RangeItemCollection owner)
	{
		Owner = owner;
		IsComputed = true;
		Display = new Appearance(this);
		Fields = new StyleRecord2(this);
		Flags = new SectionHeader2(this);
		Settings = new Properties();
		ChangeNotifier = new Notifier();
		IsPrintable = true;
		IsEnabled = true;
		Entries = new EntryCollection11(this);
		CommentItems = new Comments(this);
	}

	/// <summary>
	/// Creates a graphic whose top-left cell is at row left and column top, with the default
	/// footprint from InitializeLayout. For a consolidation source, the first three fields go to
	/// the row, column and data areas, and every later field goes to the page area.
	/// </summary>
	internal SheetGraphic(RangeItemCollection owner, EntryBase source, int left, short top, string name)
	{
		Owner = owner;
		Left = left;
		Top = top;
		// Left and Top must be set first, because InitializeLayout derives the other coordinates
		// from them.
		InitializeLayout();
		IsComputed = true;
		IsPrintable = true;
		IsEnabled = true;
		Display = new Appearance(this);
		Source = source;
		Fields = new StyleRecord2(this, name);
		Flags = new SectionHeader2(this);
		Settings = new Properties(name);
		ChangeNotifier = new Notifier();
		// Only this constructor attaches the notifier to the graphic.
		ChangeNotifier.Attach(this);
		Entries = new EntryCollection11(this);
		CommentItems = new Comments(this);
		// Field placement needs Fields and Source to exist, so it runs after they are built.
		if (source.CreateNode() == BuiltinKind.Consolidation)
		{
			PlaceField(LayoutMode.Row, 0);
			PlaceField(LayoutMode.Column, 1);
			PlaceField(LayoutMode.Data, 2);
			for (int i = 3; i < AllFields().GetCount(); i++)
			{
				PlaceField(LayoutMode.Page, i);
			}
		}
	}

	/// <summary>
	/// Only drops references and suppresses finalization; the nested objects are not disposed here.
	/// Any later call that reads Fields, Source, Display or Owner meets null.
	/// </summary>
	public void Dispose()
	{
		ChangeNotifier = null;
		Label = null;
		Subtitle = null;
		ActiveItem = null;
		CommentItems = null;
		Entries = null;
		TopItems = null;
		RightItems = null;
		LeftItems = null;
		Comment = null;
		Caption = null;
		Alias = null;
		ColumnOffsets = null;
		RowOffsets = null;
		Source = null;
		Links = null;
		Display = null;
		Flags = null;
		Settings = null;
		Fields = null;
		Owner = null;
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// True only when all four visibility flags are set, which is the state ShowAll leaves.
	/// </summary>
	internal bool IsRowsAndColumnsVisible()
	{
		if (RowsVisible && ColumnsVisible && HeadersVisible)
		{
			return TotalsVisible;
		}
		return false;
	}

	/// <summary>
	/// Sets all four flags, and lets every field be dragged to both the row area and the column
	/// area.
	/// </summary>
	public void ShowAll()
	{
		RowsVisible = true;
		ColumnsVisible = true;
		HeadersVisible = true;
		TotalsVisible = true;
		int count = AllFields().GetCount();
		for (int i = 0; i < count; i++)
		{
			ColumnInfo5 field = AllFields()[i];
			field.SetDragToRow(true);
			field.SetDragToColumn(true);
		}
	}

	/// <summary>
	/// Matches the state ShowColumnsOnly leaves: rows and columns off, headers and totals on.
	/// </summary>
	internal bool IsColumnsOnly()
	{
		if (!RowsVisible && !ColumnsVisible && HeadersVisible)
		{
			return TotalsVisible;
		}
		return false;
	}

	/// <summary>
	/// Hides rows and columns, and lets fields be dragged only to the column area.
	/// </summary>
	public void ShowColumnsOnly()
	{
		RowsVisible = false;
		ColumnsVisible = false;
		HeadersVisible = true;
		TotalsVisible = true;
		int count = AllFields().GetCount();
		for (int i = 0; i < count; i++)
		{
			ColumnInfo5 field = AllFields()[i];
			field.SetDragToRow(false);
			field.SetDragToColumn(true);
		}
	}

	/// <summary>
	/// Matches the state HideAll leaves, with all four flags off.
	/// </summary>
	internal bool IsRowsOnlyHidden()
	{
		if (!RowsVisible && !ColumnsVisible && !HeadersVisible)
		{
			return !TotalsVisible;
		}
		return false;
	}

	/// <summary>
	/// Clears all four flags and blocks dragging every field to either area.
	/// </summary>
	public void HideAll()
	{
		RowsVisible = false;
		ColumnsVisible = false;
		HeadersVisible = false;
		TotalsVisible = false;
		int count = AllFields().GetCount();
		for (int i = 0; i < count; i++)
		{
			ColumnInfo5 field = AllFields()[i];
			field.SetDragToRow(false);
			field.SetDragToColumn(false);
		}
	}

	/// <summary>
	/// First searches the header block before DataLeft, when DataLeft &gt; Left. Then, when DataTop
	/// &gt; Top, it searches the block that starts at DataLeft. Both searches use reference-style
	/// matching. It returns the first editor found, or null when neither block yields one.
	/// </summary>
	public CellEditor FindEditor(string name)
	{
		Worksheet2 cells = GetSheet().GetCells();
		if (DataLeft > Left)
		{
			CellRange6 rowHeaders = CellRange6.Create(Left, Top, DataLeft - 1, Bottom);
			CellQuery query = new CellQuery();
			query.SetRange(rowHeaders);
			query.SetMode(SearchMode.ReferenceStyle);
			CellEditor editor = cells.FindEditor(name, query);
			if (editor != null)
			{
				return editor;
			}
		}
		if (DataTop > Top)
		{
			CellRange6 columnHeaders = CellRange6.Create(DataLeft, Top, Right, DataTop);
			CellQuery query2 = new CellQuery();
			query2.SetRange(columnHeaders);
			query2.SetMode(SearchMode.ReferenceStyle);
			CellEditor editor2 = cells.FindEditor(name, query2);
			if (editor2 != null)
			{
				return editor2;
			}
		}
		return null;
	}

	/// <summary>
	/// Collects graphics on every sheet of the workbook whose source references overlap this
	/// graphic's bounds. This graphic, and any graphic with an empty source store, are skipped.
	/// </summary>
	public SheetGraphic[] GetOverlapping()
	{
		CellRange6 bounds = GetBounds();
		Worksheet3 sheet = GetSheet();
		Workbook3 sheets = sheet.workbook;
		ArrayList overlapping = new ArrayList();
		int sheetCount = sheets.Count;
		FormatOptions2 options = new FormatOptions2(sheet, ParseMode2.Computing);
		options.BeginNumber();
		for (int i = 0; i < sheetCount; i++)
		{
			RangeItemCollection graphics = sheets[i].GetGraphics();
			int count = graphics.Count;
			for (int j = 0; j < count; j++)
			{
				SheetGraphic other = graphics[j];
				if (!other.Source.Store.IsEmpty() && other != this)
				{
					// Reference strings are produced through the computing-mode format options
					// started above.
					string[] references = other.Source.Store.GetStrings(options);
					int referenceCount = references.Length;
					bool found = false;
					for (int k = 0; k < referenceCount; k++)
					{
						string text = references[k];
						// A reference with neither a sheet separator nor a range colon is treated
						// as a name and replaced by the address it resolves to. ParseRange needs
						// the sheet separator.
						if (text.IndexOf('!') < 0 && text.IndexOf(':') < 0)
						{
							text = GetSourceAddress(k, referenceCount, other.Source.Store);
						}
						ParseRange(text, out var sheetName, out var firstRow, out var firstColumn, out var lastRow, out var lastColumn);
						// A single reference on another sheet rejects the whole graphic, even if
						// an earlier reference overlapped, because found is cleared and the loop
						// stops.
						if (!sheetName.Equals(sheet.GetName()))
						{
							found = false;
							break;
						}
						// A reference needs to overlap in both rows and columns; one such
						// reference is enough to mark the graphic.
						if (Overlaps(bounds, firstRow, firstColumn, lastRow, lastColumn))
						{
							found = true;
						}
					}
					if (found)
					{
						overlapping.Add(other);
					}
				}
			}
		}
		// The ArrayList is copied into a typed array; the result is empty when nothing overlaps.
		SheetGraphic[] result = new SheetGraphic[overlapping.Count];
		overlapping.CopyTo(result);
		return result;
	}

	public bool IsDataEnabled()
	{
		return HasDataFlag;
	}

	/// <summary>
	/// Keeps the source's HasData in step with the local flag whenever a source exists.
	/// </summary>
	public void SetDataEnabled(bool value)
	{
		HasDataFlag = value;
		if (Source != null)
		{
			Source.HasData = value;
		}
	}

	public string DefinitionName()
	{
		return Source.FileName;
	}

	public DateTime DefinitionTime()
	{
		return Source.Timestamp;
	}

	/// <summary>
	/// These three accessors all go through Owner and its sheet, so they fail while Owner is null.
	/// </summary>
	internal Worksheet3 GetSheet()
	{
		return Owner.Sheet;
	}

	internal Workbook3 GetSheetList()
	{
		return Owner.Sheet.workbook;
	}

	internal Workbook GetWorkbook()
	{
		return Owner.Sheet.GetWorkbook();
	}

	/// <summary>
	/// Reuses or creates the builder, lets the workbook's cancellation checker run, then publishes
	/// under a deep formula context and disposes that context afterwards.
	/// </summary>
	internal void Publish()
	{
		if (Builder == null)
		{
			Builder = new ChartSeriesBuilder(this);
		}
		GetWorkbook().CancellationChecker.Check();
		EvalContext context = new EvalContext(GetSheet(), ContextKind.UnderFormulaDeep, new CalculationOptions());
		Builder.Publish(context);
		context.Dispose();
	}

	internal bool HasLocationRecords()
	{
		return LocationRecords != null;
	}

	/// <summary>
	/// Default footprint of 14 rows by 7 columns, with one header row and one header column. For
	/// example, Left 5 and Top 2 give Right 18, Bottom 8, DataLeft and InnerLeft 6, and DataTop 3.
	/// </summary>
	private void InitializeLayout()
	{
		Right = Left + 13;
		Bottom = Top + 6;
		DataLeft = InnerLeft = Left + 1;
		DataTop = Top + 1;
	}

	/// <summary>
	/// Resolves the stored style. Null gives the built-in None style, a string is looked up by
	/// name, an enum value gives its built-in style, and a CellStyle3 is returned as is. Any other
	/// value falls back to the Medium9 built-in.
	/// </summary>
	internal CellStyle3 GetStyle()
	{
		if (StyleValue == null)
		{
			return GetSheetList().GetPivotStyles().GetBuiltin(PivotTableStyle.None);
		}
		if (StyleValue is string)
		{
			return GetSheetList().GetPivotStyles().FindByName((string)StyleValue);
		}
		if (StyleValue is PivotTableStyle)
		{
			return GetSheetList().GetPivotStyles().GetBuiltin((PivotTableStyle)StyleValue);
		}
		if (StyleValue is CellStyle3)
		{
			return (CellStyle3)StyleValue;
		}
		return GetSheetList().GetPivotStyles().GetBuiltin(PivotTableStyle.PivotTableStyleMedium9);
	}

	/// <summary>
	/// Unlike SetStyleName and SetStyleKind, this does not set HasCustomStyle.
	/// </summary>
	internal void SetStyle(CellStyle3 style)
	{
		StyleValue = style;
	}

	/// <summary>
	/// Returns null when no style is stored. The final branch treats the value as a
	/// PivotTableStyle.
	/// </summary>
	public string GetStyleName()
	{
		if (StyleValue == null)
		{
			return null;
		}
		if (StyleValue is string)
		{
			return (string)StyleValue;
		}
		if (StyleValue is CellStyle3)
		{
			return ((CellStyle3)StyleValue).GetName();
		}
		return CellLinker.GetStyleName((PivotTableStyle)StyleValue);
	}

	/// <summary>
	/// A recognised built-in kind is stored as the enum value. Anything else, including Custom or a
	/// zero result, is stored as the raw name, so GetStyleKind later reports Custom for it.
	/// </summary>
	public void SetStyleName(string name)
	{
		HasCustomStyle = true;
		PivotTableStyle kind = CellLinker.ParseStyle(name);
		if (kind != PivotTableStyle.Custom && kind != 0)
		{
			StyleValue = kind;
		}
		else
		{
			StyleValue = name;
		}
	}

	/// <summary>
	/// A CellStyle3 is mapped back to a kind through its name, and a stored string always counts as
	/// Custom.
	/// </summary>
	public PivotTableStyle GetStyleKind()
	{
		if (StyleValue == null)
		{
			return PivotTableStyle.None;
		}
		if (StyleValue is string)
		{
			return PivotTableStyle.Custom;
		}
		if (StyleValue is CellStyle3)
		{
			return CellLinker.ParseStyle(((CellStyle3)StyleValue).GetName());
		}
		return (PivotTableStyle)StyleValue;
	}

	public void SetStyleKind(PivotTableStyle kind)
	{
		HasCustomStyle = true;
		StyleValue = kind;
	}

	/// <summary>
	/// Copies onto target only the properties that source marks as set, grouped under three core
	/// flags: font, borders, and fill/colour. Font size, borders and colours are also marked as set
	/// on target.
	/// </summary>
	private void MergeFormat(CellFormat7 target, CellFormat7 source)
	{
		if (source.IsSet(BorderFlags3.fontPropertiesCore))
		{
			if (source.IsSet(BorderFlags3.fontBold))
			{
				// The bold setter also receives the source font's weight, so the weight travels
				// with the bold flag.
				target.GetFont().SetBold(source.GetFont().IsBold(), true, source.GetFont().GetWeight());
			}
			if (source.IsSet(BorderFlags3.fontItalic))
			{
				target.GetFont().SetItalic(source.GetFont().IsItalic());
			}
			if (source.IsSet(BorderFlags3.fontSize))
			{
				target.GetFont().SetSize(source.GetFont().GetSize());
				target.MarkSet(BorderFlags3.fontSize);
			}
			if (source.IsSet(BorderFlags3.fontStrikeout))
			{
				target.GetFont().SetStrikeout(source.GetFont().IsStrikeout());
			}
			if (source.IsSet(BorderFlags3.fontUnderline))
			{
				target.GetFont().SetUnderline(source.GetFont().GetUnderline());
			}
			if (source.IsSet(BorderFlags3.fontFamily))
			{
				target.GetFont().SetFamily(source.GetFont().GetFamily());
			}
			if (source.IsSet(BorderFlags3.fontScript))
			{
				target.GetFont().SetScript(source.GetFont().GetScript());
			}
			if (source.IsSet(BorderFlags3.fontName))
			{
				target.GetFont().SetName(source.GetFont().GetName());
			}
		}
		if (source.IsSet(BorderFlags3.appAttrCore))
		{
			if (source.IsSet(BorderFlags3.styleLeftBorder))
			{
				target.GetBorders()[BorderSide.LeftBorder].CopyFrom(source.GetBorders()[BorderSide.LeftBorder]);
				target.MarkSet(BorderFlags3.styleLeftBorder);
			}
			if (source.IsSet(BorderFlags3.styleRightBorder))
			{
				target.GetBorders()[BorderSide.RightBorder].CopyFrom(source.GetBorders()[BorderSide.RightBorder]);
				target.MarkSet(BorderFlags3.styleRightBorder);
			}
			if (source.IsSet(BorderFlags3.styleTopBorder))
			{
				target.GetBorders()[BorderSide.TopBorder].CopyFrom(source.GetBorders()[BorderSide.TopBorder]);
				target.MarkSet(BorderFlags3.styleTopBorder);
			}
			if (source.IsSet(BorderFlags3.styleBottomBorder))
			{
				target.GetBorders()[BorderSide.BottomBorder].CopyFrom(source.GetBorders()[BorderSide.BottomBorder]);
				target.MarkSet(BorderFlags3.styleBottomBorder);
			}
		}
		// Without the value core flag, the fill and colours of target are left untouched.
		if (!source.IsSet(BorderFlags3.appValueCore))
		{
			return;
		}
		if (source.IsSet(BorderFlags3.styleFillStyle))
		{
			target.SetFillStyle(source.GetFillStyle());
		}
		if (source.IsSet(BorderFlags3.styleBackColor))
		{
			target.BackColor = source.BackColor;
			target.MarkSet(BorderFlags3.styleBackColor);
		}
		// Over no fill or a solid fill, a second colour becomes the solid background colour. Any
		// other fill style keeps it as the second colour.
		if (source.IsSet(BorderFlags3.styleBackColor2))
		{
			if (target.GetFillStyle() == BorderStyle4.None || target.GetFillStyle() == BorderStyle4.Solid)
			{
				target.SetFillStyle(BorderStyle4.Solid);
				target.BackColor = source.BackColor2;
				target.MarkSet(BorderFlags3.styleBackColor);
			}
			else
			{
				target.BackColor2 = source.BackColor2;
				target.MarkSet(BorderFlags3.styleBackColor2);
			}
		}
	}

	/// <summary>
	/// Looks up the style element for the given area. With an existing format, it merges the
	/// element's selected item into it. With no format yet, it takes the element's resolved item. A
	/// missing element returns format unchanged.
	/// </summary>
	private CellFormat7 ApplyArea(CellFormat7 format, Context3 area)
	{
		SelectionState element = GetStyle().GetElements().Find(area);
		if (element != null && format != null)
		{
			MergeFormat(format, element.FindSelectedItem());
		}
		else if (element != null)
		{
			format = element.ResolveItem();
		}
		return format;
	}

	/// <summary>
	/// Builds one cell's format by layering style areas in a fixed order, from the whole table
	/// first to the top-left cell last, so each later area overrides properties set by earlier
	/// ones. Returns null for cells outside rows Left..Right or columns Top..Bottom.
	/// </summary>
	private CellFormat7 GetCellFormat(int row, int column)
	{
		if (row < Left || row > Right || column < Top || column > Bottom)
		{
			return null;
		}
		CellStyle3 style = GetStyle();
		SelectionState element = style.GetElements().Find(Context3.TableWholeCore);
		// The whole-table element seeds the format; it stays null when the style has no such
		// element.
		CellFormat7 format = ((element != null) ? element.ResolveItem() : null);
		// Rows from Left through Left plus the column-field count get the HeaderColumn area.
		if (row >= Left && row <= Left + ColumnFields().GetCount())
		{
			format = ApplyArea(format, Context3.HeaderColumn);
		}
		// Columns from Top through Top plus the row-field count get the HeaderRow area.
		if (column >= Top && column <= Top + RowFields().GetCount())
		{
			format = ApplyArea(format, Context3.HeaderRow);
		}
		if (row == DataLeft)
		{
			format = ApplyArea(format, Context3.FirstColumn);
		}
		if (row == DataLeft + 1)
		{
			format = ApplyArea(format, Context3.FirstColumnStripe);
		}
		if (row == DataTop)
		{
			format = ApplyArea(format, Context3.FirstRow);
		}
		if (row == DataTop + 1)
		{
			format = ApplyArea(format, Context3.FirstRowStripe);
		}
		// With four or more row fields, the three-or-more and two-or-more blocks below also match,
		// so their areas are merged again on top.
		if (RowFields().GetCount() >= 4)
		{
			if (row == DataLeft && column >= Top + 2)
			{
				format = ApplyArea(format, Context3.FirstHeaderCell);
			}
			if (row == DataLeft + 1 && column >= Top + 1)
			{
				format = ApplyArea(format, Context3.FirstSubtotalTop);
			}
			if (row == DataLeft + 2)
			{
				format = ApplyArea(format, Context3.LastColumn);
			}
		}
		if (RowFields().GetCount() >= 3)
		{
			if (row == DataLeft + 1 && column >= Top + 1)
			{
				format = ApplyArea(format, Context3.FirstSubtotalTop);
			}
			if (row == DataLeft + 2)
			{
				format = ApplyArea(format, Context3.LastColumn);
			}
		}
		// With two row fields, only this check applies to the row after DataLeft.
		if (RowFields().GetCount() >= 2 && row == DataLeft + 1 && column >= Top + 1)
		{
			format = ApplyArea(format, Context3.LastColumn);
		}
		if (ColumnFields().GetCount() >= 4)
		{
			if (column == DataTop && row >= Left + 2)
			{
				format = ApplyArea(format, Context3.FirstRowHeaderCell);
			}
			if (column == DataTop + 1 && row >= Left + 1)
			{
				format = ApplyArea(format, Context3.FirstSubtotalLeft);
			}
			if (column == DataTop + 2)
			{
				format = ApplyArea(format, Context3.LastRow);
			}
		}
		if (ColumnFields().GetCount() >= 3)
		{
			if (column == DataTop + 1 && row >= Left + 1)
			{
				format = ApplyArea(format, Context3.FirstSubtotalLeft);
			}
			if (column == DataTop + 2)
			{
				format = ApplyArea(format, Context3.LastRow);
			}
		}
		if (ColumnFields().GetCount() >= 2 && column == DataTop + 1 && row >= Left + 1)
		{
			format = ApplyArea(format, Context3.LastRow);
		}
		// The Bottom column gets LastTotalRow merged once for each Blank entry in Rows.
		if (column == Bottom)
		{
			int i = 0;
			for (int count = Rows.Count; i < count; i++)
			{
				if (Rows[i].GetKind() == ActionKind.Blank)
				{
					format = ApplyArea(format, Context3.LastTotalRow);
				}
			}
		}
		// The Right row gets LastTotalColumn merged once for each Blank entry in Columns.
		if (row == Right)
		{
			int j = 0;
			for (int count2 = Columns.Count; j < count2; j++)
			{
				if (Columns[j].GetKind() == ActionKind.Blank)
				{
					format = ApplyArea(format, Context3.LastTotalColumn);
				}
			}
		}
		if (row == Left && column == Top)
		{
			format = ApplyArea(format, Context3.TopLeftCell);
		}
		return format;
	}

	/// <summary>
	/// Copies between sheets using an external copy scope.
	/// </summary>
	public void CopyStyleFrom(SheetGraphic source)
	{
		CopyContext context = new CopyContext(CopyScope.External, source.GetSheet(), GetSheet(), null);
		CopyStyleFrom(source, context);
	}

	/// <summary>
	/// Replaces Display. Entries and links are replaced only when the source has some. It then
	/// copies the style name. For a custom named style that the target workbook lacks, a copy of
	/// the style is added there and StyleValue then holds that copy.
	/// </summary>
	private void CopyStyleFrom(SheetGraphic source, CopyContext context)
	{
		Display = new Appearance(this);
		Display.CopyFrom(source.Display);
		if (source.Entries != null && source.Entries.Count != 0)
		{
			Entries = new EntryCollection11(this);
			Entries.CopyFrom(source.Entries, context);
		}
		if (source.Links != null && source.Links.Count != 0)
		{
			Links = new Hyperlinks(this, GetSheet());
			Links.CopyFrom(source.Links);
		}
		SetStyleName(source.GetStyleName());
		if (GetStyleName() != null)
		{
			PivotTableStyle kind = CellLinker.ParseStyle(GetStyleName());
			// Only a Custom kind leads into the workbook style copy below.
			if (kind == PivotTableStyle.Custom && kind != 0)
			{
				SetStyleName(source.GetStyleName());
				Workbook3 sourceSheets = source.GetSheetList();
				Workbook3 targetSheets = GetSheetList();
				// The copy is made only when the source workbook knows the style name and the
				// target workbook does not, so a style is never added twice under one name.
				if (sourceSheets.GetPivotStyles().FindByName(source.GetStyle().GetName()) != null && targetSheets.GetPivotStyles().FindByName(source.GetStyle().GetName()) == null)
				{
					int index = targetSheets.GetPivotStyles().Add(source.GetStyle().GetName());
					CellStyle3 style = targetSheets.GetPivotStyles()[index];
					style.CopyFrom(source.GetStyle(), context);
					SetStyleName(style.GetName());
					StyleValue = style;
				}
			}
		}
	}

	/// <summary>
	/// Returns baseName unchanged when no sheet name starts with it. Otherwise it builds baseName,
	/// a pooled separator, one more than the highest number found, and ')'. A bare match counts as
	/// 1. For example, if ColorCodec.ParseInt yields 3 for a suffix, the result ends in "4)".
	/// </summary>
	private string GetUniqueSheetName(Workbook3 sheets, string baseName)
	{
		int highest = -1;
		for (int i = 0; i < sheets.Count; i++)
		{
			string name = sheets[i].GetName();
			if (name.StartsWith(baseName))
			{
				// The highest < 0 check stops a bare match from lowering a larger number found
				// earlier.
				if (name.Length == baseName.Length && highest < 0)
				{
					highest = 1;
				}
				else
				{
					// The suffix is trimmed of spaces and parentheses before it is parsed.
					int number = ColorCodec.ParseInt(name.Substring(baseName.Length).Trim(new char[] { ' ', '(', ')' }));
					if (number > highest)
					{
						highest = number;
					}
				}
			}
		}
		if (highest < 0)
		{
			return baseName;
		}
		StringBuilder builder = new StringBuilder();
		builder.Append(baseName);
		builder.Append(StringPool.Lookup(-187836612));
		builder.Append(highest + 1);
		builder.Append(')');
		return builder.ToString();
	}

	/// <summary>
	/// Adds one new sheet per item name of the field. Each sheet gets a copy of this graphic at the
	/// same position, with the copy's first DataFields() entry set to that item's index, and the
	/// copy is then refreshed. A null field does nothing.
	/// </summary>
	public void ExpandPages(ColumnInfo5 field)
	{
		if (field == null)
		{
			return;
		}
		Workbook3 sheets = GetSheetList();
		string[] itemNames = field.GetItemNames();
		int count = itemNames.Length;
		// The source is updated once, before any copy is made.
		RefreshSource();
		for (int i = 0; i < count; i++)
		{
			string sheetName = GetUniqueSheetName(sheets, itemNames[i]);
			Worksheet3 sheet = sheets.AddSheet(sheetName);
			sheet.ApplyViewSettings(GetSheet().GetViewSettings());
			string cellName = GetCellName();
			int fieldIndex = field.GetIndex();
			// Joins the cell name, the field index and the loop index to give each copy its own
			// graphic name.
			string graphicName = string.Concat(cellName, fieldIndex.ToString(), i.ToString());
			int index = sheet.GetGraphics().AddAtAddress(this, StringPool.Lookup(-187815492), graphicName);
			SheetGraphic copy = sheet.GetGraphics()[index];
			CopyContext context = new CopyContext();
			// Mode 0 keeps the copy at the same coordinates as this graphic.
			copy.CopyFrom(this, context, 0, 0);
			// The embedded flag stays set only while the copy refreshes, and is then cleared.
			copy.SetEmbeddedFlag(true);
			copy.DataFields()[0].SetBaseItem((short)i);
			copy.Refresh();
			copy.SetEmbeddedFlag(false);
		}
	}

	/// <summary>
	/// Does nothing when there is no data store or no field of that name.
	/// </summary>
	public void ExpandPages(string name)
	{
		if (DataFields() == null || DataFields().Find(name) == null)
		{
			return;
		}
		ExpandPages(DataFields().Find(name));
	}

	/// <summary>
	/// Does nothing when the index is at or past the count; a negative index is not checked here.
	/// </summary>
	public void ExpandPages(int index)
	{
		if (DataFields() == null || index >= DataFields().GetCount())
		{
			return;
		}
		ExpandPages(DataFields()[index]);
	}

	/// <summary>
	/// Copies state from source into this graphic. mode 0 keeps the source position, mode 1 moves
	/// the rows to start at offset, and mode 2 moves the columns to start at offset. Any other mode
	/// leaves the coordinates as they are.
	/// </summary>
	internal void CopyFrom(SheetGraphic source, CopyContext context, int mode, int offset)
	{
		// A source with location records gets only those records copied, byte by byte, and nothing
		// else.
		if (source.LocationRecords != null)
		{
			LocationRecords = new ArrayList();
			IEnumerator recordEnumerator = source.LocationRecords.GetEnumerator();
			try
			{
				while (recordEnumerator.MoveNext())
				{
					byte[] record = (byte[])recordEnumerator.Current;
					byte[] recordCopy = new byte[record.Length];
					Array.Copy(record, recordCopy, recordCopy.Length);
					LocationRecords.Add(recordCopy);
				}
			}
			finally
			{
				if (recordEnumerator is IDisposable disposable)
				{
					disposable.Dispose();
				}
			}
			return;
		}
		// Reads this graphic's IsComputed before it is overwritten from the source below. The
		// entries are rebuilt from the source keys.
		if (IsComputed)
		{
			if (source.Columns != null)
			{
				Columns = new List<DataRow2>(source.Columns.Count);
				foreach (DataRow2 row in source.Columns)
				{
					Columns.Add(new DataRow2(row.Keys, true, null));
				}
			}
			if (source.Rows != null)
			{
				Rows = new List<DataRow2>(source.Rows.Count);
				foreach (DataRow2 row in source.Rows)
				{
					Rows.Add(new DataRow2(row.Keys, true, null));
				}
			}
		}
		if (source.CommentItems != null && source.CommentItems.Count != 0)
		{
			CommentItems = new Comments(this);
			CommentItems.CopyFrom(source.CommentItems, context);
		}
		// Appearance, entries, links and the style are copied before the scalar settings that
		// follow.
		CopyStyleFrom(source, context);
		Caption = source.Caption;
		Alias = source.Alias;
		Comment = source.Comment;
		Width = source.Width;
		Rotation = source.Rotation;
		Height = source.Height;
		ZOrder = source.ZOrder;
		RowsVisible = source.RowsVisible;
		ColumnsVisible = source.ColumnsVisible;
		HeadersVisible = source.HeadersVisible;
		TotalsVisible = source.TotalsVisible;
		IsGrouped = source.IsGrouped;
		IsNested = source.IsNested;
		IsDrawn = source.IsDrawn;
		IsSelectable = source.IsSelectable;
		IsPrintable = source.IsPrintable;
		Description = source.GetDescription();
		AltText = source.GetAltText();
		Revision = source.Revision;
		IsAutoFit = source.IsAutoFit;
		IsCollapsible = source.GetCollapsible();
		SetSpacing(source.GetSpacing());
		CachedRow = source.CachedRow;
		CachedColumn = source.CachedColumn;
		// Example for mode 1: source Left 5, Right 18, DataLeft 6 and offset 20 give Left 20,
		// Right 33 and DataLeft 21, with the columns unchanged.
		switch (mode)
		{
		case 0:
			Left = source.Left;
			Top = source.Top;
			Right = source.Right;
			Bottom = source.Bottom;
			DataTop = source.DataTop;
			DataLeft = source.DataLeft;
			InnerLeft = source.InnerLeft;
			break;
		case 1:
			Left = offset;
			Top = source.Top;
			Right = source.Right + offset - source.Left;
			Bottom = source.Bottom;
			DataTop = source.DataTop;
			DataLeft = source.DataLeft + offset - source.Left;
			InnerLeft = source.InnerLeft + offset - source.Left;
			break;
		case 2:
			Left = source.Left;
			Top = offset;
			Right = source.Right;
			Bottom = source.Bottom + offset - source.Top;
			DataTop = source.DataTop + offset - source.Top;
			DataLeft = source.DataLeft;
			InnerLeft = source.InnerLeft;
			break;
		}
		IsSuppressed = source.IsSuppressed;
		LockFlags = source.LockFlags;
		SetOptionOne(source.IsOptionOne());
		SetOptionTwo(source.IsOptionTwo());
		SetOptionThree(source.IsOptionThree());
		SetOptionFour(source.IsOptionFour());
		SetOptionFive(source.IsOptionFive());
		IsModified = source.IsModified;
		IsMarked = source.IsMarked;
		IsLocked = source.IsLocked;
		Title = source.Title;
		Subject = source.Subject;
		IsEmbedded = source.IsEmbedded;
		IsPinned = source.IsPinned;
		SortOrder = source.SortOrder;
		IsSorted = source.IsSorted;
		Depth = source.Depth;
		IsExpandable = source.IsExpandable;
		IsEnabled = source.IsEnabled;
		IsMerged = source.IsMerged;
		IsOverridden = source.IsOverridden;
		IsLinked = source.IsLinked;
		Label = source.Label;
		Subtitle = source.Subtitle;
		// The source entry is imported into this workbook's caches, so the copy refers to a cache
		// in the target workbook.
		Source = GetSheetList().GetCaches().Import(source.Source, GetSheet(), context);
		Fields = new StyleRecord2(this, source.GetCellName());
		// The fields are copied only when the new record's AllFields() is not empty.
		if (AllFields().GetCount() > 0)
		{
			Fields.CopyFrom(source.Fields, context);
		}
		Flags = new SectionHeader2(this);
		Flags.CopyFrom(source.Flags);
		Settings = new Properties();
		Settings.CopyFrom(source.Settings);
		// Copies into the existing notifier, so this graphic's ChangeNotifier must not be null.
		ChangeNotifier.CopyFrom(source.ChangeNotifier);
		IsComputed = source.IsComputed;
		// Clears the cached builder so that it is rebuilt from the copied state.
		Builder = null;
		if (source.LeftItems != null)
		{
			LeftItems = new ArrayList();
			int leftCount = source.LeftItems.Count;
			for (int i = 0; i < leftCount; i++)
			{
				RecordBase3 record = new RecordBase3(0);
				record.CopyFrom((RecordBase3)source.LeftItems[i]);
				LeftItems.Add(record);
			}
		}
		if (source.RightItems != null)
		{
			RightItems = new ArrayList();
			int rightCount = source.RightItems.Count;
			for (int j = 0; j < rightCount; j++)
			{
				RecordBase3 record2 = new RecordBase3(0);
				record2.CopyFrom((RecordBase3)source.RightItems[j]);
				RightItems.Add(record2);
			}
		}
		if (source.TopItems != null)
		{
			TopItems = new ArrayList();
			int topCount = source.TopItems.Count;
			for (int k = 0; k < topCount; k++)
			{
				RecordBase3 record3 = new RecordBase3(0);
				record3.CopyFrom((RecordBase3)source.TopItems[k]);
				TopItems.Add(record3);
			}
		}
		if (source.BottomItems != null)
		{
			BottomItems = new ArrayList();
			int bottomCount = source.BottomItems.Count;
			for (int l = 0; l < bottomCount; l++)
			{
				RecordBase3 record4 = new RecordBase3(0);
				record4.CopyFrom((RecordBase3)source.BottomItems[l]);
				BottomItems.Add(record4);
			}
		}
		if (source.ExtraItems != null)
		{
			ExtraItems = new ArrayList();
			int extraCount = source.ExtraItems.Count;
			for (int m = 0; m < extraCount; m++)
			{
				RecordBase3 record5 = new RecordBase3(0);
				record5.CopyFrom((RecordBase3)source.ExtraItems[m]);
				ExtraItems.Add(record5);
			}
		}
		if (source.RawRecords != null)
		{
			RawRecords = new ArrayList();
			IEnumerator enumerator = source.RawRecords.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					byte[] data = (byte[])enumerator.Current;
					byte[] dataCopy = new byte[data.Length];
					Array.Copy(data, dataCopy, dataCopy.Length);
					RawRecords.Add(dataCopy);
				}
			}
			finally
			{
				if (enumerator is IDisposable disposable)
				{
					disposable.Dispose();
				}
			}
		}
		// ExtendedItems is the last list copied, so a null list simply ends the method.
		if (source.ExtendedItems == null)
		{
			return;
		}
		ExtendedItems = new ArrayList();
		int extendedCount = source.ExtendedItems.Count;
		for (int n = 0; n < extendedCount; n++)
		{
			RecordBase3 record6 = new RecordBase3(0);
			record6.CopyFrom((RecordBase3)source.ExtendedItems[n]);
			ExtendedItems.Add(record6);
		}
	}

	/// <summary>
	/// True only when headers are shown and the kind is Report1..Table5 or Table7, which relies on
	/// the enum's order.
	/// </summary>
	internal bool UsesHeaderLayout()
	{
		if (!ShowHeaders)
		{
			return false;
		}
		ChartType3 kind = GetKind();
		if ((kind >= ChartType3.Report1 && kind <= ChartType3.Table5) || kind == ChartType3.Table7)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Marks the layout as computed, then recalculates with a new builder that is not stored in
	/// Builder. Recalculation happens only when Source and its elements are not null.
	/// </summary>
	internal void Compute()
	{
		IsComputed = true;
		ChartSeriesBuilder builder = new ChartSeriesBuilder(this);
		if (Source != null && Source.GetElements() != null)
		{
			EvalContext context = new EvalContext(GetSheet(), ContextKind.UnderFormulaDeep, new CalculationOptions());
			builder.Recalculate(context);
			context.Dispose();
		}
	}

	/// <summary>
	/// Turns an item definition into a cell value. Null gives the empty sentinel, a date becomes a
	/// serial number under the workbook's 1904 setting, a zero number reuses NumberValue.Zero, and
	/// an unknown kind gives null.
	/// </summary>
	internal Cell2 ToValue(ColumnDef definition)
	{
		if (definition == null)
		{
			return ArgumentSentinels.Empty2;
		}
		switch (definition.GetKind())
		{
		case ValueKind6.Boolean:
			if (definition.GetBoolean())
			{
				return BoolValue.True;
			}
			return BoolValue.False;
		case ValueKind6.DateTime:
		{
			double serial = DateConverter3.ToSerial(definition.GetDate(), Owner.Sheet.GetWorkbook().GetSettings().IsDate1904());
			if (serial == 0.0)
			{
				return NumberValue.Zero;
			}
			return new NumberValue(serial);
		}
		case ValueKind6.Number:
		{
			double number = definition.GetNumber();
			if (number == 0.0)
			{
				return NumberValue.Zero;
			}
			return new NumberValue(number);
		}
		case ValueKind6.String:
			return new SortKey(definition.GetText());
		case ValueKind6.Error:
			return ErrorValue.FromCode(definition.GetErrorCode());
		case ValueKind6.Null:
			return ArgumentSentinels.Empty2;
		default:
			return null;
		}
	}

	/// <summary>
	/// Compares a definition's value with the comparison's right operand. When a text right side
	/// did not match a numeric left value, it retries with the number's text form parsed through
	/// ValueFactory2.
	/// </summary>
	private bool Matches(ComparisonBuilder comparison, ColumnDef definition, EvalContext context)
	{
		comparison.SetLeft(ToValue(definition));
		Cell2 result = comparison.Evaluate(context);
		if (result.DataType() == ValueKind4.Boolean && ((BoolValue)(object)result).GetValue())
		{
			return true;
		}
		if (comparison.GetRight().DataType() == ValueKind4.String && comparison.GetLeft().DataType() == ValueKind4.Double)
		{
			comparison.SetLeft(ValueFactory2.QuavaLiobjectToResult(definition.GetNumber().ToString(), context));
			Cell2 result2 = comparison.Evaluate(context);
			if (result2.DataType() == ValueKind4.Boolean && ((BoolValue)(object)result2).GetValue())
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Reads the arguments from index 2 onward as (field name, item value) pairs. It stores each
	/// matched item's index in the row-key or column-key slot 4 plus the field's index. It fails
	/// when a field is unknown, is not in the row or column area, has no items, or has no matching
	/// item.
	/// </summary>
	private bool ResolveKeys(Cell2[] args, EvalContext context, int[] rowKeys, int[] columnKeys, int dataIndex)
	{
		ComparisonBuilder comparison = ComparisonBuilder.Create();
		for (int i = 2; i < args.Length; i += 2)
		{
			string text = args[i].Normalize(context).Text();
			ColumnInfo5 field = AllFields().FindByName(text);
			if (field == null)
			{
				return false;
			}
			if (field.Area != LayoutMode.Row && field.Area != LayoutMode.Column)
			{
				return false;
			}
			if (field.Items == null || field.GetItems().GetCount() == 0)
			{
				return false;
			}
			comparison.SetRight(args[i + 1]);
			bool found = false;
			// The first matching item wins, and the remaining items are not checked.
			for (int j = 0; j < field.Items.GetCount(); j++)
			{
				ColumnDef definition = field.Items[j].GetDefinition();
				if (!Matches(comparison, definition, context))
				{
					continue;
				}
				found = true;
				int fieldIndex = field.GetIndex();
				if (field.Area == LayoutMode.Row)
				{
					rowKeys[4 + fieldIndex] = j;
					break;
				}
				columnKeys[4 + fieldIndex] = j;
				break;
			}
			if (!found)
			{
				return false;
			}
		}
		// The active field's slot is given the data-field index, so entries for that data field
		// can be matched by position.
		int activeIndex = -1;
		if (ActiveFieldItem() != null)
		{
			activeIndex = ActiveFieldItem().GetIndex();
			if (ActiveFieldItem().Area == LayoutMode.Row)
			{
				rowKeys[4 + activeIndex] = dataIndex;
			}
			else
			{
				columnKeys[4 + activeIndex] = dataIndex;
			}
		}
		return true;
	}

	/// <summary>
	/// Returns the index of the single entry whose keys match, or -1 when there is no match or more
	/// than one. Unset keys are -1. A trailing -1 asks for a subtotal entry, and no keys at all
	/// asks for the grand total. With no entries and no fields, it returns 0.
	/// </summary>
	private int FindRowIndex(List<DataRow2> rows, int[] keys, CacheItemStore fields)
	{
		if (rows.Count == 0 && fields.GetCount() == 0)
		{
			return 0;
		}
		int start = 4;
		// A -1 in the last slot means the innermost field is left open, so a subtotal entry is
		// wanted.
		bool matchSubtotal = keys[keys.Length - 1] == -1;
		bool grandOnly = false;
		int keyCount = 0;
		int lastKeyField = -1;
		int activeIndex = -1;
		int lastKey = -1;
		for (int i = start; i < keys.Length; i++)
		{
			if (keys[i] != -1)
			{
				lastKey = i;
				lastKeyField = i - start;
				keyCount++;
			}
		}
		// When the active field sits in this area, a single field means a plain entry, and a
		// single given key means the grand total.
		if (ActiveFieldItem() != null && ActiveFieldItem().Area == fields.GetArea())
		{
			activeIndex = ActiveFieldItem().GetIndex();
			if (fields.GetCount() == 1)
			{
				matchSubtotal = false;
			}
			else if (keyCount == 1)
			{
				grandOnly = true;
			}
		}
		else if (keyCount == 0 && fields.GetCount() != 0)
		{
			grandOnly = true;
		}
		// A grand-total lookup fails at once when the totals for this area are switched off.
		if (grandOnly)
		{
			if ((fields.GetArea() == LayoutMode.Row && !ShowRowTotals()) || (fields.GetArea() == LayoutMode.Column && !ShowColumnTotals()))
			{
				return -1;
			}
		}
		else if (matchSubtotal && keyCount > 0)
		{
			// A subtotal is not used when its item is hidden or its non-column field is compact
			// and outlined. Otherwise the field needs exactly one subtotal, or the lookup fails.
			ColumnInfo5 field = fields[lastKeyField];
			if (field != ActiveFieldItem())
			{
				if (field.GetItems()[keys[start + lastKeyField]].IsHidden())
				{
					matchSubtotal = false;
				}
				else if (field.Area != LayoutMode.Column && field.IsCompact() && field.IsOutline())
				{
					matchSubtotal = false;
				}
				if (matchSubtotal && field.GetSubtotalCount() != 1)
				{
					return -1;
				}
			}
		}
		int found = -1;
		int[] rowKeys = new int[keys.Length];
		for (int j = 0; j < rows.Count; j++)
		{
			DataRow2 row = rows[j];
			int[] source = row.Keys;
			if (row.GetKind() == ActionKind.Empty)
			{
				continue;
			}
			bool isGrandTotal = row.IsGrandTotal();
			bool isSubtotal = row.IsSubtotal();
			int offset = source[0];
			// Copies the entry's keys from slot 4 plus Keys[0] onward. Slots before that keep the
			// values of earlier entries, so each entry stores only the keys that follow that
			// offset.
			Array.Copy(source, start + offset, rowKeys, start + offset, source.Length - (start + offset));
			if (grandOnly)
			{
				if (!isGrandTotal)
				{
					continue;
				}
			}
			else if (isGrandTotal || matchSubtotal != isSubtotal || row.GetLevel() != lastKeyField + 1)
			{
				continue;
			}
			bool matches = true;
			for (int k = start; k <= lastKey; k++)
			{
				if (keys[k] == -1)
				{
					continue;
				}
				// In grand-total and subtotal lookups, the active field's slot is compared with
				// the entry's item index instead of its copied keys.
				if (activeIndex != -1 && k == activeIndex + start)
				{
					if (grandOnly)
					{
						if (isGrandTotal && row.GetItemIndex() == keys[k])
						{
							continue;
						}
						matches = false;
						break;
					}
					if (matchSubtotal)
					{
						if (isSubtotal && row.GetItemIndex() == keys[k])
						{
							continue;
						}
						matches = false;
						break;
					}
					if (rowKeys[k] == keys[k])
					{
						continue;
					}
					matches = false;
					break;
				}
				if (rowKeys[k] != keys[k])
				{
					matches = false;
					break;
				}
			}
			// A second matching entry makes the result ambiguous, which returns -1.
			if (matches)
			{
				if (found != -1)
				{
					return -1;
				}
				found = j;
			}
		}
		return found;
	}

	/// <summary>
	/// Returns the value at the cell that the field/item arguments select for the named data field.
	/// Returns null for an unknown data field, and an invalid-reference error when any key or entry
	/// lookup fails. Computes the layout first if needed.
	/// </summary>
	internal Cell2 GetData(string name, Cell2[] args, EvalContext context)
	{
		int dataIndex = PageFields().IndexOf(name);
		if (dataIndex == -1)
		{
			return null;
		}
		if (!IsComputed)
		{
			Compute();
		}
		int start = 4;
		// Both key arrays start with four reserved slots, followed by -1 for each field in the
		// area.
		int[] rowKeys = new int[start + RowFields().GetCount()];
		for (int i = 0; i < RowFields().GetCount(); i++)
		{
			rowKeys[start + i] = -1;
		}
		int[] columnKeys = new int[4 + ColumnFields().GetCount()];
		for (int j = 0; j < ColumnFields().GetCount(); j++)
		{
			columnKeys[start + j] = -1;
		}
		if (!ResolveKeys(args, context, rowKeys, columnKeys, dataIndex))
		{
			return ErrorValue.InvalidReference;
		}
		// Row keys are matched against the Columns entries and column keys against the Rows
		// entries.
		int rowOffset = FindRowIndex(Columns, rowKeys, RowFields());
		if (rowOffset == -1)
		{
			return ErrorValue.InvalidReference;
		}
		int columnOffset = FindRowIndex(Rows, columnKeys, ColumnFields());
		if (columnOffset == -1)
		{
			return ErrorValue.InvalidReference;
		}
		// For example, DataLeft 6 with a row offset of 2 and DataTop 3 with a column offset of 1
		// reads the cell at row 8, column 4.
		int row = DataLeft + rowOffset;
		int column = DataTop + columnOffset;
		return ValueFactory2.ResolveCellValue(GetSheet().GetCells(), row, column, true, context);
	}

	/// <summary>
	/// Removes the field from the list of all fields and from its area store. A field outside the
	/// four areas that has a data copy removes that copy by name from the data store.
	/// </summary>
	internal void RemoveField(ColumnInfo5 field)
	{
		Builder = null;
		Fields.runs.Items.Remove(field);
		switch (field.Area)
		{
		case LayoutMode.Data:
			Fields.underlineRuns.Items.Remove(field);
			break;
		case LayoutMode.Row:
			Fields.italicRuns.Items.Remove(field);
			break;
		case LayoutMode.Column:
			Fields.boldRuns.Items.Remove(field);
			break;
		case LayoutMode.Page:
			Fields.strikeRuns.Items.Remove(field);
			break;
		default:
			if (field.HasDataCopy())
			{
				Fields.underlineRuns.Items.Remove(Fields.underlineRuns.Find(field.GetName()));
			}
			break;
		}
		// Once fewer than two data entries remain, the active field item is also taken out of its
		// row or column store.
		if (Fields.underlineRuns.GetCount() < 2 && ActiveFieldItem() != null)
		{
			if (ActiveFieldItem().Area == LayoutMode.Column)
			{
				Fields.boldRuns.Items.Remove(ActiveFieldItem());
			}
			else
			{
				Fields.italicRuns.Items.Remove(ActiveFieldItem());
			}
		}
	}

	/// <summary>
	/// The active item is checked first, so a name that matches it adds that object. Otherwise the
	/// first field in AllFields with the name is added, and an unknown name does nothing.
	/// </summary>
	public void AddField(LayoutMode mode, string name)
	{
		if (ActiveFieldItem() != null && name == ActiveFieldItem().GetName())
		{
			AddField(mode, ActiveFieldItem());
			return;
		}
		int i = 0;
		for (int count = AllFields().GetCount(); i < count; i++)
		{
			if (AllFields()[i].GetName() == name)
			{
				AddField(mode, AllFields()[i]);
				break;
			}
		}
	}

	public void AddField(LayoutMode mode, int index)
	{
		AddField(mode, AllFields()[index]);
	}

	/// <summary>
	/// Ignores a null field or the Invalid mode. It throws when a data-only field is aimed at any
	/// area other than Data.
	/// </summary>
	public void AddField(LayoutMode mode, ColumnInfo5 field)
	{
		Builder = null;
		if (field != null && mode != LayoutMode.Invalid)
		{
			if (field.IsDataOnly() && mode != LayoutMode.Data)
			{
				throw new ArgumentException(StringPool.Lookup(-188060377));
			}
			GetFields(mode).Append(field);
		}
	}

	public int PlaceField(LayoutMode mode, string name)
	{
		int i = 0;
		for (int count = AllFields().GetCount(); i < count; i++)
		{
			if (AllFields()[i].GetName() == name)
			{
				return PlaceField(mode, AllFields()[i]);
			}
		}
		return -1;
	}

	public int PlaceField(LayoutMode mode, int index)
	{
		return PlaceField(mode, AllFields()[index]);
	}

	/// <summary>
	/// Like AddField, but returns the index from the area store's Add, or -1 for the Invalid mode.
	/// </summary>
	public int PlaceField(LayoutMode mode, ColumnInfo5 field)
	{
		Builder = null;
		if (mode != LayoutMode.Invalid)
		{
			if (field.IsDataOnly() && mode != LayoutMode.Data)
			{
				throw new ArgumentException(StringPool.Lookup(-188060407));
			}
			return GetFields(mode).Add(field);
		}
		return -1;
	}

	/// <summary>
	/// Registers the calculated field on the source. When addToData is true, it places the source's
	/// last field index in the data area, or the last field of the record when that index is
	/// negative.
	/// </summary>
	public void AddCalculatedField(string name, string formula, bool addToData)
	{
		Builder = null;
		Source.Rename(name, formula);
		if (addToData)
		{
			if (Source.LastFieldIndex >= 0)
			{
				PlaceField(LayoutMode.Data, Source.LastFieldIndex);
			}
			else
			{
				PlaceField(LayoutMode.Data, Fields.runs.GetCount() - 1);
			}
		}
	}

	public void AddCalculatedField(string name, string formula)
	{
		AddCalculatedField(name, formula, true);
	}

	/// <summary>
	/// Row and Column map to RowFields and ColumnFields, Page maps to DataFields (strikeRuns), Data
	/// maps to PageFields (underlineRuns), and Invalid maps to all fields. Any other value throws.
	/// </summary>
	public CacheItemStore GetFields(LayoutMode mode)
	{
		return mode switch
		{
			LayoutMode.Row => RowFields(), 
			LayoutMode.Column => ColumnFields(), 
			LayoutMode.Page => DataFields(), 
			LayoutMode.Data => PageFields(), 
			LayoutMode.Invalid => AllFields(), 
			_ => throw new ArgumentException(StringPool.Lookup(-188060223)), 
		};
	}

	public CacheItemStore ColumnFields()
	{
		return Fields.boldRuns;
	}

	public CacheItemStore RowFields()
	{
		return Fields.italicRuns;
	}

	public CacheItemStore DataFields()
	{
		return Fields.strikeRuns;
	}

	public CacheItemStore PageFields()
	{
		return Fields.underlineRuns;
	}

	public ColumnInfo5 ActiveFieldItem()
	{
		return SelectedField;
	}

	public CacheItemStore AllFields()
	{
		return Fields.runs;
	}

	public Comments CommentCollection()
	{
		return CommentItems;
	}

	internal int ColumnCount()
	{
		if (Columns != null)
		{
			return Columns.Count;
		}
		return 0;
	}

	internal int RowCount()
	{
		if (Rows != null)
		{
			return Rows.Count;
		}
		return 0;
	}

	/// <summary>
	/// Covers rows Left..DataLeft-1 and columns DataTop..Bottom, narrowed to the single column
	/// DataTop when there are no column fields. With the default footprint of Left 5, DataLeft 6,
	/// DataTop 3 and Bottom 8, this is row 5, columns 3..8.
	/// </summary>
	public CellRange6 HeaderBounds()
	{
		if (!IsComputed)
		{
			Compute();
		}
		CellRange6 range = default(CellRange6);
		range.FirstRow = Left;
		range.LastRow = DataLeft - 1;
		range.FirstColumn = DataTop;
		range.LastColumn = (ColumnFields().GetCount() == 0) ? DataTop : Bottom;
		return range;
	}

	/// <summary>
	/// Covers rows DataLeft..Right and columns Top..DataTop-1. With no row fields it shrinks to row
	/// DataLeft and column DataTop. With the default footprint this is rows 6..18, column 2.
	/// </summary>
	public CellRange6 ValueBounds()
	{
		if (!IsComputed)
		{
			Compute();
		}
		CellRange6 range = default(CellRange6);
		range.FirstRow = DataLeft;
		range.LastRow = (RowFields().GetCount() == 0) ? DataLeft : Right;
		range.FirstColumn = Top;
		range.LastColumn = (RowFields().GetCount() == 0) ? DataTop : (DataTop - 1);
		return range;
	}

	/// <summary>
	/// Takes rows from just after the header's last row to the values' last row, and the header's
	/// column span. With the default footprint this is rows 6..18, columns 3..8.
	/// </summary>
	public CellRange6 FullBounds()
	{
		CellRange6 header = HeaderBounds();
		CellRange6 values = ValueBounds();
		return new CellRange6
		{
			FirstRow = header.LastRow + 1,
			FirstColumn = header.FirstColumn,
			LastRow = values.LastRow,
			LastColumn = header.LastColumn
		};
	}

	/// <summary>
	/// Reads the footprint from the first location record when one exists, using 16-bit values at
	/// byte offsets 4, 6, 8 and 12. Otherwise it recalculates embedded graphics that have source
	/// elements, then reports the stored coordinates.
	/// </summary>
	public CellRange6 GetBounds()
	{
		CellRange6 result = default(CellRange6);
		if (HasLocationRecords())
		{
			byte[] record = (byte[])LocationRecords[0];
			result.FirstRow = BitConverter.ToUInt16(record, 4);
			result.LastRow = BitConverter.ToUInt16(record, 6);
			result.FirstColumn = BitConverter.ToUInt16(record, 8);
			result.LastColumn = BitConverter.ToUInt16(record, 12);
			return result;
		}
		if (IsEmbeddedFlag() && Source.GetElements() != null)
		{
			if (Builder == null)
			{
				Builder = new ChartSeriesBuilder(this);
			}
			EvalContext context = new EvalContext(GetSheet(), ContextKind.UnderFormulaDeep, new CalculationOptions());
			Builder.Recalculate(context);
			context.Dispose();
		}
		result.FirstRow = Left;
		result.FirstColumn = Top;
		result.LastRow = Right;
		result.LastColumn = Bottom;
		return result;
	}

	/// <summary>
	/// Moves the first row up by the page-field count plus one, and clamps it at 0. For example,
	/// Left 3 with 4 page fields gives 3 - 5 = -2, which becomes 0.
	/// </summary>
	public CellRange6 GetOffsetBounds()
	{
		int pageRows = ((Fields.strikeRuns.GetCount() != 0) ? (Fields.strikeRuns.GetCount() + 1) : 0);
		int firstRow = Left - pageRows;
		int clampedRow = ((firstRow > 0) ? firstRow : 0);
		return GetBounds() with
		{
			FirstRow = clampedRow
		};
	}

	/// <summary>
	/// Moves the top-left cell to (row, column) and shifts every derived coordinate by the same
	/// amount. For example, from Left 5 and Top 2, Move(10, 4) shifts rows by 5 and columns by 2,
	/// giving Right 23, DataLeft 11, Bottom 10 and DataTop 5.
	/// </summary>
	public void Move(int row, int column)
	{
		FormatUtilities.ValidateRow(row);
		FormatUtilities.ValidateColumn(column);
		int rowShift = row - Left;
		// The column shift and the new Top are cast to short.
		short columnShift = (short)(column - Top);
		Left = row;
		Top = (short)column;
		DataLeft += rowShift;
		InnerLeft += rowShift;
		DataTop += columnShift;
		Bottom += columnShift;
		Right += rowShift;
	}

	public void MoveTo(string cellName)
	{
		DateConverter3.ParseCell(cellName, out var row, out var column);
		Move(row, column);
	}

	/// <summary>
	/// Bits 1, 2 and 8 of Fields hold row totals, column totals and the layout flag.
	/// </summary>
	public bool ShowRowTotals()
	{
		return Fields.HasFlag(1);
	}

	public void SetShowRowTotals(bool value)
	{
		Fields.SetFlag(value, 1);
	}

	public bool GetSuppressed()
	{
		return IsSuppressed;
	}

	/// <summary>
	/// Turning suppression on also hides rows and columns; turning it off restores neither.
	/// </summary>
	public void SetSuppressed(bool value)
	{
		Builder = null;
		IsSuppressed = value;
		if (value)
		{
			RowsVisible = false;
			ColumnsVisible = false;
		}
	}

	public bool ShowColumnTotals()
	{
		return Fields.HasFlag(2);
	}

	public void SetShowColumnTotals(bool value)
	{
		Fields.SetFlag(value, 2);
	}

	/// <summary>
	/// In Flags, the bits 1, 2, 4, 8, 16, 32, 64 and 128 hold errors, merge labels, preserve
	/// formatting, item labels, drop zones, empty rows, drill and nulls. Each setter changes only
	/// its own bit.
	/// </summary>
	public bool ShowDrill()
	{
		return Flags.HasFlag(64);
	}

	public void SetShowDrill(bool value)
	{
		Flags.SetFlag(value, 64);
	}

	/// <summary>
	/// A missing author reads back as an empty string.
	/// </summary>
	public string GetAuthor()
	{
		if (Flags.Author == null)
		{
			return string.Empty;
		}
		return Flags.Author;
	}

	public void SetAuthor(string value)
	{
		Flags.Author = value;
	}

	public bool ShowEmptyRows()
	{
		return Flags.HasFlag(32);
	}

	public void SetShowEmptyRows(bool value)
	{
		Flags.SetFlag(value, 32);
	}

	/// <summary>
	/// Compares the stored name with two pooled marker names. The first marker always returns the
	/// workbook default style's font name. The second returns that default only when it differs
	/// from the first marker, and otherwise returns the stored name.
	/// </summary>
	public string GetFontName()
	{
		string fontName = Fields.fontName;
		if (fontName == StringPool.Lookup(-187699550))
		{
			return GetWorkbook().GetSettings().GetDefaultStyle().GetFont()
				.GetName();
		}
		if (fontName == StringPool.Lookup(-187788023))
		{
			string defaultName = GetWorkbook().GetSettings().GetDefaultStyle().GetFont()
				.GetName();
			if (defaultName != StringPool.Lookup(-187699550))
			{
				return defaultName;
			}
			return fontName;
		}
		return fontName;
	}

	public void SetFontName(string value)
	{
		Fields.fontName = value;
	}

	/// <summary>
	/// A missing title reads back as an empty string.
	/// </summary>
	public string GetTitle()
	{
		if (Flags.Title != null)
		{
			return Flags.Title;
		}
		return string.Empty;
	}

	public void SetTitle(string value)
	{
		Flags.Title = value;
	}

	public bool IsCustomLayout()
	{
		return Fields.HasFlag(8);
	}

	/// <summary>
	/// Turning the flag off also resets the kind to Classic, which rebuilds the field layouts
	/// through SetKind.
	/// </summary>
	public void SetCustomLayout(bool value)
	{
		Fields.SetFlag(value, 8);
		if (!value)
		{
			SetKind(ChartType3.Classic);
		}
	}

	/// <summary>
	/// Reads and writes the same Fields bit 8 as IsCustomLayout, but SetLayoutFlag leaves the kind
	/// unchanged.
	/// </summary>
	public bool IsLayoutFlagSet()
	{
		return Fields.HasFlag(8);
	}

	public void SetLayoutFlag(bool value)
	{
		Fields.SetFlag(value, 8);
	}

	/// <summary>
	/// Relies on the enum's order: every kind up to Classic, and Table1 through Table10, count as
	/// tabular.
	/// </summary>
	internal bool IsTabularKind()
	{
		ChartType3 kind = Display.GetKind();
		if (kind <= ChartType3.Classic || (kind >= ChartType3.Table1 && kind <= ChartType3.Table10))
		{
			return true;
		}
		return false;
	}

	public ChartType3 GetKind()
	{
		return Display.GetKind();
	}

	/// <summary>
	/// Sets the kind, marks the layout as not computed, drops the builder, and rewrites each
	/// field's layout flags for the kind. With more than one row field, it shows headers on the
	/// first row field, or on every row field but the last for Report6, Report10, Report4, Report5
	/// and Report7.
	/// </summary>
	public void SetKind(ChartType3 kind)
	{
		Builder = null;
		IsComputed = false;
		Display.SetKind(kind);
		// The header updates repeat once per field, which gives the same result each time.
		for (int i = 0; i < AllFields().GetCount(); i++)
		{
			FieldLayout layout = AllFields()[i].Layout;
			switch (kind)
			{
			case ChartType3.Report1:
			case ChartType3.Report3:
			case ChartType3.Report9:
				layout.Flags = 160;
				if (RowFields().GetCount() > 1)
				{
					RowFields()[0].SetShowHeader(true);
				}
				break;
			case ChartType3.Report6:
			case ChartType3.Report10:
				layout.Flags = 160;
				if (RowFields().GetCount() > 1)
				{
					for (int k = 0; k < RowFields().GetCount() - 1; k++)
					{
						RowFields()[k].SetShowHeader(true);
					}
				}
				break;
			case ChartType3.Report2:
			case ChartType3.Report8:
				layout.Flags = 32;
				if (RowFields().GetCount() > 1)
				{
					RowFields()[0].SetShowHeader(true);
				}
				break;
			case ChartType3.Report4:
			case ChartType3.Report5:
			case ChartType3.Report7:
				layout.Flags = 32;
				if (RowFields().GetCount() > 1)
				{
					for (int j = 0; j < RowFields().GetCount() - 1; j++)
					{
						RowFields()[j].SetShowHeader(true);
					}
				}
				break;
			case ChartType3.Table1:
			case ChartType3.Table2:
			case ChartType3.Table3:
			case ChartType3.Table4:
			case ChartType3.Table5:
			case ChartType3.Table7:
				layout.Flags = 0;
				if (RowFields().GetCount() > 1)
				{
					RowFields()[0].SetShowHeader(true);
				}
				break;
			default:
				break;
			}
		}
	}

	public bool IsHeaderShown()
	{
		return ShowHeaders;
	}

	/// <summary>
	/// Copies the value onto every row field's header setting.
	/// </summary>
	public void SetHeaderShown(bool value)
	{
		ShowHeaders = value;
		int count = RowFields().GetCount();
		for (int i = 0; i < count; i++)
		{
			RowFields()[i].SetShowHeader(value);
		}
	}

	public bool ShowDropZones()
	{
		return Flags.HasFlag(16);
	}

	public void SetShowDropZones(bool value)
	{
		Flags.SetFlag(value, 16);
	}

	public bool ShowItemLabels()
	{
		return Flags.HasFlag(8);
	}

	public void SetShowItemLabels(bool value)
	{
		Flags.SetFlag(value, 8);
	}

	public bool IsSelectionEnabled()
	{
		return IsSelectable;
	}

	public void SetSelectionEnabled(bool value)
	{
		IsSelectable = value;
	}

	public bool MergeLabels()
	{
		return Flags.HasFlag(2);
	}

	public void SetMergeLabels(bool value)
	{
		Flags.SetFlag(value, 2);
	}

	public bool PreserveFormatting()
	{
		return Flags.HasFlag(4);
	}

	public void SetPreserveFormatting(bool value)
	{
		Flags.SetFlag(value, 4);
	}

	public bool ShowTooltips()
	{
		return ShowTips;
	}

	public void SetShowTooltips(bool value)
	{
		ShowTips = value;
	}

	public bool DisplayErrors()
	{
		return Flags.HasFlag(1);
	}

	public void SetDisplayErrors(bool value)
	{
		Flags.SetFlag(value, 1);
	}

	public bool DisplayNulls()
	{
		return Flags.HasFlag(128);
	}

	public void SetDisplayNulls(bool value)
	{
		Flags.SetFlag(value, 128);
	}

	public string GetStyleFont()
	{
		if (Display.FontName == null)
		{
			return GetWorkbook().GetSettings().GetDefaultStyle().GetFontName();
		}
		return Display.FontName;
	}

	public void SetStyleFont(string value)
	{
		Display.FontName = value;
	}

	/// <summary>
	/// The compact option is Options bit 64 of Flags, set through HasOption and SetOption.
	/// </summary>
	public bool IsCompact()
	{
		return Flags.HasOption(64);
	}

	public void SetCompact(bool value)
	{
		Flags.SetOption(value, 64);
	}

	public bool GetAutoFit()
	{
		return IsAutoFit;
	}

	public void SetAutoFit(bool value)
	{
		IsAutoFit = value;
	}

	/// <summary>
	/// Maps Source.Anchor as follows: above 32500 gives the count mode, 0 gives the plain page
	/// mode, and anything else, or a missing source, gives Default.
	/// </summary>
	public SizeMode GetSizeMode()
	{
		if (Source != null)
		{
			if (Source.Anchor > 32500)
			{
				return SizeMode.OnlyContainRowColumnDataPageWithCount;
			}
			if (Source.Anchor == 0)
			{
				return SizeMode.OnlyContainRowColumnDataPage;
			}
			return SizeMode.Default;
		}
		return SizeMode.Default;
	}

	/// <summary>
	/// Writes 0, 1048576 or -1, so each value reads back as the same mode through GetSizeMode.
	/// Nothing happens without a source.
	/// </summary>
	public void SetSizeMode(SizeMode mode)
	{
		if (Source == null)
		{
			return;
		}
		switch (mode)
		{
		case SizeMode.OnlyContainRowColumnDataPage:
			Source.Anchor = 0;
			break;
		case SizeMode.OnlyContainRowColumnDataPageWithCount:
			Source.Anchor = 1048576;
			break;
		default:
			Source.Anchor = -1;
			break;
		}
	}

	public bool GetOverridden()
	{
		return IsOverridden;
	}

	/// <summary>
	/// Setting the flag also marks the graphic as modified; clearing it does not.
	/// </summary>
	public void SetOverridden(bool value)
	{
		IsOverridden = value;
		if (IsOverridden)
		{
			IsModified = true;
		}
	}

	public bool GetExpandable()
	{
		return IsExpandable;
	}

	public void SetExpandable(bool value)
	{
		IsExpandable = value;
	}

	public bool GetCollapsible()
	{
		return IsCollapsible;
	}

	public void SetCollapsible(bool value)
	{
		IsCollapsible = value;
	}

	public bool IsUndrawn()
	{
		return !IsDrawn;
	}

	/// <summary>
	/// Marking the graphic as drawn, by passing false, also marks it as modified.
	/// </summary>
	public void SetUndrawn(bool value)
	{
		IsDrawn = !value;
		if (IsDrawn)
		{
			IsModified = true;
		}
	}

	public bool GetGrouped()
	{
		return IsGrouped;
	}

	public void SetGrouped(bool value)
	{
		IsGrouped = value;
	}

	public bool GetNested()
	{
		return IsNested;
	}

	public void SetNested(bool value)
	{
		IsNested = value;
	}

	public bool GetMerged()
	{
		return IsMerged;
	}

	public void SetMerged(bool value)
	{
		IsMerged = value;
	}

	public bool GetLinked()
	{
		return IsLinked;
	}

	public void SetLinked(bool value)
	{
		IsLinked = value;
	}

	public string GetLabel()
	{
		return Label;
	}

	/// <summary>
	/// Setting the label or subtitle always marks the graphic as modified.
	/// </summary>
	public void SetLabel(string value)
	{
		Label = value;
		IsModified = true;
	}

	public string GetSubtitle()
	{
		return Subtitle;
	}

	public void SetSubtitle(string value)
	{
		Subtitle = value;
		IsModified = true;
	}

	public string GetCellName()
	{
		return Fields.name;
	}

	public void SetCellName(string value)
	{
		Fields.name = value;
	}

	public string GetAltText()
	{
		return AltText;
	}

	public void SetAltText(string value)
	{
		AltText = value;
	}

	/// <summary>
	/// 127 reads as 0, and any other stored value reads one higher. For example, SetZIndex(3)
	/// stores 2, which reads back as 3, and the default ZOrder of 1 reads as 2.
	/// </summary>
	public int GetZIndex()
	{
		if (ZOrder == 127)
		{
			return 0;
		}
		return ZOrder + 1;
	}

	public void SetZIndex(int value)
	{
		if (value == 0)
		{
			ZOrder = 127;
		}
		else
		{
			ZOrder = value - 1;
		}
	}

	public string GetDescription()
	{
		return Description;
	}

	public void SetDescription(string value)
	{
		Description = value;
	}

	public bool IsVisibleFlag()
	{
		return IsPrintable;
	}

	public void SetVisibleFlag(bool value)
	{
		IsPrintable = value;
	}

	public bool IsEnabledFlag()
	{
		return IsEnabled;
	}

	public void SetEnabledFlag(bool value)
	{
		IsEnabled = value;
	}

	private string GetSourceName()
	{
		return Flags.Source;
	}

	private void SetSourceName(string value)
	{
		Flags.Source = value;
	}

	private string GetConnection()
	{
		return Flags.Connection;
	}

	private void SetConnection(string value)
	{
		Flags.Connection = value;
	}

	private string GetChecksum()
	{
		return Flags.Checksum;
	}

	private void SetChecksum(string value)
	{
		Flags.Checksum = value;
	}

	/// <summary>
	/// The link collection is created the first time it is asked for.
	/// </summary>
	public Hyperlinks GetLinks()
	{
		if (Links == null)
		{
			Links = new Hyperlinks(this, GetSheet());
		}
		return Links;
	}

	/// <summary>
	/// Bit 0 of Options selects Balloon when set and DoNotDisplay when clear.
	/// </summary>
	public BorderStyle5 GetFillMode()
	{
		return (byte)(Flags.Options & 1) switch
		{
			0 => BorderStyle5.DoNotDisplay, 
			1 => BorderStyle5.Balloon, 
			_ => BorderStyle5.DoNotDisplay, 
		};
	}

	public void SetFillMode(BorderStyle5 mode)
	{
		switch (mode)
		{
		case BorderStyle5.DoNotDisplay:
			// Clearing with 65534 keeps every bit of the 16-bit word except bit 0.
			Flags.Options &= 65534;
			break;
		case BorderStyle5.Balloon:
			Flags.Options |= 1;
			break;
		}
	}

	/// <summary>
	/// Spacing is stored in bits 1..6 of Options. For example, Options 0x0B reads as (0x0A)
	/// &gt;&gt; 1 = 5.
	/// </summary>
	public int GetSpacing()
	{
		return (Flags.Options & 0x7E) >> 1;
	}

	/// <summary>
	/// Clears bits 1..6, then ORs in value shifted left by one; the value is not masked, so only
	/// 0..63 reads back unchanged.
	/// </summary>
	public void SetSpacing(int value)
	{
		Flags.Options = (ushort)(Flags.Options & ~(64 | 32 | 16 | 8 | 4 | 2));
		Flags.Options = (ushort)(Flags.Options | (ushort)(value << 1));
	}

	public string GetTag()
	{
		return Flags.Description;
	}

	public void SetTag(string value)
	{
		Flags.Description = value;
	}

	public bool HasBorder()
	{
		return Source.HasIndex(1);
	}

	public void SetBorder(bool value)
	{
		Source.SetEnabledAt(value, 1);
	}

	public bool HasFormula()
	{
		if (Source != null)
		{
			return Source.CanEdit();
		}
		return false;
	}

	public void SetHasFormula(bool value)
	{
		if (Source != null)
		{
			Source.SetVisible(value);
		}
	}

	public bool IsEmbeddedFlag()
	{
		return IsEmbedded;
	}

	public void SetEmbeddedFlag(bool value)
	{
		IsEmbedded = value;
	}

	/// <summary>
	/// Returns the workbook drawing item only for an external source whose store is a linked name
	/// with a set external index; otherwise it returns null.
	/// </summary>
	public BaseItem GetExternalSource()
	{
		if (Source == null)
		{
			return null;
		}
		if (Source.CreateNode() == BuiltinKind.External && Source.Store is LinkedNameTarget target && target.ExternalIndex != -1)
		{
			return GetWorkbook().GetDrawings().GetItem(target.ExternalIndex);
		}
		return null;
	}

	public string[] GetRangeNames()
	{
		return ComputeRangeNames();
	}

	public void SetRangeNames(string[] names)
	{
		ApplyRangeNames(names);
	}

	/// <summary>
	/// Does nothing when the names equal the current names in length and order. Otherwise it writes
	/// the names into the source store. If another graphic on the parser's sheets uses the same
	/// source, it first clones the source into a new SheetTable with the next document id.
	/// </summary>
	public void ApplyRangeNames(string[] names)
	{
		string[] current = GetRangeNames();
		if (current != null && names != null && current.Length == names.Length)
		{
			bool same = true;
			for (int i = 0; i < names.Length; i++)
			{
				if (current[i] != names[i])
				{
					same = false;
					break;
				}
			}
			if (same)
			{
				return;
			}
		}
		Builder = null;
		FormulaParser parser = new FormulaParser(GetSheet(), ParseMode2.Computing, false);
		parser.BeginNumber();
		bool shared = false;
		// The check runs once per non-null name. After a clone replaces Source, later passes find
		// it unshared and write into the copy.
		for (int j = 0; j < names.Length; j++)
		{
			if (names[j] == null)
			{
				continue;
			}
			shared = false;
			foreach (Worksheet3 sheet in parser.Locale)
			{
				int count = sheet.GetGraphics().Count;
				for (int k = 0; k < count; k++)
				{
					SheetGraphic other = sheet.GetGraphics()[k];
					if (other != this && other.Source == Source)
					{
						shared = true;
						break;
					}
				}
			}
			if (!shared)
			{
				Source.Store.SetStrings(names, parser);
			}
			else
			{
				// The id is increased before the copy takes it as its start index, so the copy
				// gets a fresh id.
				Source.Document.NextId++;
				EntryBase copy = new SheetTable(Source.Document);
				CopyContext context = new CopyContext(CopyScope.Internal, GetSheet(), GetSheet(), null);
				copy.CopyFrom(Source, context);
				copy.StartIndex = Source.Document.NextId;
				Source = copy;
				Source.Document.Add(copy);
				Source.Store.SetStrings(names, parser);
			}
		}
	}

	/// <summary>
	/// Only sheet and consolidation sources have range names; any other kind, or no source, gives
	/// null.
	/// </summary>
	public string[] ComputeRangeNames()
	{
		if (Source == null)
		{
			return null;
		}
		if (Source.CreateNode() != BuiltinKind.Sheet && Source.CreateNode() != BuiltinKind.Consolidation)
		{
			return null;
		}
		FormatOptions2 options = new FormatOptions2(GetSheet(), ParseMode2.Computing);
		options.BeginNumber();
		return Source.GetNamesFor(options);
	}

	public void RefreshSource()
	{
		Source.UpdateAll(true, false);
	}

	private void ResetColumns()
	{
		int count = AllFields().GetCount();
		for (int i = 0; i < count; i++)
		{
			AllFields()[i].Reset();
		}
	}

	/// <summary>
	/// Resets every field, lets the cancellation checker run, then renders. When the source has
	/// formula metadata, the formulas are compiled from their expanded text for the render and
	/// compiled from their own text again afterwards.
	/// </summary>
	public void Refresh()
	{
		if (Builder == null)
		{
			Builder = new ChartSeriesBuilder(this);
		}
		ResetColumns();
		GetWorkbook().CancellationChecker.Check();
		EvalContext context = new EvalContext(GetSheet(), ContextKind.UnderFormulaDeep, new CalculationOptions());
		if (Source.Metadata != null)
		{
			ExpandFormulas(Source.Metadata);
			int count = Source.Metadata.Count;
			FormulaParser parser = context.GetParser();
			parser.hasHeader = false;
			parser.BeginBoolean();
			for (int i = 0; i < count; i++)
			{
				CellFormula formula = Source.Metadata[i];
				parser.CurrentFormula = formula;
				formula.Compiled = parser.CompileString(formula.ExpandedText, true);
			}
			Builder.Render(context);
			for (int j = 0; j < count; j++)
			{
				CellFormula formula2 = Source.Metadata[j];
				parser.CurrentFormula = formula2;
				formula2.Compiled = parser.CompileString(formula2.GetFormulaText(), true);
			}
		}
		else
		{
			Builder.Render(context);
		}
		context.Dispose();
	}

	/// <summary>
	/// Returns the index of the first formula on the given sheet whose first command's first
	/// argument equals argument, or -1 when none does.
	/// </summary>
	private int FindFormulaIndex(int sheetIndex, int argument, FilterList formulas)
	{
		int i = 0;
		for (int count = formulas.Count; i < count; i++)
		{
			CellFormula formula = formulas[i];
			if (formula.GetSheetIndex() == sheetIndex && argument == (int)formula.State.Commands[0].Args[0])
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Replaces each reference of the form "Name[key]" in a formula's text with the referenced
	/// formula's text in parentheses. Passes repeat until every formula whose dependencies are all
	/// resolved has been rewritten, and each result is stored in ExpandedText.
	/// </summary>
	private void ExpandFormulas(FilterList formulas)
	{
		int count = formulas.Count;
		bool[] resolved = new bool[count];
		ArrayList texts = new ArrayList();
		ArrayList dependencies = new ArrayList();
		for (int i = 0; i < count; i++)
		{
			CellFormula formula = formulas[i];
			string text = formula.GetFormulaText();
			// A formula with neither compiled code nor text is resolved at once, with null text.
			if (formula.Compiled == null && string.IsNullOrEmpty(text))
			{
				resolved[i] = true;
				dependencies.Add(null);
				texts.Add(null);
				continue;
			}
			Hashtable references = GetDependencies(formula, formulas);
			if (references.Count == 0)
			{
				// A formula without dependencies loses its first character and counts as resolved
				// immediately.
				text = text.Substring(1);
				resolved[i] = true;
				dependencies.Add(null);
			}
			else
			{
				dependencies.Add(references);
			}
			texts.Add(text);
		}
		while (HasPending(resolved))
		{
			for (int j = 0; j < count; j++)
			{
				Hashtable references2 = (Hashtable)dependencies[j];
				if (references2 != null && AllResolved(references2, resolved))
				{
					CellFormula formula2 = formulas[j];
					IEnumerator enumerator = references2.Keys.GetEnumerator();
					while (enumerator.MoveNext())
					{
						StringBuilder nameBuilder = new StringBuilder(((PivotField)formula2.Owner.Children[formula2.GetSheetIndex()]).Name);
						nameBuilder.Append('[');
						object current = enumerator.Current;
						nameBuilder.Append(current);
						nameBuilder.Append(']');
						string oldValue = nameBuilder.ToString();
						StringBuilder valueBuilder = new StringBuilder();
						valueBuilder.Append('(');
						// The dependency table maps each key to the index of the formula whose
						// text is substituted.
						valueBuilder.Append((string)texts[(int)references2[current]]);
						valueBuilder.Append(')');
						string newValue = valueBuilder.ToString();
						texts[j] = ((string)texts[j]).Replace(oldValue, newValue);
					}
					resolved[j] = true;
				}
			}
		}
		for (int k = 0; k < count; k++)
		{
			formulas[k].ExpandedText = (string)texts[k];
		}
	}

	/// <summary>
	/// True when every formula index in the dependency table is already resolved.
	/// </summary>
	private bool AllResolved(Hashtable references, bool[] resolved)
	{
		ArrayList indexes = new ArrayList(references.Values);
		for (int i = 0; i < indexes.Count; i++)
		{
			int index = (int)indexes[i];
			if (!resolved[index])
			{
				return false;
			}
		}
		return true;
	}

	private bool HasPending(bool[] resolved)
	{
		int count = resolved.Length;
		for (int i = 0; i < count; i++)
		{
			if (!resolved[i])
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Clears the table's cells, and also the rows above Left where page fields sit. A spacing of 0
	/// is first set to the page-field count. For example, 5 page fields with spacing 2 clear 3 rows
	/// when the fill mode value is nonzero, and 2 rows otherwise.
	/// </summary>
	public void ClearArea()
	{
		int pageCount = DataFields().GetCount();
		Worksheet2 cells = GetSheet().GetCells();
		if (pageCount > 0)
		{
			if (GetSpacing() == 0)
			{
				SetSpacing(pageCount);
			}
			int remainder = ((pageCount % GetSpacing() != 0) ? 1 : 0);
			int fullRows = pageCount / GetSpacing();
			int pageRows = ((GetFillMode() != 0) ? (fullRows + remainder) : ((GetSpacing() > pageCount) ? pageCount : GetSpacing()));
			// The cleared page block ends at Left - 2, so the row just above Left is left as it
			// is.
			cells.ClearRange(Left - pageRows - 1, Top, Left - 2, Bottom);
		}
		cells.ClearRange(Left, Top, Right, Bottom);
		Builder = null;
	}

	internal void BuildChart(ChartItem chart, string name)
	{
		if (Builder == null)
		{
			Builder = new ChartSeriesBuilder(this);
		}
		Builder.BuildChart(chart, name);
	}

	public void Recalculate()
	{
		if (Builder == null)
		{
			Builder = new ChartSeriesBuilder(this);
		}
		GetWorkbook().CancellationChecker.Check();
		EvalContext context = new EvalContext(GetSheet(), ContextKind.UnderFormulaDeep, new CalculationOptions());
		Builder.Recalculate(context);
		context.Dispose();
	}

	public void ApplyStyle(CellFormat7 format)
	{
		if (Builder == null)
		{
			Builder = new ChartSeriesBuilder(this);
		}
		GetWorkbook().CancellationChecker.Check();
		Builder.ApplyStyle(format);
	}

	public void ApplyStyleToRow(int row, CellFormat7 format)
	{
		if (Builder == null)
		{
			Builder = new ChartSeriesBuilder(this);
		}
		GetWorkbook().CancellationChecker.Check();
		Builder.ApplyStyleToRow(row, format);
	}

	/// <summary>
	/// The entry is appended before its state and format index are set. The format is added to the
	/// workbook's shared format list, and its index is stored on the entry.
	/// </summary>
	public void AddFormat(DrawState state, CellFormat7 format)
	{
		IHeaderSource entry = new IHeaderSource(Entries);
		Entries.Append(entry);
		entry.State = state;
		entry.FormatIndex = GetWorkbook().GetWorksheets().GetFormats().Add(format);
	}

	/// <summary>
	/// The entry collection is created the first time it is asked for.
	/// </summary>
	public EntryCollection11 GetShapes()
	{
		if (Entries == null)
		{
			Entries = new EntryCollection11(this);
		}
		return Entries;
	}

	public void ApplyStyleAt(int row, int column, CellFormat7 format)
	{
		if (Builder == null)
		{
			Builder = new ChartSeriesBuilder(this);
		}
		GetWorkbook().CancellationChecker.Check();
		Builder.ApplyStyleAt(row, column, format);
	}

	/// <summary>
	/// Shifts the row span by count when rows are inserted or deleted at or above Left. It returns
	/// true only when a deletion's last removed row reaches Right. A position inside the span
	/// throws, unless change asks for errors to be ignored.
	/// </summary>
	internal bool ShiftRows(int position, int count, int start, int end, ChangeInfo change)
	{
		if (position > Right || (start > -1 && (start > Top || end < Bottom)))
		{
			return false;
		}
		if (position > Left)
		{
			if (change != null && change.IgnoreErrors)
			{
				return false;
			}
			throw new ArgumentException(StringPool.Lookup(-188060250));
		}
		// For a deletion, count is negative, so this is the last deleted row. For example,
		// position 2 and count -3 give row 4.
		int lastRemoved = position - count - 1;
		if (count < 0 && lastRemoved >= Right)
		{
			return true;
		}
		Left += count;
		InnerLeft += count;
		DataLeft += count;
		Right += count;
		return false;
	}

	/// <summary>
	/// Does the same as ShiftRows for the column span, but always throws when the position falls
	/// inside the span.
	/// </summary>
	internal bool ShiftColumns(int position, int count, int start, int end)
	{
		if (position > Bottom || (start > -1 && (start > Left || end < Right)))
		{
			return false;
		}
		if (position > Top)
		{
			throw new ArgumentException(StringPool.Lookup(-188060569));
		}
		int lastRemoved = position - count - 1;
		if (count < 0 && lastRemoved >= Bottom)
		{
			return true;
		}
		Top += count;
		DataTop += count;
		Bottom += count;
		return false;
	}

	/// <summary>
	/// Turns a sheet edit into a row or column shift, only when the edited range spans the
	/// graphic's whole width or height. Deletions pass a negated count.
	/// </summary>
	internal bool ApplyShift(CellRange6 range, int count, ShiftKind kind)
	{
		switch (kind)
		{
		case ShiftKind.DeletingRows:
			if (range.FirstColumn <= Top && range.LastColumn >= Bottom)
			{
				return ShiftRows(range.FirstRow, -count, -1, -1, null);
			}
			break;
		case ShiftKind.DeletingCols:
			if (range.FirstRow <= Left && range.LastRow >= Right)
			{
				return ShiftColumns(range.FirstColumn, -count, -1, -1);
			}
			break;
		case ShiftKind.InsertingRows:
			if (range.FirstColumn <= Top && range.LastColumn >= Bottom)
			{
				return ShiftRows(range.FirstRow, count, -1, -1, null);
			}
			break;
		case ShiftKind.InsertingCols:
			if (range.FirstRow <= Left && range.LastRow >= Right)
			{
				return ShiftColumns(range.FirstColumn, count, -1, -1);
			}
			break;
		}
		return false;
	}

	public bool IsTextWrapped()
	{
		return Display.HasFlag(32);
	}

	public void SetTextWrapped(bool value)
	{
		Display.SetFlag(value, 32);
	}

	public bool HasShadowFlag()
	{
		return Display.HasFlag(2);
	}

	/// <summary>
	/// When value is true, sets the sheet's print titles from the header's first row through the
	/// values' first row, plus the values' first column. Both turn into text, using 1-based row
	/// numbers and pooled separators. Display flag 2 is set to match, and HasShadowFlag reads that
	/// flag.
	/// </summary>
	public void SetPrintTitles(bool value)
	{
		PageSetup pageSetup = GetSheet().GetPageSetup();
		if (value)
		{
			CellRange6 header = HeaderBounds();
			CellRange6 values = ValueBounds();
			string rows = StringPool.Lookup(-187745926) + (header.FirstRow + 1).ToString() + StringPool.Lookup(-187745941) + (values.FirstRow + 1).ToString();
			string columns = StringPool.Lookup(-187745926) + DateConverter3.ColumnName(values.FirstColumn) + StringPool.Lookup(-187745941) + DateConverter3.ColumnName(values.FirstColumn);
			pageSetup.SetPrintTitles(rows + StringPool.Lookup(-187725979) + columns);
		}
		else
		{
			pageSetup.SetPrintTitles(null);
		}
		Display.SetFlag(value, 2);
	}

	internal void SetShadowFlag(bool value)
	{
		Display.SetFlag(value, 2);
	}

	public bool IsProtected()
	{
		return ChangeNotifier.IsProtected();
	}

	/// <summary>
	/// Changing protection also drops the cached builder.
	/// </summary>
	public void SetProtected(bool value)
	{
		ChangeNotifier.SetProtected(value);
		Builder = null;
	}

	internal void ResetBuilder()
	{
		Builder = null;
	}

	public bool IsPrintingEnabled()
	{
		return Settings.IsEnabled();
	}

	/// <summary>
	/// Enabling printing here disables it on every other graphic in Owner, so at most one graphic
	/// in the collection has it enabled.
	/// </summary>
	public void SetPrintingEnabled(bool value)
	{
		if (value)
		{
			IEnumerator enumerator = Owner.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					SheetGraphic graphic = (SheetGraphic)enumerator.Current;
					if (graphic != this)
					{
						graphic.Settings.SetEnabled(false);
						continue;
					}
					graphic.Settings.SetEnabled(true);
				}
			}
			finally
			{
				if (enumerator is IDisposable disposable)
				{
					disposable.Dispose();
				}
			}
		}
		else
		{
			Settings.SetEnabled(false);
		}
	}

	internal byte GetFlagByte()
	{
		return OptionBits;
	}

	internal void SetFlagByte(byte value)
	{
		OptionBits = value;
	}

	/// <summary>
	/// Bits 1, 2, 4, 8 and 16 of OptionBits back options one to five; each setter changes only its
	/// own bit.
	/// </summary>
	public bool IsOptionOne()
	{
		return (OptionBits & 1) != 0;
	}

	public void SetOptionOne(bool value)
	{
		if (value)
		{
			OptionBits |= 1;
		}
		else
		{
			OptionBits = (byte)(OptionBits & -2);
		}
	}

	public bool IsOptionTwo()
	{
		return (OptionBits & 2) != 0;
	}

	public void SetOptionTwo(bool value)
	{
		if (value)
		{
			OptionBits |= 2;
		}
		else
		{
			OptionBits = (byte)(OptionBits & -3);
		}
	}

	public bool IsOptionThree()
	{
		return (OptionBits & 4) != 0;
	}

	public void SetOptionThree(bool value)
	{
		if (value)
		{
			OptionBits |= 4;
		}
		else
		{
			OptionBits = (byte)(OptionBits & -5);
		}
	}

	public bool IsOptionFour()
	{
		return (OptionBits & 8) != 0;
	}

	public void SetOptionFour(bool value)
	{
		if (value)
		{
			OptionBits |= 8;
		}
		else
		{
			OptionBits = (byte)(OptionBits & -9);
		}
	}

	public bool IsOptionFive()
	{
		return (OptionBits & 0x10) != 0;
	}

	public void SetOptionFive(bool value)
	{
		if (value)
		{
			OptionBits |= 16;
		}
		else
		{
			OptionBits = (byte)(OptionBits & -17);
		}
	}

	/// <summary>
	/// Throws unless the field at index is in the row or column area. It then removes the grouping
	/// by grouping with -1.0.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	[InternalUse]
	public void ResetGrouping(int index)
	{
		ColumnInfo5 field = AllFields()[index];
		if (field == null || (field.Area != LayoutMode.Row && field.Area != LayoutMode.Column))
		{
			throw new ArgumentException(StringPool.Lookup(-188060639));
		}
		ResetGrouping(field);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	[InternalUse]
	public void ResetGrouping(ColumnInfo5 field)
	{
		field.GroupBy(-1.0, false);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	[InternalUse]
	public void GroupNumbers(int index, double start, double end, ArrayList parts, double interval)
	{
		ColumnInfo5 field = AllFields()[index];
		if (field == null || (field.Area != LayoutMode.Row && field.Area != LayoutMode.Column))
		{
			throw new ArgumentException(StringPool.Lookup(-188060671));
		}
		GroupNumbers(field, start, end, parts, interval);
	}

	/// <summary>
	/// Passes start, end and interval to the field's numeric grouping.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	[InternalUse]
	public void GroupNumbers(ColumnInfo5 field, double start, double end, ArrayList parts, double interval)
	{
		field.GroupBy(start, end, interval, false);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	[InternalUse]
	public void GroupDates(int index, DateTime start, DateTime end, ArrayList parts, int interval)
	{
		ColumnInfo5 field = AllFields()[index];
		if (field == null || (field.Area != LayoutMode.Row && field.Area != LayoutMode.Column))
		{
			throw new ArgumentException(StringPool.Lookup(-188060671));
		}
		GroupDates(field, start, end, parts, interval);
	}

	/// <summary>
	/// Checks the field's area again, copies the parts list into a DatePart array (each element
	/// must be a DatePart), and groups by date.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	[InternalUse]
	public void GroupDates(ColumnInfo5 field, DateTime start, DateTime end, ArrayList parts, int interval)
	{
		if (field == null || (field.Area != LayoutMode.Row && field.Area != LayoutMode.Column))
		{
			throw new ArgumentException(StringPool.Lookup(-188060448));
		}
		DatePart[] dateParts = new DatePart[parts.Count];
		for (int i = 0; i < dateParts.Length; i++)
		{
			dateParts[i] = (DatePart)parts[i];
		}
		field.GroupBy(start, end, dateParts, interval, false);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	[InternalUse]
	public void Ungroup(int index)
	{
		AllFields()[index].Ungroup();
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	[InternalUse]
	public void Ungroup(ColumnInfo5 field)
	{
		field.Ungroup();
	}

	/// <summary>
	/// Lists the sheet rows at which the value of a subtotalled outer row field changes between one
	/// Columns entry and the next. Counting starts below Left plus the column-field rows, and the
	/// last pair of entries is not compared.
	/// </summary>
	public ArrayList GetBreakPositions()
	{
		ArrayList positions = new ArrayList();
		if (Columns == null)
		{
			return positions;
		}
		// For example, Left 5 with one column field starts at row 7, and the first comparison
		// records row 8.
		int row = Left;
		if (ColumnFields() != null && ColumnFields().GetCount() > 0)
		{
			row += 1 + ColumnFields().GetCount();
		}
		else
		{
			row++;
		}
		int rowFieldCount = RowFields().GetCount();
		if (rowFieldCount < 1)
		{
			return positions;
		}
		// One flag per row field except the last; a flag is 1 only when that field has a subtotal
		// index and subtotals.
		int[] breaks = new int[rowFieldCount - 1];
		ColumnInfo5 field = null;
		for (int i = 0; i < rowFieldCount - 1; i++)
		{
			field = RowFields()[i];
			if (field.SubtotalIndex < 0)
			{
				breaks[i] = 0;
			}
			else
			{
				breaks[i] = (field.HasSubtotals() ? 1 : 0);
			}
		}
		for (int j = 0; j < Columns.Count - 1; j++)
		{
			row++;
			int[] current = Columns[j].Keys;
			int[] next = Columns[j + 1].Keys;
			if (j + 1 == Columns.Count - 1)
			{
				break;
			}
			for (int k = 0; k < breaks.Length; k++)
			{
				// A row is added once for each flagged level whose key changes, so one row can
				// appear more than once.
				if (current[4 + k] != next[4 + k] && 1 == breaks[k])
				{
					positions.Add(row);
				}
			}
		}
		return positions;
	}

	/// <summary>
	/// Removes the field from its area store. A data field is reparented to all fields and its
	/// filter is switched off. A page field has its page source unlinked. The Invalid area and
	/// unknown areas throw.
	/// </summary>
	internal void DetachField(ColumnInfo5 field)
	{
		ResetBuilder();
		StyleRecord2 fields = Fields;
		switch (field.Area)
		{
		case LayoutMode.Column:
			fields.boldRuns.Detach(field);
			return;
		case LayoutMode.Row:
			fields.italicRuns.Detach(field);
			return;
		case LayoutMode.Data:
			field.Parent = AllFields();
			fields.underlineRuns.Detach(field);
			field.Filter.SetActive(false);
			return;
		case LayoutMode.Page:
			field.PageSource.Owner = null;
			field.PageSource = null;
			fields.strikeRuns.Detach(field);
			return;
		case LayoutMode.Invalid:
			throw new FormulaException(ErrorKind.PivotTable, StringPool.Lookup(-188060475));
		default:
			throw new FormulaException(ErrorKind.PivotTable, StringPool.Lookup(-188060490));
		}
	}

	/// <summary>
	/// Inclusive rectangle test. For example, bounds rows 5..18 and columns 2..8 overlap rows
	/// 18..20, columns 8..9, but not rows 19..20.
	/// </summary>
	internal bool Overlaps(CellRange6 range, int startRow, int startColumn, int endRow, int endColumn)
	{
		if (endRow < range.FirstRow || startRow > range.LastRow)
		{
			return false;
		}
		if (endColumn >= range.FirstColumn && startColumn <= range.LastColumn)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// A name formula with a single reference gives its value's address. Any other store is read as
	/// a consolidated view, and its range at index gives the address.
	/// </summary>
	private string GetSourceAddress(int index, int count, CellStore store)
	{
		string address = null;
		if (store is NameFormula && count == 1)
		{
			address = ((NameFormula)(object)store).GetValue().Address();
		}
		else
		{
			address = ((ConsolidatedView)(object)store).Ranges[index].Formula.GetValue().Address();
		}
		return address;
	}

	/// <summary>
	/// Splits a reference at '!' and ':' into a sheet name and two cell parts, removes a pooled
	/// token from each part, and pads any one-character part. The first part gets a pooled suffix,
	/// and the last part gets that sheet's maximum row plus 2. For example, a maximum row of 99
	/// appends "101".
	/// </summary>
	private void ParseRange(string reference, out string sheetName, out int firstRow, out int firstColumn, out int lastRow, out int lastColumn)
	{
		int bang = reference.IndexOf('!');
		int colon = reference.IndexOf(':');
		// The sheet separator must be present, because the sheet name is taken as everything
		// before it.
		sheetName = reference.Substring(0, bang);
		string first = reference.Substring(bang + 1, ((colon < 0) ? reference.Length : colon) - bang - 1);
		first = first.Replace(StringPool.Lookup(-187745926), string.Empty);
		if (first.Length == 1)
		{
			first += StringPool.Lookup(-187720485);
		}
		// Without a colon, the last cell is the same as the first.
		string last = (colon < 0) ? first : reference.Substring(colon + 1);
		last = last.Replace(StringPool.Lookup(-187745926), string.Empty);
		if (last.Length == 1)
		{
			last += (GetSheetList().GetSheet(sheetName).GetCells().GetMaxRow() + 1 + 1).ToString();
		}
		DateConverter3.ParseCell(first, out firstRow, out firstColumn);
		DateConverter3.ParseCell(last, out lastRow, out lastColumn);
	}
}
