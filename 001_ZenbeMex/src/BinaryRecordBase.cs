/*
 * Reads and writes a section of named binary entries whose header starts with a 16-bit marker; the
 * value 0xFFFF selects an extended layout with wider counts and name lengths. Subclasses decode
 * each entry in ReadNamedEntry and supply the count, extra size and body used when writing. The
 * three read methods differ only in how they bound their loop: by a byte size from the header, by
 * an entry count capped at offset + length, or by a bare count.
 */
using System.IO;

internal abstract class BinaryRecordBase
{
	protected abstract void ReadNamedEntry(string name, BinaryReader reader);

	protected abstract int GetEntryCount();

	protected abstract int GetExtraSize();

	protected abstract void WriteExtra(BinaryWriter writer);

	internal void ReadSection(BinaryReader reader, int offset, int length)
	{
		if (length != 0)
		{
			reader.BaseStream.Position = offset;
			int size = reader.ReadUInt16();
			// When the first word is 0xFFFF, the real size follows in the next word and entry
			// names use 16-bit lengths.
			bool isExtended = size == ushort.MaxValue;
			if (isExtended)
			{
				size = reader.ReadUInt16();
			}
			int end = offset + size;
			while (reader.BaseStream.Position < (long)end)
			{
				ReadEntry(reader, isExtended);
			}
		}
	}

	internal void ReadSectionWithLimit(BinaryReader reader, int offset, int length)
	{
		if (length == 0)
		{
			return;
		}
		reader.BaseStream.Position = offset;
		int marker = reader.ReadUInt16();
		bool isExtended = marker == ushort.MaxValue;
		int count = (isExtended ? reader.ReadInt16() : marker);
		int extra = reader.ReadInt16();
		// A zero count with a positive extra size still reads one entry; for example count 0 and
		// extra 4 give count 1.
		if (count == 0 && extra > 0)
		{
			count = 1;
		}
		int end = offset + length;
		for (int i = 0; i < count; i++)
		{
			// Stops at offset + length even if fewer than count entries have been read.
			if (reader.BaseStream.Position >= end)
			{
				break;
			}
			ReadEntry(reader, isExtended);
		}
	}

	internal void ReadHeaderBlock(BinaryReader reader)
	{
		int marker = reader.ReadUInt16();
		bool isExtended = marker == ushort.MaxValue;
		int count = (isExtended ? reader.ReadInt32() : marker);
		// The extra-size word is read and discarded.
		reader.ReadInt16();
		for (int i = 0; i < count; i++)
		{
			ReadEntry(reader, isExtended);
		}
	}

	private void ReadEntry(BinaryReader reader, bool isExtended)
	{
		// The name length is a 16-bit value in the extended form and a single byte otherwise.
		int length = (isExtended ? reader.ReadInt16() : reader.ReadByte());
		string name = new string(NameReader.cqfl(reader, isExtended, length));
		ReadNamedEntry(name, reader);
	}

	internal int WriteBlock(BinaryWriter writer)
	{
		return WriteBlockInternal(writer, false);
	}

	internal int WriteBlockInternal(BinaryWriter writer, bool isExtended)
	{
		int count = GetEntryCount();
		// An empty non-extended block writes nothing and reports zero bytes.
		if (count == 0 && !isExtended)
		{
			return 0;
		}
		long position = writer.BaseStream.Position;
		// The marker written is always 0xFFFF; the count follows as a 32-bit int when extended and
		// as a 16-bit short otherwise.
		writer.Write(ushort.MaxValue);
		if (isExtended)
		{
			writer.Write(count);
		}
		else
		{
			writer.Write((short)count);
		}
		writer.Write((short)GetExtraSize());
		WriteExtra(writer);
		// Returns the bytes written, measured from the position before the marker.
		return (int)(writer.BaseStream.Position - position);
	}

	protected static void WriteString(string text, BinaryWriter writer)
	{
		StringEncoder.bamx(text, int.MaxValue, writer, true, false);
	}
}
