/// <summary>
/// Value node passing 16 to its base, with one ushort flags field.
/// </summary>
internal sealed class BlockBufferState : ValueNodeBase
{
	private ushort flags;

	public BlockBufferState() : base(16)
	{
	}
}
