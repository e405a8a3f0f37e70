/*
 * Reads one property block: a page header, a SectionHeader, then fixed checksum, format, encoding,
 * extent, scale, point and count fields, then text, then trailing records. The text fills the rest
 * of the page, whose size is twice the page Length in bytes. The reader is then moved to the page
 * end before RecordReader7 runs.
 */
namespace ZenviNor.Internal
{
  internal struct PropertyBlock : IAbfkProvider, RecordBase6
  {
    private FlaggedRecord page;
    private SectionHeader sectionHeader;
    public uint Checksum;
    public ushort Format;
    public ushort Encoding;
    public double MinX;
    public double MinY;
    public double MaxX;
    public double MaxY;
    public double Scale;
    public Point2D6 Header;
    public ushort Count;
    public ColorTable2[] Records;
    public byte[] RawText;
    public string Text;

    [System.Runtime.CompilerServices.SpecialName]
    public FlaggedRecord GetPage() => this.page;

    private void SetPage(FlaggedRecord value) => this.page = value;

    [System.Runtime.CompilerServices.SpecialName]
    public SectionHeader GetAbfk() => this.sectionHeader;

    private void SetSectionHeader(SectionHeader value) => this.sectionHeader = value;

    public PropertyBlock Read(System.IO.BinaryReader reader)
    {
      // Kept so that ReadText can count the bytes the header fields already used.
      long position = reader.BaseStream.Position;
      this.SetPage(default(FlaggedRecord).ReadFrom(reader));
      this.SetSectionHeader(default(SectionHeader).Read(reader));
      this.Checksum = reader.ReadUInt32();
      this.Format = reader.ReadUInt16();
      this.Encoding = reader.ReadUInt16();
      this.MinX = reader.ReadDouble();
      this.MinY = reader.ReadDouble();
      this.MaxX = reader.ReadDouble();
      this.MaxY = reader.ReadDouble();
      this.Scale = reader.ReadDouble();
      this.Header = default(Point2D6).ReadFrom(reader);
      this.Count = reader.ReadUInt16();
      this.ReadText(position, reader);
      this.Records = RecordReader7.ReadRecords(reader, this.GetPage(), false);
      return this;
    }

    private void ReadText(long start, System.IO.BinaryReader reader)
    {
      int consumed = (int) (reader.BaseStream.Position - start);
      // Example: Length 60 gives 120 bytes; with 86 already consumed, 34 text bytes are read. If
      // the fields exceed the page, Max makes the read zero bytes.
      this.RawText = reader.ReadBytes(System.Math.Max(2 * (int) this.GetPage().Length - consumed, 0));
      this.Text = TextSanitizer.DecodeCadText(this.RawText, this.Encoding);
      // A non-positive StreamPosition falls back to the start offset. The seek sets the position
      // no matter how many bytes ReadBytes actually returned.
      long basePosition = this.GetPage().StreamPosition > 0L ? this.GetPage().StreamPosition : start;
      reader.BaseStream.Position = basePosition + 2L * this.GetPage().Length;
    }
  }
}
