/// <summary>
/// Clears the buffer before the base body read and seeks the owner handle before the base tail
/// read.
/// </summary>
internal sealed class BlockSaveHandlerA : ScaleObject
{
	public override void ReadBody()
	{
		ClearBuffer();
		base.ReadBody();
	}

	internal override string ReadText()
	{
		return ReadString();
	}

	protected override void ReadTail()
	{
		SeekToOwnerHandle();
		base.ReadTail();
	}
}
