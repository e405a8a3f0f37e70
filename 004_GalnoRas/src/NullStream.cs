/// <summary>
/// A write-only stream that discards every byte written to it.
/// </summary>
internal sealed class NullStream : WriteOnlyStream
{
	public override void WriteByte(byte value)
	{
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
	}
}
