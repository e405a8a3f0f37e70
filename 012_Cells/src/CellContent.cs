/// <summary>
/// Holds a cell area value together with a level, an offset and a format for one sheet. Setting the
/// level also raises the sheet summary's MaxLevel. The text accessors convert the area to and from
/// its string form through CellAreaBounds. ShiftValue moves the area by rows or columns relative to
/// a reference area.
/// </summary>
internal sealed class CellContent
{
	private int level;
	internal CellAreaBounds Value;
	private int offset;
	private FormatInfo format;
	[Exclude]
	private ISheetData sheet;
	internal CellContent(ISheetData pt)
	{
		this.sheet = pt;
	}
	internal int GetLevel()
	{
		return this.level;
	}
	/// <summary>
	/// MaxLevel only grows here; setting a lower level never reduces it.
	/// </summary>
	internal void SetLevel(int num)
	{
		this.level = num;
		if (this.sheet.Summary.MaxLevel < this.level)
		{
			this.sheet.Summary.MaxLevel = this.level;
		}
	}
	internal string GetText()
	{
		return this.Value.ToText();
	}
	internal void SetText(string dtString)
	{
		this.Value = CellAreaBounds.Parse(dtString);
	}
	internal int GetOffset()
	{
		return this.offset;
	}
	internal void SetOffset(int num)
	{
		this.offset = num;
	}
	internal FormatInfo GetFormat()
	{
		return this.format;
	}
	internal void SetFormat(FormatInfo lt)
	{
		this.format = lt;
	}
	/// <summary>
	/// Up and Left pass a negated offset, so an Up shift by 2 calls ShiftRows from time.RowIndex
	/// with -2. The returned flag is whatever the shifter sets through its ref argument, and it
	/// stays false for None.
	/// </summary>
	internal bool ShiftValue(CellAreaBounds time, int offset, ShiftType adjust)
	{
		bool result = false;
		switch (adjust)
		{
		case ShiftType.Up:
			this.Value = AreaShifter.ShiftRows(this.Value, time.RowIndex, -offset, ref result);
			break;
		case ShiftType.Left:
			this.Value = AreaShifter.ShiftColumns(this.Value, time.ColumnIndex, -offset, ref result);
			break;
		case ShiftType.Down:
			this.Value = AreaShifter.ShiftRows(this.Value, time.RowIndex, offset, ref result);
			break;
		case ShiftType.Right:
			this.Value = AreaShifter.ShiftColumns(this.Value, time.ColumnIndex, offset, ref result);
			break;
		case ShiftType.None:
			break;
		}
		return result;
	}
}
