/*
 * Holds character-map subtables grouped by a string key built from the platform and encoding IDs,
 * and reads and writes them in the OpenType cmap layout. That layout is a version, a count, 8-byte
 * platform/encoding/offset records, then the subtable bodies. ReadBody fills the groups from
 * existing bytes, while the first constructor seeds three format-4 entries. The public accessors
 * call Load before touching the groups. RemoveEntry marks the table new, which makes
 * SerializeAndChecksum rebuild the bytes from the entries instead of deferring to the base class.
 */
using System;

internal sealed class RecordTable : ResourceSerializer
{
    /// <summary>
    /// Cached pick of GetFirstEntry. RemoveEntry clears it only when its platform and encoding pair
    /// is removed.
    /// </summary>
    private NameRecord2 firstEntry;

    /// <summary>
    /// Decoded once per instance and passed to string.Format by FormatKey with the platform and
    /// encoding IDs as arguments.
    /// </summary>
    private string keyFormat = StringDecoder.DecodeString(312507013);

    /// <summary>
    /// A key can hold several entries, kept in insertion order inside its list.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<RecordTable.RecordEntry>> entries = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<RecordTable.RecordEntry>>();

    /// <summary>
    /// Seeds pairs (0,3), (1,0) and (3,1) as format-4 entries, the same three pairs that
    /// ForEachUnicodeEntry visits.
    /// </summary>
    internal RecordTable(ElementContext context, FontFile5 font)
        :
    base(context, font)
    {
        AddEntry(0, 3, 4);
        AddEntry(1, 0, 4);
        AddEntry(3, 1, 4);
    }

    /// <summary>
    /// Hands the checksum, offset and length to the base class and adds no entries of its own.
    /// </summary>
    internal RecordTable(ElementFactory4 factory, uint checksum, uint offset, uint length)
        :
    base(factory, checksum, offset, length)
    {
    }

    /// <summary>
    /// Each call appends a new entry even when the key already exists, so repeated calls stack
    /// entries under one key. The subtable object is format 4 whatever format is given.
    /// </summary>
    internal void AddEntry(int platformId, int encodingId, int format)
    {
        RecordTable.RecordEntry entry = new RecordTable.RecordEntry((ushort)platformId, (ushort)encodingId, format, this);
        string key = FormatKey((ushort)platformId, (ushort)encodingId);
        if (!entries.ContainsKey(key)) {
            entries[key] = new System.Collections.Generic.List<RecordTable.RecordEntry>();
        }

        entries[key].Add(entry);
    }

    public static string GetDefaultKey()
    {
        return StringDecoder.DecodeString(312653256);
    }

    /// <summary>
    /// Returns the key's subtables in insertion order. An unknown pair gives an empty array, not
    /// null.
    /// </summary>
    public NameRecord2[] GetEntries(ushort platformId, ushort encodingId)
    {
        Load();
        string key = FormatKey(platformId, encodingId);
        if (!entries.ContainsKey(key)) {
            return new NameRecord2[0];
        }

        System.Collections.Generic.List<NameRecord2> result;
        RecordTable.RecordEntry[] items = entries[key].ToArray();
        result = new System.Collections.Generic.List<NameRecord2>();
        foreach (RecordTable.RecordEntry item in items) {
            result.Add(item.table);
        }

        return result.ToArray();
    }

