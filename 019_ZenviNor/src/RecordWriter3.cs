/// <summary>
/// Base record writer over a BitWriter5 owner. WriteRecord writes only the flags as a compact short
/// and ignores both handles and the mark. Both handle writers throw NotSupportedException, so
/// callers that need handles rely on an overriding subclass such as ExtendedRecordWriter.
/// </summary>
internal class RecordWriter3
{
	private BitWriter5 owner;

	public RecordWriter3(BitWriter5 writer)
	{
		SetOwner(writer);
	}

	protected BitWriter5 GetOwner()
	{
		return owner;
	}

	private void SetOwner(BitWriter5 writer)
	{
		owner = writer;
	}

	public virtual void WriteRecord(int flags, System.Nullable<int> firstHandle, System.Nullable<int> secondHandle, bool marked)
	{
		WriteShort(flags);
	}

	public virtual void WriteShort(int value)
	{
		CompactShortCodec codec = new CompactShortCodec(GetOwner());
		// The cast keeps only the low 16 bits of value, so an int such as 0x8001 is written as
		// that bit pattern.
		codec.WriteCompactShort((short)value);
	}

	public virtual void WriteFirstHandle(int value)
	{
		throw new System.NotSupportedException(ResourceStrings2.GetString(-923297387) + typeof(FlaggedDataReader).UnderlyingSystemType.Name);
	}

	public virtual void WriteSecondHandle(int value)
	{
		throw new System.NotSupportedException(ResourceStrings2.GetString(-923297387) + typeof(FlaggedDataReader).UnderlyingSystemType.Name);
	}
}
