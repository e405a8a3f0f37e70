/*
 * Serializes a session's tables into one blob laid out as a TrueType/OpenType-style table
 * directory: a 12-byte header, one 16-byte record per table, then the table bytes. Process builds
 * a BlobEntry for each named table through CreateEntry, keeps those that are named in the
 * session's TableOrder and carry data, and writes them in ordinal name order. It then patches one
 * 4-byte field inside the header table's data with a value derived from a checksum of the whole
 * buffer, and copies the result to the handler's output stream.
 */
using System.Collections;
using System.IO;

internal class IndexedBlobWriter : EntityHandler3
{
    /// <summary>
    /// Indexed by the number of written entries. It holds floor(log2(count)) for counts 1 to 16 and
    /// 0 for a count of 0. A count above 16 would index past the array, but Process collects at
    /// most 13 entries.
    /// </summary>
    internal static readonly ushort[] EntrySelectors = new ushort[17]
    {
      (ushort) 0,
      (ushort) 0,
      (ushort) 1,
      (ushort) 1,
      (ushort) 2,
      (ushort) 2,
      (ushort) 2,
      (ushort) 2,
      (ushort) 3,
      (ushort) 3,
      (ushort) 3,
      (ushort) 3,
      (ushort) 3,
      (ushort) 3,
      (ushort) 3,
      (ushort) 3,
      (ushort) 4
    };

