/*
 * Serializes a font's tables into one sfnt-style binary: a 12-byte header, a 16-byte directory
 * record per table, then the table bytes. Process casts the descriptor to FontContext2 and
 * collects one entry per tag in a Hashtable. It then filters and orders those entries and writes
 * the file to a MemoryStream. Finally it patches the header table's checksum adjustment in the
 * resulting buffer and copies the buffer to baseStream.
 */
using System.Collections;
using System.IO;

internal class SfntWriter : StreamProcessor
{
  /// <summary>
  /// Holds floor(log2(n)) for table counts n from 0 to 20, used for the directory's search fields;
  /// more than 20 present tables would index past its end.
  /// </summary>
  internal static readonly ushort[] BucketShiftTable = new ushort[] {0, 0, 1, 1, 2, 2, 2, 2, 3, 3, 3, 3, 3, 3, 3, 3, 4, 4, 4, 4, 4};

  public SfntWriter()
  {
  }

  public override void Process()
  {
    FontContext2 context = (FontContext2) (object) this.descriptor;
    MemoryStream output = new MemoryStream();
    using (BinaryStreamWriter writer = new BinaryStreamWriter((Stream) output, false))
    {
      Hashtable tables = new Hashtable();
      ArrayList entries = new ArrayList();
      // Three optional tables are added only when their content is non-empty; the rest are always
      // added. A null table gives an entry with IsPresent false, which is dropped later.
      if (context.GetTables().GetTable1() != null && context.GetTables().GetTable1().Content != null && context.GetTables().GetTable1().Content.Length != 0)
        tables.Add((object) ResourceCache.Lookup(596696639), (object) SfntWriter.CreateEntry(ResourceCache.Lookup(596696639), context.GetTables().GetTable1()));
      if (context.GetTables().GetTable2() != null && context.GetTables().GetTable2().Content != null && context.GetTables().GetTable2().Content.Length != 0)
        tables.Add((object) ResourceCache.Lookup(596689338), (object) SfntWriter.CreateEntry(ResourceCache.Lookup(596689338), context.GetTables().GetTable2()));
      tables.Add((object) ResourceCache.Lookup(596689169), (object) SfntWriter.CreateEntry(ResourceCache.Lookup(596689169), context.GetTables().GetTable3()));
      tables.Add((object) ResourceCache.Lookup(596696700), (object) SfntWriter.CreateEntry(ResourceCache.Lookup(596696700), context.GetTables().GetHeaderTable()));
      tables.Add((object) ResourceCache.Lookup(596696675), (object) SfntWriter.CreateEntry(ResourceCache.Lookup(596696675), context.GetTables().GetTable4()));
      tables.Add((object) ResourceCache.Lookup(596696662), (object) SfntWriter.CreateEntry(ResourceCache.Lookup(596696662), context.GetTables().GetTable5()));
      tables.Add((object) ResourceCache.Lookup(596689156), (object) SfntWriter.CreateEntry(ResourceCache.Lookup(596689156), context.GetTables().GetTable6()));
      tables.Add((object) ResourceCache.Lookup(596696607), (object) SfntWriter.CreateEntry(ResourceCache.Lookup(596696607), context.GetTables().GetTable7()));
      if (context.GetTables().GetTable8() != null && context.GetTables().GetTable8().Content != null && context.GetTables().GetTable8().Content.Length != 0)
        tables.Add((object) ResourceCache.Lookup(596696585), (object) SfntWriter.CreateEntry(ResourceCache.Lookup(596696585), context.GetTables().GetTable8()));
      tables.Add((object) ResourceCache.Lookup(596696669), (object) SfntWriter.CreateEntry(ResourceCache.Lookup(596696669), context.GetTables().GetTable9()));
      tables.Add((object) ResourceCache.Lookup(596696616), (object) SfntWriter.CreateEntry(ResourceCache.Lookup(596696616), context.GetTables().GetTable10()));
      tables.Add((object) ResourceCache.Lookup(596696640), (object) SfntWriter.CreateEntry(ResourceCache.Lookup(596696640), context.GetTables().GetTable11()));
      tables.Add((object) ResourceCache.Lookup(596697447), (object) SfntWriter.CreateEntry(ResourceCache.Lookup(596697447), context.GetTables().GetTable12()));
      // TableOrder only selects which tags are written; the SortedList orders them by ordinal
      // comparison of the tag strings. A tag repeated in TableOrder would make Add throw on the
      // duplicate key.
      SortedList sortedList = new SortedList((IComparer) new SfntWriter.OrdinalTagComparer());
      foreach (string key in context.GetTables().TableOrder)
      {
        foreach (string str in (IEnumerable) tables.Keys)
        {
          if (str == key)
            sortedList.Add((object) str, (object) str);
        }
      }
      foreach (DictionaryEntry dictionaryEntry in sortedList)
      {
        SfntWriter.TableEntry entry = (SfntWriter.TableEntry) tables[dictionaryEntry.Key];
        if (entry.IsPresent)
          entries.Add((object) entry);
      }
      // Table data starts after the 12-byte header and one 16-byte record per entry, so 12 tables
      // give an offset of 204.
      uint offset = (uint) (16 * entries.Count + 12);
      writer.WriteUInt32Alt(65536U);
      writer.WriteUInt16((ushort) entries.Count);
      // For 12 entries the shift is 3, so the three values written are 128, 3 and (12 - 8) x 16 =
      // 64.
      ushort shift = SfntWriter.BucketShiftTable[entries.Count];
      writer.WriteUInt16((ushort) ((1 << (int) shift) * 16));
      writer.WriteUInt16(shift);
      writer.WriteUInt16((ushort) ((entries.Count - (1 << (int) shift)) * 16));
      foreach (SfntWriter.TableEntry entry in entries)
      {
        string str = entry.Tag;
        if (str == ResourceCache.Lookup(596696613))
          str = ResourceCache.Lookup(596697447);
        // Tags that are not four characters long get a looked-up suffix appended before writing.
        if (str.Length != 4)
          str += ResourceCache.Lookup(596723243);
        writer.WriteAscii(str);
        writer.WriteUInt32Alt(entry.Checksum);
        writer.WriteUInt32Alt(offset);
        writer.WriteUInt32Alt(entry.Length);
        // Offsets advance by the byte count of Data, which can differ from the Length recorded in
        // the directory.
        offset += (uint) entry.Data.Length;
      }
      long adjustmentPosition = 0;
      foreach (SfntWriter.TableEntry entry in entries)
      {
        // Records where the header table's adjustment field lands in the buffer; 0 means no such
        // table was written, and the patch is skipped.
        if (entry.Tag == ResourceCache.Lookup(596696700))
          adjustmentPosition = writer.GetPosition() + context.GetTables().GetHeaderTable().ChecksumAdjustmentOffset;
        writer.WriteBytes(entry.Data);
      }
      output.Close();
      byte[] buffer = output.ToArray();
      if (adjustmentPosition != 0L)
      {
        // The field is zeroed before summing the whole buffer, then set to 2981146554 minus that
        // sum, so the file's total checksum comes to that constant.
        for (int index = 0; index < 4; ++index)
          buffer[(int) (adjustmentPosition + index)] = (byte) 0;
        uint adjustment = 2981146554U - ColorInfo.CalculateChecksum(buffer);
        using (MemoryStream memoryStream = new MemoryStream(buffer))
        {
          memoryStream.Position = adjustmentPosition;
          using (BinaryStreamWriter adjustmentWriter = new BinaryStreamWriter((Stream) memoryStream, false))
            adjustmentWriter.WriteUInt32(adjustment);
          memoryStream.Close();
        }
      }
      this.baseStream.Write(buffer, 0, buffer.Length);
    }
  }

  /// <summary>
  /// Leaves IsPresent false and Data null when the table is null; otherwise GetData fills the
  /// bytes, length and checksum.
  /// </summary>
  private static SfntWriter.TableEntry CreateEntry(string tag, ColorInfo table)
  {
    SfntWriter.TableEntry entry = new SfntWriter.TableEntry();
    entry.Tag = tag;
    if (table != null)
    {
      entry.IsPresent = true;
      table.GetData(out entry.Data, out entry.Length, out entry.Checksum);
    }
    return entry;
  }

  private sealed class OrdinalTagComparer : IComparer
  {
    public OrdinalTagComparer()
    {
    }

    public int Compare(object x, object y) => string.CompareOrdinal((string) x, (string) y);
  }

  private sealed class TableEntry
  {
    public string Tag;
    public bool IsPresent;
    public byte[] Data;
    public uint Checksum;
    public uint Length;

    public TableEntry()
    {
      this.IsPresent = false;
      this.Checksum = 0U;
      this.Length = 0U;
      this.Data = (byte[]) null;
      this.Tag = (string) null;
    }
  }
}
