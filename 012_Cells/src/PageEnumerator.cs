/// <summary>
/// Walks the positions that buffer.mwu yields between start and end, and lazily extracts the cell
/// value at the current position. MoveNext advances through cursor.ackx, CurrentKey extracts at
/// most once per position, and Dispose releases the cursor with acky.
/// </summary>
internal sealed class PageEnumerator : CellArea
{
	private readonly int extractFlags;

	[Tracked]
	private readonly ValueBuffer buffer;

	private readonly Cursor cursor;

	private readonly bool reversed;

	private readonly bool reuse;

	private readonly CellValue2 sharedValue;

	private CellValue2 current;

	private int position = -1;

	public PageEnumerator(ValueBuffer buffer, int start, int end, bool reuseValue, int extractFlags, bool reversed, bool option)
	{
		this.buffer = buffer;
		this.extractFlags = extractFlags;
		cursor = this.buffer.mwu(start, end, option);
		// A null cursor leaves reversed false, so MoveNext takes its null check and returns false.
		if (cursor == null)
		{
			this.reversed = false;
			reuse = false;
			sharedValue = null;
			return;
		}
		if (!buffer.IsEmpty())
		{
			if (reuseValue)
			{
				reuse = true;
				sharedValue = new CellValue2();
			}
			else
			{
				reuse = false;
				sharedValue = null;
			}
		}
		else
		{
			reuse = true;
			sharedValue = null;
		}
		this.reversed = reversed;
	}

	internal bool IsReversed()
	{
		return reversed;
	}

	public override bool MoveNext()
	{
		if (reversed)
		{
			// In reversed mode, a value already extracted for the previous position is handed back
			// to the cursor together with that position before the cursor advances.
			if (current != null)
			{
				cursor.ackx(current.aktq, position);
			}
		}
		else if (cursor == null)
		{
			return false;
		}
		current = null;
		position = cursor.ackx();
		if (position > -1)
		{
			return true;
		}
		return false;
	}

	public override object Current()
	{
		return CurrentKey();
	}

	public override void Dispose()
	{
		if (cursor != null)
		{
			cursor.acky();
		}
	}

	public override int Size()
	{
		return buffer.Capacity();
	}

	public override int Position()
	{
		return position;
	}

	public override CellValue2 CurrentKey()
	{
		if (current == null)
		{
			// With reuse, every position fills the same sharedValue, so a value kept from an
			// earlier step gets overwritten. For an empty buffer that argument is null.
			if (reuse)
			{
				current = buffer.Extract(position, sharedValue, extractFlags);
			}
			else
			{
				current = buffer.Extract(position, new CellValue2(), extractFlags);
			}
		}
		return current;
	}
}
