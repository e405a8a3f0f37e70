/// <summary>
/// Object record that reads and writes its data through a buffer
/// </summary>
internal sealed class NamedRecordBase : EntityReaderBase2
{
	public override void ReadBody()
	{
		// Clears the buffer before the base reads, so no data is left over from an earlier read.
		ClearBuffer();
		base.ReadBody();
	}

	public override void Process(BitWriter5 writer)
	{
		// Process is wrapped in StartNewBuffer and CommitBuffer, so base output is committed only
		// after it finishes.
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
		// Seeks to the owner handle before the base reads the tail.
		SeekToOwnerHandle();
		base.ReadTail();
	}

	protected override void WriteFields(BitWriter5 writer)
	{
		ResetHandleBase();
		base.WriteFields(writer);
	}
}
