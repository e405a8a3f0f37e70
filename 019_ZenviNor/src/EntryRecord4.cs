/*
 * Reads one entry from a binary stream in a fixed order: a flagged record, a section header, two
 * unsigned 32-bit values and then an array of field records. The reading of that array is driven
 * by the flagged record read first.
 */
using System.IO;

internal struct EntryRecord4 : IAbfkProvider, RecordBase6
	{
	private FlaggedRecord page;

	private SectionHeader sectionHeader;

	public uint FirstValue;

	public uint SecondValue;

	public ColorTable2[] Fields;

		public FlaggedRecord GetPage()
		{
			return page;
		}

		private void SetPage(FlaggedRecord value)
		{
			page = value;
		}

		public SectionHeader GetAbfk()
		{
			return sectionHeader;
		}

		private void SetSectionHeader(SectionHeader value)
		{
			sectionHeader = value;
		}

		public EntryRecord4 ReadFrom(BinaryReader br)
		{
			SetPage(default(FlaggedRecord).ReadFrom(br));
			SetSectionHeader(default(SectionHeader).Read(br));
			FirstValue = br.ReadUInt32();
			SecondValue = br.ReadUInt32();
			// This must stay after SetPage, because ReadRecords takes the page just read as its
			// input.
			Fields = RecordReader7.ReadRecords(br, GetPage(), false);
			return this;
		}
	}
