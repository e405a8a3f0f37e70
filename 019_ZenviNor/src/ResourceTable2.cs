/*
 * Keeps a set of name records, each identified by platform, encoding, language and name id and
 * carrying a text. Every record goes through SetRecord, which stores it in two places:
 * stringTable, a sorted list used when writing, and data, a hashtable of per-name-id lists used by
 * the lookup methods. OnSave reads the header, the record directory and the string storage from a
 * stream into these structures. GetBytes, once IsDone reports true, adds a fixed set of Macintosh
 * and Windows records, then writes the header, directory and strings. SetValue writes both
 * platform records for one kind and notifies handlers registered through the lock-free add and
 * remove methods.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Represents a table of name records, each stored per platform, encoding and language.
/// </summary>
internal sealed partial class ResourceTable2 : StreamSegment
{
    /// <summary>
    /// Handler list, changed only by compare-and-swap in AddChangedHandler and RemoveChangedHandler
    /// and invoked by SetValue.
    /// </summary>
    private System.EventHandler settingItemChanged;

    /// <summary>
    /// The sorted table of all name records.
    /// </summary>
    private RecordList stringTable;

    /// <summary>
    /// The name records grouped by name id.
    /// </summary>
    private System.Collections.Hashtable data;

    internal ResourceTable2(ReportContext context, DocumentSession session) : base(context, session)
    {
        this.stringTable = new RecordList();
        this.data = new System.Collections.Hashtable();
    }

    internal ResourceTable2(SceneNode2 node, uint tag, uint offset, uint length) : base(node, tag, offset, length)
    {
        // stringTable is not created here. OnSave creates it before it adds any record.
        this.data = new System.Collections.Hashtable();
    }

    internal void AddChangedHandler(System.EventHandler value)
    {
        // Lock-free update. The handler is combined with a snapshot and published only if the
        // field still holds that snapshot; otherwise the loop retries with the newer value, so
        // concurrent registrations are not lost.
        System.EventHandler eventHandler = this.settingItemChanged;
        System.EventHandler eventHandler2;
        do
        {
            eventHandler2 = eventHandler;
            System.EventHandler value2 = (System.EventHandler)System.Delegate.Combine(eventHandler2, value);
            eventHandler = System.Threading.Interlocked.CompareExchange(ref this.settingItemChanged, value2, eventHandler2);
        }
        while ((object)eventHandler != (object)eventHandler2);
    }

    internal void RemoveChangedHandler(EventHandler value)
    {
        System.EventHandler eventHandler = this.settingItemChanged;
        System.EventHandler eventHandler2;
        do
        {
            eventHandler2 = eventHandler;
            // Delegate.Remove drops the last matching occurrence. If none matches, the list is
            // unchanged and the loop still ends after one successful swap.
            System.EventHandler value2 = (System.EventHandler)System.Delegate.Remove(eventHandler2, value);
            eventHandler = System.Threading.Interlocked.CompareExchange(ref this.settingItemChanged, value2, eventHandler2);
        }
        while ((object)eventHandler != (object)eventHandler2);
    }

    /// <summary>
    /// Reads the name records from the data stream.
    /// </summary>
    /// <param name="stream">The reader positioned on the data.</param>
    internal override void OnSave(BinaryStreamReader3 stream)
    {
        // The value from GetLength serves as the base position, and every later seek is relative
        // to it.
        stream.SetPosition(this.GetLength());
        // Skips the first 16-bit field, which GetBytes writes as 0.
        stream.ReadUInt16();

        Record curInformation;
        string str;
        int iInfo;

        // Header order is the record count, then the string storage offset from the base position.
        ushort numInfo = stream.ReadUInt16();
        this.stringTable = new RecordList();
        ushort stringInfo = stream.ReadUInt16();

        for (iInfo = 0; iInfo < numInfo; iInfo++)
        {
            curInformation = new Record();

            curInformation.PlatformId = stream.ReadUInt16();
            curInformation.EncodingId = stream.ReadUInt16();
            curInformation.LanguageId = stream.ReadUInt16();
            curInformation.NameId = stream.ReadUInt16();

            // Byte length and offset of this record's text within the string storage.
            int curInfoLength = stream.ReadUInt16();
            int curInfoOffset = stream.ReadUInt16();

            // Default resource string passed to ReadString; the branches below replace it by
            // platform and encoding. Platform 1 with an encoding other than 2, and platform 2 with
            // an encoding above 2, keep the default.
            str = ResourceStrings2.GetString(-923464981);

            if (curInformation.PlatformId == 0)
                str = ResourceStrings2.GetString(-923521468);
            else if (curInformation.PlatformId == 1)
            {
                if (curInformation.EncodingId == 2)
                    str = ResourceStrings2.GetString(-923321126);
            }
            else if (curInformation.PlatformId == 3)
            {
                if (curInformation.EncodingId == 4)
                    str = ResourceStrings2.GetString(-923321126);
                else
                    str = ResourceStrings2.GetString(-923521468);
            }
            else if (curInformation.PlatformId == 2)
            {
                if (curInformation.EncodingId == 0)
                    str = ResourceStrings2.GetString(-923321587);
                else if (curInformation.EncodingId == 1)
                    str = ResourceStrings2.GetString(-923710288);
                else if (curInformation.EncodingId == 2)
                    str = ResourceStrings2.GetString(-923464981);
            }
            else
            {
                // Records of any other platform are reported and skipped. Their 12 directory bytes
                // are already read, so the next iteration stays aligned.
                NameReservationHelper.Ignore(string.Format(ResourceStrings2.GetString(-923710162), curInformation.PlatformId));
                continue;
            }

            // The directory position is saved so reading the text can jump into the string storage
            // and come back.
            long curInfoPos = stream.GetPosition();

            // For example, base 100, storage offset 78 and record offset 10 put the text at 188.
            stream.SetPosition(this.GetLength() + stringInfo + curInfoOffset);
            curInformation.Text = stream.ReadString(curInfoLength, str, true);
            // replace is true, so a later duplicate of the same four ids overrides an earlier one.
            this.SetRecord(curInformation, true);

            stream.SetPosition(curInfoPos);
        }

        base.OnSave(stream);
    }

    /// <summary>
    /// Writes the name records and returns the resulting data.
    /// </summary>
    internal override void GetBytes(out byte[] bytes, out uint checksum, out uint length)
    {
        // Rebuilt only once IsDone is true; otherwise the base class supplies the bytes.
        if (this.IsDone())
        {
            using (System.IO.MemoryStream memStream = new System.IO.MemoryStream())
            {
                using (BinaryStreamWriter tempStream = new BinaryStreamWriter(memStream, true))
                {
                    // The name falls back from FullName to FamilyName to a fresh GUID string, so
                    // it is never null.
                    string name = this.GetString(ResourceKind.FullName);
                    if (name == null)
                    {
                        name = this.GetString(ResourceKind.FamilyName);
                    }
                    if (name == null)
                    {
                        name = System.Guid.NewGuid().ToString();
                    }

                    // replace is false, so an existing record with the same ids stays in
                    // stringTable. SetRecord still swaps the new record into the data list.
                    this.SetMacintoshRecord(1, name, false);
                    this.SetMacintoshRecord(2, ResourceStrings2.GetString(-923526868), false);
                    this.SetMacintoshRecord(3, name, false);
                    this.SetMacintoshRecord(4, name, false);
                    this.SetMacintoshRecord(5, ResourceStrings2.GetString(-923710190), false);
                    this.SetMacintoshRecord(6, name, false);
                    this.SetWindowsRecord(1, name, false);
                    this.SetWindowsRecord(2, ResourceStrings2.GetString(-923526868), false);
                    this.SetWindowsRecord(3, name, false);
                    this.SetWindowsRecord(4, name, false);
                    this.SetWindowsRecord(5, ResourceStrings2.GetString(-923710190), false);
                    this.SetWindowsRecord(6, name, false);

                    int offset = 0;
                    // Header: a zero field, the record count, and the storage offset, which is 6
                    // header bytes plus 12 per record. For example, 12 records give 150.
                    tempStream.WriteUInt16(0);
                    tempStream.WriteUInt16((ushort)this.stringTable.Count);
                    tempStream.WriteUInt16((ushort)(12 * this.stringTable.Count + 6));

                    foreach (Record key in this.stringTable.Keys)
                    {
                        Record uInfo = (Record)this.stringTable[key];
                        tempStream.WriteUInt16(uInfo.PlatformId);
                        tempStream.WriteUInt16(uInfo.EncodingId);
                        tempStream.WriteUInt16(uInfo.LanguageId);
                        tempStream.WriteUInt16(uInfo.NameId);
                        // Platform 3 lengths count two bytes per character, so "Abc" gets length 6
                        // and advances the offset by 6. Other platforms count one byte per
                        // character. The ushort casts wrap above 65535.
                        if (uInfo.PlatformId == 3)
                        {
                            tempStream.WriteUInt16((ushort)(uInfo.Text.Length * 2));
                            tempStream.WriteUInt16((ushort)offset);
                            offset += uInfo.Text.Length * 2;
                        }
                        else
                        {
                            tempStream.WriteUInt16((ushort)uInfo.Text.Length);
                            tempStream.WriteUInt16((ushort)offset);
                            offset += uInfo.Text.Length;
                        }
                    }

                    // Text is written in the same key order as the directory. Only platform 3 and
                    // platform 1 records get bytes here, each with its own resource-named
                    // encoding.
                    foreach (Record key in this.stringTable.Keys)
                    {
                        Record uInfo = (Record)this.stringTable[key];
                        if (uInfo.PlatformId == 3)
                        {
                            tempStream.WriteEncoded(uInfo.Text, ResourceStrings2.GetString(-923521468));
                        }
                        else if (uInfo.PlatformId == 1)
                        {
                            tempStream.WriteEncoded(uInfo.Text, ResourceStrings2.GetString(-923709728));
                        }
                    }

                    // PadAndFinish produces the returned bytes, checksum and length from the
                    // buffered stream.
                    this.PadAndFinish(tempStream, memStream, out bytes, out checksum, out length);
                    return;
                }
            }
        }

        base.GetBytes(out bytes, out checksum, out length);
    }

    private void SetWindowsRecord(int nameId, string text, bool replace)
    {
        // Windows record: platform 3, encoding 1, language 1033, the US English locale id.
        this.SetRecord(1033, nameId, 3, 1, text, replace);
    }

    private void SetMacintoshRecord(int nameId, string text, bool replace)
    {
        // Macintosh record: platform 1, encoding 0, language 0.
        this.SetRecord(0, nameId, 1, 0, text, replace);
    }

    private void SetRecord(int languageId, int nameId, int platformId, int encodingId, string text, bool replace)
    {
        Record record = new Record();
        record.LanguageId = (ushort)languageId;
        record.NameId = (ushort)nameId;
        record.PlatformId = (ushort)platformId;
        record.EncodingId = (ushort)encodingId;
        record.Text = text;
        this.SetRecord(record, replace);
    }

    private void SetRecord(Record record, bool replace)
    {
        // SortedList.Add throws on a duplicate key, so presence is checked first. With replace
        // false, an existing entry is left untouched.
        if (this.stringTable.Contains(record))
        {
            if (replace)
            {
                this.stringTable.Delete(record);
                this.stringTable.Insert(record);
            }
        }
        else
        {
            this.stringTable.Insert(record);
        }

        // The per-name-id list is created on first use and then receives this record, so every
        // list in data holds at least one record.
        if (!this.data.ContainsKey(record.NameId))
        {
            this.data.Add(record.NameId, new System.Collections.ArrayList());
        }

        System.Collections.ArrayList values = (System.Collections.ArrayList)this.data[record.NameId];
        // int.MinValue marks not found, since any match is a real index of 0 or more.
        int found = int.MinValue;
        for (int i = 0; i < values.Count; i++)
        {
            Record item = (Record)values[i];
            // A record with the same four ids is removed and the new one appended. Each id
            // combination therefore appears once, with the newest entry last.
            if (item.PlatformId == record.PlatformId && item.NameId == record.NameId && item.LanguageId == record.LanguageId && item.EncodingId == record.EncodingId)
            {
                found = i;
                break;
            }
        }

        if (found != int.MinValue)
        {
            values.RemoveAt(found);
        }

        values.Add(record);
    }

    /// <summary>
    /// Gets all the texts of the specified kind, by language.
    /// </summary>
    public SpellingDictionary GetRecords(ResourceKind kind)
    {
        // Returns null, not an empty dictionary, when no record of this kind was ever set.
        if (!this.data.ContainsKey((ushort)kind))
        {
            return null;
        }

        SpellingDictionary result = new SpellingDictionary();
        foreach (Record uInfo in (System.Collections.ArrayList)this.data[(ushort)kind])
        {
            // Only records whose platform id equals the value from ClassRegistry's
            // GetFormatVersion are included.
            if (uInfo.PlatformId != ClassRegistry.GetInstance().GetFormatVersion())
            {
                continue;
            }

            // The language id is cast directly to the EnglishVariant enum.
            result.AddWord(uInfo.Text, (SpellingDictionary.EnglishVariant)uInfo.LanguageId);
        }

        return result;
    }

    /// <summary>
    /// Sets the text of the specified kind and raises the change notification.
    /// </summary>
    public void SetValue(ResourceKind kind, string value)
    {
        // Both records are replaced, unlike in GetBytes, which keeps existing ones.
        this.SetWindowsRecord((ushort)kind, value, true);
        this.SetMacintoshRecord((ushort)kind, value, true);
        if (this.settingItemChanged != null)
        {
            // Handlers get this table as sender and the changed kind in the event args.
            this.settingItemChanged.Invoke(this, new ResourceChangedEventArgs(kind));
        }
    }

    /// <summary>
    /// Gets the text of the specified kind, preferring English.
    /// </summary>
    public string GetString(ResourceKind kind)
    {
        if (!this.data.ContainsKey((ushort)kind))
        {
            return null;
        }

        System.Collections.ArrayList values = (System.Collections.ArrayList)this.data[(ushort)kind];
        foreach (Record uInfo in values)
        {
            if (uInfo.PlatformId != ClassRegistry.GetInstance().GetFormatVersion())
            {
                continue;
            }

            // 1033 and 2057 are the Windows locale ids for US and UK English. The first such
            // record on the matching platform wins.
            if (uInfo.LanguageId == 1033 || uInfo.LanguageId == 2057)
            {
                return uInfo.Text;
            }
        }

        // Fallback is the first record in the list, whatever its platform or language. The list is
        // never empty, because SetRecord adds a record whenever it creates one.
        return ((Record)values[0]).Text;
    }

    /// <summary>
    /// Compares entries in the name data
    /// </summary>
    private sealed class RecordComparer : System.Collections.IComparer
    {
        /// <summary>
        /// Compares two keys of the same type.
        /// </summary>
        /// <param name="x">A key to compare.</param>
        /// <param name="y">Another key to compare of the same type.</param>
        /// <returns>int</returns>
        public int Compare(object x, object y)
        {
            Record a = (Record)x;
            Record b = (Record)y;

            // Orders by platform, then encoding, then language, then name id. Each later key only
            // breaks ties.
            int result = a.PlatformId.CompareTo(b.PlatformId);

            if (result == 0)
            {
                result = a.EncodingId.CompareTo(b.EncodingId);
                if (result == 0)
                {
                    result = a.LanguageId.CompareTo(b.LanguageId);

                    if (result == 0)
                    {
                        result = a.NameId.CompareTo(b.NameId);
                    }
                }
            }

            return result;
        }
    }

    /// <summary>
    /// Represents event arguments for a changed name.
    /// </summary>
    internal sealed class ResourceChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// The kind of name that changed.
        /// </summary>
        public ResourceKind Kind;

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceChangedEventArgs"/> class.
        /// </summary>
        /// <param name="kind">The kind of name.</param>
        public ResourceChangedEventArgs(ResourceKind kind)
        {
            this.Kind = kind;
        }
    }

    /// <summary>
    /// The sorted table of name records.
    /// </summary>
    private sealed class RecordList : System.Collections.SortedList
    {
        public void Insert(Record stringItem)
        {
            // The record is both key and value, so keys and values are the same objects.
            this.Add(stringItem, stringItem);
        }

        public bool Contains(Record stringItem)
        {
            return this.ContainsKey(stringItem);
        }

        public void Delete(Record stringItem)
        {
            base.Remove(stringItem);
        }
    }

    /// <summary>
    /// Represents a single name record.
    /// </summary>
    private sealed class Record
    {
        public ushort PlatformId;

        public ushort EncodingId;

        public ushort LanguageId;

        public ushort NameId;

        public string Text;
    }
}
