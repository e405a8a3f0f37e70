/*
 * Reads a metadata record in three steps: a flagged header, a section header, then an array of
 * field records read using that header. Name, Path, Label and Comment are then looked up among
 * those fields by key.
 */
using System.IO;

internal struct MetadataRecord3
	{
		private FlaggedRecord header;

		public SectionHeader Body;

	public Point2D6 Table;

	public string Name;

	public string Path;

	public string Label;

	public string Comment;

	public ColorTable2[] Fields;

		public FlaggedRecord GetHeader()
		{
			return header;
		}

		private void SetHeader(FlaggedRecord value)
		{
			header = value;
		}

		public MetadataRecord3 ReadFrom(BinaryReader br)
		{
			SetHeader(default(FlaggedRecord).ReadFrom(br));
			Body = default(SectionHeader).Read(br);
			// Fields must be filled before the four FindValue lookups below, because each of them
			// searches this array.
			Fields = RecordReader7.ReadRecords(br, GetHeader(), false);
			Name = RecordReader7.FindValue(Fields, NameKey2.Name);
			Path = RecordReader7.FindValue(Fields, NameKey2.Path);
			Label = RecordReader7.FindValue(Fields, NameKey2.Label);
			Comment = RecordReader7.FindValue(Fields, NameKey2.Comment);
			return this;
		}
	}
