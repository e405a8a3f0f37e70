/// <summary>
/// Holds one entry's data as plain fields read and written through paired getters and setters: a
/// kind, name, version and size stored as given, plus a payload byte array held by reference.
/// Construction hands the header straight to the ParentState base.
/// </summary>
internal sealed class EntryRecord2 : ParentState
{
	private short kind;

	private string name;

	private short version;

	private short size;

	private byte[] payload;

	public EntryRecord2(ParentState header)
		: base(header)
	{
	}

	internal short Kind()
	{
		return kind;
	}

	internal void SetKind(short newKind)
	{
		kind = newKind;
	}

	internal string Name()
	{
		return name;
	}

	internal void SetName(string newName)
	{
		name = newName;
	}

	internal short Version()
	{
		return version;
	}

	internal void SetVersion(short newVersion)
	{
		version = newVersion;
	}

	internal short Size()
	{
		return size;
	}

	internal void SetSize(short newSize)
	{
		size = newSize;
	}

	public byte[] Payload()
	{
		return payload;
	}

	public void SetPayload(byte[] newPayload)
	{
		payload = newPayload;
	}
}
