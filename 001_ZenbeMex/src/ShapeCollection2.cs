/// <summary>
/// Holds a list of binary records and gives typed access to them by kind.
/// </summary>
internal sealed class ShapeCollection2
{
	internal ShapeCollection2(BinaryRecord5[] items)
	{
		// The array is kept by reference rather than copied, and this constructor does not replace
		// null.
		records = items;
	}

	public static ShapeCollection2 Create(BinaryRecord5[] items)
	{
		// Create turns null into an empty array, so the loops below never need a null check.
		return new ShapeCollection2(items != null ? items : new BinaryRecord5[0]);
	}

	/// <summary>
	/// Returns the first record of the kind in array order, or null if there is none.
	/// </summary>
	public BinaryRecord5 Find(RecordKind2 kind)
	{
		for (int i = 0; i != records.Length; ++i)
		{
			if (records[i].ecmd() == kind)
				return records[i];
		}

		return null;
	}

	public bool Contains(RecordKind2 kind)
	{
		return Find(kind) != null;
	}

	/// <summary>
	/// Uses two passes, counting first and then filling, so the result has exactly the right size
	/// and is empty when nothing matches.
	/// </summary>
	public BinaryRecord5[] FindAll(RecordKind2 kind)
	{
		//Count all particular objects first.
		int count = 0;
		for (int i = 0; i < records.Length; ++i)
		{
			if (records[i].ecmd() == kind)
				count++;
		}

		BinaryRecord5[] result = new BinaryRecord5[count];
		//Collect those objects in new array.
		int position = 0;
		for (int i = 0; i < records.Length; ++i)
		{
			if (records[i].ecmd() == kind)
				result[position++] = records[i];
		}

		return result;
	}

	public PictureCollection GetImages()
	{
		BinaryRecord5[] items = FindAll((RecordKind2)32);
		ArchiveResult[] results = new ArchiveResult[items.Length];

		for (int i = 0; i < items.Length; i++)
		{
			try
			{
				// An IOException from reading a kind-32 record's ecmg() data is rethrown as
				// ArchiveWriteException, with the original message appended and the original kept
				// as the inner exception.
				results[i] = new ArchiveResult(BlockHeader.bagt(items[i].ecmg()));
			}
			catch (System.IO.IOException ex)
			{
				throw new ArchiveWriteException(StringTable2.Lookup(-2077969018) + ex.Message, ex);
			}
		}

		return new PictureCollection(results);
	}

	public FieldRecord2[] GetFieldRecords()
	{
		BinaryRecord5[] objects = FindAll((RecordKind2)20);

		FieldRecord2[] fields = new FieldRecord2[objects.Length];
		for (int i = 0; i < objects.Length; i++)
			fields[i] = (FieldRecord2)objects[i];

		return fields;
	}

	public FieldRecord2[] FindByName(string name)
	{
		FieldRecord2[] fields = GetFieldRecords();
		System.Collections.Generic.List<FieldRecord2> matches = new System.Collections.Generic.List<FieldRecord2>();

		for (int i = 0; i != fields.Length; ++i)
		{
			FieldRecord2 field = fields[i];
			// Keeps every match in record order and returns an empty array when nothing matches.
			if (field.fadi().Equals(name))
			{
				matches.Add(field);
			}
		}

		return matches.ToArray();
	}

	public long GetCompressedSize()
	{
		BinaryRecord5 record = Find((RecordKind2)16);
		// The numeric getters return 0 when the record is missing, so a missing record and a
		// stored 0 look the same.
		return record != null ? ((LongValueField)record).GetValue() : 0;
	}

	public bool HasCreated()
	{
		return Find((RecordKind2)2) != null;
	}

	/// <summary>
	/// Throws ArchiveWriteException if the record is not found.
	/// </summary>
	public System.DateTime GetCreated()
	{
		// Unlike the other getters, this throws when kind 2 is missing. HasCreated checks the same
		// kind first.
		return ((DateRecord)(Find((RecordKind2)2) ?? throw new ArchiveWriteException(StringTable2.Lookup(-2077968931)))).ejjg();
	}

