/*
 * Keeps the rows of a matrix that have at least one cell passing the subclass's Matches test, and
 * looks them up by key. Each kept record is an int array whose last two entries are its key and
 * its row id. Lookups share cached state (the current buffer, the current Row and the last found
 * index) plus a saved cell position per record that seeds the next cell search, so repeated calls
 * near one key skip work. RangeCursor turns key bounds into index bounds over the same records.
 */
using System;
using System.Windows.Forms;

internal abstract partial class RecordIndex : IKeyedSource, FormulaEngine
{
	/// <summary>
	/// Capacity of the last row the constructor kept, or -1 when no row matched; StartValue and
	/// EndValue both report it.
	/// </summary>
	private readonly int boundKey;

	[Tracked]
	private Worksheet2 worksheet;

	[Tracked]
	private RowCollection2 rows;

	[Tracked]
	private IMatrixSource matrix;

	/// <summary>
	/// Kept rows in the order the constructor's scan met them; KeyAt, ToArray and the binary
	/// searches all read keys from these arrays in that order.
	/// </summary>
	private int[][] records;

	/// <summary>
	/// One saved cell position per record, at the same index as records; cell searches start from
	/// it and write back where they landed.
	/// </summary>
	private int[] cellPositions;

	private ValueBuffer currentBuffer;

	private Row currentRow;

	private int currentIndex;

	protected abstract bool Matches(ValueBuffer buffer, int cell);

	internal RecordIndex(Worksheet2 worksheet, RowCollection2 rows)
	{
		this.worksheet = worksheet;
		this.rows = rows;
		this.matrix = rows.bige;
		// Sized to the matrix row count as an upper bound, then trimmed below once the matching
		// count is known.
		this.records = new int[this.matrix.Count()][];
		int lastKey = -1;
		if (this.records.Length > 0)
		{
			int count = 0;
			Cursor rowCursor = this.matrix.FindRangeBounded(-1, -1, false);
			int index;
			while ((index = rowCursor.ackx()) >= 0)
			{
				this.currentBuffer = this.matrix.mwp(index);
				if (this.currentBuffer.Count() > 0)
				{
					Cursor cellCursor = this.currentBuffer.FindRangeBounded(-1, -1, false);
					bool found = false;
					int cell;
					while ((cell = cellCursor.ackx()) >= 0)
					{
						if (this.Matches(this.currentBuffer, cell))
						{
							found = true;
							break;
						}
					}
					if (found)
					{
						this.records[count++] = (int[])this.currentBuffer.GetSyncRoot();
						lastKey = this.currentBuffer.Capacity();
					}
				}
			}
			if (count < this.records.Length)
			{
				int[][] array = new int[count][];
				Array.Copy(this.records, 0, array, 0, count);
				this.records = array;
			}
		}
		this.cellPositions = new int[this.records.Length];
		this.boundKey = lastKey;
		// The scan leaves its last visited row here, kept or not; clearing it stops GetNodeByKey
		// and LookupEntry from taking that row as a cached hit.
		this.currentBuffer = null;
	}

	internal ValueBuffer GetNode(int index)
	{
		this.currentBuffer = this.matrix.mwp(this.records[index]);
		return this.currentBuffer;
	}

	internal Row OpenCursorAt(int index)
	{
		this.currentRow = new Row(this.worksheet, this.rows, this.GetNode(index), false);
		this.currentRow.Cells.zea(this.cellPositions[index]);
		return this.currentRow;
	}

	internal ValueBuffer SeekNode(int key)
	{
		// The previous index is passed as the third argument; a negative result is decoded as -r -
		// 1, so -4 leaves currentIndex at 3, the insertion point, for the next call.
		this.currentIndex = BinarySearchHelper.BinarySearchIndexedRange(this, key, this.currentIndex);
		if (this.currentIndex < 0)
		{
			this.currentIndex = -this.currentIndex - 1;
			return null;
		}
		return this.GetNode(this.currentIndex);
	}

	public int Count()
	{
		return this.records.Length;
	}

	public int KeyAt(int index)
	{
		return this.records[index][this.records[index].Length - 2];
	}

	public IProgressTracker GetEnumerator()
	{
		return new IndexEnumerator(this);
	}

	public bool IsReadOnly()
	{
		return false;
	}

