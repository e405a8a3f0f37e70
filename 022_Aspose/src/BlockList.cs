/*
 * A plain List of ByteWriter items with no members of its own.
 */
using System.Collections.Generic;

internal sealed class BlockList : List<ByteWriter>
{
	public BlockList() : base()
	{
	}
}