    public NameRecord2 GetFirstEntry()
    {
        NameRecord2 record;
        System.Collections.Generic.List<NameRecord2> candidates;
        candidates = new System.Collections.Generic.List<NameRecord2>();
        bool found = false;
        ushort platformId, encodingId;
        Load();
        // Once set, the pick is returned as is. Only RemoveEntry resets it, so entries added later
        // through AddEntry don't change it.
        if (firstEntry != null) {
            return firstEntry;
        }

        // Ranking: platform 0 encoding 4 goes to the front, while other platform 0 entries,
        // platform 2, and platform 3 encodings 1 or 4 are appended. Any other platform or encoding
        // is ignored. Example: if (3,1) is seen before (0,4), (3,1) is appended, then (0,4) is
        // inserted in front and wins.
        foreach (string key in entries.Keys) {
            foreach (RecordTable.RecordEntry entry in entries[key]) {
                record = entry.table;
                platformId = record.GetPlatformId();
                switch (platformId) {
                case 0:
                    encodingId = record.GetEncodingId();
                    if (encodingId == 4) {
                        candidates.Insert(0, record);
                    } else {
                        candidates.Add(record);
                    }

                    break;
                case 2:
                    candidates.Add(record);
                    break;
                // Platform 3 with encoding 0 or 10 goes to the front and ends both loops, so it
                // beats everything gathered so far. Later entries are not examined.
                case 3:
                    if (record.GetEncodingId() == 0) {
                        candidates.Insert(0, record);
                        found = true;
                    } else if (record.GetEncodingId() == 1) {
                        candidates.Add(record);
                    } else if (record.GetEncodingId() == 10) {
                        candidates.Insert(0, record);
                        found = true;
                    } else if (record.GetEncodingId() == 4) {
                        candidates.Add(record);
                    }

                    break;
                default:
                    break;
                }

                if (found) {
                    break;
                }
            }

            if (found) {
                break;
            }
        }

        // With no candidate the result is null.
        if (candidates.Count > 0)
            firstEntry = candidates[0];
        return firstEntry;
    }

    /// <summary>
    /// Calls SetRange(start, end) on the subtables of pairs (0,3), (1,0) and (3,1) only. The holder
    /// carries the arguments into the ItemAction delegate. Unlike the accessors, this doesn't call
    /// Load first.
    /// </summary>
    internal void RelinkRange(uint start, uint end)
    {
        RecordTable.RangeHolder holder = new RecordTable.RangeHolder();
        holder.start = start;
        holder.end = end;
        ForEachUnicodeEntry(new RecordTable.ItemAction(holder.Apply));
    }

    /// <summary>
    /// Calls SetOffset(offset) on every entry's subtable, whatever its pair, using the entries
    /// already in memory.
    /// </summary>
    internal void RelinkOffset(uint offset)
    {
        RecordTable.OffsetHolder holder = new RecordTable.OffsetHolder();
        holder.offset = offset;
        ForEachEntry(new RecordTable.ItemAction(holder.Apply));
    }

    internal override void WriteBody(BinaryStreamReader reader)
    {
        base.WriteBody(reader);
    }

    /// <summary>
    /// Runs only for a table that isn't new. Every seek is relative to GetByteCount(), the table's
    /// start.
    /// </summary>
    internal override void ReadBody(BinaryStreamReader reader)
    {
        base.ReadBody(reader);
        if (!IsNew()) {
            reader.Seek(GetByteCount());
            // Skips the version field.
            reader.ReadUInt16();
            NameRecord2 table;
            ushort platformId, encodingId;
            int i;
            ushort format;
            string key;
            RecordTable.RecordEntry entry;
            ushort count = reader.ReadUInt16();
            for (i = 0; i < count; i++) {
                platformId = reader.ReadUInt16();
                encodingId = reader.ReadUInt16();
                uint subtableOffset = reader.ReadUInt32();
                // Remembers where the next record begins, so the seek at the loop end can return
                // there after the subtable is parsed.
                long position = reader.GetPosition();
                reader.Seek(GetByteCount() + subtableOffset);
                format = reader.ReadUInt16();
                // Formats above 6 carry an extra 16-bit word after the format, which is skipped
                // before the subtable reader starts.
                if (format > 6) {
                    reader.ReadUInt16();
                }

                // Formats outside the switch (1, 3, 5, 7, 9, 11, and anything above 12) leave
                // table null, so such records never enter the groups.
                table = null;
                switch (format) {
                case 0:
                    table = new ColorLookupTable2(platformId, encodingId, this);
                    break;
                case 2:
                    table = new CmapTable(platformId, encodingId, this);
                    break;
                case 4:
                    table = new Format4CmapSubtable(platformId, encodingId, this);
                    break;
                case 6:
                    table = new Format6CmapSubtable(platformId, encodingId, this);
                    break;
                case 8:
                    table = new CharacterRangeMap2(platformId, encodingId, this);
                    break;
                case 10:
                    table = new IndexedShortTable(platformId, encodingId, this);
                    break;
                case 12:
                    table = new CharacterRangeMap(platformId, encodingId, this);
                    break;
                }

                if (table != null) {
                    table.Accept(reader);
                    // The entry constructor builds its own format-4 object, which is replaced at
                    // once by the parsed subtable.
                    entry = new RecordTable.RecordEntry(platformId, encodingId, format, this);
                    entry.table = table;
                    key = FormatKey(platformId, encodingId);
                    if (!entries.ContainsKey(key)) {
                        entries[key] = new System.Collections.Generic.List<RecordTable.RecordEntry>();
                    }

                    entries[key].Add(entry);
                }

                reader.Seek(position);
            }
        }
    }

