/// <summary>
/// Abstract base whose subclasses read records from a StreamFilterState, holding a 64-bit offset
/// and an integer flags value.
/// </summary>
internal abstract class RecordHandler
{
	private long m_position;

	private int m_count;

	public abstract void ReadRecord(StreamFilterState state);

	protected RecordHandler()
	{
	}

	public long GetOffset()
	{
		return m_position;
	}

	public void SetOffset(long value)
	{
		m_position = value;
	}

	public int GetFlags()
	{
		return m_count;
	}

	public void SetFlags(int value)
	{
		m_count = value;
	}
}
