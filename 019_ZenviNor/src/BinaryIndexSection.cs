/*
 * Reads an index section of a binary drawing file and holds the result. Visit first finds the
 * section table among the context's child readers. It reads one block index for each table block.
 * It then parses one group of keys and entries for every table record whose handle matches the
 * current reference. Both results are stored through private setters at the end, so GetIndices and
 * GetSections return null until Visit has run.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Index section of a binary drawing file
/// </summary>
internal sealed class BinaryIndexSection : AppInfoWriterBase
{
	private uint[] indices;
	private BinaryIndexSection.IndexGroup[] sections;

	public override EntityCode GetAppInfoData()
	{
		return EntityCode.BinaryIndex;
	}

	public override bool IsEmpty()
	{
		return true;
	}

	public uint[] GetIndices()
	{
		return indices;
	}

	private void SetIndices(uint[] value)
	{
		indices = value;
	}

	public BinaryIndexSection.IndexGroup[] GetSections()
	{
		return sections;
	}

	private void SetSections(BinaryIndexSection.IndexGroup[] value)
	{
		sections = value;
	}

	public override void Visit(ByteStreamReader2 reader, ReferenceReader2.ReaderContext context)
	{
		List<ReferenceReader2> childReaders = context.GetChildReaders();
		// If no child's next reader reports a section table, Find yields null and the chained call
		// throws, so a section table must be among the children.
		SectionTable table = (SectionTable)childReaders.Find(child => child.GetNextReader().GetAppInfoData() == EntityCode.SectionTable).GetNextReader();
		uint[] blockIndices = new uint[table.GetBlocks().Length];
		// Each block takes 8 bytes: the first 4 are kept as its index and the next 4 are skipped,
		// so 3 blocks consume 24 bytes.
		for (int k = 0; k < blockIndices.Length; k++)
		{
			blockIndices[k] = reader.ReadUInt32();
			reader.Skip(4ul);
		}
		List<BinaryIndexSection.IndexGroup> groups = new List<BinaryIndexSection.IndexGroup>();
		// Record offsets count from the position just after the block indices, so it must be
		// captured here, before any Seek moves the reader.
		ulong start = reader.GetPosition();
		for (int g = 0; g < table.GetRecords().Length; g++)
		{
			// Only records whose handle equals the current reference's handle are parsed, and
			// several matches give several groups in table order.
			if ((long)table.GetRecords()[g].GetHandle() == context.GetCurrentRef().GetHandle())
			{
				reader.Seek(start + table.GetRecords()[g].GetOffset());
				BinaryIndexSection.IndexGroup group = new BinaryIndexSection.IndexGroup();
				ushort keyCount = reader.ReadUInt16();
				group.SetKeys(new ulong[keyCount]);
				for (int m = 0; m < keyCount; m++)
				{
					group.GetKeys()[m] = reader.ReadUInt64();
				}
				ushort entryCount = reader.ReadUInt16();
				group.SetEntries(new BinaryIndexSection.IndexEntry[entryCount]);
				for (int n = 0; n < entryCount; n++)
				{
					BinaryIndexSection.IndexEntry entry = new BinaryIndexSection.IndexEntry();
					entry.SetTag(reader.ReadUInt32());
					entry.SetOffset(reader.ReadUInt32());
					uint dataSize = 0u;
					// When the tag has the bit of value 2 set, no type code is read and dataSize
					// stays 0, so the entry's data is empty.
					if ((entry.GetTag() & 2u) == 0u)
					{
						uint typeCode = reader.ReadUInt32();
						// Only the low 4 bits select the size, so a raw 0x25 masks to 5. Code 14
						// reads an explicit 32-bit size, and every other code indexes the fixed
						// 16-entry table.
						typeCode &= 15u;
						if (typeCode == 14u)
						{
							dataSize = reader.ReadUInt32();
						}
						else
						{
							dataSize = (new uint[] { 0u, 0u, 2u, 1u, 2u, 4u, 8u, 1u, 2u, 4u, 8u, 4u, 8u, 0u, 0u, 0u })[(int)typeCode];
						}
					}
					// Tags of exactly 1 or 8 carry four more bytes before the length, and those
					// bytes are skipped.
					if (entry.GetTag() == 1u || entry.GetTag() == 8u)
					{
						reader.Skip(4ul);
					}
					entry.SetLength(reader.ReadUInt16());
					// A zero size gives an empty array instead of a zero-length read, so GetData
					// is never null for parsed entries.
					entry.SetData(dataSize != 0u ? reader.ReadBytes(dataSize) : new byte[0]);
					group.GetEntries()[n] = entry;
				}
				groups.Add(group);
			}
		}
		// Results are assigned only after the whole parse, so an exception midway leaves the
		// previous values in place.
		SetIndices(blockIndices);
		SetSections(groups.ToArray());
	}

	/// <summary>
	/// Keys and entries of one indexed record
	/// </summary>
	public sealed class IndexGroup
	{
		private ulong[] keys;
		private BinaryIndexSection.IndexEntry[] entries;

		public ulong[] GetKeys()
		{
			return keys;
		}

		public void SetKeys(ulong[] value)
		{
			keys = value;
		}

		public BinaryIndexSection.IndexEntry[] GetEntries()
		{
			return entries;
		}

		public void SetEntries(BinaryIndexSection.IndexEntry[] value)
		{
			entries = value;
		}
	}

	/// <summary>
	/// One entry of an index group
	/// </summary>
	public sealed class IndexEntry
	{
		private uint tag;
		private uint offset;
		private ushort length;
		private byte[] data;

		public uint GetTag()
		{
			return tag;
		}

		public void SetTag(uint value)
		{
			tag = value;
		}

		public uint GetOffset()
		{
			return offset;
		}

		public void SetOffset(uint value)
		{
			offset = value;
		}

		public ushort GetLength()
		{
			return length;
		}

		public void SetLength(ushort value)
		{
			length = value;
		}

		public byte[] GetData()
		{
			return data;
		}

		public void SetData(byte[] value)
		{
			data = value;
		}
	}
}