    /// <summary>
    /// A new table is rebuilt from its entries: version 0, the entry count, one 8-byte record per
    /// entry, then all subtable bytes back to back. Otherwise the base class produces the output.
    /// </summary>
    internal override void SerializeAndChecksum(out byte[] data, out uint length, out uint checksum)
    {
        BinaryStreamWriter2 writer;
        System.Collections.Generic.SortedList<string, RecordTable.RecordEntry> sorted;
        System.Collections.Generic.List<RecordTable.RecordEntry> ordered;
        System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<RecordTable.RecordEntry>>.KeyCollection.Enumerator keyEnumerator;
        if (IsNew()) {
            RecordTable.RecordEntry[] items;
            int i, j;
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            try {
                writer = new BinaryStreamWriter2(stream, true);
                try {
                    ordered = new System.Collections.Generic.List<RecordTable.RecordEntry>();
                    sorted = new System.Collections.Generic.SortedList<string, RecordTable.RecordEntry>();
                    keyEnumerator = entries.Keys.GetEnumerator();
                    try {
                        while (keyEnumerator.MoveNext()) {
                            string key = keyEnumerator.Current;
                            // Only the keys are sorted here; every entry of a key is written, in
                            // insertion order. Records come out ordered by key string.
                            sorted.Add(key, null);
                        }
                    } finally {
                        keyEnumerator.Dispose();
                    }

                    foreach (string sortedKey in sorted.Keys) {
                        ordered.AddRange(entries[sortedKey]);
                    }

                    items = ordered.ToArray();
                    writer.WriteUInt16(0);
                    writer.WriteUInt16((ushort)items.Length);
                    {
                        int dataOffset = 0;
                        uint offset;
                        for (i = 0; i < items.Length; i++) {
                            // Prepare fills data and length, so it must run before this entry's
                            // length is added to dataOffset for the offsets that follow.
                            items[i].Prepare();
                            writer.WriteUInt16(items[i].GetPlatformId());
                            writer.WriteUInt16(items[i].GetEncodingId());
                            // Offsets count from the table start: the 4-byte header, plus 8 bytes
                            // per record, plus the lengths of earlier subtables. Example: with 3
                            // entries whose first two are 100 and 200 bytes long, the offsets are
                            // 28, 128 and 328.
                            offset = (uint)(4 + items.Length * 8 + dataOffset);
                            writer.WriteFixed32(offset);
                            dataOffset += (int)items[i].length;
                        }

                        for (j = 0; j < items.Length; j++) {
                            writer.WriteBytes(items[j].data);
                        }

                        // Produces the out values from the written stream. Returning here skips
                        // the base call below.
                        PadAndFinish(writer, stream, out data, out length, out checksum);
                        return;
                    }
                } finally {
                    ((System.IDisposable)writer).Dispose();
                }
            } finally {
                ((System.IDisposable)stream).Dispose();
            }
        }

        base.SerializeAndChecksum(out data, out length, out checksum);
    }

    /// <summary>
    /// The key depends only on the two IDs, so entries sharing a pair land in the same group
    /// whatever their format.
    /// </summary>
    private string FormatKey(ushort platformId, ushort encodingId)
    {
        string s = string.Format(keyFormat, platformId, encodingId);
        return s;
    }

    /// <summary>
    /// Drops every entry under the pair at once and clears the cached pick if it has that pair. It
    /// then marks the table new, so the next serialization rebuilds from the remaining entries. An
    /// absent pair returns false and changes nothing.
    /// </summary>
    internal bool RemoveEntry(ushort platformId, ushort encodingId)
    {
        Load();
        string key = FormatKey(platformId, encodingId);
        if (!entries.ContainsKey(key)) {
            return false;
        }

        entries.Remove(key);
        if (firstEntry != null && firstEntry.GetPlatformId() == platformId && firstEntry.GetEncodingId() == encodingId) {
            firstEntry = null;
        }

        SetNew(true);
        return true;
    }

