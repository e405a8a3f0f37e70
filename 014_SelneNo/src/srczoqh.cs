/*
 * Keeps the records of a font naming table in two stores that must stay in step: a list sorted by
 * platform, encoding, language and name id, and a dictionary that groups the same record objects
 * by name id. ReadFields fills both from the table bytes and reads each string with the encoding
 * chosen by AssignEncoding. Edits, imports and copies go through AddRecord or the removal methods,
 * which update both stores, mark the table modified and in some paths raise the name-changed
 * event. A stream-backed or modified table is rebuilt by WriteTable from the sorted store instead
 * of returning its stored bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

internal sealed class FontNameTable : DataBlock4
{
	/// <summary>
	/// Subscribers are added and removed with compare-and-swap loops, so concurrent subscription
	/// changes are not lost.
	/// </summary>
	private EventHandler nameChanged;

	/// <summary>
	/// Sorted by NameRecordComparer; this is also the order in which WriteTable emits records.
	/// </summary>
	private NameRecordList records;

	/// <summary>
	/// Holds the same record instances as records, grouped by name id. Removal paths delete a key
	/// once its list is empty, so every list present here has at least one record.
	/// </summary>
	private Dictionary<ushort, List<NameRecord>> recordsByNameId;

	/// <summary>
	/// When true, records whose value is null or empty are written as empty strings instead of
	/// being dropped.
	/// </summary>
	private bool keepEmptyNames;

	internal FontNameTable(FontFile font, TrueTypeFont trueTypeFont)
		: base(font, trueTypeFont)
	{
		// Both constructors must create the two stores, because every other member assumes they
		// exist.
		Initialize();
	}

	internal FontNameTable(LayoutContext context, uint tag, uint offset, uint length)
		: base(context, tag, offset, length)
	{
		Initialize();
	}

	internal void AddNameChanged(EventHandler handler)
	{
		// Combine with the snapshot, then publish only if the field still holds that snapshot; if
		// another thread changed it meanwhile, CompareExchange returns the newer delegate and the
		// loop retries with it.
		var current = nameChanged;
		EventHandler previous;

		do
		{
			previous = current;
			var combined = (EventHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref nameChanged, combined, previous);
		}
		while (!ReferenceEquals(current, previous));
	}

	internal void RemoveNameChanged(EventHandler handler)
	{
		var current = nameChanged;
		EventHandler previous;

		do
		{
			previous = current;
			// Removing a handler that was never added leaves the delegate unchanged, and the
			// exchange still succeeds on the first pass.
			var reduced = (EventHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref nameChanged, reduced, previous);
		}
		while (!ReferenceEquals(current, previous));
	}

	public static string GetDefaultName()
	{
		return StringTable.GetString(1523034400);
	}

	internal bool GetKeepEmptyNames()
	{
		return keepEmptyNames;
	}

	internal void SetKeepEmptyNames(bool value)
	{
		keepEmptyNames = value;
	}

	internal override void ReadFields(BigEndianReader5 reader)
	{
		// Layout: a 16-bit version, which is skipped, then the record count and the string storage
		// offset, then 12-byte records of six 16-bit fields.
		reader.Seek(GetDataStart());
		reader.ReadUInt16();

		var count = reader.ReadUInt16();

		// Clearing both stores stops a second read from merging with records from an earlier one.
		if (records.Count != 0)
		{
			records.Clear();
			recordsByNameId.Clear();
		}

		var stringOffset = reader.ReadUInt16();

		for (var i = 0; i < count; i++)
		{
			var record = new NameRecord();
			record.SetPlatformId(reader.ReadUInt16());
			record.SetEncodingId(reader.ReadUInt16());
			record.SetLanguageId(reader.ReadUInt16());
			record.SetNameId(reader.ReadUInt16());

			var length = reader.ReadUInt16();
			var offset = reader.ReadUInt16();

			// Records on platforms that AssignEncoding rejects are skipped and never stored.
			if (AssignEncoding(record))
			{
				// String offsets are relative to string storage. With a storage offset of 42 and a
				// record offset of 10, the string is read at data start + 52. The reader then
				// returns to the next record header.
				var position = reader.GetPosition();

				reader.Seek(GetDataStart() + stringOffset + offset);
				record.SetValue(reader.ReadString(length, record.GetRawValue(), true));

				// Replace is true, so a later record with the same four ids overrides an earlier
				// one.
				AddRecord(record, true);

				reader.Seek(position);
			}
		}

		base.ReadFields(reader);
	}

	internal override void ReadDecompressedData(out byte[] data, out uint length, out uint checksum)
	{
		// Stream-backed tables are always rebuilt, and they first gain default names for ids 1 to
		// 6 where those are missing. Modified tables are rebuilt as they stand, and all others
		// return the base class's stored bytes.
		if (IsStreamBacked() || IsModified())
		{
			if (IsStreamBacked())
			{
				FillDefaultNames();
			}

			WriteTable(out data, out length, out checksum);
		}
		else
		{
			base.ReadDecompressedData(out data, out length, out checksum);
		}
	}

	private void WriteTable(out byte[] data, out uint length, out uint checksum)
	{
		// Each record takes 12 bytes and the header 6, so string storage starts at 6 + 12 × record
		// count.
		var recordSize = 12;
		var headerSize = 6;

		// Running offset of the next string within string storage. Records and strings are built
		// in separate streams and joined after the header.
		var stringOffset = 0;
		var recordCount = 0;

		long recordsLength, stringsLength;

		using (var output = new MemoryStream())
		{
			using (var outputSink = new ByteSink(output, true))
			{
				var recordStream = new MemoryStream();
				var stringStream = new MemoryStream();

				using (recordStream)
				{
					using (var recordSink = new ByteSink(recordStream, true))
					{
						using (stringStream)
						{
							using (var stringSink = new ByteSink(stringStream, true))
							{
								foreach (var key in records.Keys)
								{
									var record = records[key];

									// Records with no encoding set, such as those AssignEncoding
									// rejected, are not written.
									if (string.IsNullOrEmpty(record.GetRawValue()))
									{
										continue;
									}

									var value = record.GetValue();

									if (string.IsNullOrEmpty(value))
									{
										// A null or empty value is dropped unless keepEmptyNames
										// is set; in that case it is written as an empty string.
										if (!keepEmptyNames)
										{
											continue;
										}

										value = string.Empty;
									}

									recordSink.WriteUInt16(record.GetPlatformId());
									recordSink.WriteUInt16(record.GetEncodingId());
									recordSink.WriteUInt16(record.GetLanguageId());
									recordSink.WriteUInt16(record.GetNameId());

									// The record stores the encoded byte count, not the character
									// count, and the offset advances by that count. For example,
									// strings of 10 and 8 bytes get offsets 0 and 10. Both fields
									// are 16 bits wide, so the casts keep only the low 16 bits.
									var written = stringSink.WriteEncoded(value, record.GetRawValue());

									recordSink.WriteUInt16((ushort)written);
									recordSink.WriteUInt16((ushort)stringOffset);

									stringOffset += written;
									recordCount++;
								}

								// Lengths are read before the streams are disposed, because
								// MemoryStream.Length throws after disposal. GetBuffer, used
								// below, still works then, but its array can be longer than the
								// data, so these lengths bound the copy.
								stringsLength = stringStream.Length;
								recordsLength = recordStream.Length;
							}
						}
					}
				}

				outputSink.WriteUInt16(0);
				// Only written records are counted, so skipped records do not shift storage. For
				// example, two written records put storage at 6 + 24 = 30.
				outputSink.WriteUInt16((ushort)recordCount);
				outputSink.WriteUInt16((ushort)(recordSize * recordCount + headerSize));
				outputSink.WriteBytes(recordStream.GetBuffer(), (int)recordsLength);
				outputSink.WriteBytes(stringStream.GetBuffer(), (int)stringsLength);

				PadAndFinish(outputSink, output, out data, out length, out checksum);
			}
		}
	}

	internal override void AssignFrom(DataBlock4 source)
	{
		// A null source leaves the table unchanged, while a source of any other type throws.
		if (source == null)
		{
			return;
		}

		var table = source as FontNameTable;

		if (table == null)
		{
			throw new ExceptionBase(StringTable.GetString(1522882436));
		}

		// Both stores are cleared before any check, so a record that fails validation leaves this
		// table holding only the records copied before it.
		recordsByNameId.Clear();
		records.Clear();

		var sourceRecords = table.GetAllRecords();

		foreach (var record in sourceRecords)
		{
			if (record.GetNameId() > 32767)
			{
				throw new ExceptionBase(string.Format(StringTable.GetString(1522882130), record.GetNameId()));
			}

			// PlatformId is int-backed, so the ushort id is widened to int; Enum.IsDefined throws
			// when the value's type differs from the enum's underlying type.
			if (!Enum.IsDefined(typeof(PlatformId), (int)record.GetPlatformId()))
			{
				throw new ExceptionBase(string.Format(StringTable.GetString(1522882080), record.GetPlatformId()));
			}

			// A new record is built from the source's fields and value, so the two tables do not
			// share record objects.
			AddRecord(record.GetLanguageId(), record.GetNameId(), record.GetPlatformId(), record.GetEncodingId(), record.GetValue(), true);

			SetModified(true);

			// The event fires only for ids that NameId defines; for example, id 15 is copied but
			// raises nothing.
			if (Enum.IsDefined(typeof(NameId), record.GetNameId()))
			{
				OnNameChanged((NameId)record.GetNameId());
			}
		}
	}

	private bool AssignEncoding(NameRecord record)
	{
		// The default is set first, and it stays for any pair not matched below, such as Macintosh
		// encoding 0 or ISO encoding 3.
		record.SetRawValue(StringTable.GetString(1522884444));

		if (record.GetPlatformId() == (ushort)PlatformId.Unicode)
		{
			record.SetRawValue(StringTable.GetString(1522884431));
		}
		else if (record.GetPlatformId() == (ushort)PlatformId.Macintosh)
		{
			if (record.GetEncodingId() == 2)
			{
				record.SetRawValue(StringTable.GetString(1522883748));
			}
		}
		else if (record.GetPlatformId() == (ushort)PlatformId.Microsoft)
		{
			if (record.GetEncodingId() == 4)
			{
				record.SetRawValue(StringTable.GetString(1522883748));
			}
			else
			{
				record.SetRawValue(StringTable.GetString(1522884431));
			}
		}
		else if (record.GetPlatformId() == (ushort)PlatformId.ISO)
		{
			if (record.GetEncodingId() == 0)
			{
				record.SetRawValue(StringTable.GetString(1522884412));
			}
			else if (record.GetEncodingId() == 1)
			{
				record.SetRawValue(StringTable.GetString(1522884397));
			}
			else if (record.GetEncodingId() == 2)
			{
				record.SetRawValue(StringTable.GetString(1522884444));
			}
		}
		else
		{
			// Unknown platforms are reported, get a null encoding and return false. ReadFields
			// then skips the record, but CreateRecord ignores the result, so such a record is
			// stored and then left out by WriteTable.
			ErrorReporter.apdz(string.Format(StringTable.GetString(1522882290), record.GetPlatformId()));
			record.SetRawValue(null);
			return false;
		}

		return true;
	}

	private void FillDefaultNames()
	{
		// The full name is preferred, then the family name, and a new GUID string is used when
		// neither exists.
		var fontName = GetName(NameId.FullName) ?? GetName(NameId.FontFamily) ?? Guid.NewGuid().ToString();

		// Replace is false, so only ids 1 to 6 that are missing for this platform, encoding and
		// language are added; existing values win.
		AddMacintoshName(1, fontName, false);
		AddMacintoshName(2, StringTable.GetString(1523042260), false);
		AddMacintoshName(3, fontName, false);
		AddMacintoshName(4, fontName, false);
		AddMacintoshName(5, StringTable.GetString(1522882246), false);
		AddMacintoshName(6, FontUtilities.ReplaceUnsafeChars(fontName), false);

		AddMicrosoftName(1, fontName, false);
		AddMicrosoftName(2, StringTable.GetString(1523042260), false);
		AddMicrosoftName(3, fontName, false);
		AddMicrosoftName(4, fontName, false);
		AddMicrosoftName(5, StringTable.GetString(1522882246), false);
		AddMicrosoftName(6, FontUtilities.ReplaceUnsafeChars(fontName), false);
	}

	private void Initialize()
	{
		records = new NameRecordList();
		recordsByNameId = new Dictionary<ushort, List<NameRecord>>();
	}

	private void OnNameChanged(NameId nameId)
	{
		// The delegate is copied to a local first so that a concurrent removal cannot make it null
		// between the check and the call.
		var handler = nameChanged;

		if (handler != null)
		{
			handler(this, new NameChangedEventArgs(nameId));
		}
	}

	public void AddRecord(NameId nameId, PlatformId platformId, int encodingId, int languageId, string value)
	{
		// Replaces any record with the same four ids, then marks the table modified and raises the
		// event.
		AddRecord(languageId, (ushort)nameId, (int)platformId, encodingId, value, true);

		SetModified(true);

		OnNameChanged(nameId);
	}

	private void AddMicrosoftName(int nameId, string value, bool replace)
	{
		// Microsoft names use language 1033 and encoding 1; Macintosh names, below, use language 0
		// and encoding 0.
		AddRecord(1033, nameId, (ushort)PlatformId.Microsoft, 1, value, replace);
	}

	private void AddMacintoshName(int nameId, string value, bool replace)
	{
		AddRecord(0, nameId, (ushort)PlatformId.Macintosh, 0, value, replace);
	}

	private void AddRecord(int languageId, int nameId, int platformId, int encodingId, string value, bool replace)
	{
		var record = CreateRecord(platformId, encodingId, nameId, languageId, value);

		AddRecord(record, replace);
	}

	/// <summary>
	/// Both stores must end up holding the same instance. Matching uses the four ids, not the
	/// reference, and Insert throws on a duplicate, so a match is removed first when replacing and
	/// kept otherwise.
	/// </summary>
	private void AddRecord(NameRecord record, bool replace)
	{
		if (records.Contains(record))
		{
			if (replace)
			{
				records.Remove(record);
				records.Insert(record);
			}
		}
		else
		{
			records.Insert(record);
		}

		if (!recordsByNameId.ContainsKey(record.GetNameId()))
		{
			recordsByNameId.Add(record.GetNameId(), new List<NameRecord>());
		}

		var list = recordsByNameId[record.GetNameId()];
		// int.MinValue means no match was found; the search compares the same four ids that the
		// comparer uses.
		var index = int.MinValue;

		for (var i = 0; i < list.Count; i++)
		{
			var existing = list[i];

			if (existing.GetPlatformId() == record.GetPlatformId() && existing.GetNameId() == record.GetNameId() && existing.GetLanguageId() == record.GetLanguageId() && existing.GetEncodingId() == record.GetEncodingId())
			{
				index = i;
				break;
			}
		}

		if (index != int.MinValue)
		{
			// The replacement moves to the end of the name-id list, which can change the record
			// GetName falls back to.
			if (replace)
			{
				list.RemoveAt(index);
				list.Add(record);
			}
		}
		else
		{
			list.Add(record);
		}
	}

	internal void SetName(NameId nameId, string value)
	{
		// Writes the value on both the Microsoft and the Macintosh platform, overwriting earlier
		// records for those ids.
		AddMicrosoftName((ushort)nameId, value, true);
		AddMacintoshName((ushort)nameId, value, true);

		SetModified(true);

		OnNameChanged(nameId);
	}

	public void RemoveName(NameId nameId)
	{
		// Matches are collected first, because removing from the sorted list while enumerating its
		// Keys throws.
		var matches = SelectRecords(nameId, records.Keys);

		foreach (var record in matches)
		{
			records.Remove(record);
		}

		// The whole dictionary entry goes, since every record in it has this name id.
		if (recordsByNameId.ContainsKey((ushort)nameId))
		{
			recordsByNameId.Remove((ushort)nameId);
		}

		SetModified(true);
	}

	public void RemoveRecords(PlatformId platformId, ushort encodingId, NameId nameId)
	{
		var matches = SelectRecords((ushort)platformId, encodingId, nameId, records.Keys);

		foreach (var record in matches)
		{
			records.Remove(record);
		}

		if (recordsByNameId.ContainsKey((ushort)nameId))
		{
			var list = recordsByNameId[(ushort)nameId];

			// list.Remove compares by reference; the matches come from this same list, so each one
			// is found.
			matches = SelectRecords((ushort)platformId, encodingId, nameId, list);

			foreach (var record in matches)
			{
				list.Remove(record);
			}

			if (list.Count == 0)
			{
				recordsByNameId.Remove((ushort)nameId);
			}
		}

		SetModified(true);
	}

	public void RemoveRecords(PlatformId platformId, ushort encodingId)
	{
		var matches = SelectRecords((ushort)platformId, encodingId, records.Keys);

		foreach (var record in matches)
		{
			records.Remove(record);
		}

		// Empty keys are collected and removed after the loop, because removing from the
		// dictionary while enumerating its Keys throws.
		var emptyKeys = new List<ushort>();

		foreach (var key in recordsByNameId.Keys)
		{
			var list = recordsByNameId[key];

			matches = SelectRecords((ushort)platformId, encodingId, list);

			foreach (var record in matches)
			{
				list.Remove(record);
			}

			if (list.Count == 0)
			{
				emptyKeys.Add(key);
			}
		}

		foreach (var key in emptyKeys)
		{
			recordsByNameId.Remove(key);
		}

		SetModified(true);
	}

	public void RemoveRecords(PlatformId platformId, ushort encodingId, NameId nameId, ushort languageId)
	{
		var matches = SelectRecords((ushort)platformId, encodingId, nameId, languageId, records.Keys);

		foreach (var record in matches)
		{
			records.Remove(record);
		}

		if (recordsByNameId.ContainsKey((ushort)nameId))
		{
			var list = recordsByNameId[(ushort)nameId];

			matches = SelectRecords((ushort)platformId, encodingId, nameId, languageId, list);

			foreach (var record in matches)
			{
				list.Remove(record);
			}

			if (list.Count == 0)
			{
				recordsByNameId.Remove((ushort)nameId);
			}
		}

		SetModified(true);
	}

	public void SetRecordValue(PlatformId platformId, ushort encodingId, NameId nameId, ushort languageId, string value)
	{
		// Values change in place, and both stores hold the same instances, so the dictionary sees
		// the change too. The table is marked modified even when nothing matched, and no event is
		// raised.
		var matches = SelectRecords((ushort)platformId, encodingId, nameId, languageId, records.Keys);

		foreach (var record in matches)
		{
			record.SetValue(value);
		}

		SetModified(true);
	}

	public void SetNameValue(NameId nameId, string value)
	{
		var matches = SelectRecords(nameId, records.Keys);

		foreach (var record in matches)
		{
			record.SetValue(value);
		}

		SetModified(true);
	}

	public void ImportNames(LocaleTable names, PlatformId platformId, ushort encodingId, NameId nameId)
	{
		var added = new List<NameRecord>();
		var changed = false;

		// Each language either updates its matching records or queues a new one. Queued records
		// join both stores only after the loop, the table is marked modified only if something
		// changed, and no event is raised.
		foreach (int languageId in names.GetIds())
		{
			var value = names.GetName(languageId);
			var matches = SelectRecords((ushort)platformId, encodingId, nameId, (ushort)languageId, records.Keys);

			if (matches.Count == 0)
			{
				var record = CreateRecord(platformId, encodingId, nameId, (ushort)languageId, value);

				added.Add(record);
			}
			else
			{
				foreach (var record in matches)
				{
					record.SetValue(value);
				}

				if (!changed)
				{
					changed = true;
				}
			}
		}

		if (added.Count != 0)
		{
			if (!changed)
			{
				changed = true;
			}

			if (!recordsByNameId.ContainsKey((ushort)nameId))
			{
				recordsByNameId.Add((ushort)nameId, new List<NameRecord>());
			}

			var list = recordsByNameId[(ushort)nameId];

			foreach (var record in added)
			{
				records.Insert(record);
				list.Add(record);
			}
		}

		if (changed)
		{
			SetModified(true);
		}
	}

	public string GetName(NameId nameId)
	{
		if (!recordsByNameId.ContainsKey((ushort)nameId))
		{
			return null;
		}

		var list = recordsByNameId[(ushort)nameId];

		foreach (var record in list)
		{
			// A record matches if its platform equals the current LocalizationHub version and its
			// language is 1033 or 2057. When none matches, the first record in the list is
			// returned.
			if (record.GetPlatformId() == LocalizationHub.Current().GetVersion())
			{
				if (record.GetLanguageId() == 1033 || record.GetLanguageId() == 2057)
				{
					return record.GetValue();
				}
			}
		}

		// list[0] exists because emptied lists are removed from the dictionary.
		return list[0].GetValue();
	}

	public LocaleTable FindNames(NameId nameId)
	{
		// Null means the id is absent; a present id with no record on the wanted platform yields
		// an empty table.
		if (!recordsByNameId.ContainsKey((ushort)nameId))
		{
			return null;
		}

		var result = new LocaleTable();
		var list = recordsByNameId[(ushort)nameId];

		foreach (var record in list)
		{
			if (record.GetPlatformId() == LocalizationHub.Current().GetVersion())
			{
				// This overload passes the whole record; the other two pass only the value and the
				// language.
				result.aqpd(record);
			}
		}

		return result;
	}

	public LocaleTable FindNames(NameId nameId, PlatformId platformId)
	{
		if (!recordsByNameId.ContainsKey((ushort)nameId))
		{
			return null;
		}

		var result = new LocaleTable();
		var list = recordsByNameId[(ushort)nameId];

		foreach (var record in list)
		{
			if (record.GetPlatformId() == (ushort)platformId)
			{
				result.aqpd(record.GetValue(), record.GetLanguageId());
			}
		}

		return result;
	}

	public LocaleTable FindNames(NameId nameId, PlatformId platformId, ushort encodingId)
	{
		if (!recordsByNameId.ContainsKey((ushort)nameId))
		{
			return null;
		}

		var result = new LocaleTable();
		var list = recordsByNameId[(ushort)nameId];

		foreach (var record in list)
		{
			if (record.GetPlatformId() == (ushort)platformId && record.GetEncodingId() == encodingId)
			{
				result.aqpd(record.GetValue(), record.GetLanguageId());
			}
		}

		return result;
	}

	public NameRecord[] GetAllRecords()
	{
		// Returns a snapshot in comparer order. Later edits to the table do not change the array,
		// though the record objects themselves are shared.
		var result = new List<NameRecord>();

		foreach (var record in records.Keys)
		{
			result.Add(record);
		}

		return result.ToArray();
	}

	public NameRecord[] GetRecords(NameId nameId)
	{
		if (!recordsByNameId.ContainsKey((ushort)nameId))
		{
			// An absent id gives an empty array, whereas FindNames returns null.
			return new NameRecord[0];
		}

		return recordsByNameId[(ushort)nameId].ToArray();
	}

	private List<NameRecord> SelectRecords(NameId nameId, ICollection<NameRecord> source)
	{
		// Each SelectRecords overload returns a new list, so callers can remove the matches from
		// the source they searched.
		var result = new List<NameRecord>();

		foreach (var record in source)
		{
			if (record.GetNameId() == (ushort)nameId)
			{
				result.Add(record);
			}
		}

		return result;
	}

	private List<NameRecord> SelectRecords(ushort platformId, ushort encodingId, NameId nameId, ICollection<NameRecord> source)
	{
		var result = new List<NameRecord>();

		foreach (var record in source)
		{
			if (record.GetNameId() == (ushort)nameId && record.GetPlatformId() == platformId && record.GetEncodingId() == encodingId)
			{
				result.Add(record);
			}
		}

		return result;
	}

	private List<NameRecord> SelectRecords(ushort platformId, ushort encodingId, ICollection<NameRecord> source)
	{
		var result = new List<NameRecord>();

		foreach (var record in source)
		{
			if (record.GetPlatformId() == platformId && record.GetEncodingId() == encodingId)
			{
				result.Add(record);
			}
		}

		return result;
	}

	private List<NameRecord> SelectRecords(ushort platformId, ushort encodingId, NameId nameId, ushort languageId, ICollection<NameRecord> source)
	{
		var result = new List<NameRecord>();

		foreach (var record in source)
		{
			if (record.GetNameId() == (ushort)nameId && record.GetPlatformId() == platformId && record.GetEncodingId() == encodingId && record.GetLanguageId() == languageId)
			{
				result.Add(record);
			}
		}

		return result;
	}

	/// <summary>
	/// Both CreateRecord overloads set the ids and value, then the encoding; the int overload keeps
	/// only the low 16 bits of each id.
	/// </summary>
	private NameRecord CreateRecord(PlatformId platformId, ushort encodingId, NameId nameId, ushort languageId, string value)
	{
		var record = new NameRecord();

		record.SetLanguageId(languageId);
		record.SetNameId((ushort)nameId);
		record.SetPlatformId((ushort)platformId);
		record.SetEncodingId(encodingId);
		record.SetValue(value);

		AssignEncoding(record);

		return record;
	}

	private NameRecord CreateRecord(int platformId, int encodingId, int nameId, int languageId, string value)
	{
		var record = new NameRecord();

		record.SetLanguageId((ushort)languageId);
		record.SetNameId((ushort)nameId);
		record.SetPlatformId((ushort)platformId);
		record.SetEncodingId((ushort)encodingId);
		record.SetValue(value);

		AssignEncoding(record);

		return record;
	}

	public sealed class NameRecord
	{
		private ushort platformId;

		private ushort encodingId;

		private ushort languageId;

		private ushort nameId;

		private string value;

		/// <summary>
		/// Name of the text encoding used to read and write value; null when the platform is
		/// unknown.
		/// </summary>
		private string rawValue;

		public NameRecord()
		{
		}

		public ushort GetPlatformId()
		{
			return platformId;
		}

		internal void SetPlatformId(ushort id)
		{
			platformId = id;
		}

		public ushort GetEncodingId()
		{
			return encodingId;
		}

		internal void SetEncodingId(ushort id)
		{
			encodingId = id;
		}

		public ushort GetLanguageId()
		{
			return languageId;
		}

		internal void SetLanguageId(ushort id)
		{
			languageId = id;
		}

		public ushort GetNameId()
		{
			return nameId;
		}

		internal void SetNameId(ushort id)
		{
			nameId = id;
		}

		public string GetValue()
		{
			return value;
		}

		internal void SetValue(string text)
		{
			value = text;
		}

		internal string GetRawValue()
		{
			return rawValue;
		}

		internal void SetRawValue(string text)
		{
			rawValue = text;
		}
	}

	/// <summary>
	/// Id 15 has no member, so Enum.IsDefined is false for it.
	/// </summary>
	public enum NameId : ushort
	{
		CopyrightNotice = 0,
		FontFamily = 1,
		FontSubfamily = 2,
		UniqueFontId = 3,
		FullName = 4,
		Version = 5,
		PostScriptName = 6,
		TrademarkNotice = 7,
		ManufacturerName = 8,
		DesignerName = 9,
		Description = 10,
		UrlVendor = 11,
		UrlDesigner = 12,
		LicenseDescription = 13,
		LicenseInfoUrl = 14,
		PreferredFamily = 16,
		PreferredSubfamily = 17,
		CompatibleFull = 18,
		SampleText = 19,
		PostScriptCID = 20,
		WwsFamilyName = 21,
		WwsSubfamilyName = 22,
		LightBackground = 23,
		DarkBackground = 24,
		VariationsPostScriptNamePrefix = 25
	}

	private sealed class NameRecordComparer : IComparer<NameRecord>
	{
		public NameRecordComparer()
		{
		}

		/// <summary>
		/// Orders by platform, then encoding, then language, then name id. For example, (3, 1,
		/// 1033, 4) sorts after (1, 0, 0, 6) because platform 3 &gt; 1. Records equal on all four
		/// count as the same key.
		/// </summary>
		public int Compare(NameRecord x, NameRecord y)
		{
			var current = x.GetPlatformId();
			var result = current.CompareTo(y.GetPlatformId());

			if (result == 0)
			{
				current = x.GetEncodingId();
				result = current.CompareTo(y.GetEncodingId());

				if (result == 0)
				{
					current = x.GetLanguageId();
					result = current.CompareTo(y.GetLanguageId());

					if (result == 0)
					{
						current = x.GetNameId();
						result = current.CompareTo(y.GetNameId());
					}
				}
			}

			return result;
		}
	}

	internal sealed class NameRecordList : SortedList<NameRecord, NameRecord>
	{
		public NameRecordList()
			: base(new NameRecordComparer())
		{
		}

		/// <summary>
		/// SortedList.Add throws ArgumentException when a record with the same four ids is already
		/// present.
		/// </summary>
		public void Insert(NameRecord record)
		{
			Add(record, record);
		}

		public bool Contains(NameRecord record)
		{
			// Equality here uses the comparer's four ids, not the reference.
			return ContainsKey(record);
		}
	}

	/// <summary>
	/// Int-backed, unlike NameId, so platform ids are cast between int and ushort where the two
	/// meet.
	/// </summary>
	public enum PlatformId : int
	{
		Unicode = 0,
		Macintosh = 1,
		ISO = 2,
		Microsoft = 3
	}

	internal sealed class NameChangedEventArgs : EventArgs
	{
		public NameId Name;

		public NameChangedEventArgs(NameId name)
		{
			Name = name;
		}
	}
}
