/// <summary>
/// Wraps the base steps: it clears the buffer before reading the body, starts and commits a buffer
/// around Process, seeks to the owner handle before the tail, and resets the handle base before
/// writing fields.
/// </summary>
internal class ExtendedRecordWriter5 : SplineEntity2
{
	public override void ReadBody()
	{
		ClearBuffer();
		base.ReadBody();
	}

	public override void Process(BitWriter5 writer)
	{
		StartNewBuffer();
		base.Process(writer);
		CommitBuffer();
	}

	internal override string ReadText()
	{
		return ReadString();
	}

	internal override void WriteText(string value)
	{
		WriteString(value);
	}

	protected override void ReadTail()
	{
		SeekToOwnerHandle();
		base.ReadTail();
	}

	protected override void WriteFields(BitWriter5 writer)
	{
		ResetHandleBase();
		base.WriteFields(writer);
	}
}
