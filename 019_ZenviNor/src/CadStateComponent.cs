/// <summary>
/// Adds steps around the base reads: clears the buffer before the body, seeks to the owner handle
/// before the tail, and reads text as one string.
/// </summary>
internal sealed class CadStateComponent : JoggedDimensionObject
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
