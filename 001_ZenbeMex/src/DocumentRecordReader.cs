/// <summary>
/// Builds a Settings2 from a list of typed binary records, sending each record by its type number
/// to a reader that decodes fields in a fixed order through a RecordDataReader. Types it does not
/// know are skipped. When a reader throws FileCorruptedException, a warning goes to the registry
/// and a default object is added in its place, so a bad record of a known type still takes one slot
/// in its collection; type 17 has no default and then leaves the identifiers unset. Optional
/// trailing fields are read only when HasBytes confirms enough remaining data.
/// </summary>
internal static class DocumentRecordReader
{
	internal static Settings2 ReadAllRecords(System.Collections.Generic.List<ByteReader2> records, Registry registry)
	{
		Settings2 settings = new Settings2();
		foreach (ByteReader2 record in records)
		{
			// Only FileCorruptedException is caught; any other exception aborts the whole read.
			try
			{
				ReadRecord(settings, record);
			}
			catch (ZenbeMex.FileCorruptedException)
			{
				registry.Warn(string.Format(StringTable.Get(1247798336), record.GetRecordType()));
				AddDefaultRecord(settings, record.GetRecordType());
			}
		}
		return settings;
	}

	private static void ReadRecord(Settings2 settings, ByteReader2 record)
	{
		switch (record.GetRecordType())
		{
		default:
			return;
		case 17:
			settings.SetIdentifiers(ReadInt32Array(record));
			return;
		case 19:
			settings.Headers().Add(ReadHeader(record));
			return;
		case 21:
			settings.Metrics().Add(ReadMetrics(record));
			return;
		case 25:
			settings.FlagSets().Add(ReadDocumentFlags(record));
			return;
		case 20:
			settings.BorderSets().Add(ReadBorderSet(record));
			return;
		case 18:
			settings.ParseErrors().Add(ReadParseError(record));
			return;
		case 26:
			settings.NamedEntries().Add(ReadNamedEntry(record));
			return;
		case 23:
			settings.LevelLists().Add(ReadLevelList(record));
			return;
		case 24:
			settings.Characters().Add(ReadCharacter(record));
			return;
		}
	}

	private static void AddDefaultRecord(Settings2 settings, int recordType)
	{
		switch (recordType)
		{
		default:
			return;
		case 19:
			settings.Headers().Add(new RecordHeader4());
			return;
		case 21:
		{
			MetricsRecord metrics = new MetricsRecord();
			// These defaults are nonzero: scale 1000 here, and level 160 for DocumentFlags below.
			metrics.scale = 1000;
			settings.Metrics().Add(metrics);
			return;
		}
		case 25:
		{
			DocumentFlags documentFlags = new DocumentFlags();
			documentFlags.level = 160;
			settings.FlagSets().Add(documentFlags);
			return;
		}
		case 20:
			settings.BorderSets().Add(new BorderSet());
			return;
		case 18:
			settings.ParseErrors().Add(new ParseErrorInfo());
			return;
		case 26:
			settings.NamedEntries().Add(new NamedEntry());
			return;
		case 23:
			settings.LevelLists().Add(new LevelList());
			return;
		case 24:
			settings.Characters().Add(new CharacterHolder());
			return;
		}
	}

	private static int[] ReadInt32Array(ByteReader2 record)
	{
		// Integer division drops trailing bytes: 10 data bytes give 2 values and the last 2 bytes
		// are ignored; BitConverter uses the machine's byte order.
		int[] values = new int[record.GetData().Length / 4];
		for (int i = 0; i < values.Length; i++)
		{
			values[i] = System.BitConverter.ToInt32(record.GetData(), i * 4);
		}
		return values;
	}