	public int[] ToArray()
	{
		int[] array = new int[this.records.Length];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = this.records[i][this.records[i].Length - 2];
		}
		return array;
	}

	public int GetRowId(int index)
	{
		return this.records[index][this.records[index].Length - 1];
	}

	public bool IsFixedSize()
	{
		return true;
	}

	public Worksheet2 Source()
	{
		return this.worksheet;
	}

	public int StartValue()
	{
		return this.boundKey;
	}

	public int EndValue()
	{
		return this.boundKey;
	}

	/// <summary>
	/// Tries the cached buffer, then the cached row, before a binary search; the two caches compare
	/// the key with Capacity and GetCount respectively.
	/// </summary>
	public ValueBuffer GetNodeByKey(int key)
	{
		if (this.currentBuffer != null && this.currentBuffer.Capacity() == key)
		{
			return this.currentBuffer;
		}
		if (this.currentRow != null && this.currentRow.GetCount() == key)
		{
			return this.currentRow.Data;
		}
		return this.SeekNode(key);
	}

	public Row FindRecord(int key)
	{
		if (this.currentRow != null && this.currentRow.GetCount() == key)
		{
			return this.currentRow;
		}
		// The cached buffer matches but has no Row yet, so one is built over it and its cells are
		// positioned from the saved hint at currentIndex.
		if (this.currentBuffer != null && this.currentBuffer.Capacity() == key)
		{
			this.currentRow = new Row(this.worksheet, this.rows, this.currentBuffer, false);
			this.currentRow.Cells.zea(this.cellPositions[this.currentIndex]);
			return this.currentRow;
		}
		this.currentIndex = BinarySearchHelper.BinarySearchIndexedRange(this, key, this.currentIndex);
		if (this.currentIndex < 0)
		{
			this.currentIndex = -this.currentIndex - 1;
			return null;
		}
		return this.OpenCursorAt(this.currentIndex);
	}

	public CellEditor GetValue(int key, int column)
	{
		Row row = this.FindRecord(key);
		if (row == null)
		{
			return null;
		}
		CellEditor editor = row.Cells.zeb(column, true, false);
		// Stores row.Cells.zdz() back as this record's hint for later cell searches.
		this.cellPositions[this.currentIndex] = row.Cells.zdz();
		return editor;
	}

	/// <summary>
	/// When the open Row holds the key, a live CellEditor for value.aktq is preferred over reading
	/// the row data; otherwise only the buffer is used.
	/// </summary>
	public CellValue2 LookupEntry(int key, CellValue2 value, int option)
	{
		if (this.currentRow != null && this.currentRow.GetCount() == key)
		{
			CellEditor editor = this.currentRow.Cells.zdz((int)value.aktq);
			if (editor != null)
			{
				editor.Reposition();
				return editor.Cell;
			}
			int position = this.currentRow.GetCellStyleIndex((int)value.aktq);
			if (position < 0)
			{
				return null;
			}
			return this.currentRow.Data.Extract(position, value, option);
		}
		else
		{
			if (this.currentBuffer == null || this.currentBuffer.Capacity() != key)
			{
				this.currentBuffer = this.SeekNode(key);
			}
			if (this.currentBuffer == null)
			{
				return null;
			}
			// The search starts from this record's saved hint; on a miss the insertion point is
			// saved instead (-3 saves 2), so the next lookup starts near it.
			int found = this.currentBuffer.SearchRange((int)value.aktq, this.cellPositions[this.currentIndex]);
			if (found < 0)
			{
				this.cellPositions[this.currentIndex] = -found - 1;
				return null;
			}
			this.cellPositions[this.currentIndex] = found;
			return this.currentBuffer.Extract(found, value, option);
		}
	}

	public CellItem CreateRangeIterator(int startKey, int endKey, bool flag)
	{
		if (flag)
		{
			return new fcv(this, startKey, endKey);
		}
		return new fcu(this, startKey, endKey);
	}

	/// <summary>
	/// Converts a key range into a half-open range of record indexes [startIndex, endIndex); a
	/// negative startKey or endKey leaves that side open.
	/// </summary>
	private abstract class RangeCursor : CellItem
	{
		protected readonly RecordIndex source;

		protected readonly int startIndex;

		protected readonly int endIndex;

		protected int position;

		internal RangeCursor(RecordIndex source, int startKey, int endKey)
		{
			this.source = source;
			if (startKey < 0)
			{
				this.startIndex = 0;
				if (endKey < 0)
				{
					this.endIndex = source.records.Length;
				}
				else
				{
					this.position = BinarySearchHelper.BinarySearchIndexedRange(source, endKey, 0);
					if (this.position < 0)
					{
						this.endIndex = -this.position - 1;
					}
					else
					{
						this.endIndex = this.position + 1;
					}
				}
			}
			else
			{
				this.position = BinarySearchHelper.BinarySearchIndexedRange(source, startKey, 0);
				if (this.position < 0)
				{
					this.startIndex = -this.position - 1;
					if (endKey < 0)
					{
						this.endIndex = source.records.Length;
					}
					else if (endKey == startKey)
					{
						// Start key absent and end equal to start: no record can match, so the
						// range is empty.
						this.endIndex = this.startIndex;
					}
					else
					{
						this.position = BinarySearchHelper.BinarySearchIndexedRange(source, endKey, this.startIndex);
						if (this.position < 0)
						{
							this.endIndex = -this.position - 1;
						}
						else
						{
							this.endIndex = this.position + 1;
						}
					}
				}
				else
				{
					this.startIndex = this.position;
					if (endKey < 0)
					{
						this.endIndex = source.records.Length;
					}
					else if (endKey == startKey)
					{
						this.endIndex = this.startIndex + 1;
					}
					else
					{
						// The end is searched from just past the start, and a found end is
						// included by the +1. With keys 2, 5, 9, startKey 5 and endKey 8 give
						// start 1, a miss of -3 for 8, and range [1, 2).
						this.position = BinarySearchHelper.BinarySearchIndexedRange(source, endKey, this.startIndex + 1);
						if (this.position < 0)
						{
							this.endIndex = -this.position - 1;
						}
						else
						{
							this.endIndex = this.position + 1;
						}
					}
				}
			}
			this.Reset();
		}
	}
}
