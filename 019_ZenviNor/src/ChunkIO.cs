/*
 * Reads a chunk payload that can span several calls. A partly filled ByteBuffer4 is kept in the
 * decoder's secondary table under the current mode until Fill reports it complete.
 */
using System.IO;

internal static class ChunkIO
{
	public static ChunkInfo3 ReadChunk(ChunkInfo3 chunk, int length, int totalLength, BinaryReader reader, DecoderTables3 tables)
	{
		ChunkInfo3 result;
		int bytesToRead = length;
		ByteBuffer4 buffer;
		if (chunk == null)
		{
			result = new ChunkInfo3();
			result.SetHeader((ChunkHeader3)reader.ReadInt32());
			result.SetLength(reader.ReadInt32());
			// The two Int32 header fields take 8 bytes, so a length of 100 leaves 92 payload bytes
			// to read in this call.
			bytesToRead = length - 8;
			buffer = new ByteBuffer4(totalLength - 8);
		}
		else
		{
			result = chunk;
			buffer = tables.GetSecondaryTable()[(int)tables.GetMode()];
		}
		long position = reader.BaseStream.Position;
		if (buffer.Fill(bytesToRead, reader))
		{
			ApplyPayload(result, buffer.GetBuffer());
			tables.GetSecondaryTable().Remove((int)tables.GetMode());
		}
		else
		{
			tables.GetSecondaryTable()[(int)tables.GetMode()] = buffer;
		}
		// Each call must use exactly bytesToRead bytes of the stream; any other amount throws
		// BlockFormatException.
		if (position + bytesToRead != reader.BaseStream.Position)
		{
			throw new BlockFormatException(ResourceStrings2.GetString(-923685958));
		}
		return result;
	}

	public static void WriteChunk(ChunkInfo3 chunk, BinaryWriter writer, ResourceHolder7 resources)
	{
		writer.Write((int)chunk.GetHeader());
		writer.Write(chunk.GetLength());
		writer.Write(chunk.GetPayload(), 0, chunk.GetPayload().Length);
	}

	private static void ApplyPayload(ChunkInfo3 chunk, byte[] payload)
	{
		chunk.SetPayload(payload);
	}
}
