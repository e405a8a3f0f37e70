// ReSharper disable once CheckNamespace

using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNor.FileFormats.Tiff;
using ZenviNor.FileFormats.Tiff.Enums;
using ZenviNor.FileFormats.Tiff.FileManagement;
using ZenviNor.FileFormats.Tiff.TiffTagTypes;

internal sealed class TiffDirectory
{
    /// <summary>
    /// The tags are kept in the order produced by Sort on TiffDataType, and that is the order in
    /// which the entries are written.
    /// </summary>
    private readonly List<TiffDataType> tags;

    /// <summary>
    /// Copies the main tags, then drops 34665 and 34853 because they are rebuilt below from
    /// exifTags and gpsTags. It also drops 700, and drops 34675 only when excludeIccProfile is set.
    /// The removals act on the copy while the loop reads the original array.
    /// </summary>
    public TiffDirectory(TiffDataType[] mainTags, TiffDataType[] exifTags, TiffDataType[] gpsTags, TiffDataType[] extraTags, bool excludeIccProfile = false)
    {
        tags = new List<TiffDataType>(mainTags);
        foreach (TiffDataType tag in mainTags)
        {
            if (tag.Id == 34665 || tag.Id == 34853 || tag.Id == 700 || (excludeIccProfile && tag.Id == 34675))
            {
                tags.Remove(tag);
            }
        }

        // A null or empty array adds no nested directory tag, so that pointer tag is simply
        // absent.
        if (exifTags != null && exifTags.Length != 0)
        {
            tags.Add(new TiffNestedDirectoryTag(exifTags, 34665));
        }

        if (gpsTags != null && gpsTags.Length != 0)
        {
            tags.Add(new TiffNestedDirectoryTag(gpsTags, 34853));
        }

        if (extraTags != null && extraTags.Length != 0)
        {
            foreach (TiffDataType tag in extraTags)
            {
                tags.Add(tag);
            }
        }

        tags.Sort();
    }

    public int GetEntryCount()
    {
        return TiffValidTypeCounter.CountValidTypes(tags.ToArray());
    }

    /// <summary>
    /// Writes the byte-order mark, the value 42, and the offset of the first directory, which sits
    /// right after this 4-byte field; when writing starts at position 0, the offset written is 8.
    /// </summary>
    public static void WriteTiffHeader(TiffStreamWriter writer)
    {
        TiffByteOrder order = TiffByteOrder.LittleEndian;
        if (writer is TiffDataWriter)
        {
            order = TiffByteOrder.BigEndian;
        }
        writer.WriteSShort((short)order);
        writer.WriteSShort(42);
        long ptrOffset = writer.Position + 4;
        writer.WriteULong((UInt32)ptrOffset);
    }

