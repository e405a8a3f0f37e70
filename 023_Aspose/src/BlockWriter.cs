/*
 * Writes a block record's body through a BinaryWriter over the stream, choosing one of two writers
 * by the block's npj() flag.
 */
using System.IO;

internal sealed class BlockWriter : ReaderBase
{
	public BlockWriter()
	{
	}

	internal override void WriteBody(EmfPlusRecord record, Stream stream)
	{
		uUc block = (uUc)(object)record;
		BinaryWriter writer = new BinaryWriter(stream);
		if (block.npj())
		{
			new TokenWriter2().WriteRecord(block.npk(), writer);
		}
		else
		{
			new NameWriter().WriteRecord(block.npk(), writer);
		}
	}
}