    public override void Process()
    {
      // The handler's source must be a DocumentSession; any other type throws InvalidCastException
      // here.
      DocumentSession session = (DocumentSession) this.source;
      MemoryStream memoryStream = new MemoryStream();
      using (BinaryStreamWriter writer = new BinaryStreamWriter(memoryStream, false))
      {
        // Keys are table names. Hashtable.Add throws ArgumentException if two resource strings
        // resolve to the same name.
        Hashtable entries = new Hashtable();
        ArrayList written = new ArrayList();
        // An optional table gets an entry only when it exists and holds at least one byte.
        if (session.Core().GetOptionalTableA() != null && session.Core().GetOptionalTableA().Data != null && session.Core().GetOptionalTableA().Data.Length != 0)
          entries.Add(ResourceStrings2.GetString(-923530279), IndexedBlobWriter.CreateEntry(ResourceStrings2.GetString(-923530279), session.Core().GetOptionalTableA()));
        if (session.Core().GetOptionalTableB() != null && session.Core().GetOptionalTableB().Data != null && session.Core().GetOptionalTableB().Data.Length != 0)
          entries.Add(ResourceStrings2.GetString(-923530321), IndexedBlobWriter.CreateEntry(ResourceStrings2.GetString(-923530321), session.Core().GetOptionalTableB()));
        // Required tables are always added. A null segment still yields an entry, but with HasData
        // false, so the filter below drops it.
        entries.Add(ResourceStrings2.GetString(-923530445), IndexedBlobWriter.CreateEntry(ResourceStrings2.GetString(-923530445), session.Core().GetTableA()));
        entries.Add(ResourceStrings2.GetString(-923530704), IndexedBlobWriter.CreateEntry(ResourceStrings2.GetString(-923530704), session.Core().GetHeaderTable()));
        entries.Add(ResourceStrings2.GetString(-923530747), IndexedBlobWriter.CreateEntry(ResourceStrings2.GetString(-923530747), session.Core().GetTableB()));
        entries.Add(ResourceStrings2.GetString(-923530742), IndexedBlobWriter.CreateEntry(ResourceStrings2.GetString(-923530742), session.Core().GetTableC()));
        entries.Add(ResourceStrings2.GetString(-923530440), IndexedBlobWriter.CreateEntry(ResourceStrings2.GetString(-923530440), session.Core().GetTableD()));
        entries.Add(ResourceStrings2.GetString(-923530721), IndexedBlobWriter.CreateEntry(ResourceStrings2.GetString(-923530721), session.Core().GetTableE()));
        if (session.Core().GetOptionalTableC() != null && session.Core().GetOptionalTableC().Data != null && session.Core().GetOptionalTableC().Data.Length != 0)
          entries.Add(ResourceStrings2.GetString(-923530349), IndexedBlobWriter.CreateEntry(ResourceStrings2.GetString(-923530349), session.Core().GetOptionalTableC()));
        entries.Add(ResourceStrings2.GetString(-923301175), IndexedBlobWriter.CreateEntry(ResourceStrings2.GetString(-923301175), session.Core().GetTableF()));
        entries.Add(ResourceStrings2.GetString(-923530709), IndexedBlobWriter.CreateEntry(ResourceStrings2.GetString(-923530709), session.Core().GetTableG()));
        entries.Add(ResourceStrings2.GetString(-923530268), IndexedBlobWriter.CreateEntry(ResourceStrings2.GetString(-923530268), session.Core().GetTableH()));
        entries.Add(ResourceStrings2.GetString(-923525336), IndexedBlobWriter.CreateEntry(ResourceStrings2.GetString(-923525336), session.Core().GetTableI()));
        // TableOrder only decides which names are kept. The SortedList orders them by ordinal
        // string comparison, so the output order does not follow TableOrder's order. A name
        // repeated in TableOrder makes SortedList.Add throw.
        SortedList sortedList = new SortedList(new IndexedBlobWriter.OrdinalComparer());
        foreach (string name in session.Core().TableOrder)
        {
          foreach (string key in entries.Keys)
          {
            if (key == name)
              sortedList.Add(key, key);
          }
        }
        foreach (DictionaryEntry item in sortedList)
        {
          IndexedBlobWriter.BlobEntry entry = (IndexedBlobWriter.BlobEntry) entries[item.Key];
          if (entry.HasData)
            written.Add(entry);
        }
        // The first table's data starts right after the directory, at 12 header bytes plus 16 per
        // record; for example, 13 entries give 220.
        uint offset = (uint) (16 * written.Count + 12);
        // The 12-byte header holds version 0x00010000, then the entry count, search range,
        // selector and range shift as 16-bit values.
        writer.WriteUInt32Raw(65536U);
        writer.WriteUInt16((ushort) written.Count);
        // Example: 13 entries give selector 3, search range (1 << 3) * 16 = 128 and range shift
        // (13 - 8) * 16 = 80.
        ushort selector = IndexedBlobWriter.EntrySelectors[written.Count];
        writer.WriteUInt16((ushort) ((1 << selector) * 16));
        writer.WriteUInt16(selector);
        writer.WriteUInt16((ushort) ((written.Count - (1 << selector)) * 16));
        foreach (IndexedBlobWriter.BlobEntry entry in written)
        {
          string tag = entry.Name;
          // An entry stored under this name is written with the same tag as the TableI entry.
          if (tag == ResourceStrings2.GetString(-923530714))
            tag = ResourceStrings2.GetString(-923525336);
          // A tag that is not exactly four characters gets a resource-string suffix appended
          // before it is written.
          writer.WriteAscii(tag.Length != 4 ? tag + ResourceStrings2.GetString(-923334665) : tag);
          writer.WriteUInt32Raw(entry.Checksum);
          writer.WriteUInt32Raw(offset);
          writer.WriteUInt32Raw(entry.Length);
          // Offsets advance by the actual byte count of Data, while the record stores
          // entry.Length. The data loop below writes entries back to back, so both loops must walk
          // the same list in the same order.
          offset += (uint) entry.Data.Length;
        }
        // Stays 0 when no header-table entry is written, and the test below then skips the patch.
        long checksumPosition = 0;
        foreach (IndexedBlobWriter.BlobEntry entry in written)
        {
          if (entry.Name == ResourceStrings2.GetString(-923530704))
            checksumPosition = writer.GetPosition() + session.Core().GetHeaderTable().ChecksumAdjustmentOffset;
          writer.WriteBytes(entry.Data);
        }
        memoryStream.Close();
        byte[] buffer = memoryStream.ToArray();
        if (checksumPosition != 0L)
        {
          // The field is zeroed first so that the checksum over the buffer does not include its
          // previous contents.
          for (int index = 0; index < 4; ++index)
            buffer[(int) (checksumPosition + index)] = (byte) 0;
          // The stored value is the constant minus the checksum of the whole buffer with the field
          // zeroed.
          uint adjustment = 2981146554U - StreamSegment.ComputeChecksum(buffer);
          // The patch stream wraps the same array, so writing through it changes buffer in place
          // before it is copied out.
          using (MemoryStream patchStream = new MemoryStream(buffer))
          {
            patchStream.Position = checksumPosition;
            using (BinaryStreamWriter patchWriter = new BinaryStreamWriter(patchStream, false))
              patchWriter.WriteUInt32(adjustment);
            patchStream.Close();
          }
        }
        this.stream.Write(buffer, 0, buffer.Length);
      }
    }

    /// <summary>
    /// A null segment yields an entry with HasData false and null Data. Otherwise GetBytes fills
    /// the data, length and checksum together.
    /// </summary>
    private static IndexedBlobWriter.BlobEntry CreateEntry(string name, StreamSegment segment)
    {
      IndexedBlobWriter.BlobEntry entry = new IndexedBlobWriter.BlobEntry();
      entry.Name = name;
      if (segment != null)
      {
        entry.HasData = true;
        segment.GetBytes(out entry.Data, out entry.Length, out entry.Checksum);
      }
      return entry;
    }

    private sealed class BlobEntry
    {
      public string Name = (string) null;
      public bool HasData = false;
      public byte[] Data = (byte[]) null;
      public uint Checksum = 0;
      public uint Length = 0;
    }

    /// <summary>
    /// Casts both operands to string, so the SortedList can hold only string keys.
    /// </summary>
    private sealed class OrdinalComparer : IComparer
    {
      public int Compare(object x, object y)
      {
        return string.CompareOrdinal((string) x, (string) y);
      }
    }
}
