/*
 * Parses a table of records from a big-endian stream into a Hashtable that maps each category and
 * identifier pair to a list of entries. It chooses one preferred record for rendering and writing,
 * and serializes only that record back out. The constructor throws on a nonzero leading field or
 * when no supported record is found. WriteContent depends on RecordEntry.Pack to produce each
 * entry's bytes before it can sum offsets.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

internal sealed class RecordTable2 : ContentWriter
{
	private readonly string keyFormat = StringDecoder.DecodeString(312507013);

	private readonly Hashtable itemsTable = new Hashtable();

	public RecordTable2(BigEndianReader4 stream)
	{
		// Entry offsets are relative to this start position, not to the current read position.
		int position = (int)stream.bsjz().Position;
		if (stream.bskd() != 0)
		{
			throw new InvalidOperationException(StringDecoder.DecodeString(313135148));
		}

		int numberOfEntries = stream.bskd();

		for (int i = 0; i < numberOfEntries; i++)
		{
			ushort category = stream.bskd();
			ushort identifier = stream.bskd();
			// Each directory entry is two ushorts and an int offset. The position is saved so that
			// the next directory entry is read from where this one ended.
			int dataOffset = stream.bska();

			int saveStreamPosition = (int)stream.bsjz().Position;

			stream.bsjz().Position = position + dataOffset;

			ushort type = stream.bskd();
			// Types above 6 carry one more ushort before the body, which is read and discarded.
			if (type > 6)
			{
				stream.bskd();
			}

			CodecSettings record = null;

			switch (type)
			{
				case 2:
					record = new FallbackCharMap(category, identifier, this);
					break;
				case 4:
					// Type 4 is kept only for category 0, or for category 3 with identifier 0 or
					// 1. Other type 4 records and any unlisted type are skipped.
					if (category == 0 ||
					    category == 3 && (identifier == 1 || identifier == 0))
					{
						record = new CoverageRangeTable(category, identifier, (ContentWriter)this);
					}

					break;
				case 6:
					record = new GlyphIndexMap(category, identifier, (ContentWriter)this);
					break;
				case 10:
					record = new CharacterMapTable(category, identifier, this);
					break;
			}

			if (record != null)
			{
				record.ProcessRecord(stream);
				RecordEntry entry = new RecordEntry(category, identifier, type, this);
				entry.record = record;
				// Several entries can share a key, so each key maps to a list.
				string key = GetKey(category, identifier);
				if (!itemsTable.ContainsKey(key))
				{
					itemsTable[key] = new List<RecordEntry>();
				}

				((List<RecordEntry>)itemsTable[key]).Add(entry);
			}

			stream.bsjz().Position = saveStreamPosition;
		}

		if (itemsTable.Count == 0)
		{
			throw new InvalidOperationException(StringDecoder.DecodeString(313136073));
		}
	}

	public CodecSettings[] GetEntries(ushort category,
		ushort identifier)
	{
		string key = GetKey(category, identifier);
		if (!itemsTable.ContainsKey(key))
		{
			return new CodecSettings[0];
		}

		RecordEntry[] entries =
			((List<RecordEntry>)itemsTable[key]).ToArray();
		List<CodecSettings> ret = new List<CodecSettings>();

		foreach (var item in entries)
		{
			ret.Add(item.record);
		}

		return ret.ToArray();
	}

	internal GlyphTable CreateRenderer(EntryTable2 entryTable)
	{
		// Falls back from the preferred record to the first record of any list, and returns an
		// empty GlyphTable only when neither exists.
		CodecSettings record = FindPreferredRecord();
		if (record != null)
		{
			return record.CreateHandler(entryTable);
		}

		record = FindAnyRecord();
		if (record != null)
		{
			return record.CreateHandler(entryTable);
		}

		return new GlyphTable(HasRecords());
	}

	internal void AddFillRecord(FontOptions options)
	{
		CodecSettings record = FindPreferredRecord();
		// Updates the preferred record in place when it is a CoverageRangeTable. Otherwise it adds
		// a new category 3, identifier 1 entry with type 4.
		if (record is CoverageRangeTable)
		{
			((CoverageRangeTable)record).bxev(options);
			return;
		}

		CoverageRangeTable table = new CoverageRangeTable((ushort)3, (ushort)1, (ContentWriter)this);
		table.bxev(options);
		RecordEntry entry = new RecordEntry(3, 1, 4, this);
		entry.record = table;
		string key = GetKey(3, 1);
		if (!itemsTable.ContainsKey(key))
		{
			itemsTable[key] = new List<RecordEntry>();
		}

		((List<RecordEntry>)itemsTable[key]).Add(entry);
	}

	public CodecSettings FindPreferredRecord()
	{
		List<CodecSettings> list =
			new List<CodecSettings>();

		bool exitFlag = false;
		// Major versions 0 and 2, and major 3 with minor 10 or 4, are appended. Major 3 with minor
		// 0 or 1 goes to the front and ends the search, and any other version is ignored.
		// Hashtable key order is not defined, so which appended record comes first depends on that
		// order.
		foreach (string key in itemsTable.Keys)
		{
			foreach (RecordEntry item in (List<RecordEntry>)itemsTable[key])
			{
				CodecSettings obj = item.record;
				switch (obj.GetMajorVersion())
				{
					case 0:
						list.Add(obj);
						break;
					case 2:
						list.Add(obj);
						break;
					case 3:
						if (obj.GetMinorVersion() == 0)
						{
							list.Insert(0, obj);
							exitFlag = true;
							break;
						}

						if (obj.GetMinorVersion() == 1)
						{
							list.Insert(0, obj);
							exitFlag = true;
							break;
						}

						if (obj.GetMinorVersion() == 10)
						{
							list.Add(obj);
							break;
						}

						if (obj.GetMinorVersion() == 4)
						{
							list.Add(obj);
							break;
						}

						break;
				}

				if (exitFlag)
				{
					break;
				}
			}

			if (exitFlag)
			{
				break;
			}
		}

		return list.Count > 0 ? list[0] : null;
	}

	public CodecSettings FindAnyRecord()
	{
		RecordEntry first = null;

		foreach (DictionaryEntry entry in itemsTable)
		{
			List<RecordEntry> entries = (List<RecordEntry>)
				entry.Value;

			if (entries.Count == 0)
			{
				continue;
			}

			first = entries[0];
			break;
		}

		return first != null ? first.record : null;
	}

	internal override void WriteContent(EndianBinaryWriter writer)
	{
		CodecSettings preferred = FindPreferredRecord();
		if (preferred == null)
		{
			return;
		}

		// Only the preferred record is written, so the directory holds a single entry.
		RecordEntry[] chosenEntries =
			new[] { FindEntry(preferred) };

		writer.WriteInt16(0);
		writer.WriteInt16((ushort)chosenEntries.Length);

		int dataOffset = 0;
		for (int itemIndex = 0; itemIndex < chosenEntries.Length; itemIndex++)
		{
			// Pack must run first, because it fills the data and dataSize that are read below.
			chosenEntries[itemIndex].Pack();

			writer.WriteInt16(chosenEntries[itemIndex].category);
			writer.WriteInt16(chosenEntries[itemIndex].identifier);

			// Offsets count from the table start: 4 header bytes plus 8 bytes per directory entry,
			// so the single entry here gets offset 12.
			int newOffset = 4 + chosenEntries.Length * 8 + dataOffset;

			writer.WriteInt32(newOffset);

			dataOffset += (int)chosenEntries[itemIndex].dataSize;
		}

		for (int itemIndex = 0; itemIndex < chosenEntries.Length; itemIndex++)
		{
			writer.WriteBytes(chosenEntries[itemIndex].data, 0, chosenEntries[itemIndex].data.Length);
		}
	}

	private RecordEntry FindEntry(CodecSettings record)
	{
		foreach (string tableKey in itemsTable.Keys)
		{
			foreach (RecordEntry listItem in (List<RecordEntry>)itemsTable[tableKey])
			{
				if (listItem.record == record)
				{
					return listItem;
				}
			}
		}

		return null;
	}

	internal bool HasRecords()
	{
		return GetEntries(3, 0).Length != 0;
	}

	private string GetKey(ushort category,
		ushort identifier)
	{
		return string.Format(keyFormat, category, identifier);
	}

	private sealed class RecordEntry
	{
		public ushort category;

		public ushort identifier;

		/// <summary>
		/// Holds the record type read from the stream, or 4 for entries added by AddFillRecord.
		/// </summary>
		public int order;

		public byte[] data;

		public uint dataSize;

		public CodecSettings record;

		public RecordEntry(ushort category, ushort identifier, int order, ContentWriter owner)
		{
			this.category = category;
			this.identifier = identifier;
			this.order = order;
			record = new CoverageRangeTable(category, identifier, owner);
		}

		public void Pack()
		{
			// Serializes the record through ProcessBlock into memory and keeps the bytes together
			// with their length.
			using (MemoryStream stream = new MemoryStream())
			{
				EndianBinaryWriter writer = new EndianBinaryWriter(stream);
				record.ProcessBlock(writer);
				stream.Flush();
				stream.Position = 0;
				data = stream.ToArray();
				dataSize = (uint)data.Length;
			}
		}
	}
}
