/*
 * Parses the body of a PNG IHDR chunk into a PngHeaderChunk.
 */
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.FileFormats.Png;

internal sealed class PngHeaderChunkParser : PngChunk 
{
	
	public PngHeaderChunkParser()
	{
	}
	
	public override ChunkKind GetChunkType()
	{
		return ChunkKind.IHDR;
	}
	
	protected override ChunkBase ReadChunk(BigEndianStream stream, int length)
	{
		PngHeaderChunk chunk = new PngHeaderChunk();
		// The body must be exactly 13 bytes: width and height as four-byte big-endian values, then
		// one byte each for bit depth, colour type, compression, filter and interlace.
		if (length != 13)
		{
			throw new ImageLoadException(StringTable.DecodeString(2109618326));
		}
		chunk.SetWidth((uint) stream.ReadInt32());
		chunk.SetHeight((uint) stream.ReadInt32());
		chunk.SetBitDepth((byte) stream.ReadByte());
		chunk.SetColorType((PngColorType) stream.ReadByte());
		chunk.SetCompressionMethod((byte) stream.ReadByte());
		chunk.SetFilterMethod((byte) stream.ReadByte());
		chunk.SetInterlaceMethod((byte) stream.ReadByte());
		return chunk;
	}
}
