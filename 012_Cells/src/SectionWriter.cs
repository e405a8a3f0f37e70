/*
 * Writes one section entry's records to an ArchiveWriter in a fixed order, unless the workbook's
 * cancellation checker reports cancelled. It opens with a 1075 record, the source's string pairs
 * and the timestamp section. The body is either the custom-layout group or the source's own
 * Records, and 1078 then 1076 close the entry.
 */
using System.Diagnostics;
using System.IO;

internal sealed class SectionWriter : RecordBase2
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private HeaderSource2 source;

  internal SectionWriter(HeaderSource2 source) => this.source = source;

  internal override void WriteContents(ArchiveWriter writer)
  {
    // Cancellation is checked before the entry is created, so a cancelled run writes nothing for
    // this section.
    if (this.source.GetSheet().GetWorkbook().CancellationChecker.IsCancelled())
      return;
    StreamFactory.CreateEntry(this.EntryName, writer);
    RecordBase3 record1 = new RecordBase3(1075);
    record1.Write((Stream) writer);
    StringPairRecord stringPairRecord = new StringPairRecord(this.source);
    stringPairRecord.Write((Stream) writer);
    TimestampSection timestampSection = new TimestampSection(this.source.GetOptions());
    timestampSection.Write((Stream) writer);
    // With a custom layout, source.Records is not written; without one, only Records form the
    // body.
    if (this.source.HasCustomLayout())
    {
      if (this.source.UseDefaultSchema)
      {
        DefaultSchema defaultSchema = new DefaultSchema();
        defaultSchema.Write((Stream) writer);
        EntryAttributeBlock attributeBlock = new EntryAttributeBlock(this.source);
        attributeBlock.Write((Stream) writer);
        RecordBase3 record2 = new RecordBase3(2078);
        record2.Write((Stream) writer);
        RecordBase3 record3 = new RecordBase3(36);
        record3.Write((Stream) writer);
      }
      else
      {
        HeaderBuilder headerBuilder = new HeaderBuilder(this.source);
        headerBuilder.Write((Stream) writer);
        ItemDataSection itemDataSection = new ItemDataSection(this.source.GetItems());
        itemDataSection.Write((Stream) writer);
        RecordBase3 record4 = new RecordBase3(1101);
        record4.Write((Stream) writer);
      }
      // Extra records are written only when present, framed by a DefaultSchema record before and a
      // 36 record after.
      if (this.source.ExtraRecords != null && this.source.ExtraRecords.Count > 0)
      {
        DefaultSchema defaultSchema = new DefaultSchema();
        defaultSchema.Write((Stream) writer);
        for (int index = 0; index < this.source.ExtraRecords.Count; ++index)
          ((RecordBase3) this.source.ExtraRecords[index]).Write((Stream) writer);
        RecordBase3 record5 = new RecordBase3(36);
        record5.Write((Stream) writer);
      }
    }
    else if (this.source.Records != null && this.source.Records.Count > 0)
    {
      for (int index = 0; index < this.source.Records.Count; ++index)
        ((RecordBase3) this.source.Records[index]).Write((Stream) writer);
    }
    // These two records are written on both paths.
    RecordBase3 record6 = new RecordBase3(1078);
    record6.Write((Stream) writer);
    RecordBase3 record7 = new RecordBase3(1076);
    record7.Write((Stream) writer);
  }
}
