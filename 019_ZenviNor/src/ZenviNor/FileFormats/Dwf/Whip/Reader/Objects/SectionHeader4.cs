/*
 * Reads a section header record field by field in fixed stream order: a FlaggedRecord page and a
 * SectionHeader exposed through GetAbfk, then a revision, flags, three words, a PackedFlags30 and
 * four more words. ColorTable2 records are read last by RecordReader7 against the page. Each read
 * consumes the next bytes, so reordering or dropping one shifts every later field.
 */
using ZenviNor.FileFormats.Dwf.Whip.Core;
using ZenviNor.FileFormats.Dwf.Whip.Objects;
using System.IO;

namespace ZenviNor.FileFormats.Dwf.Whip.Reader.Objects
{
	internal struct SectionHeader4 : IAbfkProvider, RecordBase6
	{
		private FlaggedRecord page;

		private SectionHeader header;

		public uint Revision;

		public FlagsField Flags;

		public uint Field1;

		public uint Field2;

		public uint Field3;

		public PackedFlags30 Packed;

		public uint Field4;

		public uint ClipLength;

		public uint Field5;

		public uint Field6;

		public ColorTable2[] ColorTables;

		public FlaggedRecord GetPage()
		{
			return page;
		}

		private void SetPage(FlaggedRecord s)
		{
			page = s;
		}

		public SectionHeader GetAbfk()
		{
			return header;
		}

		private void SetAbfk(SectionHeader u)
		{
			header = u;
		}

		public SectionHeader4 ReadFrom(BinaryReader r)
		{
			SetPage(default(FlaggedRecord).ReadFrom(r));
			SetAbfk(default(SectionHeader).Read(r));
			Revision = r.ReadUInt32();
			Flags = default(FlagsField).ReadFrom(r);
			Field1 = r.ReadUInt32();
			Field2 = r.ReadUInt32();
			Field3 = r.ReadUInt32();
			Packed = default(PackedFlags30).Read(r);
			Field4 = r.ReadUInt32();
			ClipLength = r.ReadUInt32();
			Field5 = r.ReadUInt32();
			Field6 = r.ReadUInt32();
			// The page must already be set, because GetPage supplies it to the record reader.
			ColorTables = RecordReader7.ReadRecords(r, GetPage(), false);
			return this;
		}
	}
}
