/// <summary>
/// Keeps the ByteReader3 given at construction in a read-only field.
/// </summary>
internal sealed class ContextHolder
{
	private readonly ByteReader3 reader;

	internal ContextHolder(ByteReader3 reader)
	{
		this.reader = reader;
	}
}
