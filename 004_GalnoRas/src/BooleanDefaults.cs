/*
 * A block reader that is always at its end: it never has data, and ReadBlock throws.
 */
using System;

internal sealed class BooleanDefaults : IBlockReader
{
	public bool HasMore()
	{
		return false;
	}

	public bool IsEnd()
	{
		return true;
	}

	public SearchIndexContext ReadBlock(string name)
	{
		throw new NotSupportedException();
	}
}