    /// <summary>
    /// Each replacement takes the place of the first tag with the same Id. A replacement whose Id
    /// is not present is not added.
    /// </summary>
    public void ReplaceTags(TiffDataType[] replacements)
    {
        foreach (TiffDataType dt in replacements)
        {
            for (int i = 0; i < tags.Count; i++)
            {
                if (tags[i].Id == dt.Id)
                {
                    tags[i] = dt;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// The size is 12 bytes per counted entry, 2 for the count and 4 for the next pointer, with no
    /// tag data included; 10 entries give 126.
    /// </summary>
    public long GetDirectorySize()
    {
        return GetEntryCount() * 12L + 2L + 4L;
    }

    public void WriteDirectory(TiffStreamWriter writer, long dataOffset, bool isLast)
    {
        // Rounds dataOffset up to a multiple of 4: 126 gives padding 2 and becomes 128, while 128
        // gives padding 4 and stays unchanged.
        long padding = 4 - dataOffset % 4;
        if (padding != 4)
        {
            dataOffset += padding;
        }

        int count = GetEntryCount();
        writer.WriteUShort((UInt16)count);
        TiffDataType[] dataToWrite = tags.ToArray();
        // The entries point into data that starts at the aligned offset. The returned end offset
        // becomes the next-directory pointer, except in the last directory, which writes 0.
        long nextOffset = WriteTagEntries(writer, dataToWrite, dataOffset);
        writer.WriteULong(isLast ? 0 : (uint)nextOffset);
        writer.Position = dataOffset;
        WriteTagsAdditionalData(writer, dataToWrite);
    }

    /// <summary>
    /// Skips null, invalid and unknown tags, advances the offset by each remaining tag's aligned
    /// data size, and returns the offset just past all of their data.
    /// </summary>
    private static long WriteTagEntries(TiffStreamWriter writer, TiffDataType[] entries, long dataOffset)
    {
        foreach (TiffDataType dt in entries)
        {
            if (!(dt is null) && dt.IsValid && !(dt is TiffUnknownType))
            {
                dt.WriteTag(writer, dataOffset);
                dataOffset += dt.AlignedDataSize;
            }
        }

        return dataOffset;
    }

    private static void WriteTagsAdditionalData(TiffStreamWriter writer, TiffDataType[] entries)
    {
        foreach (TiffDataType dt in entries)
        {
            if (!(dt is null) && dt.IsValid && !(dt is TiffUnknownType))
            {
                long additionalMetaData = dt.WriteAdditionalData(writer);
                // Pads each data block to a 4-byte boundary: 5 bytes get 3 zero bytes, and 8 bytes
                // get none.
                long paddingSize = 4 - additionalMetaData % 4;
                if (paddingSize != 4)
                {
                    writer.Write(new byte[paddingSize]);
                }
            }
        }
    }

    /// <summary>
    /// Represents a sub-directory as a single LONG tag whose value is the sub-directory's offset
    /// and whose data is the whole sub-directory.
    /// </summary>
    private sealed class TiffNestedDirectoryTag : TiffDataType
    {
        private readonly TiffDataType[] entries;
        private readonly UInt32 dataSize;
        private uint validEntryCount;

        public TiffNestedDirectoryTag(TiffDataType[] subIfd, ushort tagId) : base(tagId)
        {
            entries = subIfd;
            uint size = 0;
            foreach (TiffDataType entry in entries)
            {
                if (entry != null && entry.IsValid && !(entry is TiffUnknownType))
                {
                    size += entry.AlignedDataSize;
                    ++validEntryCount;
                }
            }

            // Size is 12 bytes per valid entry plus their data, plus 2 for the count and 4 for the
            // next pointer; an empty directory stays 0.
            size += 12u * validEntryCount;

            if (size > 0)
            {
                size += 6;
            }

            dataSize = size;
        }

        public override UInt32 Count => 1;

        public override TiffDataTypes TagType => TiffDataTypes.Long;

        public override UInt32 DataSize => dataSize;

        public override object Value
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        public override long WriteAdditionalData(TiffStreamWriter writer)
        {
            writer.WriteUShort((UInt16)validEntryCount);
            // Sub-directory data begins after the 2-byte count, the 12-byte entries and the 4-byte
            // next pointer.
            long pos = writer.Position + 12u * validEntryCount + 4L;
            WriteTagEntries(writer, entries, pos);
            // Two zero shorts form a 4-byte next pointer of 0, which ends the sub-directory chain.
            writer.WriteSShort(0);
            writer.WriteSShort(0);

            WriteTagsAdditionalData(writer, entries);

            // Pads from the computed size up to AlignedDataSize, and returns that aligned size for
            // the caller's own padding step.
            ulong size = AlignedDataSize;
            long padding = (long)(size - dataSize);
            if (padding > 0)
            {
                writer.Write(new byte[padding]);
            }
            return (long)size;
        }

        protected override void ReadData(TiffStreamReader reader, long position, long length)
        {
            throw new NotSupportedException();
        }

        protected override void WriteTagValueOrOffset(TiffStreamWriter writer, long dataOffset)
        {
            writer.WriteULong((UInt32)dataOffset);
        }

        protected override TiffDataType CreateInstance()
        {
            throw new NotSupportedException();
        }
    }
}
