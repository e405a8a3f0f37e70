/*
 * Parses a record stream into an ordered list of package items and a separate list of entries from
 * no-file records. Lookups by id or name search the items first and the no-file entries second.
 * Writing emits the items, then the no-file entries. The static methods leave the source package
 * as it is and build a new package from a copied item list. WithEntry, WithoutEntry and
 * ApplyEncryption pass the source's no-file list into the new package, so both packages hold the
 * same list instance.
 */
using System;
using System.IO;
using System.Collections.Generic;

internal sealed class CompoundPackage : EntryBase
{   
    /// <summary>
    /// The item built from the first record sits at index 0, and GetFirstStream and GetFirstEntry
    /// read that slot directly, so both need at least one item.
    /// </summary>
    private readonly IList<PackageItem> chunks;
    /// <summary>
    /// Entries taken from NoFileChunk records. They have no PackageItem wrapper and are searched
    /// and written after the items.
    /// </summary>
    private readonly IList<DataEntry> noFileChunks;

    /// <summary>
    /// Starts the package with a new, empty no-file list; Relocate builds its result this way.
    /// </summary>
    internal CompoundPackage(IList<PackageItem> headerP) : this(headerP, new List<DataEntry>()) 
    {
    }

    /// <summary>
    /// Keeps the passed lists as they are rather than copying them; the sharing between packages
    /// described above comes from here.
    /// </summary>
    private CompoundPackage(IList<PackageItem> headerP, IList<DataEntry> noFileChunksP)
    {
        chunks = headerP;
        noFileChunks = noFileChunksP;
    }

    /// <summary>
    /// The bytes are wrapped in a MemoryStream and parsed exactly as the stream constructor does.
    /// </summary>
    public CompoundPackage(byte[] fontBytes) : this(new MemoryStream(fontBytes))
    {            
    }

    public CompoundPackage(Stream stream)
    {
        this.chunks = new List<PackageItem>();
        this.noFileChunks = new List<DataEntry>();

        ISourceRecord reader = ISourceRecord.Create(stream);

        // The first record must be a Header or a Chunk; any other kind throws an IOException whose
        // message carries the kind's numeric value.
        ChunkKind2 itemName = reader.ReadKind();
        switch (itemName)
        {
            case ChunkKind2.Header:
            case ChunkKind2.Chunk:
                {
                    PackageHeader header = (PackageHeader)reader.ReadNext();

                    // Comment records after the leading record are read and discarded before its
                    // descriptor is read.
                    while (reader.PeekKind() == ChunkKind2.Comment)
                        reader.ReadNext();

                    // The leading entry carries a descriptor, attributes and three parallel table
                    // lists; the chunks after it carry only a descriptor and attributes.
                    Descriptor content = ReadDescriptor(reader);

                    IList<Attribute3> metrics = ReadAttributes(reader);

                    IList<Annotation> tables;
                    IList<Descriptor> tablesData;
                    IList<IList<Attribute3>> tablesEncoding;

                    ReadTables(reader, out tables, out tablesData, out tablesEncoding);

                    chunks.Add(new PackageItem(header, new DataEntry(header.GetKey(), content, metrics, tables, tablesData, tablesEncoding)));
                    // Reading continues while the next record is a Chunk or a NoFileChunk; the
                    // first record of any other kind ends the constructor and is left unread.
                    while (reader.PeekKind() == ChunkKind2.Chunk || reader.PeekKind() == ChunkKind2.NoFileChunk)
                    {
                        if (reader.PeekKind() == ChunkKind2.Chunk)
                        {
                            PacketWriter chunk = (PacketWriter)reader.ReadNext();

                            while (reader.PeekKind() == ChunkKind2.Comment)
                                reader.ReadNext();

                            Descriptor data = ReadDescriptor(reader);
                            IList<Attribute3> chunk2Metrics = ReadAttributes(reader);
                            chunks.Add(new PackageItem(chunk, new DataEntry(chunk.GetKey(), data, chunk2Metrics)));
                        }
                        else
                        {
                            // No-file records have no comment-skipping loop and go straight to
                            // their descriptor and attributes.
                            NoFileRecord chunk = (NoFileRecord)reader.ReadNext();
                            Descriptor data = ReadDescriptor(reader);
                            IList<Attribute3> nonfileMetrics = ReadAttributes(reader);
                            noFileChunks.Add(new DataEntry(chunk, data, nonfileMetrics));
                        }
                    }
                }
                break;
            default:
                throw new IOException(StringTable.GetString(1246071046) + ((int)itemName).ToString(StringTable.GetString(1247031785)));
        }
    }

    public DataEntry GetFirstStream()
    {
        // Returns the data of the first item, which for a parsed package is the entry built from
        // the leading record.
        return chunks[0].GetData();
    }

    /// <summary>
    /// Items are searched before no-file entries, so an item wins when both share an id. Null is
    /// returned when nothing matches.
    /// </summary>
    public DataEntry GetStreamById(long id)
    {
        PackageItem c = this.FindEntryById(id);

        if (c != null) 
            return c.GetData();

        foreach (var i in noFileChunks)
        {
            if (id == i.GetId())
                return i;
        }
        return null;
    }

