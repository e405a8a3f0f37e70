/// <summary>
/// Clears the buffer before each body read, and seeks to the owner handle before reading the tail.
/// </summary>
internal sealed class ComponentHandler : CadFieldDataHandler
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
