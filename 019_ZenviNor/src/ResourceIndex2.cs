/*
 * Reads a block of subtables listed by element type and level, and keeps them grouped under a
 * "type:level" key; it can also write one chosen subtable back. The constructor reads a zero
 * marker, a record count and per-record offsets, then reads each recognised subtable at its
 * offset. FindPrimary picks the preferred subtable, which ResolveValue, AddOrUpdate and WriteTo
 * all build on; FindFirst and FindEntries provide fallbacks and lookups. Keys live in a Hashtable,
 * so scans over all keys follow the table's enumeration order rather than file order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ZenviNor.FileFormats.Dgn.DgnParsers.Entities.Objects.Tables;

[Serializable]
internal sealed class ResourceIndex2 : StreamWritable
{
	/// <summary>
	/// Pairs a subtable with its type, level and format number, plus the bytes Serialize produces
	/// for WriteTo.
	/// </summary>
	[Serializable]
	private sealed class IndexRecord
	{
		public ushort elementType;

		public ushort componentLevel;

		public int index;

		public byte[] data;

		public uint dataLength;

		public CharMapFontBase subtable;

		public IndexRecord(ushort elementType, ushort complexComponentLevel, int index, StreamWritable parser)
		{
			this.elementType = elementType;
			componentLevel = complexComponentLevel;
			this.index = index;
			// Starts with a fresh format-4 subtable; both callers shown replace it right away with
			// the subtable they already hold.
			subtable = new Format4CmapSubtable(elementType, complexComponentLevel, parser);
		}

		/// <summary>
		/// Must run before data or dataLength is read: it writes the subtable into memory and keeps
		/// the bytes and their count.
		/// </summary>
		public void Serialize()
		{
			MemoryStream memoryStream = new MemoryStream();
			try
			{
				CadBinaryWriter2 stream = new CadBinaryWriter2(memoryStream);
				subtable.Write(stream);
				memoryStream.Flush();
				memoryStream.Position = 0L;
				data = memoryStream.ToArray();
				dataLength = (uint)data.Length;
			}
			finally
			{
				((IDisposable)memoryStream)?.Dispose();
			}
		}
	}

	/// <summary>
	/// MakeKey fills this in, e.g. type 3 and level 1 give "3:1".
	/// </summary>
	private string keyFormat = "{0}:{1}";

	/// <summary>
	/// Maps each key to a List&lt;IndexRecord&gt;, so several subtables can share one key.
	/// </summary>
	private Hashtable entries = new Hashtable();

	public ResourceIndex2(BinaryStreamReader reader)
	{
		// Record offsets are relative to this start position.
		int start = (int)reader.GetBaseStream().Position;
		// The block must begin with a zero 16-bit value; all numbers here are read big-endian.
		if (reader.ReadBigEndianUInt16() != 0)
		{
			throw new InvalidOperationException("Not a valid Counted Data Dictionary block.");
		}
		int count = reader.ReadBigEndianUInt16();
		for (int i = 0; i < count; i++)
		{
			ushort elementType = reader.ReadBigEndianUInt16();
			ushort componentLevel = reader.ReadBigEndianUInt16();
			int offset = reader.ReadBigEndianInt32();
			// Saves where the next record starts and jumps to the subtable; the position is
			// restored at the end of the loop so the records are read in sequence.
			int nextPosition = (int)reader.GetBaseStream().Position;
			reader.GetBaseStream().Position = start + offset;
			ushort format = reader.ReadBigEndianUInt16();
			// Formats above 6 carry one more 16-bit field before the body, which is read and
			// dropped.
			if (format > 6)
			{
				reader.ReadBigEndianUInt16();
			}
			CharMapFontBase subtable = null;
			switch (format)
			{
			case 2:
				subtable = new CharacterMap2(elementType, componentLevel, this);
				break;
			case 4:
				// Format 4 is kept only for type 0, or for type 3 with level 0 or 1; other
				// format-4 subtables and unknown formats are skipped.
				if (elementType == 0 || (elementType == 3 && (componentLevel == 1 || componentLevel == 0)))
				{
					subtable = new Format4CmapSubtable(elementType, componentLevel, this);
				}
				break;
			case 6:
				subtable = new GlyphMap(elementType, componentLevel, this);
				break;
			case 10:
				subtable = new CmapSubtable2(elementType, componentLevel, this);
				break;
			}
			if (subtable != null)
			{
				subtable.Read(reader);
				// The record stores the format number in its index field.
				IndexRecord record = new IndexRecord(elementType, componentLevel, (int)format, this);
				record.subtable = subtable;
				string text = MakeKey(elementType, componentLevel);
				if (!entries.ContainsKey(text))
				{
					entries[text] = new List<IndexRecord>();
				}
				((List<IndexRecord>)entries[text]).Add(record);
			}
			reader.GetBaseStream().Position = nextPosition;
		}
		// Fails when no record produced a subtable, which includes a count of 0.
		if (entries.Count == 0)
		{
			throw new InvalidOperationException("Could not read CountedTable.");
		}
	}

	/// <summary>
	/// Returns the subtables for one key in the order they were added, or an empty array when the
	/// key is absent.
	/// </summary>
	public CharMapFontBase[] FindEntries(ushort elementType, ushort componentLevel)
	{
		string key = MakeKey(elementType, componentLevel);
		if (!entries.ContainsKey(key))
		{
			return new CharMapFontBase[0];
		}
		IndexRecord[] records = ((List<IndexRecord>)entries[key]).ToArray();
		List<CharMapFontBase> list = new List<CharMapFontBase>();
		foreach (IndexRecord record in records)
		{
			list.Add(record.subtable);
		}
		return list.ToArray();
	}

	/// <summary>
	/// Tries the primary subtable, then the first stored one, and only then builds a fresh
	/// character set.
	/// </summary>
	internal CharacterSet ResolveValue(FrameCache di)
	{
		CharMapFontBase subtable = FindPrimary();
		if (subtable != null)
		{
			return subtable.BuildCharacterMap(di);
		}
		subtable = FindFirst();
		if (subtable != null)
		{
			return subtable.BuildCharacterMap(di);
		}
		return new CharacterSet(HasEntries());
	}

	internal void AddOrUpdate(SortedKeyValueList _component)
	{
		// A format-4 primary subtable takes the ranges; otherwise a new type 3, level 1 subtable is
		// added.
		CharMapFontBase subtable = FindPrimary();
		if (subtable is Format4CmapSubtable)
		{
			((Format4CmapSubtable)subtable).LoadRanges(_component);
			return;
		}
		Format4CmapSubtable format4 = new Format4CmapSubtable(3, 1, this);
		format4.LoadRanges(_component);
		IndexRecord record = new IndexRecord(3, 1, 4, this);
		record.subtable = format4;
		string key = MakeKey(3, 1);
		if (!entries.ContainsKey(key))
		{
			entries[key] = new List<IndexRecord>();
		}
		((List<IndexRecord>)entries[key]).Add(record);
	}

	/// <summary>
	/// Subtables whose drxh() is 0 or 2, or whose drxh() is 3 with drxj() 10 or 4, are appended.
	/// One with drxh() 3 and drxj() 0 or 1 goes to the front and stops the search at once. The
	/// first entry in the list wins, so without a front entry the result depends on Hashtable
	/// order. Returns null when nothing matched.
	/// </summary>
	public CharMapFontBase FindPrimary()
	{
		List<CharMapFontBase> list = new List<CharMapFontBase>();
		bool flag = false;
		foreach (string key in entries.Keys)
		{
			foreach (IndexRecord item in (List<IndexRecord>)entries[key])
			{
				CharMapFontBase subtable = item.subtable;
				switch (subtable.drxh())
				{
				case 0:
					list.Add(subtable);
					break;
				case 2:
					list.Add(subtable);
					break;
				case 3:
					if (subtable.drxj() == 0)
					{
						list.Insert(0, subtable);
						flag = true;
					}
					else if (subtable.drxj() == 1)
					{
						list.Insert(0, subtable);
						flag = true;
					}
					else if (subtable.drxj() == 10)
					{
						list.Add(subtable);
					}
					else if (subtable.drxj() == 4)
					{
						list.Add(subtable);
					}
					break;
				}
				if (flag)
				{
					break;
				}
			}
			if (flag)
			{
				break;
			}
		}
		if (list.Count > 0)
		{
			return list[0];
		}
		return null;
	}

	/// <summary>
	/// Returns the first subtable of the first non-empty list in Hashtable order, or null.
	/// </summary>
	public CharMapFontBase FindFirst()
	{
		foreach (DictionaryEntry item in entries)
		{
			List<IndexRecord> list = (List<IndexRecord>)item.Value;
			if (list.Count != 0)
			{
				return list[0].subtable;
			}
		}
		return null;
	}

	/// <summary>
	/// Writes only the primary subtable, and nothing at all when there is none.
	/// </summary>
	internal override void WriteTo(CadBinaryWriter2 fileWriter)
	{
		CharMapFontBase subtable = FindPrimary();
		if (subtable != null)
		{
			int offset = 0;
			IndexRecord[] records = new IndexRecord[1] { FindRecord(subtable) };
			fileWriter.WriteInt16(0);
			fileWriter.WriteInt16((ushort)records.Length);
			for (int i = 0; i < records.Length; i++)
			{
				records[i].Serialize();
				fileWriter.WriteInt16(records[i].elementType);
				fileWriter.WriteInt16(records[i].componentLevel);
				// Offsets count from the block start: 4 header bytes plus 8 bytes per record, so
				// the single record's data begins at 4 + 1 * 8 + 0 = 12.
				int recordOffset = 4 + records.Length * 8 + offset;
				fileWriter.WriteInt32(recordOffset);
				offset += (int)records[i].dataLength;
			}
			for (int j = 0; j < records.Length; j++)
			{
				// The subtable bytes follow all records, in the same order as their offsets.
				fileWriter.WriteBytes(records[j].data, 0, records[j].data.Length);
			}
		}
	}

	private IndexRecord FindRecord(CharMapFontBase _component)
	{
		foreach (string key in entries.Keys)
		{
			foreach (IndexRecord item in (List<IndexRecord>)entries[key])
			{
				if (item.subtable == _component)
				{
					return item;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// True when at least one subtable is stored under key "3:0".
	/// </summary>
	internal bool HasEntries()
	{
		return FindEntries(3, 0).Length != 0;
	}

	private string MakeKey(ushort elementType, ushort level)
	{
		return string.Format(keyFormat, elementType, level);
	}
}
