/// <summary>
/// A polyline reader that resets its buffer before reading and brackets each write in a new buffer,
/// committing it afterward.
/// </summary>
internal class ExtendedEntityBase : PolylineReader
{
	public override void ReadBody()
	{
		this.ClearBuffer();
		base.ReadBody();
	}

	public override void Process(BitWriter5 writer)
	{
		this.StartNewBuffer();
		base.Process(writer);
		this.CommitBuffer();
	}

	internal override string ReadText()
	{
		return this.ReadString();
	}

	internal override void WriteText(string value)
	{
		this.WriteString(value);
	}

	protected override void ReadTail()
	{
		this.SeekToOwnerHandle();
		base.ReadTail();
	}

	protected override void WriteFields(BitWriter5 writer)
	{
		this.ResetHandleBase();
		base.WriteFields(writer);
	}

	protected override int ReadVertexCount(short flags)
	{
		int result = 0;
		// The count is present only when flag bit 1024 is set; otherwise 0 is returned without
		// reading.
		if ((flags & 1024) == 1024)
		{
			result = this.ReadInt();
		}
		return result;
	}

	protected override void __nbf5fabde722de3f80cef1cad(short flags, int count)
	{
		// Mirrors the read side, so the count is written only under bit 1024.
		if ((flags & 1024) == 1024)
		{
			this.reader.WriteInteger(count);
		}
	}
}