    /// <summary>
    /// Flattens all groups into one array of the entry objects themselves, not their subtables.
    /// </summary>
    public RecordTable.RecordBase[] GetAllEntries()
    {
        Load();
        System.Collections.Generic.List<RecordTable.RecordBase> result = new System.Collections.Generic.List<RecordTable.RecordBase>();
        System.Collections.Generic.List<RecordTable.RecordEntry> list;
        foreach (string key in entries.Keys) {
            list = entries[key];
            foreach (RecordTable.RecordEntry entry in list) {
                result.Add(entry);
            }
        }

        return result.ToArray();
    }

    /// <summary>
    /// Visits only pairs (0,3), (1,0) and (3,1), group by group.
    /// </summary>
    private void ForEachUnicodeEntry(RecordTable.ItemAction action)
    {
        foreach (string key in entries.Keys) {
            System.Collections.Generic.List<RecordTable.RecordEntry>.Enumerator enumerator = entries[key].GetEnumerator();
            try {
                while (enumerator.MoveNext()) {
                    RecordTable.RecordEntry entry = enumerator.Current;
                    if (entry.GetPlatformId() == 0 && entry.GetEncodingId() == 3 || (entry.GetPlatformId() == 1 && entry.GetEncodingId() == 0 || entry.GetPlatformId() == 3 && entry.GetEncodingId() == 1)) {
                        action.Invoke(entry.table);
                    }
                }
            } finally {
                enumerator.Dispose();
            }
        }
    }

    private void ForEachEntry(RecordTable.ItemAction action)
    {
        foreach (string key in entries.Keys) {
            System.Collections.Generic.List<RecordTable.RecordEntry>.Enumerator enumerator = entries[key].GetEnumerator();
            try {
                while (enumerator.MoveNext()) {
                    RecordTable.RecordEntry entry = enumerator.Current;
                    action.Invoke(entry.table);
                }
            } finally {
                enumerator.Dispose();
            }
        }
    }

    /// <summary>
    /// Carries the offset argument into the ItemAction delegate that RelinkOffset passes to
    /// ForEachEntry.
    /// </summary>
    private sealed class OffsetHolder
    {
        public uint offset;

        internal void Apply(NameRecord2 record)
        {
            record.SetOffset(offset);
        }
    }

    /// <summary>
    /// Carries both range bounds into the ItemAction delegate that RelinkRange passes to
    /// ForEachUnicodeEntry.
    /// </summary>
    private sealed class RangeHolder
    {
        public uint start;

        public uint end;

        internal void Apply(NameRecord2 record)
        {
            record.SetRange(start, end);
        }
    }

    /// <summary>
    /// Read-only platform ID, encoding ID and format of one record, as exposed by GetAllEntries.
    /// </summary>
    public abstract class RecordBase
    {
        private ushort platformId;

        private ushort encodingId;

        private ushort format;

        internal RecordBase(ushort platformId, ushort encodingId, ushort format)
        {
            this.platformId = platformId;
            this.encodingId = encodingId;
            this.format = format;
        }

        public ushort GetPlatformId()
        {
            return platformId;
        }

        public ushort GetEncodingId()
        {
            return encodingId;
        }

        public ushort GetFormat()
        {
            return format;
        }
    }

    /// <summary>
    /// One record: its IDs and format, the subtable object, and the bytes and length that Prepare
    /// fills before writing.
    /// </summary>
    internal sealed class RecordEntry : RecordTable.RecordBase
    {
        public byte[] data;

        public uint length;

        public NameRecord2 table;

        public RecordEntry(ushort platformId, ushort encodingId, int format, RecordTable owner)
            :
        base(platformId, encodingId, (ushort)format)
        {
            // Always starts as a format-4 subtable whatever format says. ReadBody swaps in the
            // parsed subtable afterwards.
            table = new Format4CmapSubtable(platformId, encodingId, owner);
        }

        /// <summary>
        /// Format-4 subtables first get Apply(this). data and length are valid only after this
        /// call.
        /// </summary>
        public void Prepare()
        {
            if (table is Format4CmapSubtable) {
                table.Apply(this);
            }

            table.GetRawData(out data, out length);
        }

        public void SetTable(NameRecord2 value)
        {
            table = value;
        }
    }

    private delegate void ItemAction(NameRecord2 record);
}
