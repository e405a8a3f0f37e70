/*
 * Holds a parsed container as an ordered list of entries, each a record header paired with a Blob,
 * plus a separate list of standalone blobs. The stream constructor requires the first header to be
 * a PrimaryRecord or SubRecord and turns that record into the first entry. Following SubRecord
 * sections add entries and Attachment sections add blobs until another header type appears.
 * Lookups search entries before blobs, and WriteTo emits all entries and then all blobs. The
 * static With methods build a new entry list instead of editing the given container. Three of them
 * reuse the same blobs list object, while WithRemappedKeys starts with an empty one.
 */
using System;

internal sealed class PackageContainer : ObjectReader
{
    /// <summary>
    /// Index 0 is what GetPrimary and GetFirstEntry return, so an empty list makes both throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    private readonly System.Collections.Generic.IList<ContainerEntry> entries;
    private readonly System.Collections.Generic.IList<Blob> blobs;
    internal PackageContainer(System.Collections.Generic.IList<ContainerEntry> entries) : this(entries, new System.Collections.Generic.List<Blob>())
    {
    }
    private PackageContainer(System.Collections.Generic.IList<ContainerEntry> entries, System.Collections.Generic.IList<Blob> blobs)
    {
        this.entries = entries;
        this.blobs = blobs;
    }
    public PackageContainer(byte[] data) : this(new System.IO.MemoryStream(data))
    {
    }
    public PackageContainer(System.IO.Stream stream)
    {
        this.entries = new System.Collections.Generic.List<ContainerEntry>();
        this.blobs = new System.Collections.Generic.List<Blob>();
        // ReadHeaderType is called several times for the same section before ReadNextDecoder
        // consumes it, so it must inspect the next header without advancing.
        PeekableStream input = PeekableStream.Wrap(stream);
        ByteClass headerType = input.ReadSkippingPadding();
        switch (headerType)
        {
            case ByteClass.PrimaryRecord:
            case ByteClass.SubRecord:
            {
                // The decoder for the leading record must be a kkq, or the cast throws
                // InvalidCastException.
                kkq header = (kkq)input.ReadNextDecoder();
                // Padding sections after a record header are read and discarded before its node
                // data.
                while (input.ReadHeaderType() == ByteClass.Padding)
                {
                    input.ReadNextDecoder();
                }
                RelationProvider relations = ObjectReader.ReadNode(input);
                System.Collections.Generic.IList<ArchiveResult> values = ObjectReader.ReadNamedValues(input);
                System.Collections.Generic.IList<ElementItem2> items;
                System.Collections.Generic.IList<RelationProvider> itemRelations;
                System.Collections.Generic.IList<System.Collections.Generic.IList<ArchiveResult>> itemValues;
                // Only the leading record carries a node list with its own relations and named
                // values.
                ObjectReader.ReadNodeList(input, out items, out itemRelations, out itemValues);
                this.entries.Add(new ContainerEntry(header, new Blob(header.cjpc(), relations, values, items, itemRelations, itemValues)));
                // The loop stops at the first header that is neither SubRecord nor Attachment, and
                // any bytes after it are not read.
                while (input.ReadHeaderType() == ByteClass.SubRecord || input.ReadHeaderType() == ByteClass.Attachment)
                {
                    if (input.ReadHeaderType() == ByteClass.SubRecord)
                    {
                        LayoutRecord record = (LayoutRecord)input.ReadNextDecoder();
                        while (input.ReadHeaderType() == ByteClass.Padding)
                        {
                            input.ReadNextDecoder();
                        }
                        RelationProvider recordRelations = ObjectReader.ReadNode(input);
                        System.Collections.Generic.IList<ArchiveResult> recordValues = ObjectReader.ReadNamedValues(input);
                        this.entries.Add(new ContainerEntry(record, new Blob(record.cjpc(), recordRelations, recordValues)));
                    }
                    else
                    {
                        // Attachments skip no padding and become standalone blobs, not entries, so
                        // FindEntry never sees them.
                        CellValueWriter writer = (CellValueWriter)input.ReadNextDecoder();
                        RelationProvider writerRelations = ObjectReader.ReadNode(input);
                        System.Collections.Generic.IList<ArchiveResult> writerValues = ObjectReader.ReadNamedValues(input);
                        this.blobs.Add(new Blob(writer, writerRelations, writerValues));
                    }
                }
                break;
            }
            default:
                // The unexpected header type is formatted into the message with a format string
                // from the table.
                throw new System.IO.IOException(StringTable2.Lookup(-2077969527) + ((int)headerType).ToString(StringTable2.Lookup(-2076896503)));
        }
    }
    public Blob GetPrimary()
    {
        return this.entries[0].aohk();
    }
    /// <summary>
    /// When an entry and a blob share an id, the entry's blob wins. The result is null when neither
    /// list matches.
    /// </summary>
    public Blob GetById(long id)
    {
        ContainerEntry entry = this.FindEntry(id);
        if (entry != null)
        {
            return entry.aohk();
        }
        foreach (Blob current in this.blobs)
        {
            if (id == current.cnnl())
            {
                return current;
            }
        }
        return null;
    }
    /// <summary>
    /// Matches keys through cnng, checking entries before standalone blobs.
    /// </summary>
    public Blob GetByKey(byte[] key)
    {
        ContainerEntry entry = this.FindEntryByKey(key);
        if (entry != null)
        {
            return entry.aohk();
        }
        foreach (Blob current in this.blobs)
        {
            if (current.cnng(key))
            {
                return current;
            }
        }
        return null;
    }
    public ContainerEntry GetFirstEntry()
    {
        return this.entries[0];
    }
    public ContainerEntry FindEntry(long id)
    {
        // Returns the first entry whose aohg() equals the id.
        foreach (ContainerEntry entry in this.entries)
        {
            if (id == entry.aohg())
            {
                return entry;
            }
        }
        return null;
    }
    public ContainerEntry FindEntryByKey(byte[] key)
    {
        foreach (ContainerEntry entry in this.entries)
        {
            if (entry.aohk().cnng(key))
            {
                return entry;
            }
        }
        return null;
    }
    public byte[] ToBytes()
    {
        System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
        this.WriteTo(memoryStream);
        return memoryStream.ToArray();
    }
    /// <summary>
    /// Entries and blobs are written as two groups, so a stream that interleaved SubRecord and
    /// Attachment sections is written back in a different order.
    /// </summary>
    public void WriteTo(System.IO.Stream output)
    {
        if (output == null)
        {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077969463));
        }
        foreach (ContainerEntry entry in this.entries)
        {
            entry.aohc(output);
        }
        foreach (Blob current in this.blobs)
        {
            current.cnng(output);
        }
    }
    /// <summary>
    /// Each entry is rebuilt with the blob that sequence.dwij returns for its id. The result has an
    /// empty blobs list, because the one-argument constructor creates one.
    /// </summary>
    public static PackageContainer WithRemappedKeys(PackageContainer container, EntrySequence sequence)
    {
        System.Collections.Generic.List<ContainerEntry> list = new System.Collections.Generic.List<ContainerEntry>(container.entries.Count);
        foreach (ContainerEntry current in container.entries)
        {
            Blob blob = sequence.dwij(current.aohg());
            list.Add(ContainerEntry.aohc(current, blob));
        }
        return new PackageContainer(list);
    }
    public static PackageContainer WithCharacterReplacements(PackageContainer container, char[] oldChars, char[] newChars, KeyAlgorithm algorithm, RandomSource3 random)
    {
        System.Collections.Generic.List<ContainerEntry> list = new System.Collections.Generic.List<ContainerEntry>(container.entries.Count);
        foreach (ContainerEntry current in container.entries)
        {
            // Entries for which aohe() is true are kept as they are, and the rest are rebuilt with
            // the character replacement arguments.
            if (current.aohe())
            {
                list.Add(current);
            }
            else
            {
                list.Add(ContainerEntry.aohc(current, oldChars, newChars, algorithm, random));
            }
        }
        return new PackageContainer(list, container.blobs);
    }
    /// <summary>
    /// Every entry with the same aohg() id is replaced in place. If none matches, an entry whose
    /// aohd() is true is inserted at index 0 and so becomes the one GetPrimary returns. That insert
    /// throws ArgumentException when an existing entry already has aohd() true. Any other new entry
    /// is appended.
    /// </summary>
    public static PackageContainer WithEntry(PackageContainer container, ContainerEntry newEntry)
    {
        System.Collections.Generic.List<ContainerEntry> list = new System.Collections.Generic.List<ContainerEntry>(container.entries);
        bool replaced = false;
        bool hasPrimary = false;
        for (int i = 0; i != list.Count; i++)
        {
            ContainerEntry entry = list[i];
            if (entry.aohg() == newEntry.aohg())
            {
                replaced = true;
                list[i] = newEntry;
            }
            if (entry.aohd())
            {
                hasPrimary = true;
            }
        }
        if (!replaced)
        {
            if (newEntry.aohd())
            {
                if (hasPrimary)
                {
                    throw new System.ArgumentException(StringTable2.Lookup(-2077966407));
                }
                list.Insert(0, newEntry);
            }
            else
            {
                list.Add(newEntry);
            }
        }
        return new PackageContainer(list, container.blobs);
    }
    /// <summary>
    /// Entries are matched by id, not by reference. The method returns null when no entry has the
    /// id.
    /// </summary>
    public static PackageContainer WithoutEntry(PackageContainer container, ContainerEntry oldEntry)
    {
        System.Collections.Generic.List<ContainerEntry> list = new System.Collections.Generic.List<ContainerEntry>(container.entries);
        bool found = false;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].aohg() == oldEntry.aohg())
            {
                found = true;
                list.RemoveAt(i);
            }
        }
        if (!found)
        {
            return null;
        }
        return new PackageContainer(list, container.blobs);
    }
}
