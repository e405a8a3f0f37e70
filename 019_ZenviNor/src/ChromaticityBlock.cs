/*
 * Reads a chromaticity chunk body as eight big-endian 32-bit integers, taken in pairs as four
 * points in stream order and stored on a new chunk object that is returned.
 */
using ZenviNor;

internal sealed class ChromaticityBlock : PngChunkReader
{
	public override PngChunkType ReadChunkType()
	{
		return PngChunkType.Chromaticity;
	}

	protected override Chunk ReadChunkData(BigEndianStream stream, int length)
	{
		kky chunk = new kky();
		int whiteX = stream.ReadInt32();
		chunk.cefu(new Point(whiteX, stream.ReadInt32()));
		chunk.cefs(new Point(stream.ReadInt32(), stream.ReadInt32()));
		chunk.cefq(new Point(stream.ReadInt32(), stream.ReadInt32()));
		chunk.cefo(new Point(stream.ReadInt32(), stream.ReadInt32()));
		return chunk;
	}
}
