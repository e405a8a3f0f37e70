/// <summary>
/// Plain holder of three flag words and ten integers. The getters unpack bit fields of flags: level
/// from bits 2–4, kind from bits 23–24, mode from bits 25–27.
/// </summary>
internal sealed class DocumentFlags
{
	internal uint flags;

	internal uint flags2;

	internal uint flags3;

	internal int value1;

	internal int value2;

	internal int value3;

	internal int value4;

	internal int value5;

	internal int value6;

	internal int value7;

	internal int value8;

	internal int value9;

	internal int value10;

	public DocumentFlags()
	{
	}

	internal int GetLevel()
	{
		return (int)(this.flags >> 2) & 7;
	}

	internal int GetKind()
	{
		return (int)(this.flags >> 23) & 3;
	}

	internal int GetMode()
	{
		return (int)(this.flags >> 25) & 7;
	}
}