	public bool HasLength()
	{
		// Checks kind 3, the same record GetUncompressedSize reads.
		return Find((RecordKind2)3) != null;
	}

	public long GetUncompressedSize()
	{
		BinaryRecord5 record = Find((RecordKind2)3);
		return record != null ? ((LengthRecord)record).fbij() : 0;
	}

	public long GetOffset()
	{
		BinaryRecord5 record = Find((RecordKind2)9);
		return record != null ? ((PackedValue)record).DecodeLong() : 0;
	}

	public int[] GetPalette()
	{
		BinaryRecord5 record = Find((RecordKind2)21);
		// The array getters return null, not an empty array, when the record is missing.
		return record != null ? ((PackedBytes)record).ToIntArray() : null;
	}

	public int[] GetMask()
	{
		BinaryRecord5 record = Find((RecordKind2)11);
		return record != null ? ((PackedBytes)record).ToIntArray() : null;
	}

	public int[] GetCoordinates()
	{
		BinaryRecord5 record = Find((RecordKind2)22);
		return record != null ? ((PackedBytes)record).ToIntArray() : null;
	}

	public int[] GetBreakpoints()
	{
		BinaryRecord5 record = Find((RecordKind2)39);
		return record != null ? ((PackedBytes)record).ToIntArray() : null;
	}

	public int GetPriority()
	{
		BinaryRecord5 record = Find((RecordKind2)27);
		return record != null ? ((PriorityRecord)record).eibp() : 0;
	}

	public string GetDescription()
	{
		BinaryRecord5 record = Find((RecordKind2)28);
		return record != null ? ((TextRecord3)record).dhce() : null;
	}

	public bool IsEnabled()
	{
		// Casting a missing record gives null, which yields false. A kind-25 record of another
		// type would throw.
		BitFlags flags = (BitFlags)Find((RecordKind2)25);
		return flags != null && flags.ReadFlag();
	}

	public RecordKind2[] GetPresentTypes()
	{
		int count = 0;

		for (int i = 0; i != records.Length; ++i)
		{
			// Counts only records whose ecme() is true and then fills the array in a second pass.
			// A kind appears once for each such record, so kinds can repeat.
			if (records[i].ecme() == true)
				count++;
		}

		RecordKind2[] kinds = new RecordKind2[count];
		count = 0;

		for (int i = 0; i != records.Length; ++i)
		{
			if (records[i].ecme() == true)
				kinds[count++] = records[i].ecmd();
		}

		return kinds;
	}

	public ShortPairRecord GetHeaderRecord()
	{
		BinaryRecord5 record = Find((RecordKind2)31);
		// Builds a new wrapper from the first match's ecme, ecmf and ecmg values instead of
		// casting the record.
		return record != null ? new ShortPairRecord(record.ecme(), record.ecmf(), record.ecmg()) : null;
	}

	public FooterRecord GetFooterRecord()
	{
		BinaryRecord5 record = Find((RecordKind2)30);
		return record != null ? new FooterRecord(record.ecme(), record.ecmf(), record.ecmg()) : null;
	}

	public TitleRecord GetTitleRecord()
	{
		BinaryRecord5 record = Find((RecordKind2)33);
		return record != null ? new TitleRecord(record.ecme(), record.ecmf(), record.ecmg()) : null;
	}

	public ByteRecord GetHyperlink()
	{
		BinaryRecord5 record = Find((RecordKind2)35);
		return record != null ? new ByteRecord(record.ecme(), record.ecmf(), record.ecmg()) : null;
	}

