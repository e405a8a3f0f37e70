/*
 * Reads and writes one block made of a header region and a data region, each placed at a 4-byte
 * alignment computed with BinaryHelpers.GetPadding. When reading, a record built from the block's
 * offsets either copies both regions into one in-memory buffer behind a 14-byte HeaderRecord7
 * prefix, or skips the block. When writing, ComputeLayout runs first to fix where each region
 * goes. WriteBlock then emits padding, the source-info fields, the payload, more padding and the
 * header bytes, so that they land at those positions.
 */
using System;
using System.IO;

internal sealed class BlockRecord2
{
	private readonly int dataLength;

	private readonly int headerLength;

	private readonly ChunkFlags flags;

	private readonly int dataOffset;

	private readonly int headerOffset;

	private readonly long start;

	private readonly int size;

	public BlockRecord2(long start, int size, int headerOffset, int headerLength, int dataOffset, int dataLength, ChunkFlags flags)
	{
		this.start = start;
		this.size = size;
		this.headerOffset = headerOffset;
		this.headerLength = headerLength;
		this.dataOffset = dataOffset;
		this.dataLength = dataLength;
		this.flags = flags;
	}

	public StreamBundle ReadBlock(BinaryReader reader)
	{
		// Counts the bytes left from the current position to the block's end (start + size); a
		// negative count means reading has already run past the block.
		int num = (int)(start + size - reader.BaseStream.Position);
		if (num > 0)
		{
			if (headerLength > 0)
			{
				return ReadBundle(reader);
			}
			// With no header to decode, the rest of the block is skipped so the stream ends up at
			// the block's end.
			reader.BaseStream.Seek(num, SeekOrigin.Current);
		}
		else if (num < 0)
		{
			throw new BlockFormatException(ResourceStrings2.GetString(-923685958));
		}
		// Returns null when the stream is exactly at the block end, or after the block was
		// skipped.
		return null;
	}

	public static void ComputeLayout(int position, StreamBundle bundle, out int headerStart, out int headerSize, out int dataStart, out int dataSize)
	{
		if (bundle == null)
		{
			headerStart = 0;
			headerSize = 0;
			dataStart = 0;
			dataSize = 0;
			return;
		}
		if (bundle.GetMemory() == null)
		{
			throw new NotImplementedException();
		}
		BitmapWriter.LoadPixelData(bundle);
		// If GetPadding returns 2 for position 10, headerStart is 12. The header region then spans
		// the source info's GetIndex() value plus any payload bytes.
		headerStart = position + BinaryHelpers.GetPadding(position, 4);
		headerSize = bundle.GetSourceInfo().GetIndex();
		if (bundle.GetPayloadBytes() != null)
		{
			headerSize += bundle.GetPayloadBytes().Length;
		}
		int num = headerStart + headerSize;
		dataStart = num + BinaryHelpers.GetPadding(num, 4);
		// The data region is sized by the bundle's header bytes, which WriteBlock writes last.
		dataSize = bundle.GetHeaderBytes().Length;
	}

	public static void WriteBlock(BinaryWriter writer, StreamBundle bundle, int headerStart, int dataStart)
	{
		if (bundle == null)
		{
			return;
		}
		// Layout offsets run 8 ahead of this writer's stream positions, so this turns the absolute
		// header start into the count of padding bytes still to write.
		headerStart -= 8 + (int)writer.BaseStream.Position;
		BinaryHelpers.WritePadding(writer, headerStart);
		// The source info must be a TableRecord4 or a PairRecord; any other type throws. The
		// writes below give the field order within the header region.
		TableRecord4 table = bundle.GetSourceInfo() as TableRecord4;
		if (table != null)
		{
			writer.Write(table.GetIndex());
			writer.Write(table.GetSizeValue());
			writer.Write(table.GetFlagBits());
			writer.Write(table.GetVersion());
			writer.Write((short)table.GetOwner());
			writer.Write((int)table.GetOwnerHandle());
			writer.Write(bundle.GetHeaderBytes().Length);
			writer.Write(table.GetExtraValueA());
			writer.Write(table.GetExtraValueB());
			writer.Write(table.GetRightIndex());
			writer.Write(table.GetLeftIndex());
		}
		else
		{
			PairRecord pair = bundle.GetSourceInfo() as PairRecord;
			if (pair == null)
			{
				throw new ArgumentException(ResourceStrings2.GetString(-923761499));
			}
			writer.Write(pair.GetIndex());
			writer.Write(pair.GetSecondValue());
			writer.Write(pair.GetFirstValue());
			writer.Write(pair.GetVersion());
			writer.Write((int)(short)pair.GetOwner());
		}
		if (bundle.GetPayloadBytes() != null)
		{
			writer.Write(bundle.GetPayloadBytes(), 0, bundle.GetPayloadBytes().Length);
		}
		// Uses the same conversion as for the header to pad up to the data start that
		// ComputeLayout produced.
		dataStart -= 8 + (int)writer.BaseStream.Position;
		BinaryHelpers.WritePadding(writer, dataStart);
		if (bundle.GetHeaderBytes() != null)
		{
			writer.Write(bundle.GetHeaderBytes(), 0, bundle.GetHeaderBytes().Length);
		}
	}

	private StreamBundle ReadBundle(BinaryReader reader)
	{
		long streamLength = reader.BaseStream.Length;
		// Rejects negative fields, regions that reach past the stream end, and sizes whose
		// 14-byte-prefixed total would overflow an int.
		if (headerLength < 0 || dataLength < 0 || headerOffset < 0 || dataOffset < 0 || start < 0
			|| start + headerOffset + (long)headerLength > streamLength
			|| start + dataOffset + (long)dataLength > streamLength
			|| 14L + headerLength + dataLength > int.MaxValue)
		{
			throw new BlockFormatException(ResourceStrings2.GetString(-923685958));
		}
		reader.BaseStream.Seek(start + headerOffset, SeekOrigin.Begin);
		// For example, headerLength 40 and dataLength 100 give a 154-byte buffer whose data part
		// starts at index 54.
		byte[] buffer = new byte[14 + headerLength + dataLength];
		HeaderRecord7 header = new HeaderRecord7();
		header.SetCount(buffer.Length);
		header.SetOffset(14 + headerLength);
		// Writes the 14-byte prefix, which holds the total length and the data offset, into the
		// front of the buffer.
		using (BinaryWriter headerWriter = new BinaryWriter(new MemoryStream(buffer)))
		{
			header.WriteTo(headerWriter);
		}
		reader.BaseStream.Read(buffer, 14, headerLength);
		reader.BaseStream.Seek(start + dataOffset, SeekOrigin.Begin);
		reader.BaseStream.Read(buffer, 14 + headerLength, dataLength);
		StreamBundle bundle = new StreamBundle();
		// Wraps the filled buffer as a non-writable stream whose backing array stays exposed.
		bundle.SetMemory(new MemoryStream(buffer, 0, buffer.Length, false, true));
		return bundle;
	}
}
