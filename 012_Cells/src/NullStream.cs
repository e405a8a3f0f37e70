/// <summary>
/// Stream that accepts writes and discards every byte written.
/// </summary>
internal sealed class NullStream : StreamBase
{
	public override void WriteByte(byte value)
	{
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
	}
}