	public ByteRecord[] GetHyperlinks()
	{
		BinaryRecord5[] items = FindAll((RecordKind2)35);
		ByteRecord[] result = new ByteRecord[items.Length];

		// Wraps every kind-35 record in order, so the first element matches what GetHyperlink
		// returns.
		for (int i = 0; i < result.Length; i++)
		{
			BinaryRecord5 item = items[i];
			result[i] = new ByteRecord(item.ecme(), item.ecmf(), item.ecmg());
		}

		return result;
	}

	public FileInfoRecord GetFileInfo()
	{
		BinaryRecord5 record = Find((RecordKind2)4);
		return record != null ? new FileInfoRecord(record.ecme(), record.ecmf(), record.ecmg()) : null;
	}

	public bool IsFileInfoEmpty()
	{
		FileInfoRecord info = GetFileInfo();
		// True when there is no kind-4 record or when elpz() is true.
		return info == null || info.elpz();
	}

	public TextBlob GetPageRecord()
	{
		BinaryRecord5 record = Find((RecordKind2)26);
		return record != null ? new TextBlob(record.ecme(), record.ecmf(), record.ecmg()) : null;
	}

	public TextBlob[] GetPageRecords()
	{
		BinaryRecord5[] items = FindAll((RecordKind2)26);
		TextBlob[] result = new TextBlob[items.Length];

		for (int i = 0; i < items.Length; i++)
		{
			BinaryRecord5 item = items[i];
			result[i] = new TextBlob(item.ecme(), item.ecmf(), item.ecmg());
		}

		return result;
	}

	public ZeroTerminatedText GetDocumentRecord()
	{
		BinaryRecord5 record = Find((RecordKind2)6);
		return record != null ? new ZeroTerminatedText(record.ecme(), record.ecmf(), record.ecmg()) : null;
	}

	public ZeroTerminatedText[] GetDocumentRecords()
	{
		BinaryRecord5[] items = FindAll((RecordKind2)6);
		ZeroTerminatedText[] result = new ZeroTerminatedText[items.Length];

		for (int i = 0; i < items.Length; i++)
		{
			BinaryRecord5 item = items[i];
			result[i] = new ZeroTerminatedText(item.ecme(), item.ecmf(), item.ecmg());
		}

		return result;
	}

	public FlagRecord GetSectionRecord()
	{
		BinaryRecord5 record = Find((RecordKind2)7);
		return record != null ? new FlagRecord(record.ecme(), record.ecmf(), record.ecmg()) : null;
	}

	public bool IsSectionEmpty()
	{
		FlagRecord flag = GetSectionRecord();
		// True when there is no kind-7 record or when its flag value is true.
		return flag == null || flag.GetFlagValue();
	}

	public TaggedBytePayload[] GetColumnRecords()
	{
		BinaryRecord5[] items = FindAll((RecordKind2)12);
		TaggedBytePayload[] result = new TaggedBytePayload[items.Length];

		for (int i = 0; i < items.Length; i++)
		{
			BinaryRecord5 item = items[i];
			result[i] = new TaggedBytePayload(item.ecme(), item.ecmf(), item.ecmg());
		}

		return result;
	}

	public NoteRecord GetNoteRecord()
	{
		BinaryRecord5 record = Find((RecordKind2)29);
		return record != null ? new NoteRecord(record.ecme(), record.ecmf(), record.ecmg()) : null;
	}

	public DimensionPair GetAuthorRecord()
	{
		BinaryRecord5 record = Find((RecordKind2)5);
		return record != null ? new DimensionPair(record.ecme(), record.ecmf(), record.ecmg()) : null;
	}

	/// <summary>
	/// Total count of the records.
	/// </summary>
	public int Count()
	{
		return records.Length;
	}

	internal BinaryRecord5[] GetItems()
	{
		// Returns the internal array itself, so writes to it change the collection.
		return records;
	}

	public BinaryRecord5[] CloneItems()
	{
		// A shallow copy: a new array holding the same record objects.
		return (BinaryRecord5[])records.Clone();
	}

	private readonly BinaryRecord5[] records;
}
