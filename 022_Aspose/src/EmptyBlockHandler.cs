/// <summary>
/// Satisfies IBlockReader with a ReadBlock that ignores every argument and does nothing.
/// </summary>
internal sealed class EmptyBlockHandler : IBlockReader
{
	public void ReadBlock(int index, int[] sizes, long offset, long length, ChunkedByteArray buffer, long start, long count)
	{
	}
}