	private static RecordHeader4 ReadHeader(ByteReader2 record)
	{
		RecordDataReader reader = record.CreateReader();
		RecordHeader4 header = new RecordHeader4();
		header.flags = reader.ReadByte();
		header.name = reader.ReadString();
		// Flag bits 128, 64 and 32 each gate an optional part, and each also needs enough bytes
		// left; a set flag on short data is skipped without error, and a leading byte before the
		// alternate name is discarded.
		if ((header.flags & 128) != 0 && reader.HasBytes(3))
		{
			reader.ReadByte();
			header.alternateName = reader.ReadString();
		}
		if ((header.flags & 64) != 0 && reader.HasBytes(10))
		{
			reader.Skip(10);
		}
		if ((header.flags & 32) != 0 && reader.HasBytes(2))
		{
			header.label = reader.ReadString();
		}
		return header;
	}

	private static MetricsRecord ReadMetrics(ByteReader2 record)
	{
		RecordDataReader reader = record.CreateReader();
		MetricsRecord metrics = new MetricsRecord();
		// Layout is five arrays of 7 stored one after another, not 7 interleaved entries, so this
		// loop order must match the data.
		for (int i = 0; i < 7; i++)
		{
			metrics.values[i] = reader.ReadUInt16();
		}
		for (int i = 0; i < 7; i++)
		{
			metrics.kinds[i] = reader.ReadByte();
		}
		for (int i = 0; i < 7; i++)
		{
			metrics.offsets[i] = (sbyte)reader.ReadByte();
		}
		for (int i = 0; i < 7; i++)
		{
			metrics.modes[i] = reader.ReadByte();
		}
		for (int i = 0; i < 7; i++)
		{
			metrics.shifts[i] = (sbyte)reader.ReadByte();
		}
		metrics.scale = reader.ReadInt32();
		metrics.flags = reader.ReadUInt32();
		reader.Skip(2);
		metrics.option1 = reader.ReadUInt32();
		metrics.option2 = reader.ReadUInt32();
		metrics.option3 = reader.ReadUInt32();
		metrics.option4 = reader.ReadUInt32();
		return metrics;
	}

	private static DocumentFlags ReadDocumentFlags(ByteReader2 record)
	{
		RecordDataReader reader = record.CreateReader();
		DocumentFlags documentFlags = new DocumentFlags();
		documentFlags.primaryFlags = reader.ReadUInt32();
		documentFlags.value1 = reader.ReadInt32();
		documentFlags.value2 = reader.ReadInt32();
		documentFlags.value3 = reader.ReadInt32();
		documentFlags.value4 = reader.ReadInt32();
		documentFlags.value5 = reader.ReadInt32();
		// This level is used only when the 8-byte option block below is missing.
		int level = reader.ReadInt32();
		documentFlags.word1 = reader.ReadUInt16();
		documentFlags.word2 = reader.ReadUInt16();
		documentFlags.word3 = reader.ReadUInt16();
		reader.Skip(8);
		if (reader.HasBytes(4))
		{
			documentFlags.extendedFlags = reader.ReadUInt32();
		}
		if (reader.HasBytes(8))
		{
			documentFlags.optionFlags = reader.ReadUInt32();
			// With the option block present, mode is the low 5 bits of optionFlags (0x23 gives 3);
			// without it, mode is the low 2 bits of primaryFlags.
			documentFlags.mode = (int)documentFlags.optionFlags & 31;
			documentFlags.level = (int)reader.ReadUInt32();
		}
		else
		{
			documentFlags.mode = (int)documentFlags.primaryFlags & 3;
			documentFlags.level = level;
		}
		return documentFlags;
	}

	private static BorderSet ReadBorderSet(ByteReader2 record)
	{
		RecordDataReader reader = record.CreateReader();
		BorderSet borders = new BorderSet();
		borders.flags = reader.ReadUInt16();
		borders.border1 = ReadBorder(reader);
		borders.border2 = ReadBorder(reader);
		borders.border3 = ReadBorder(reader);
		borders.border4 = ReadBorder(reader);
		borders.border5 = ReadBorder(reader);
		// The 4-byte flag word is consumed even when bit 0 is clear; the color needs 12 more
		// bytes, where uint.MaxValue means none and otherwise the low 24 bits are kept (0xFF123456
		// gives 0x123456).
		if (reader.HasBytes(4) && (reader.ReadUInt32() & 1u) != 0u && reader.HasBytes(12))
		{
			uint color = reader.ReadUInt32();
			reader.Skip(8);
			if (color != uint.MaxValue)
			{
				borders.extraColor = color & 16777215u;
				borders.hasExtraColor = true;
			}
		}
		return borders;
	}

