/// <summary>
/// Adjusts an attribute definition handler's read and write steps. It clears the buffer before
/// reading, wraps Process in StartNewBuffer and CommitBuffer, handles text as plain strings, seeks
/// the owner handle before the tail and resets the handle base before fields.
/// </summary>
internal sealed class ContextDataRecord : AttributeDefinitionHandler2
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
