/*
 * Reads the image link records that belong to the current reference and attaches a payload to
 * each. Visit finds the vertex-triple record and the entry table among the context's child
 * readers, and picks the table slot matching the current reference. It reads one 20-byte link
 * record for every triple pointing at that slot and chains the links in order. It then scans the
 * slot for a header signature to find where the data area starts. Each link's payload is stored as
 * raw bytes, as a parsed image definition, or as null. GetObjects returns the result, and IsEmpty
 * always returns true.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class ImageDataReader2 : AppInfoWriterBase
{
    private static readonly byte[] imageSignature;
    private ImageLink[] objects;

    public override EntityCode GetAppInfoData()
    {
        return EntityCode.ImageData;
    }

    public override bool IsEmpty()
    {
        return true;
    }

    public ImageLink[] GetObjects()
    {
        return objects;
    }

    private void SetObjects(ImageLink[] value)
    {
        objects = value;
    }

    public override void Visit(ByteStreamReader2 reader, ReferenceReader2.ReaderContext context)
    {
        // Each lookup takes the first child reader whose next reader reports the wanted entity
        // code. If none matches, the record or table stays null and later steps fall back.
        ReferenceReader2 triplesReader = context.GetChildReaders().Find(r => r.GetNextReader().GetAppInfoData() == EntityCode.VertexTriples);
        VertexTripleRecord triples = triplesReader != null ? (VertexTripleRecord)triplesReader.GetNextReader() : null;

        ReferenceReader2 tableReader = context.GetChildReaders().Find(r => r.GetNextReader().GetAppInfoData() == EntityCode.EntryTable);
        EntryTable table = tableReader != null ? (EntryTable)tableReader.GetNextReader() : null;

        ChunkHeader5 currentRef = context.GetCurrentRef();
        // The slot is the entry whose index equals the current reference's A value. It is null
        // when there is no table or no entry matches.
        EntryTable.Slot slot = table != null
            ? Array.Find(table.GetEntries(), entry => entry.GetIndex() == currentRef.GetValueA())
            : null;

        // The slot offset is used only when the slot flags are nonzero and offset plus flags lies
        // before the stream end. Otherwise the reference id is used. Either way, 48 is added. For
        // example, offset 1000, flags 200 and length 5000 give 1048.
        ulong baseOffset = slot != null && slot.GetFlags() > 0u && slot.GetOffset() + slot.GetFlags() < reader.GetLength()
            ? slot.GetOffset()
            : currentRef.GetId();
        baseOffset += 48ul;

        List<ImageLink> links = new List<ImageLink>();
        ImageLink previous = null;
        VertexTripleRecord.VertexIndexTriple[] indexTriples = triples != null ? triples.GetVertices() : new VertexTripleRecord.VertexIndexTriple[0];
        for (int i = 0; i < indexTriples.Length; i++)
        {
            VertexTripleRecord.VertexIndexTriple triple = indexTriples[i];
            // Only triples whose first index is nonzero and equals the slot index produce links.
            // With no slot, no links are read at all.
            if (!triple.IsFirstIndexZero() && slot != null && (long)triple.GetFirstIndex() == slot.GetIndex())
            {
                // The record holds a uint class index, 4 skipped bytes, an 8-byte handle and a
                // uint data offset, 20 bytes in all. The default data start relies on that size.
                reader.Seek(baseOffset + triple.GetSecondIndex());
                uint classIndex = reader.ReadUInt32();
                reader.Skip(4ul);
                ulong linkHandle = reader.ReadUInt64();
                uint dataOffset = reader.ReadUInt32();

                ImageLink link = new ImageLink();
                link.SetClassIndex(classIndex);
                link.SetLinkHandle(linkHandle);
                link.SetDataOffset(dataOffset);

                // Each link points to the one collected after it. The payload loop uses this to
                // cap each payload at the gap to the next link's offset.
                if (previous != null)
                {
                    previous.SetNext(link);
                }
                previous = link;
                links.Add(link);
            }
        }

        // By default the data area begins right after the link records. For example, 3 links give
        // baseOffset + 60.
        ulong dataStart = baseOffset + (uint)(links.Count * 20);
        if (slot != null)
        {
            ulong position = dataStart;
            // The scan stops 15 bytes before the slot's end so the 15-byte read stays inside the
            // slot. It advances one byte per failed attempt.
            while (position < slot.ComputeEnd() - 15ul)
            {
                reader.Seek(position);
                byte[] header = reader.ReadBytes(15ul);
                bool matches = true;
                // Only the first 14 of the 15 bytes are compared. A byte fails only if it differs
                // from both header signatures and, within its length, from the image signature.
                for (int i = 0; i < 14; i++)
                {
                    if (header[i] != BinaryEntityReader2.HeaderSignatureA[i]
                        && header[i] != BinaryEntityReader2.HeaderSignatureB[i]
                        && i < imageSignature.Length
                        && header[i] != imageSignature[i])
                    {
                        matches = false;
                        break;
                    }
                }

                if (!matches)
                {
                    position++;
                }
                else
                {
                    // On a match, the data start moves back four bytes before the header. If
                    // nothing matches, it stays just after the link records.
                    dataStart = position - 4ul;
                    break;
                }
            }
        }

        foreach (ImageLink link in links)
        {
            ulong position = dataStart + link.GetDataOffset();
            // A link whose position lies beyond the stream is skipped and keeps null data.
            if (reader.IsWithinLength(position))
            {
                reader.Seek(position);
                // The limit is the space up to the context position, narrowed to the gap before
                // the next link's offset. For example, offsets 0 and 100 with 500 bytes available
                // give a limit of 100.
                uint available = (uint)(context.GetPosition() - reader.GetPosition());
                long limit = link.GetNext() != null
                    ? Math.Min(link.GetNext().GetDataOffset() - link.GetDataOffset(), available)
                    : available;

                object data = null;
                try
                {
                    uint size = reader.ReadUInt32();
                    // The 4-byte size plus the payload must fit within the limit, so a limit of
                    // 100 allows at most 96 bytes. Failing that, one specific size value means an
                    // image definition, which is also added to the context's entries. Any other
                    // size leaves the data null.
                    if ((long)(size + 4ul) <= limit)
                    {
                        data = reader.ReadBytes(size);
                    }
                    else if (size == 3138415537u)
                    {
                        ImageDefinitionData definition = ReadImageDefinition(reader);
                        context.GetEntries().Add(definition);
                        data = definition;
                    }
                }
                catch
                {
                    // Any exception while reading one payload turns that payload into an empty
                    // byte array, and the loop goes on with the next link.
                    data = new byte[0];
                }

                link.SetData(data);
            }
        }

        SetObjects(links.ToArray());
    }

    /// <summary>
    /// The layout is an 8-byte handle, an entry count, a skipped uint, width, height, 8 skipped
    /// bytes, then one index and size pair per entry. It throws InvalidDataException if the last
    /// byte of those count * 8 bytes lies beyond the stream. A count of zero skips that check and
    /// yields an empty array.
    /// </summary>
    private static ImageDefinitionData ReadImageDefinition(ByteStreamReader2 reader)
    {
        ImageDefinitionData definition = new ImageDefinitionData();
        definition.SetHandle(reader.ReadUInt64());
        definition.SetEntryCount(reader.ReadUInt32());
        reader.ReadUInt32();
        definition.SetRasterWidth(reader.ReadUInt32());
        definition.SetRasterHeight(reader.ReadUInt32());
        reader.Skip(8ul);

        uint entryCount = definition.GetEntryCount();
        if (entryCount > 0u
            && !reader.IsWithinLength((ulong)reader.GetPosition() + (ulong)entryCount * 8ul - 1ul))
        {
            throw new InvalidDataException();
        }

        ImageDefinitionData.ImageDefinitionEntry[] entries = new ImageDefinitionData.ImageDefinitionEntry[(int)entryCount];
        for (int i = 0; i < definition.GetEntryCount(); i++)
        {
            uint index = reader.ReadUInt32();
            uint size = reader.ReadUInt32();
            ImageDefinitionData.ImageDefinitionEntry entry = new ImageDefinitionData.ImageDefinitionEntry();
            entry.SetIndex(index);
            entry.SetSize(size);
            entries[i] = entry;
        }

        definition.SetEntries(entries);
        return definition;
    }

    public sealed class ImageDefinitionData
    {
        private ulong handle;
        private uint entryCount;
        private uint rasterWidth;
        private uint rasterHeight;
        private ImageDefinitionEntry[] entries;

        public ulong GetHandle()
        {
            return handle;
        }

        public void SetHandle(ulong value)
        {
            handle = value;
        }

        public uint GetEntryCount()
        {
            return entryCount;
        }

        public void SetEntryCount(uint value)
        {
            entryCount = value;
        }

        public uint GetRasterWidth()
        {
            return rasterWidth;
        }

        public void SetRasterWidth(uint value)
        {
            rasterWidth = value;
        }

        public uint GetRasterHeight()
        {
            return rasterHeight;
        }

        public void SetRasterHeight(uint value)
        {
            rasterHeight = value;
        }

        public ImageDefinitionEntry[] GetEntries()
        {
            return entries;
        }

        public void SetEntries(ImageDefinitionEntry[] value)
        {
            entries = value;
        }

        public sealed class ImageDefinitionEntry
        {
            private uint index;
            private uint size;
            private byte[] data;
            private byte[] extraData;

            public uint GetIndex()
            {
                return index;
            }

            public void SetIndex(uint value)
            {
                index = value;
            }

            public uint GetSize()
            {
                return size;
            }

            public void SetSize(uint value)
            {
                size = value;
            }

            public byte[] GetData()
            {
                return data;
            }

            public void SetData(byte[] value)
            {
                data = value;
            }

            public byte[] GetExtraData()
            {
                return extraData;
            }

            public void SetExtraData(byte[] value)
            {
                extraData = value;
            }
        }
    }

    /// <summary>
    /// The data field holds a byte array, an ImageDefinitionData or null, depending on which branch
    /// the payload loop in Visit took.
    /// </summary>
    public sealed class ImageLink
    {
        private uint classIndex;
        private ulong linkHandle;
        private uint dataOffset;
        private ImageLink next;
        private object data;

        public uint GetClassIndex()
        {
            return classIndex;
        }

        public void SetClassIndex(uint value)
        {
            classIndex = value;
        }

        public ulong GetLinkHandle()
        {
            return linkHandle;
        }

        public void SetLinkHandle(ulong value)
        {
            linkHandle = value;
        }

        public uint GetDataOffset()
        {
            return dataOffset;
        }

        public void SetDataOffset(uint value)
        {
            dataOffset = value;
        }

        public ImageLink GetNext()
        {
            return next;
        }

        public void SetNext(ImageLink value)
        {
            next = value;
        }

        public object GetData()
        {
            return data;
        }

        public void SetData(object value)
        {
            data = value;
        }
    }
}
