/// <summary>
/// Holds a level, an offset and an IndexedRaster payload, each marked for binary serialization. The
/// level constructor goes through InitWithLevel, which sets the level and gives the record a new
/// empty payload. The parameterless constructor leaves the payload null. Clone copies the level and
/// the offset. When the payload is non-null, Clone then replaces the copied payload reference with
/// the result of payload.Clone().
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class CloneableRecord : Element2
{
	[Serialized]
	private int level;

	[Serialized]
	private long offset;

	[Serialized]
	private IndexedRaster payload;

	public CloneableRecord(int level)
	{
		InitWithLevel(level);
	}

	[DefaultConstructor]
	public CloneableRecord()
	{
		SetLevel(0);
		payload = null;
	}

	public int GetLevel()
	{
		return level;
	}

	public void SetLevel(int value)
	{
		if (GetLevel() != value)
		{
			level = value;
		}
	}

	public long GetOffset()
	{
		return offset;
	}

	public void SetOffset(long value)
	{
		if (GetOffset() != value)
		{
			offset = value;
		}
	}

	public IndexedRaster GetPayload()
	{
		return payload;
	}

	private void SetPayload(IndexedRaster value)
	{
		if (GetPayload() != value)
		{
			payload = value;
		}
	}

	public CloneableRecord Clone()
	{
		CloneableRecord cloneableRecord = new CloneableRecord();
		cloneableRecord.payload = payload;
		cloneableRecord.SetPayload(GetPayload());
		cloneableRecord.SetLevel(GetLevel());
		cloneableRecord.SetOffset(GetOffset());
		CloneableRecord cloneableRecord2 = cloneableRecord;
		if (cloneableRecord2.payload != null)
		{
			cloneableRecord2.payload = cloneableRecord2.payload.Clone();
		}
		return cloneableRecord2;
	}

	public CloneableRecord InitWithLevel(int newLevel)
	{
		SetLevel(newLevel);
		payload = new IndexedRaster();
		return this;
	}
}
