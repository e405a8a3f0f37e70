/*
 * Reads a nested binary record stream into the workbook's worksheet metadata. Each Fill call
 * yields the next record type. A begin record hands control to the reader for that section, which
 * loops until its own end record, skips one byte and returns. Unknown records are skipped by
 * reading a 32-bit length and skipping that many bytes. All readers share the source, the last
 * record type and the data buffer, which every read overwrites, so each method uses data before
 * reading the next record.
 */
using System;
using System.Collections.Generic;

internal sealed class PageLoader
{
    #region
    [TrackedAttribute]
    private PageLoader3 loader;
    [TrackedAttribute]
    private ByteSource source;
    private int recordType;
    private byte[] data;
    private MetadataBuilder metadata;
    #endregion

    internal PageLoader(PageLoader3 a)
    {
        loader = a;
        // Target taken once from the loader's host; the readers write names, entries, groups and
        // tables into it.
        metadata = a.host.GetWorksheets().GetMetadata();
    }

    internal void ReadRecords(ByteSource a)
    {
        source = a;
        do
        {
            recordType = source.Fill();
            switch (recordType)
            {
                case 335:
                    ReadEntry();
                    break;
                case 339:
                    ReadEntrySections();
                    break;
                case 337:
                    ReadGroupIndex();
                    break;

                // Record 333 closes the top-level stream and ends the whole read.
                case 333:
                    source.Skip(1);
                    return;

                case 380: ReadNames(); break;
                case 372: ReadNodeGroups(); break;
                case 334:
                case 336:
                case 338:
                // Records 334, 336 and 338 fall through to the default, which skips their payload
                // by its length.
                default:
                    {
                        var length = source.ReadInt32();
                        source.Skip(length);
                    }
                    break;
            }
        } while (true);
    }

    void ReadNames()
    {
        // The begin record's payload is read into data but not used; names come only from the 59
        // records that follow, up to end record 381.
        data = source.ReadRemaining();

        do
        {
            recordType = source.Fill();
            switch (recordType)
            {
                case 59:
                    data = source.ReadRemaining();
                    // The list is created on the first name, so it stays null when the section
                    // holds none.
                    if (metadata.Names == null)
                        metadata.Names = new List<string>();
                    metadata.Names.Add(BinaryCodec.ReadBoundedString(data, 0));
                    break;
                case 381:
                    source.Skip(1);
                    return;
                default:
                    source.Skip(source.ReadInt32());
                    break;
            }

        } while (true);
    }

    void ReadNodeGroups()
    {
        data = source.ReadRemaining();
        // Nodes go into the group entry looked up by a pooled key; the cast expects that entry to
        // be a NodeGroup.
        NodeGroup group = (NodeGroup)metadata.FindEntry(StringPool.Lookup(-187941991));
        do
        {
            recordType = source.Fill();
            switch (recordType)
            {
                case 54:
                    ReadNode(group);
                    break;
                case 373:
                    source.Skip(1);
                    return;
                default:
                    source.Skip(source.ReadInt32());
                    break;
            }

        } while (true);
    }

    void ReadNode(NodeGroup a)
    {
        data = source.ReadRemaining();
        // Bytes 0-3 hold the node id and bytes 4-7 its kind; both go to whichever node type the
        // next body record selects.
        var id = BitConverter.ToInt32(data, 0);
        NodeKind kind = (NodeKind) BitConverter.ToInt32(data, 4);
        Node node = null;
        do
        {
            recordType = source.Fill();
            switch (recordType)
            {
                case 374:
                    var array = new ArrayNode(kind, id);
                    node = array;
                    ReadBody(array);
                    break;
                case 376:
                    var range = new ExternalSheetRange(kind, id);
                    node = range;
                    ReadBody(range);
                    break;
                case 378:
                    var header = new HeaderSource(kind, id);
                    node = header;
                    ReadBody(header);
                    break;
                case 56:
                    var recordSource = new RecordSource(kind, id);
                    node = recordSource;
                    ReadBody(recordSource);
                    break;
                case 55:
                    // Only the node built last is added, and only if a body record was seen; a
                    // node with no known body adds nothing.
                    if (node != null)
                        a.Nodes.Add(node);
                    source.Skip(1);
                    return;
                case 375:
                case 377:
                case 379:
                default:
                    source.Skip(source.ReadInt32());
                    break;
            }

        } while (true);
    }

    void ReadBody(ExternalSheetRange a)
    {
        data = source.ReadRemaining();
        // First index in bytes 0-3, last index in bytes 4-7; everything up to end record 377 is
        // skipped.
        a.FirstIndex = BitConverter.ToInt32(data, 0);
        a.LastIndex = BitConverter.ToInt32(data, 4);

        do
        {
            recordType = source.Fill();
            if (recordType == 377)
            {
                source.Skip(1);
                return;
            }
            source.Skip(source.ReadInt32());

        } while (true);
    }

    void ReadBody(HeaderSource a)
    {
        data = source.ReadRemaining();
        a.Index = BitConverter.ToInt32(data, 0);
        a.Kind = (HeaderKind) BitConverter.ToInt32(data, 4);
        a.Size = BitConverter.ToInt32(data, 8);

        do
        {
            recordType = source.Fill();
            if (recordType == 379)
            {
                source.Skip(1);
                return;
            }
            source.Skip(source.ReadInt32());

        } while (true);
    }

