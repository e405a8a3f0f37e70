/*
 * Walks the chunks of a PNG stream after the signature, recording each chunk's offset, length,
 * type name and trailing four bytes. It also writes or removes whole chunks in place through the
 * byte-order converter.
 */
using GalnoRas.Metadata.Exceptions;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal class PngMetadataReader : ByteOrderedReader
{
	private static readonly Encoding encoding;

	/// <summary>
	/// Only its length is used, as the number of bytes skipped before the first chunk.
	/// </summary>
	private static readonly byte[] signature;

	internal List<RecordHeader6> ReadChunks()
	{
		return ReadChunksNamed(null);
	}

	internal List<RecordHeader6> ReadChunksNamed(string chunkName)
	{
		ActiveStream.Seek(signature.Length, SeekOrigin.Begin);
		List<RecordHeader6> list = new List<RecordHeader6>();
		while (ActiveStream.Position < ActiveStream.Length)
		{
			long position = ActiveStream.Position;
			// Each chunk is a 4-byte length, a 4-byte type, length bytes of data and 4 more bytes;
			// the data is skipped, so the payload stored below holds only those last four bytes.
			uint length = GetConverter().ReadUInt32(ActiveStream, 4);
			string text = GetConverter().ReadString(ActiveStream, 4);
			ActiveStream.Seek(length, SeekOrigin.Current);
			byte[] data = GetConverter().ReadBytes(ActiveStream, 4);
			if (chunkName == null || text == chunkName)
			{
				RecordHeader6 chunk = new RecordHeader6();
				chunk.SetOffset(position);
				chunk.SetEntryCount((int)length);
				chunk.SetLabel(text);
				chunk.SetPayload(data);
				list.Add(chunk);
			}
			// Scanning stops at IEND, which is itself kept when it matches; reaching the end of
			// the stream without it throws.
			if (text == "IEND")
			{
				return list;
			}
		}
		throw new InvalidFormatException("The IEND chunk is missing");
	}

	protected void WriteChunk(long offset, string chunkName, byte[] data)
	{
		// The end position is offset plus data length plus 12, covering the length, type and CRC
		// fields of the chunk written next.
		GetConverter().MoveRangeDefault(ActiveStream, offset, offset + data.Length + 4 + 4 + 4);
		ActiveStream.Seek(offset, SeekOrigin.Begin);
		GetConverter().WriteInt32(ActiveStream, data.Length);
		GetConverter().WriteString(ActiveStream, chunkName);
		GetConverter().WriteBytes(ActiveStream, data);
		GetConverter().WriteBytes(ActiveStream, ComputeCrc(chunkName, data));
	}

	protected void WriteChunkEntry(RecordHeader6 chunk)
	{
		GetConverter().DeleteRange(ActiveStream, chunk.GetOffset(), chunk.GetSizeWithEntries());
	}

	/// <summary>
	/// Concatenates the type name bytes and the data in memory, rewinds, checksums them and
	/// converts the result to bytes through the converter.
	/// </summary>
	private byte[] ComputeCrc(string chunkName, byte[] data)
	{
		using (MemoryStream memoryStream = new MemoryStream())
		{
			byte[] buffer = GetConverter().GetBytes(chunkName);
			memoryStream.Write(buffer, 0, buffer.Length);
			memoryStream.Write(data, 0, data.Length);
			memoryStream.Seek(0L, SeekOrigin.Begin);
			Crc32Calculator3 crc = new Crc32Calculator3();
			return GetConverter().Int32ToBytes(crc.ComputeFromStream(memoryStream));
		}
	}
}
