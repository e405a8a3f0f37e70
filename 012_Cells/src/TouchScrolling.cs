/// <summary>
/// ParserBase declares Parse from an identifier and text, with helpers that wrap an encoded tail of
/// the text as an Asn1Object and test text with PointerTypeRef.IsMatch. RowCursor walks a
/// worksheet's cells for a row and column range. GetSource loads the next item's values and column
/// cursor, and GetSink moves that cursor and extracts the current cell. GetPage and GetFormat
/// lazily build a Row and a CellEditor, which GetSource and GetSink reset.
/// </summary>
internal abstract class ParserBase
{
	public abstract Asn1Object Parse(ObjectIdentifier oid, string text);

	protected Asn1Object ParseSegment(string text, int start)
	{
		return Asn1Object.Create(ByteEncoder2.Encode(text, start, text.Length - start));
	}

	protected bool IsValidSegment(string text)
	{
		return PointerTypeRef.IsMatch(text);
	}
}

internal sealed class RowCursor : IDocumentFactory
{
	[Tracked]
	private readonly Worksheet2 m_sheet;
	[Tracked]
	private readonly RowCollection2 m_rows;
	[Tracked]
	private readonly IMatrixSource m_matrix;
	private readonly CellValue2 m_buffer;
	private readonly int m_firstColumn;
	private readonly int m_lastColumn;
	private Row m_row;
	private CellEditor m_editor;
	[Tracked]
	private ValueBuffer m_values;
	private CellItem m_item;
	private Cursor m_cursor;
	[Tracked]
	private CellValue2 m_current;
	private int m_width;
	private int m_height;
	private bool m_finished;
	private bool m_exhausted;

	/// <summary>
	/// When no item matches the rows, both flags are set so every getter returns null, and no
	/// buffer is allocated.
	/// </summary>
	internal RowCursor(Worksheet3 owner, int firstRow, int firstColumn, int lastRow, int lastColumn)
	{
		this.m_sheet = owner.GetWorksheet();
		this.m_rows = this.m_sheet.GetRows();
		this.m_matrix = this.m_sheet.GetMatrix();
		this.m_item = owner.GetWorksheet().GetRows().Cells.Find(firstRow, lastRow, false);
		this.m_firstColumn = firstColumn;
		this.m_lastColumn = lastColumn;
		if (this.m_item == null)
		{
			this.m_finished = true;
			this.m_exhausted = true;
			this.m_buffer = null;
			return;
		}
		this.m_finished = false;
		this.m_buffer = new CellValue2();
	}

	public IMatrixSource CreateDocument()
	{
		return this.m_matrix;
	}

	public int GetWidth()
	{
		return this.m_width;
	}

	public int GetHeight()
	{
		return this.m_height;
	}

	public Row GetPage()
	{
		if (this.m_finished)
		{
			return null;
		}
		if (this.m_row == null)
		{
			this.m_row = new Row(this.m_sheet, this.m_rows, this.m_values, false);
		}
		return this.m_row;
	}

	public CellEditor GetFormat()
	{
		if (this.m_finished || this.m_exhausted)
		{
			return null;
		}
		if (this.m_editor == null)
		{
			this.m_editor = new CellEditor(this.GetPage(), this.m_height, this.m_current, !this.m_values.IsEmpty());
		}
		return this.m_editor;
	}

	public ValueBuffer GetSource()
	{
		// Clearing the row here makes GetPage build it again from the new values. An item that is
		// not ready ends the walk for good.
		this.m_row = null;
		if (this.m_finished)
		{
			return null;
		}
		if (!this.m_item.IsReady())
		{
			this.m_finished = true;
			return null;
		}
		this.m_values = this.m_item.GetValues();
		this.m_width = this.m_item.GetWidth();
		if (this.m_firstColumn < 0 && this.m_lastColumn < 0)
		{
			this.m_cursor = this.m_values.FindRangeBounded(this.m_firstColumn, this.m_lastColumn, false);
		}
		else
		{
			this.m_cursor = this.m_values.ResolveRange(this.m_firstColumn, this.m_lastColumn, false);
		}
		this.m_exhausted = this.m_cursor == null;
		return this.m_values;
	}

	/// <summary>
	/// Every call passes the same buffer to Extract. A negative value from Next marks the current
	/// item's columns as exhausted.
	/// </summary>
	public CellValue2 GetSink()
	{
		this.m_editor = null;
		if (this.m_exhausted)
		{
			return null;
		}
		this.m_height = this.m_cursor.Next();
		if (this.m_height < 0)
		{
			this.m_exhausted = true;
			return null;
		}
		this.m_current = this.m_values.Extract(this.m_height, this.m_buffer, 7);
		return this.m_current;
	}
}
