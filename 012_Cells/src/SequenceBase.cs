/// <summary>
/// Sizes a cursor-based sequence as elementCount times the cross dimension: byRows takes SpanCount
/// from ColumnCount, otherwise from RowCount. For example, 4 rows, 3 columns, byRows and 2 elements
/// give 6. ResetState restarts the counters.
/// </summary>
internal abstract class SequenceBase : TransformBase3
{
	protected readonly int ElementCount;

	protected readonly int FirstIndex;

	protected readonly int SpanCount;

	public SequenceBase(ICursor cursor, int elementCount, bool byRows)
		: base(cursor)
	{
		ElementCount = elementCount;
		if (byRows)
		{
			FirstIndex = cursor.RowCount();
			SpanCount = cursor.ColumnCount();
		}
		else
		{
			FirstIndex = cursor.ColumnCount();
			SpanCount = cursor.RowCount();
		}
	}

	public override void ResetState()
	{
		zsq.npd();
		Counter = 0;
		Marker = -1;
		IsFirstBlock = true;
		IsLastBlock = true;
	}

	public override int TotalSize()
	{
		return ElementCount * SpanCount;
	}
}
