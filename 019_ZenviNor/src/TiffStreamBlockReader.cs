/*
 * Reads a bounded byte range from a TiffStreamReader in successive blocks and reports each block's
 * outcome in a ChunkInfo. Blocks go either into a caller's array at an offset or into the
 * instance's own buffer.
 */
using System;
using ZenviNor.FileFormats.Tiff.FileManagement;

internal sealed class TiffStreamBlockReader
{
	private readonly TiffStreamReader reader;

	private readonly long length;

	private readonly byte[] buffer;

	/// <summary>
	/// This is the absolute offset of the next byte in the reader, and it advances only by the
	/// bytes actually read.
	/// </summary>
	private long position;

	public ChunkInfo ReadNextBlock()
	{
		return ReadNextBlock(buffer, 0);
	}

	public ChunkInfo ReadNextBlock(byte[] data, int offset)
	{
		ChunkStatus status = default(ChunkStatus);
		PhotometricType source = default(PhotometricType);
		string message = null;
		long bytesRead = 0L;
		// The request is capped by both the room after offset and the bytes left before length.
		// For example, a 4096-byte buffer at offset 0 with 1000 bytes left asks for 1000.
		int count = (int)Math.Min(data.Length - (long)offset, length - position);
		if (count > 0)
		{
			long read = reader.ReadBytes(data, offset, position, count);
			if (read > 0L)
			{
				position += read;
				bytesRead = read;
			}
			else if (length > reader.Length)
			{
				status = ChunkStatus.Failed;
				source = PhotometricType.MinIsBlack;
				message = ResourceStrings2.GetString(-923424619) + count.ToString() + ResourceStrings2.GetString(-923326472);
			}
			else
			{
				status = ChunkStatus.Failed;
				message = ResourceStrings2.GetString(-923424619) + count.ToString() + ResourceStrings2.GetString(-923326472);
			}
		}
		else if (count == 0)
		{
			status = ChunkStatus.EndOfData;
			message = ResourceStrings2.GetString(-923769004);
		}
		ChunkInfo result = default(ChunkInfo);
		result.dtly = message;
		result.Kind = status;
		result.Payload = data;
		result.PayloadLength = (int)bytesRead;
		result.Source = source;
		return result;
	}
}