    /// <summary>
    /// Same two-stage search as GetStreamById, matching by name through HasName instead of by id.
    /// </summary>
    public DataEntry GetStreamByName(byte[] tag)
    {
        PackageItem c = this.FindEntryByName(tag);

        if (c != null) 
            return c.GetData();

        foreach (var i in noFileChunks)
        {
            if (i.HasName(tag))
                return i;
        }   
        return null;
    }

    public PackageItem GetFirstEntry()
    {
        return chunks[0];
    }

    /// <summary>
    /// Linear scan that returns the first item with an equal id, or null.
    /// </summary>
    public PackageItem FindEntryById(long id)
    {
        foreach (PackageItem c in chunks)
        {
            if (id == c.GetId())
                return c;
        }
        return null;
    }

    public PackageItem FindEntryByName(byte[] tag)
    {
        foreach (PackageItem c in chunks)
        {
            if (c.GetData().HasName(tag))
                return c;
        }
        return null;
    }

    /// <summary>
    /// Writes through WriteTo into memory, so the bytes follow the same order: items first, then
    /// no-file entries.
    /// </summary>
    public byte[] ToBytes()
    {
        MemoryStream ms = new MemoryStream();
        WriteTo(ms);
        return ms.ToArray();
    }

    public void WriteTo(Stream output)
    {
        if (output == null)
            throw new ArgumentNullException(StringTable.GetString(1246070982));

        // Items are written before no-file entries, in list order, which keeps the leading item at
        // the front of the output.
        foreach (var chunk in chunks)
            chunk.WriteTo(output);

        foreach (var chunk in noFileChunks)
            chunk.WriteTo(output);
    }

    /// <summary>
    /// The new package keeps the source item order, but each item takes the data that the injector
    /// returns for its id. The result starts with an empty no-file list.
    /// </summary>
    public static CompoundPackage Relocate(CompoundPackage source, EntryList injector)
    {
        List<PackageItem> chunks = new List<PackageItem>(source.chunks.Count);
        foreach (PackageItem chunk in source.chunks)
        {
            DataEntry data = injector.FindById(chunk.GetId());
            chunks.Add(PackageItem.WithData(chunk, data));
        }
        return new CompoundPackage(chunks);
    }

    public static CompoundPackage ApplyEncryption(CompoundPackage source, char[] nameChars, char[] keyChars, EncryptionKind encryptiontype, RandomSource version)
    {
        List<PackageItem> chunks = new List<PackageItem>(source.chunks.Count);
        foreach (PackageItem chunk in source.chunks)
        {
            // An item that already reports itself as encrypted is reused unchanged; every other
            // item is replaced by its encrypted copy, built with the same name, key, kind and
            // random source.
            if (chunk.IsEncrypted())
                chunks.Add(chunk);
            else
                chunks.Add(PackageItem.Encrypt(chunk, nameChars, keyChars, encryptiontype, version));
        }

        return new CompoundPackage(chunks, source.noFileChunks);
    }

    /// <summary>
    /// Replaces a particular chunk or adds it and returns a new package.
    /// </summary>
    /// <param name="headerChunk">New chunk to use.</param>
    public static CompoundPackage WithEntry(CompoundPackage source, PackageItem headerChunk)
    {
        // Works on a copy of the item list, so the source package's list is not changed.
        List<PackageItem> chunks = new List<PackageItem>(source.chunks);

        bool found = false;
        bool itemIsScary = false;

        // Every item with a matching id is replaced. The same pass records whether any item
        // already in the list is primary.
        for (int i = 0; i != chunks.Count; i++)
        {
            PackageItem chunkF = chunks[i];

            if (chunkF.GetId() == headerChunk.GetId())
            {
                found = true;
                chunks[i] = headerChunk;
            }

            if (chunkF.IsPrimary())
            {
                itemIsScary = true;
            }
        }

        // A new primary item is inserted at index 0, and an ArgumentException is thrown if a
        // primary item already exists. Any other new item is appended; for example, adding a
        // non-primary item with id 7 to items with ids [1, 2] gives [1, 2, 7].
        if (found == false)
        {
            if (headerChunk.IsPrimary())
            {
                if (itemIsScary)
                    throw new ArgumentException(StringTable.GetString(1246074102));

                chunks.Insert(0, headerChunk);
            }
            else
            {
                chunks.Add(headerChunk);
            }
        }

        return new CompoundPackage(chunks, source.noFileChunks);
    }

    /// <summary>
    /// Returns a package with this chunk removed or null if there is no such chunk.
    /// </summary>
    /// <param name="source">Old object.</param>
    /// <param name="removeHeaderChunk">The chunk to remove.</param>
    public static CompoundPackage WithoutEntry(CompoundPackage source, PackageItem removeHeaderChunk)
    {
        // Copies the list so the source package is left unchanged.
        List<PackageItem> chunks = new List<PackageItem>(source.chunks);
        bool found = false;

        for (int i = 0; i < chunks.Count; i++)
        {
            if (chunks[i].GetId() == removeHeaderChunk.GetId())
            {
                found = true;
                chunks.RemoveAt(i);
            }
        }

        // Returns null, not an unchanged copy, when no item had the given id.
        if (found == false) 
            return null;

        return new CompoundPackage(chunks, source.noFileChunks);
    }        
}
