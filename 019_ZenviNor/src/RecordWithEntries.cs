/*
 * Holds a level and a list of 16-bit entries read from a fixed position. ReadBody seeks to that
 * position, skips one UInt16, reads the level and a count, then reads that many entries after
 * clearing any earlier ones. GetEntries returns a copy of the list.
 */
using System.Collections.Generic;
internal sealed class RecordWithEntries : NamedBlock
{
	private ushort level;

	private List<ushort> entries;

	internal RecordWithEntries(long position, string name)
		: base(position, name)
	{
		entries = new List<ushort>();
	}

	public ushort GetLevel()
	{
		return level;
	}

	public ushort[] GetEntries()
	{
		return entries.ToArray();
	}

	internal override void ReadBody(BinaryStreamReader3 reader)
	{
		reader.SetPosition(Position);
		reader.ReadUInt16();
		level = reader.ReadUInt16();
		ushort count = reader.ReadUInt16();
		entries.Clear();
		entries.Capacity = (int)count;
		for (int i = 0; i < count; i++)
		{
			entries.Add(reader.ReadUInt16());
		}
	}
}
