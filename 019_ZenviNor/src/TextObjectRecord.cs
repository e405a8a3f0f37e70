/// <summary>
/// Shape-object record that clears the buffer before reading and wraps writing in a new buffer it
/// then commits. It seeks to the owner handle before the tail and resets the handle base before
/// writing fields.
/// </summary>
internal sealed class TextObjectRecord : ShapeObjectModel
{
	public override void ReadBody()
	{
		ClearBuffer();
		base.ReadBody();
	}

	public override void Process(BitWriter5 A_0)
	{
		StartNewBuffer();
		base.Process(A_0);
		CommitBuffer();
	}

	internal override string ReadText()
	{
		return ReadString();
	}

	internal override void WriteText(string A_0)
	{
		WriteString(A_0);
	}

	protected override void ReadTail()
	{
		SeekToOwnerHandle();
		base.ReadTail();
	}

	protected override void WriteFields(BitWriter5 A_0)
	{
		ResetHandleBase();
		base.WriteFields(A_0);
	}
}
