/// <summary>
/// Adapts the base reader and writer for text objects: reading clears the buffer first and seeks to
/// the owner handle before the tail, writing runs inside a new buffer that is committed afterwards
/// and resets the handle base before the fields, and text passes through plain string reads and
/// writes.
/// </summary>
internal sealed class CadTextObject : EnableOverlayState
{
	public override void ReadBody()
	{
		ClearBuffer();
		base.ReadBody();
	}
	public override void Process(BitWriter5 streamContainer)
	{
		StartNewBuffer();
		base.Process(streamContainer);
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
	protected override void WriteFields(BitWriter5 streamContainer)
	{
		ResetHandleBase();
		base.WriteFields(streamContainer);
	}
	protected override void WriteHistoryFlags()
	{
		bool hasXdata = ReadBit();
	}
	protected override void PrepareSection()
	{
		reader.WriteFlag(false);
	}
}
