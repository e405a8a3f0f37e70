/*
 * Visitor that applies one table style's formatting to a single table. Apply stores the table and
 * its theme and starts the walk. VisitTableStart resolves the style from the first row, gathers
 * its conditional styles along the base-style chain, reads band sizes and style options, and
 * resets the row counter. As rows and cells close, counters advance, and paragraphs directly in
 * cells and their runs are formatted, with the counters and flags deciding which conditional style
 * applies. All of this state lives in fields, so one instance handles one walk at a time.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Tables;
using ZenbeMex.Themes;

internal sealed partial class TableStyleRegistry : DocumentVisitor
{
	public TableStyleRegistry()
	{
	}

	/// <summary>
	/// The table must be stored before Accept, since VisitTableStart styles only this exact table.
	/// </summary>
	internal void Apply(Table table)
	{
		this.table = table;
		this.theme = table.Document.GetDocumentTheme();
		table.Accept(this);
	}

	public override VisitorAction VisitFieldStart(FieldStart fieldStart)
	{
		// Marks the span between a TOC field's start and end; with nested TOC fields, the first
		// end clears the flag.
		if (fieldStart.FieldType == FieldType.FieldTOC)
		{
			this.inTocField = true;
		}
		return base.VisitFieldStart(fieldStart);
	}

	public override VisitorAction VisitFieldEnd(FieldEnd fieldEnd)
	{
		if (fieldEnd.FieldType == FieldType.FieldTOC)
		{
			this.inTocField = false;
		}
		return base.VisitFieldEnd(fieldEnd);
	}

	/// <summary>
	/// Band flags also need a positive band size. Corner flags are computed from the raw options
	/// before the row and column flags are narrowed to those with a defined conditional style. For
	/// example, FirstRow and FirstColumn options with no FirstRow style leave hasFirstRow false but
	/// hasTopLeftCell true.
	/// </summary>
	private void ApplyStyleOptions(TableStyleOptions options)
	{
		this.hasFirstRow = (options & TableStyleOptions.FirstRow) > TableStyleOptions.None;
		this.hasLastRow = (options & TableStyleOptions.LastRow) > TableStyleOptions.None;
		this.hasFirstColumn = (options & TableStyleOptions.FirstColumn) > TableStyleOptions.None;
		this.hasLastColumn = (options & TableStyleOptions.LastColumn) > TableStyleOptions.None;
		this.hasRowBands = ((options & TableStyleOptions.RowBands) > TableStyleOptions.None && this.rowBandSize > 0);
		this.hasColumnBands = ((options & TableStyleOptions.ColumnBands) > TableStyleOptions.None && this.columnBandSize > 0);
		this.hasTopLeftCell = (this.hasFirstRow && this.hasFirstColumn);
		this.hasTopRightCell = (this.hasFirstRow && this.hasLastColumn);
		this.hasBottomLeftCell = (this.hasLastRow && this.hasFirstColumn);
		this.hasBottomRightCell = (this.hasLastRow && this.hasLastColumn);
		// The Word 2002 table style rules turn off only the top-left corner.
		if (this.table.Document.GetOwnerDocument().CompatibilityOptions.UseWord2002TableStyleRules)
		{
			this.hasTopLeftCell = false;
		}
		this.hasFirstRow &= (this.GetConditionalStyle(TableLayoutKind.FirstRow) != null);
		this.hasLastRow &= (this.GetConditionalStyle(TableLayoutKind.LastRow) != null);
		this.hasFirstColumn &= (this.GetConditionalStyle(TableLayoutKind.FirstColumn) != null);
		this.hasLastColumn &= (this.GetConditionalStyle(TableLayoutKind.LastColumn) != null);
	}

	public override VisitorAction VisitTableStart(Table table)
	{
		// These are reset on every table start, including tables skipped just below.
		this.headerRowCount = 1;
		this.headerProcessed = false;
		// Any other table, nested ones included, is skipped along with its content.
		if (table != this.table)
		{
			return VisitorAction.SkipThisNode;
		}
		Row firstRow = table.FirstRow;
		if (firstRow == null)
		{
			return VisitorAction.SkipThisNode;
		}
		// A style id that does not resolve to a TableStyle skips the whole table.
		TableStyle tableStyle = firstRow.Document.Styles.GetByIdentifier(firstRow.GetTableProperties().GetIndent(), 11) as TableStyle;
		if (tableStyle == null)
		{
			return VisitorAction.SkipThisNode;
		}
		this.tableProperties = tableStyle.GetTableProperties();
		this.rowProperties = tableStyle.GetRowProperties();
		this.cellProperties = tableStyle.GetCellProperties();
		this.paragraphFormat = tableStyle.GetProperties(ParagraphPropertyId.None);
		this.fontProperties = tableStyle.GetProperties(FontSlot.None);
		List<TableLayoutKind> list = new List<TableLayoutKind>();
		// Kinds are collected once each from the style and all its bases, but each slot is then
		// filled by asking the derived style.
		for (TableStyle style = tableStyle; style != null; style = (style.GetBaseStyle() as TableStyle))
		{
			foreach (ConditionalStyle conditionalStyle in style.ConditionalStyles.GetDefinedStyles())
			{
				if (!list.Contains(conditionalStyle.GetKind()))
				{
					list.Add(conditionalStyle.GetKind());
				}
			}
		}
		// Kinds defined nowhere in the chain stay null, and GetConditionalStyle returns that null.
		this.conditionalStyles = new ConditionalStyle[TableStyleRegistry.conditionalStyleCount];
		foreach (TableLayoutKind kind in list)
		{
			this.conditionalStyles[(int)kind] = tableStyle.GetConditionalStyle(kind);
		}
		// These two values are the row and column band sizes; zero turns banding off in
		// ApplyStyleOptions.
		this.rowBandSize = this.tableProperties.GetTopMargin();
		this.columnBandSize = this.tableProperties.GetBottomMargin();
		// A header row counts only when a FirstRow conditional style exists.
		this.hasHeaderRow = (firstRow.IsHeaderRow() && this.GetConditionalStyle(TableLayoutKind.FirstRow) != null);
		this.ApplyStyleOptions(firstRow.GetTableProperties().GetStyleOptions());
		this.rowIndex = 0;
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitRowEnd(Row row)
	{
		// The row counter advances as a row closes, so during a row's content it is that row's
		// zero-based index.
		this.rowIndex++;
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitCellEnd(Cell cell)
	{
		this.cellIndex++;
		return VisitorAction.Continue;
	}

	private static bool IsBandStart(int index, int bandSize)
	{
		// Integer division rounds down to the band's first index. With size 2, index 4 gives 4 and
		// is a start, while 5 gives 4 and is not. A band size of 0 throws DivideByZeroException.
		return index / bandSize * bandSize == index;
	}

	private static bool IsBandEnd(int index, int bandSize)
	{
		// With size 3, index 5 gives 3 + 3 - 1 = 5 and is an end; index 4 is not.
		return index / bandSize * bandSize + bandSize - 1 == index;
	}

	public override VisitorAction VisitParagraphStart(Paragraph paragraph)
	{
		// Paragraphs outside a cell are skipped together with their runs.
		if (paragraph.GetParentContainer().NodeType != NodeType.Cell)
		{
			return VisitorAction.SkipThisNode;
		}
		this.UpdateCellPosition(paragraph);
		this.ApplyParagraphFormatting(paragraph);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitRun(Run run)
	{
		this.ApplyRunFormatting(run);
		return VisitorAction.Continue;
	}

	internal bool IsFirstColumnBanded()
	{
		return this.hasFirstColumn && this.isFirstColumn;
	}

	internal bool IsLastColumnBanded()
	{
		return this.hasLastColumn && this.isLastColumn;
	}

	internal bool IsFirstRowBanded()
	{
		return this.hasFirstRow && this.isFirstRow;
	}

	internal bool IsLastRowBanded()
	{
		return this.hasLastRow && this.isLastRow;
	}

	/// <summary>
	/// Rows already taken by the first or last row style are not banded.
	/// </summary>
	internal bool IsRowBandedBody()
	{
		return this.hasRowBands && !this.IsFirstRowBanded() && !this.IsLastRowBanded();
	}

	internal bool IsColumnBandedBody()
	{
		return this.hasColumnBands && !this.IsFirstColumnBanded() && !this.IsLastColumnBanded();
	}

	internal bool IsFirstRowFirstColumn()
	{
		return this.hasTopLeftCell && this.IsFirstRowStyled() && this.IsFirstColumnStyled();
	}

	internal bool IsFirstRowLastColumn()
	{
		return this.hasTopRightCell && this.IsFirstRowStyled() && this.IsLastColumnStyled();
	}

	internal bool IsLastRowFirstColumn()
	{
		return this.hasBottomLeftCell && this.IsLastRowStyled() && this.IsFirstColumnStyled();
	}

	internal bool IsLastRowLastColumn()
	{
		return this.hasBottomRightCell && this.IsLastRowStyled() && this.IsLastColumnStyled();
	}

	internal bool IsFirstColumnStyled()
	{
		return this.isFirstColumn;
	}

	internal bool IsLastColumnStyled()
	{
		return this.isLastColumn;
	}

	internal bool IsFirstRowStyled()
	{
		return this.isFirstRow;
	}

	internal bool IsLastRowStyled()
	{
		return this.isLastRow;
	}

	internal bool IsFirstColumnBandStyled()
	{
		return this.isFirstColumnBand;
	}

	internal bool IsLastColumnBandStyled()
	{
		return this.isLastColumnBand;
	}

	internal bool IsFirstRowBandStyled()
	{
		return this.isFirstRowBand;
	}

	internal bool IsLastRowBandStyled()
	{
		return this.isLastRowBand;
	}

	internal int GetRowBandSize()
	{
		return this.rowBandSize;
	}

	internal int GetColumnBandSize()
	{
		return this.columnBandSize;
	}

	/// <summary>
	/// Header rows are left out of band counting. With headerRowCount 1, row 3 is body row 2.
	/// </summary>
	private int GetBodyRowIndex()
	{
		if (!this.hasFirstRow && !this.hasHeaderRow)
		{
			return this.rowIndex;
		}
		return this.rowIndex - this.headerRowCount;
	}

	private int GetBodyColumnIndex()
	{
		if (!this.hasFirstColumn)
		{
			return this.cellIndex;
		}
		return this.cellIndex - 1;
	}

	internal TableLayoutKind GetRowBandType()
	{
		// Bands count from zero, so band 0 is reported as odd. With size 2, body rows 0 and 1 are
		// odd and rows 2 and 3 are even.
		if (!MathUtil.IsOdd(this.GetBodyRowIndex() / this.rowBandSize))
		{
			return TableLayoutKind.OddRowBanding;
		}
		return TableLayoutKind.EvenRowBanding;
	}

	internal TableLayoutKind GetColumnBandType()
	{
		// Like the row case, except that only one first column is subtracted.
		if (!MathUtil.IsOdd(this.GetBodyColumnIndex() / this.columnBandSize))
		{
			return TableLayoutKind.OddColumnBanding;
		}
		return TableLayoutKind.EvenColumnBanding;
	}

	internal ConditionalStyle GetConditionalStyle(TableLayoutKind kind)
	{
		// Indexes by enum value; before VisitTableStart the array is null and this throws.
		return this.conditionalStyles[(int)kind];
	}

	internal Theme GetTheme()
	{
		return this.theme;
	}

	private object[] SaveProperties(ColumnPropertySource source, int[] keys)
	{
		// RestoreProperties reads a null in this snapshot as unset and removes the key.
		object[] array = new object[keys.Length];
		for (int i = 0; i < keys.Length; i++)
		{
			array[i] = source.GetProperty(keys[i]);
		}
		return array;
	}

	private static void RestoreProperties(ColumnPropertySource source, object[] values, int[] keys)
	{
		for (int i = 0; i < keys.Length; i++)
		{
			int key = keys[i];
			object value = values[i];
			if (value == null)
			{
				source.RemoveProperty(key);
			}
			else
			{
				source.SetProperty(key, value);
			}
		}
	}

	private static void ApplyCellBorders(Cell cell, CellProperties cellProperties)
	{
		Row parentRow = cell.ParentRow;
		// Each edge picks one of two table borders, depending on whether the row is first or last
		// or the cell is first or last, read from a clone of the row's table properties.
		TableProperties properties = (TableProperties)parentRow.GetTableProperties().CloneProperties();
		TableStyleRegistry.ApplyBorder(properties[parentRow.IsFirstRow ? 4050 : 4090], cellProperties, 3110);
		TableStyleRegistry.ApplyBorder(properties[parentRow.IsLastRow ? 4070 : 4090], cellProperties, 3130);
		TableStyleRegistry.ApplyBorder(properties[cell.IsFirstCell ? 4060 : 4100], cellProperties, 3120);
		TableStyleRegistry.ApplyBorder(properties[cell.IsLastCell ? 4080 : 4100], cellProperties, 3140);
	}

	private static void ApplyBorder(object border, CellProperties cellProperties, int key)
	{
		if (border == null)
		{
			return;
		}
		// Only borders the cell already has are replaced, each with its own copy.
		if (cellProperties[key] == null)
		{
			return;
		}
		cellProperties[key] = ((Border)border).CloneBorder();
	}

	private Table table;

	private Theme theme;

	private TableProperties tableProperties;

	private TableProperties rowProperties;

	private CellProperties cellProperties;

	private ParagraphFormatData2 paragraphFormat;

	private FontProperties fontProperties;

	private ConditionalStyle[] conditionalStyles;

	private int rowBandSize;

	private int columnBandSize;

	private bool hasFirstRow;

	private bool hasLastRow;

	private bool hasFirstColumn;

	private bool hasLastColumn;

	private bool hasRowBands;

	private bool hasColumnBands;

	private bool hasHeaderRow;

	private bool hasTopLeftCell;

	private bool hasTopRightCell;

	private bool hasBottomLeftCell;

	private bool hasBottomRightCell;

	private int rowIndex;

	private bool isFirstRow;

	private bool isLastRow;

	private bool isFirstColumnBand;

	private bool isLastColumnBand;

	private int cellIndex;

	private bool isFirstColumn;

	private bool isLastColumn;

	private bool isFirstRowBand;

	private bool isLastRowBand;

	/// <summary>
	/// Back to 1 on every table start.
	/// </summary>
	private int headerRowCount = 1;

	private bool headerProcessed;

	private bool inTocField;

	private readonly ConditionalStyleUpdater conditionalStyleUpdater = new ConditionalStyleUpdater();

	private readonly FontResolver4 fontResolver = new FontResolver4();

	private readonly ConditionalStyleApplier2 secondaryStyleApplier = new ConditionalStyleApplier2();

	private readonly ConditionalStyleApplier conditionalStyleApplier = new ConditionalStyleApplier();

	private readonly List<Node> pendingNodes = new List<Node>();

	/// <summary>
	/// Paragraph and run property keys handled with SaveProperties and RestoreProperties.
	/// </summary>
	private static readonly int[] savedParagraphKeys = new int[]
	{
		3900,
		3010
	};

	private static readonly int[] savedRunKeys = new int[]
	{
		5104,
		4250,
		5105,
		4260
	};

	/// <summary>
	/// Sized from TableLayoutKind's length as ReflectionHelper reports it, so each kind's int value
	/// indexes conditionalStyles.
	/// </summary>
	private static readonly int conditionalStyleCount = ReflectionHelper.GetEnumLength(typeof(TableLayoutKind), 14);
}
