/// <summary>
/// Read-only record holding a first index, start and end offsets, a flags word and primary and
/// secondary packed index tables, each returned unchanged by its getter.
/// </summary>
sealed class ItemSource : BinaryRecord
{
	private int firstIndex;
	private short startOffset;
	private short endOffset;
	private ushort flags;
	private PackedIndexTable primaryKey;
	private PackedIndexTable secondaryKey;

	public int GetFirstIndex()
	{
		return this.firstIndex;
	}

	public short GetStartOffset()
	{
		return this.startOffset;
	}

	public short GetEndOffset()
	{
		return this.endOffset;
	}

	public ushort GetFlags()
	{
		return this.flags;
	}

	public PackedIndexTable GetPrimaryKey()
	{
		return this.primaryKey;
	}

	public PackedIndexTable GetSecondaryKey()
	{
		return this.secondaryKey;
	}
}