    void ReadBody(RecordSource a)
    {
        data = source.ReadRemaining();
        a.Id = BitConverter.ToInt32(data, 0);
        a.FirstRow = BitConverter.ToInt32(data, 4);
        a.LastRow = BitConverter.ToInt32(data, 8);
        // Options is a 16-bit value at byte 12; HasTarget and IsNamedTarget, read after it is set,
        // choose between a bounded string at byte 14 and a 16-bit index at byte 18.
        a.Options = BitConverter.ToInt16(data, 12);

        if (a.HasTarget())
        {
            if (a.IsNamedTarget())
                a.TargetName = BinaryCodec.ReadBoundedString(data, 14);
            else
                a.TargetIndex = BitConverter.ToInt16(data, 18);
        }
        // Item records (58) accumulate until end record 57; the list is created only when the
        // first item arrives.
        do
        {
            recordType = source.Fill();
            switch (recordType)
            {
                case 57:
                    source.Skip(1);
                    return;
                case 58:
                    var run = ReadItem();
                    if (a.Items == null)
                        a.Items = new List<Item>();

                    a.Items.Add(run);
                    break;
                default:
                    source.Skip(source.ReadInt32());
                    break;
            }

        } while (true);
    }

    void ReadBody(ArrayNode a)
    {
        data = source.ReadRemaining();
        a.Id = BitConverter.ToInt32(data, 0);
        a.Scope = (Scope) BitConverter.ToInt32(data, 4);
        a.Size = BitConverter.ToInt32(data, 8);

        do
        {
            recordType = source.Fill();
            switch (recordType)
            {
                case 58:
                    var run = ReadItem();
                    if (a.Items == null)
                        a.Items = new List<Item>();

                    a.Items.Add(run);
                    break;
                case 375:
                    source.Skip(1);
                    return;
                default:
                    source.Skip(source.ReadInt32());
                    break;
            }

        } while (true);
    }

    Item ReadItem()
    {
        data = source.ReadRemaining();
        Item a = new Item();
        // Position is bytes 0-3; validity is bit 0 of byte 4, so a byte value of 3 still reads as
        // valid.
        a.Position = BitConverter.ToInt32(data, 0);
        a.IsValid = (data[4] & 1) != 0;

        return a;
    }

    void ReadGroupIndex()
    {
        data = source.ReadRemaining();
        // Byte 4 of the header picks the table: 1 selects the primary table, any other value the
        // secondary.
        GroupIndex x = data[4] == 1 ? this.metadata.GetPrimaryTable() : this.metadata.GetSecondaryTable();

        do
        {
            recordType = source.Fill();
            switch (recordType)
            {
                case 51:
                    data = source.ReadRemaining();
                    // The stored pair count is capped by how many 8-byte pairs fit after the
                    // 4-byte count, e.g. a count of 10 in 28 bytes reads (28-4)/8 = 3 pairs.
                    int rowNum = Math.Min(BitConverter.ToInt32(data, 0), (data.Length - 4) / 8);

                    List<IndexPair> pairs = new List<IndexPair>();
                    // A new list is appended for every 51 record, even one with zero pairs, so
                    // list positions follow record order.
                    x.Groups.Add(pairs);

                    int start = 4;
                    for (int i = 0; i < rowNum; i++)
                    {
                        IndexPair pair = new IndexPair();
                        pair.First = BitConverter.ToInt32(data, start);
                        pair.Second = BitConverter.ToInt32(data, start + 4);
                        start += 8;
                        pairs.Add(pair);
                    }
                    break;
                case 338:
                    source.Skip(1);
                    return;
                default:
                    source.Skip(source.ReadInt32());
                    break;
            }

        } while (true);
    }

    void ReadEntry()
    {
        data = source.ReadRemaining();
        // Flags sit in bytes 0-3 and timeout in bytes 4-7, followed by a key string from byte 8;
        // ReadString advances offset past it.
        int flags = BitConverter.ToInt32(data, 0);
        int timeout = BitConverter.ToInt32(data, 4);
        int offset = 8;
        string key = BinaryCodec.ReadString(data, ref offset);

        Node3 entry = Node3.Create(key);
        metadata.Entries.Add(entry);

        ItemSettings settings = entry.Settings;
        settings.SetKey(key);
        settings.Flags = flags;
        settings.Timeout = timeout;
    }

    void ReadEntrySections()
    {
        data = source.ReadRemaining();
        int offset = 4;
        // The key string starts at byte 4; sections attach to the entry found under that key, so
        // for entries added by ReadEntry the 335 record must come first.
        string key = BinaryCodec.ReadString(data, ref offset);
        Node3 entry = metadata.FindEntry(key);
        do
        {
            recordType = source.Fill();
            switch (recordType)
            {
                case 52:
                    // Each 52 record adds a new section to the entry and reads that section's
                    // rules.
                    ReadBody(entry.AddSection());
                    break;
                case 340:
                    source.Skip(1);
                    return;
                default:
                    source.Skip(source.ReadInt32());
                    break;
            }
        } while (true);
    }

    void ReadBody(Section x)
    {
        // Holds the last rule built; a later 4097 or 5003 record replaces an earlier one, and only
        // the rule held at end record 53 is added.
        ContextBase2 a = null;
        data = source.ReadRemaining();
        do
        {
            recordType = source.Fill();
            switch (recordType)
            {
                case 53:
                    if (a != null)
                        x.Rules.Add(a);

                    source.Skip(1);
                    return;
                case 4097:
                    data = source.ReadRemaining();
                    a = new ColorRuleBase
                    {
                        HasSlot = data[0] == 1,
                        AutoClear = data[1] == 1
                    };
                    break;
                case 5003:
                    data = source.ReadRemaining();
                    a = new ReferenceRecord(BitConverter.ToInt32(data, 4));
                    break;

                default:
                    source.Skip(source.ReadInt32());
                    break;
            }

        } while (true);
    }
}
