/*
 * Holds a table of (ushort index, short value) entries, a trailing array of shorts and a ushort
 * marker, read from and written to a binary resource. Each public getter calls Load() before
 * returning its field, so reading happens on first access through ReadBody. ReadBody takes the
 * entry count from GetSource().bpbt().ybm() and the trailing count from bpbl().ckra() minus that
 * same value. SerializeAndChecksum re-encodes the fields only for a new table and otherwise defers
 * to the base class. CanLoad checks the loaded sizes against the source counts, and CopyFrom and
 * SetState replace the fields in one step.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class IndexTable : ResourceSerializer
{
    private EntryList entries;
    private short[] tail;
    /// <summary>
    /// Set on read to the index of the last entry, or 0 when there are none, and only when the
    /// trailing count is not negative; otherwise it keeps its previous value.
    /// </summary>
    private ushort marker;

    public static string GetDisplayName()
    {
        return StringDecoder.DecodeString(312653289);
    }

    /// <summary>
    /// Calls Load() first, so this returns the loaded list rather than a null field; the list is
    /// returned as-is, not copied.
    /// </summary>
    public EntryList GetRecords()
    {
        this.Load();
        return this.entries;
    }

    public short[] GetTail()
    {
        this.Load();
        return this.tail;
    }

    public ushort GetMarker()
    {
        this.Load();
        return this.marker;
    }

    internal override void WriteBody(BinaryStreamReader hdr)
    {
        base.WriteBody(hdr);
    }

    internal override void ReadBody(BinaryStreamReader hdr)
    {
        base.ReadBody(hdr);
        if (!this.IsNew())
        {
            // The reader is positioned at GetByteCount() before any entry is read, so the entries
            // start at that offset rather than wherever the base read stopped.
            hdr.Seek(this.GetByteCount());
            int numKerningpairs = this.GetSource().bpbt().ybm();
            this.entries = new EntryList(numKerningpairs);
            // An empty default, so a negative trailing count leaves a zero-length array instead of
            // null.
            this.tail = new short[0];
            for (int i = 0; i < numKerningpairs; i++)
            {
                // Each entry is 4 bytes: a ushort index followed by a signed short value, in the
                // same order SerializeAndChecksum writes them.
                ushort pair = hdr.ReadUInt16();
                short v1 = hdr.ReadInt16();
                this.entries.Add(new IndexedValue(pair, v1));
            }
            // Example: ckra() = 10 and ybm() = 6 gives 4 trailing shorts, read after the 6
            // entries; if ckra() is below ybm(), nothing more is read.
            int kerningTableSize = this.GetSource().bpbl().ckra() - this.GetSource().bpbt().ybm();
            if (kerningTableSize >= 0)
            {
                this.tail = new short[kerningTableSize];
                // Example: entries with indexes 3, 7 and 12 give marker 12, taken from the last
                // entry read, not from the largest index.
                this.marker = numKerningpairs > 0 ? this.entries.GetAt(numKerningpairs - 1).GetIndex() : (ushort)0;
                for (int i = 0; i < kerningTableSize; i++)
                {
                    this.tail[i] = hdr.ReadShort();
                }
            }
        }
        else
        {
            // A new table starts with no entries and no trailing values until SetState or CopyFrom
            // fills it.
            this.entries = new EntryList();
            this.tail = new short[0];
        }
    }

    internal override void SerializeAndChecksum(out byte[] data, out uint size, out uint checksum)
    {
        // Only a new table is encoded from its fields; a loaded table takes the base path.
        if (this.IsNew())
        {
            using (var ms = new MemoryStream())
            {
                using (BinaryStreamWriter2 targetStream = new BinaryStreamWriter2(ms, true))
                {
                    for (int i = 0; i < this.entries.GetCount(); i++)
                    {
                        IndexedValue kerningPair = this.entries.GetAt(i);
                        targetStream.WriteUInt16(kerningPair.GetIndex());
                        targetStream.WriteInt16(kerningPair.GetValue());
                    }

                    // After the entries come the trailing shorts at 2 bytes each, so 3 entries and
                    // 2 trailing values give 16 bytes before PadAndFinish pads the data.
                    foreach (short kerningValue in this.tail)
                    {
                        targetStream.WriteShort(kerningValue);
                    }

                    this.PadAndFinish(targetStream, ms, out data, out size,
                        out checksum);
                }
            }
        }
        else
        {
            base.SerializeAndChecksum(out data, out size, out checksum);
        }
    }

    /// <summary>
    /// Reads the fields directly without calling Load(), so entries and tail must already be set or
    /// a NullReferenceException follows; both sizes must match for the result to be true.
    /// </summary>
    internal override bool CanLoad()
    {
        bool retVal = true;
        int kerningPairCount = this.GetSource().bpbt().ybm();
        if (entries.GetCount() != kerningPairCount) retVal = false;
        int kerningTableSize = this.GetSource().bpbl().ckra() - this.GetSource().bpbt().ybm();
        if (tail.Length != kerningTableSize) retVal = false;
        return retVal;
    }

    internal override void CopyFrom(ResourceSerializer template)
    {
        // A null template leaves this table unchanged, while a template of another type throws.
        if (template == null) return;
        
        IndexTable typedTemplate = template as IndexTable;
        if (typedTemplate == null)
            throw new ParseException2(StringDecoder.DecodeString(312477696));

        // GetRecords() loads the template first; the loop then reads the template's field, which
        // that call has just filled.
        int itemCount = typedTemplate.GetRecords().GetCount();
        this.entries = new EntryList(itemCount);
        for (int i = 0; i < itemCount; i++)
        {
            IndexedValue kerningItem = typedTemplate.entries.GetAt(i);
            // A new list is built so that later Add or SetAt calls on either table do not affect
            // the other.
            this.entries.Add(new IndexedValue(kerningItem.GetIndex(), kerningItem.GetValue()));
        }

        // Clone gives this table its own array of trailing values.
        this.tail = (short[])typedTemplate.tail.Clone();
        this.marker = typedTemplate.marker;
    }

    /// <summary>
    /// Stores the given list and array as references, so later changes the caller makes to them are
    /// visible through this table.
    /// </summary>
    internal void SetState(EntryList kerningPairs, short[] kerningValues, ushort maxOffset)
    {
        this.entries = kerningPairs;
        this.tail = kerningValues;
        this.marker = maxOffset;
    }

    /// <summary>
    /// A value type: GetAt returns a copy, so changing it through SetIndex or SetValue has no
    /// effect on the list until the copy is stored back with SetAt.
    /// </summary>
    public struct IndexedValue
    {
        private ushort index;
        private short value;

        internal IndexedValue(ushort pair, short v1)
        {
            this.value = v1;
            this.index = pair;
        }

        public ushort GetIndex()
        {
            return this.index;
        }
        
        internal void SetIndex(ushort value)
        {
            this.index = value;
        }
        
        public short GetValue()
        {
            return this.value;
        }
        
        internal void SetValue(short value)
        {
            this.value = value;
        }
    }

    /// <summary>
    /// Wraps a List; GetAt and SetAt throw ArgumentOutOfRangeException for an index outside
    /// 0..GetCount()-1.
    /// </summary>
    [System.Reflection.DefaultMember("Item")]
    public sealed class EntryList
    {
        private List<IndexedValue> items;

        internal EntryList(int capacity)
        {
            this.items = new List<IndexedValue>(capacity);
        }

        internal EntryList()
        {
            this.items = new List<IndexedValue>();
        }

        public int GetCount()
        {
            return this.items.Count;
        }
        
        public IndexedValue GetAt(int index)
        {
            return this.items[index];
        }
        
        internal void SetAt(int index, IndexedValue value)
        {
            this.items[index] = value;
        }

        internal void Add(IndexedValue item)
        {
            this.items.Add(item);
        }

        /// <summary>
        /// Returns the underlying list itself, so additions or removals through it change the
        /// table's entries directly.
        /// </summary>
        internal List<IndexedValue> GetItems()
        {
            return this.items;
        }
    }
}
