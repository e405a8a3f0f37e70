/*
 * Reads one layer record from a binary reader into this struct, field by field in stream order,
 * and returns the filled copy.
 */
using System.IO;

internal struct LayerInfoBlock : IAbfkProvider, RecordBase6
{
  private FlaggedRecord page;
  private SectionHeader sectionHeader;
  public uint Flags;
  public FlagsField BlendInfo;
  public uint DataOffset;
  public uint DataLength;
  public ColorTable2[] Channels;

  public FlaggedRecord GetPage() => this.page;

  private void SetPage(FlaggedRecord a) => this.page = a;

  public SectionHeader GetAbfk() => this.sectionHeader;

  private void SetSectionHeader(SectionHeader a) => this.sectionHeader = a;

  public LayerInfoBlock Read(BinaryReader a)
  {
    this.SetPage(new FlaggedRecord().ReadFrom(a));
    this.SetSectionHeader(new SectionHeader().Read(a));
    this.Flags = a.ReadUInt32();
    this.BlendInfo = new FlagsField().ReadFrom(a);
    this.DataOffset = a.ReadUInt32();
    this.DataLength = a.ReadUInt32();
    // The channel records are read using the page record set at the start, so that read must stay
    // first.
    this.Channels = RecordReader7.ReadRecords(a, this.GetPage(), false);
    return this;
  }
}
