/*
 * Keeps a view's split position as a row, a column, a height, a width and a one-byte mode, and
 * builds the owner's aizt list of ColumnBuilder entries from those values. Initialize and
 * ParseSize set the position and the owner's aizu and aizv values, then call RebuildEntries, which
 * creates two or four builders depending on which of row and column are zero. ComputeKind and
 * ApplyKind convert between the mode byte and an EntryMode, using whichever of width and height
 * are zero to decide which kinds apply. ShiftRows and ShiftColumns move the split and every
 * builder's ranges when lines are inserted or deleted.
 */
using System;

internal sealed class BorderSet
{
	internal BorderSet(HeaderInfo owner)
	{
		this.owner = owner;
	}

	public int GetRow()
	{
		int result = this.row;
		return result;
	}

	public void SetRow(int value)
	{
		this.row = value;
	}

	public int GetColumn()
	{
		// The column is stored as a short and is widened to int here.
		short result = this.column;
		return result;
	}

	public void SetColumn(int value)
	{
		// The cast to short wraps any value outside the short range.
		this.column = (short)value;
	}

	/// <summary>
	/// The mode byte is read according to which extents are zero. With both extents zero the result
	/// is Full whatever the mode. With only width zero, mode 2 gives Bottom and anything else gives
	/// Top. With only height zero, mode 1 gives Right and anything else gives Left. With both
	/// extents nonzero, modes 0, 1 and 2 give BottomRight, TopRight and BottomLeft, and any other
	/// value gives TopLeft.
	/// </summary>
	public EntryMode ComputeKind()
	{
		EntryMode result;
		if (this.width == 0)
		{
			if (this.height == 0)
			{
				result = EntryMode.Full;
			}
			else if (this.mode == 2)
			{
				result = EntryMode.Bottom;
			}
			else
			{
				result = EntryMode.Top;
			}
		}
		else if (this.height == 0)
		{
			if (this.mode == 1)
			{
				result = EntryMode.Right;
			}
			else
			{
				result = EntryMode.Left;
			}
		}
		else
		{
			switch (this.mode)
			{
			case 0:
				result = EntryMode.BottomRight;
				break;
			case 1:
				result = EntryMode.TopRight;
				break;
			case 2:
				result = EntryMode.BottomLeft;
				break;
			default:
				result = EntryMode.TopLeft;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Stores the mode byte that ComputeKind maps back to the given kind. A kind that does not fit
	/// the current extents, such as Left when width is zero, leaves the mode unchanged. When both
	/// extents are zero, the mode becomes 3 for any kind.
	/// </summary>
	public void ApplyKind(EntryMode kind)
	{
		if (this.width == 0)
		{
			if (this.height == 0)
			{
				this.mode = 3;
			}
			else if (kind == EntryMode.Bottom)
			{
				this.mode = 2;
			}
			else if (kind == EntryMode.Top)
			{
				this.mode = 3;
			}
		}
		else if (this.height == 0)
		{
			if (kind == EntryMode.Left)
			{
				this.mode = 3;
			}
			else if (kind == EntryMode.Right)
			{
				this.mode = 1;
			}
		}
		else
		{
			switch (kind)
			{
			case EntryMode.BottomLeft:
				this.mode = 2;
				break;
			case EntryMode.BottomRight:
				this.mode = 0;
				break;
			case EntryMode.TopLeft:
				this.mode = 3;
				break;
			case EntryMode.TopRight:
				this.mode = 1;
				break;
			}
		}
	}

	internal byte GetMode()
	{
		byte b = this.mode;
		return b;
	}

	internal void SetMode(byte value)
	{
		this.mode = value;
	}

	/// <summary>
	/// A positive count is an insert and a negative count is a delete at index. Nothing changes
	/// when index is at or past column, when width is at most 1 and count is negative, or when
	/// index falls outside the span from the owner's aizv to aizv + width.
	/// </summary>
	internal void ShiftRows(int index, int count)
	{
		if ((int)this.column <= index || (this.width <= 1 && count < 0))
		{
			return;
		}
		int num2 = this.owner.aizv;
		if (index < num2 || index >= num2 + this.width)
		{
			return;
		}
		// Width never drops below 1, and count is clamped so that column moves only by what was
		// actually removed. Example: width 3 with count -5 gives num3 -2, so count becomes -2 and
		// width becomes 1.
		int num3 = this.width + count;
		if (num3 <= 0)
		{
			count = -this.width + 1;
			this.width = 1;
		}
		else
		{
			this.width = num3;
		}
		SheetList sheetList = this.owner.aizt;
		bool flag = false;
		this.column += (short)count;
		int num4 = 0;
		while (num4 < sheetList.Count)
		{
			ColumnBuilder builder = sheetList[num4];
			for (int i = 0; i < builder.bcmr().Count; i++)
			{
				flag = false;
				CellRange6 range = (CellRange6)builder.bcmr()[i];
				range = RangeOps.ShiftVertical(range, index, count, ref flag);
				// A range whose shift sets the flag keeps its old value; otherwise the shifted
				// range replaces it.
				if (!flag)
				{
					builder.bcmr()[i] = range;
				}
			}
			// A bcmt position at or after index moves by count and is floored at 0.
			if (builder.bcmt() >= index)
			{
				builder.bcmr(builder.bcmt() + count);
				if (builder.bcmt() < 0)
				{
					builder.bcmr(0);
				}
			}
			num4++;
		}
	}

	/// <summary>
	/// Mirrors ShiftRows on the other axis, using row, height and the owner's aizu. Here, ranges
	/// the shift flags are removed rather than kept.
	/// </summary>
	internal void ShiftColumns(int index, int count)
	{
		if (this.row <= index || (this.height <= 1 && count < 0))
		{
			return;
		}
		int num2 = this.owner.aizu;
		bool flag = false;
		if (index >= num2 && index < num2 + this.height)
		{
			int num3 = this.height + count;
			if (num3 <= 0)
			{
				count = -this.height + 1;
				this.height = 1;
			}
			else
			{
				this.height = num3;
			}
			this.row += count;
			SheetList sheetList = this.owner.aizt;
			bool flag2 = false;
			int num4 = 0;
			while (num4 < sheetList.Count)
			{
				ColumnBuilder builder = sheetList[num4];
				for (int i = 0; i < builder.bcmr().Count; i++)
				{
					flag2 = false;
					CellRange6 range = (CellRange6)builder.bcmr()[i];
					range = RangeOps.ShiftHorizontal(range, index, count, ref flag2);
					if (!flag2)
					{
						builder.bcmr()[i] = range;
					}
					else
					{
						// The i-- step keeps the loop from skipping the element that slides into
						// slot i.
						builder.bcmr().RemoveAt(i--);
					}
				}
				// A builder left with no ranges stops the walk and triggers the opc call below.
				if (builder.bcmr().Count == 0)
				{
					flag = true;
					break;
				}
				if (builder.bcms() >= index)
				{
					builder.bcmq(builder.bcms() + count);
					// Unlike ShiftRows, the moved bcms value is floored at index rather than at 0.
					if (builder.bcms() < index)
					{
						builder.bcmq(index);
					}
				}
				num4++;
			}
		}
		if (flag)
		{
			// The mode is saved before the opc call and written back afterwards onto the object
			// the owner's ajan returns. A zero height or width passes 0 as the row or column.
			byte b = this.mode;
			this.owner.aizp.opc((this.height == 0) ? 0 : this.row, (this.width == 0) ? 0 : (int)this.column, this.height, this.width);
			this.owner.ajan().mode = b;
		}
	}

	/// <summary>
	/// Copies the five position fields only; owner and flag are left as they are.
	/// </summary>
	internal void CopyFrom(BorderSet other)
	{
		this.row = other.row;
		this.column = other.column;
		this.height = other.height;
		this.width = other.width;
		this.mode = other.mode;
	}

	internal int ReadRow()
	{
		int result = this.row;
		return result;
	}

	internal void WriteRow(int value)
	{
		this.row = value;
	}

	internal int ReadColumn()
	{
		short result = this.column;
		return result;
	}

	internal void WriteColumn(int value)
	{
		this.column = (short)value;
	}

	internal int GetHeight()
	{
		int result = this.height;
		return result;
	}

	internal void SetHeight(int value)
	{
		this.height = value;
	}

	internal int GetWidth()
	{
		int result = this.width;
		return result;
	}

	internal void SetWidth(int value)
	{
		this.width = value;
	}

	/// <summary>
	/// DateConverter3.bbyy splits the text into a row count and a column count, and each nonzero
	/// count sizes one extent from the worksheet.
	/// </summary>
	internal void ParseSize(string text)
	{
		int columns;
		int rows;
		DateConverter3.bbyy(text, out rows, out columns);
		if (rows == 0)
		{
			// When both counts are zero, a default size of 8070 by 4275 at row 15, column 8 is
			// used.
			if (columns == 0)
			{
				this.width = 8070;
				this.height = 4275;
				this.row = 15;
				this.column = 8;
			}
			else
			{
				this.height = 0;
				// For fewer than 8 columns, the aigv values are added to width and the total is
				// scaled by 72 * 20 / UnitConverter3.msv(), rounded by adding 0.5. Example: a sum
				// of 160 with msv 96 gives 2400. From 8 columns up, a fixed 8070 is used.
				if (columns < 8)
				{
					Worksheet2 sheet = this.owner.aizp.opj();
					for (int i = 0; i < columns; i++)
					{
						this.width += sheet.aigv(i);
					}
					this.width = (int)(this.width * 72f * 20f / UnitConverter3.msv() + 0.5);
				}
				else
				{
					this.width = 8070;
				}
				this.column = (short)columns;
				this.row = 0;
			}
		}
		else if (columns == 0)
		{
			this.width = 0;
			// For fewer than 15 rows, each row's aigm is multiplied by 20, rounded and added to
			// height. Example: three rows of 15 add 900. From 15 rows up, a fixed 4275 is used.
			if (rows < 15)
			{
				Worksheet2 sheet = this.owner.aizp.opj();
				for (int i = 0; i < rows; i++)
				{
					this.height += (int)(sheet.aigm(i) * 20.0 + 0.5);
				}
			}
			else
			{
				this.height = 4275;
			}
			this.row = rows;
			this.column = 0;
		}
		else
		{
			if (rows < 15)
			{
				Worksheet2 sheet2 = this.owner.aizp.opj();
				for (int i = 0; i < rows; i++)
				{
					this.height += (int)(sheet2.aigm(i) * 20.0 + 0.5);
				}
			}
			else
			{
				this.height = 4275;
			}
			if (columns < 8)
			{
				Worksheet2 sheet3 = this.owner.aizp.opj();
				for (int i = 0; i < columns; i++)
				{
					this.width += sheet3.aigv(i);
				}
				this.width = (int)(this.width * 72f * 20f / UnitConverter3.msv() + 0.5);
			}
			else
			{
				this.width = 8070;
			}
			this.row = rows;
			this.column = (short)columns;
		}
		// The owner's aizu and aizv become the counts minus 15 and minus 8, floored at 0. Example:
		// 20 rows gives aizu 5.
		this.owner.aizu = ((rows - 15 > 0) ? (rows - 15) : 0);
		this.owner.aizv = ((columns - 8 > 0) ? (columns - 8) : 0);
		this.RebuildEntries();
	}

	/// <summary>
	/// Adds a type 3 builder at (aizu, aizv) and a type 1 builder at (row, column), and sets mode 1
	/// to match.
	/// </summary>
	private void AddVerticalSplit(SheetList list)
	{
		ColumnBuilder builder = new ColumnBuilder(3);
		builder.bcmq(this.owner.aizu, this.owner.aizv);
		list.Add(builder);
		builder = new ColumnBuilder(1);
		this.mode = 1;
		builder.bcmq(this.row, (int)this.column);
		list.Add(builder);
	}

	/// <summary>
	/// Same as AddVerticalSplit, but with a type 2 builder and mode 2.
	/// </summary>
	private void AddHorizontalSplit(SheetList list)
	{
		ColumnBuilder builder = new ColumnBuilder(3);
		builder.bcmq(this.owner.aizu, this.owner.aizv);
		list.Add(builder);
		builder = new ColumnBuilder(2);
		this.mode = 2;
		builder.bcmq(this.row, (int)this.column);
		list.Add(builder);
	}

	/// <summary>
	/// Adds four builders of types 3, 2, 1 and 0, pairing row and column with the owner's aizu and
	/// aizv, and leaves mode at 0.
	/// </summary>
	private void AddBothSplits(SheetList list)
	{
		ColumnBuilder builder = new ColumnBuilder(3);
		builder.bcmq(this.owner.aizu, this.owner.aizv);
		list.Add(builder);
		builder = new ColumnBuilder(2);
		builder.bcmq(this.row, this.owner.aizv);
		list.Add(builder);
		builder = new ColumnBuilder(1);
		builder.bcmq(this.owner.aizu, (int)this.column);
		list.Add(builder);
		builder = new ColumnBuilder(0);
		this.mode = 0;
		builder.bcmq(this.row, (int)this.column);
		list.Add(builder);
	}

	/// <summary>
	/// Replaces the owner's aizt with a new SheetList, so any earlier builders are dropped. When
	/// row and column are both zero and ajaf returns Kind2.Split, height and width choose the
	/// layout. Otherwise, row 0 chooses the type 1 layout, column 0 the type 2 layout, and both
	/// nonzero the four-builder layout.
	/// </summary>
	internal void RebuildEntries()
	{
		SheetList sheetList = new SheetList(this.owner);
		this.owner.aizt = sheetList;
		if (this.row == 0 && this.column == 0 && this.owner.ajaf() == Kind2.Split)
		{
			if (this.height == 0)
			{
				this.AddVerticalSplit(sheetList);
			}
			else if (this.GetWidth() == 0)
			{
				this.AddHorizontalSplit(sheetList);
			}
			else
			{
				this.AddBothSplits(sheetList);
			}
		}
		else if (this.row == 0)
		{
			this.AddVerticalSplit(sheetList);
		}
		else if (this.column == 0)
		{
			this.AddHorizontalSplit(sheetList);
		}
		else
		{
			this.AddBothSplits(sheetList);
		}
	}

	internal void SetExtents(int height, int width, int row, int column)
	{
		this.height = height;
		this.width = width;
		this.row = row;
		this.column = (short)column;
	}

	/// <summary>
	/// Makes the same assignments as SetExtents, with the parameters in row, column, height, width
	/// order.
	/// </summary>
	internal void SetExtentsSwapped(int row, int column, int height, int width)
	{
		this.height = height;
		this.width = width;
		this.row = row;
		this.column = (short)column;
	}

	internal void Initialize(int row, int column, int height, int width)
	{
		// A zero height forces row to 0 and a zero width forces column to 0; if both then end up
		// zero, an ArgumentException is thrown.
		if (height == 0)
		{
			row = 0;
		}
		if (width == 0)
		{
			column = 0;
		}
		if (row == 0 && column == 0)
		{
			throw new ArgumentException();
		}
		this.row = row;
		this.column = (short)column;
		this.height = height;
		this.width = width;
		int top = 0;
		int num = 0;
		// Each extent is capped at its split position, and num or top becomes the position minus
		// the extent. Example: column 10 with width 4 gives num 6, while width 12 is cut to 10 and
		// gives num 0.
		if (row == 0)
		{
			this.mode = 1;
			this.height = 0;
			top = 0;
			if (width > column)
			{
				this.width = column;
				num = 0;
			}
			else
			{
				num = column - width;
			}
		}
		else if (column == 0)
		{
			num = 0;
			this.mode = 2;
			this.width = 0;
			if (height > row)
			{
				this.height = row;
				top = 0;
			}
			else
			{
				top = row - height;
			}
		}
		else
		{
			this.mode = 0;
			if (width > column)
			{
				this.width = column;
				num = 0;
			}
			else
			{
				num = column - width;
			}
			if (height > row)
			{
				this.height = row;
				top = 0;
			}
			else
			{
				top = row - height;
			}
		}
		Worksheet2 sheet = this.owner.aizp.opj();
		// Steps top back while bigk maps it to an entry whose aqaf is true, stops at -1 or at a
		// false aqaf, and floors the result at 0.
		if (top != 0)
		{
			while (top >= 0)
			{
				int num2 = sheet.aify().bigk(top);
				if (num2 == -1 || !sheet.aify().bigi(num2).aqaf())
				{
					break;
				}
				top--;
			}
			if (top < 0)
			{
				top = 0;
			}
		}
		// Does the same walk for num, using bxny and aarl.
		if (num != 0)
		{
			while (num >= 0)
			{
				int num3 = sheet.aihl().bxny(num);
				if (num3 <= -1 || !sheet.aihl().bxnt(num3).aarl())
				{
					break;
				}
				num--;
			}
			if (num < 0)
			{
				num = 0;
			}
		}
		// These are stored before RebuildEntries because the builders it creates read aizu and
		// aizv.
		this.owner.aizu = top;
		this.owner.aizv = num;
		this.RebuildEntries();
	}

	[TrackedAttribute]
	private HeaderInfo owner;

	/// <summary>
	/// Starts at 3, which ComputeKind reads as Top, Left or TopLeft unless both extents are zero.
	/// </summary>
	private byte mode = 3;

	internal bool flag;

	private int row;

	private short column;

	private int height;

	private int width;
}
