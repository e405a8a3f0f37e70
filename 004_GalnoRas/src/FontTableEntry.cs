/*
 * Reads one fixed 18-byte binary record and keeps only the unsigned 16-bit field at byte offset
 * 10.
 */
using System.IO;

internal sealed class FontTableEntry
{
	private ushort storedValue;

	internal void ReadRecord(BinaryReader reader)
	{
		reader.ReadUInt16();
		reader.ReadUInt16();
		reader.ReadUInt16();
		reader.ReadUInt32();
		storedValue = reader.ReadUInt16();
		reader.ReadUInt32();
		reader.ReadUInt16();
	}

	internal int GetStoredValue()
	{
		return storedValue;
	}
}
