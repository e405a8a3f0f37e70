/*
 * An IBlockReader with no content: HasMore and IsEnd both return false, and ReadBlock always
 * throws.
 */
using System;

internal sealed class NullStyleProvider : IBlockReader
{
	public bool HasMore()
	{
		return false;
	}

	public bool IsEnd()
	{
		return false;
	}

	public SearchIndexContext ReadBlock(string A_0)
	{
		throw new NotSupportedException();
	}
}