	/// <summary>
	/// Each border takes 6 bytes; the initializer's members are assigned in the order written,
	/// which fixes the read order.
	/// </summary>
	private static BorderInfo ReadBorder(RecordDataReader reader)
	{
		return new BorderInfo
		{
			size = reader.ReadByte(),
			kind = reader.ReadByte(),
			color = reader.ReadUInt32() & 0xFFFFFF
		};
	}

	private static ParseErrorInfo ReadParseError(ByteReader2 record)
	{
		RecordDataReader reader = record.CreateReader();
		ushort header = reader.ReadUInt16();
		ParseErrorInfo info = new ParseErrorInfo();
		// Low 4 bits give the kind and bits 4 to 5 give the flags: header 0x0031 yields kind 1 and
		// flags 3.
		info.kind = header & 0xF;
		info.flags = (header >> 4) & 3;
		if (info.kind == 0)
		{
			string first = reader.ReadString();
			string second = reader.ReadString();
			// Both strings are always consumed; the first is kept if it has text, otherwise the
			// second.
			info.detail = (StringHelper.HasText(first) ? first : second);
		}
		else
		{
			info.offset = reader.ReadUInt16();
			if (info.kind == 1 && reader.HasBytes(2))
			{
				info.token = reader.ReadString();
			}
		}
		return info;
	}

	private static NamedEntry ReadNamedEntry(ByteReader2 record)
	{
		RecordDataReader reader = record.CreateReader();
		NamedEntry entry = new NamedEntry();
		entry.name = reader.ReadString();
		entry.alternateName = reader.ReadString();
		// Only the low 2 bits of the kind byte are kept.
		entry.kind = reader.ReadByte() & 3;
		entry.flags = reader.ReadByte();
		reader.Skip(2);
		entry.value1 = reader.ReadUInt16();
		entry.value2 = reader.ReadUInt16();
		return entry;
	}

	private static void ReadRunProperties(RecordDataReader reader, RunProperties properties)
	{
		properties.flags = reader.ReadUInt32();
		properties.value1 = reader.ReadInt16();
		properties.value2 = reader.ReadInt16();
		uint raw = reader.ReadUInt32();
		// Either branch yields raw reinterpreted as int, so 0xFFFFFFFF becomes -1.
		properties.value3 = (int)((raw == uint.MaxValue) ? uint.MaxValue : raw);
	}

	private static LevelList ReadLevelList(ByteReader2 record)
	{
		RecordDataReader reader = record.CreateReader();
		LevelList list = new LevelList();
		// Always exactly 7 entries, each holding 12 bytes of run properties followed by a string.
		for (int i = 0; i < 7; i++)
		{
			LevelEntry entry = new LevelEntry();
			ReadRunProperties(reader, entry.properties);
			entry.text = reader.ReadString();
			list.entries.Add(entry);
		}
		// A single shared count is applied to all entries, defaulting to 1 when absent and clamped
		// to at least 1.
		int count = ((!reader.HasBytes(2)) ? 1 : reader.ReadUInt16());
		foreach (LevelEntry entry in list.entries)
		{
			entry.count = System.Math.Max(1, count);
		}
		// If 28 bytes remain (7 x 4), per-entry counts replace the shared one; a value above
		// int.MaxValue turns negative when cast and is clamped to 1.
		if (reader.HasBytes(28))
		{
			foreach (LevelEntry entry in list.entries)
			{
				entry.count = System.Math.Max(1, (int)reader.ReadUInt32());
			}
		}
		return list;
	}

	private static CharacterHolder ReadCharacter(ByteReader2 record)
	{
		RecordDataReader reader = record.CreateReader();
		CharacterHolder holder = new CharacterHolder();
		ReadRunProperties(reader, holder.runProperties);
		// Two bytes read as one UTF-16 code unit.
		holder.character = (char)reader.ReadUInt16();
		return holder;
	}
}
