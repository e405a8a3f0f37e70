/*
 * Reads one table in three steps: the header first, then every entry descriptor, then each entry's
 * data. The result is a dictionary sorted by ordinal tag order.
 */
using System.Collections.Generic;

internal sealed class DictionaryReader : TableReaderBase, ITableReader
{
  private BigEndianReader2 reader;
  private uint sequence;
  private RecordHeader3 header;

  public DictionaryReader(BigEndianReader2 reader, uint sequence)
  {
    this.reader = reader;
    this.sequence = sequence;
  }

  public SortedDictionary<string, ResourceTableWriter.TableEntry> ReadTable()
  {
    SortedDictionary<string, ResourceTableWriter.TableEntry> sortedDictionary = new SortedDictionary<string, ResourceTableWriter.TableEntry>(System.StringComparer.Ordinal);
    this.header = new RecordHeader3();
    this.header.SetSequence(this.sequence);
    this.ReadHeader(this.reader, this.header);
    // Any nonzero flags value is rejected with an ExportException before entries are read.
    if (this.header.GetFlags() != 0)
      throw new ExportException(StringTable.DecodeString(2109586188));
    TableReaderBase.TableEntry[] entries = new TableReaderBase.TableEntry[(int) this.header.GetLength()];
    for (int index = 0; index < this.header.GetLength(); ++index)
      entries[index] = this.ReadEntry(this.reader);
    // All descriptors are read and validated before any entry data is fetched.
    this.ValidateEntries(entries, this.header);
    for (int index = 0; index < this.header.GetLength(); ++index)
      sortedDictionary[entries[index].GetTag()] = this.ReadEntryData(this.reader, entries[index]);
    return sortedDictionary;
  }

  /// <summary>
  /// Null until ReadTable has run.
  /// </summary>
  public RecordHeader3 GetHeader() => this.header;
}
