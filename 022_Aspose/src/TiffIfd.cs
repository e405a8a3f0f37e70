/*
 * Builds and writes one TIFF image file directory. The constructor merges main, Exif, GPS and ICC
 * profile tags into one sorted list, folding Exif and GPS tags into nested sub-directory entries.
 * WriteIfd then writes the entry count, the 12-byte entries and the next-directory offset, and
 * finally each tag's out-of-line data from an aligned offset. Data offsets are assigned in the
 * same list order used to write the data.
 */
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;
using System;
using System.Collections.Generic;
using Aspose.PSD.FileFormats.Tiff;
using Aspose.PSD.ImageOptions;

internal sealed class TiffIfd
{
    public TiffIfd(TiffDataType[] mainTags, TiffDataType[] exifTags, TiffDataType[] gpsTags, TiffDataType[] iccProfileTags)
    {
        this.m_allTags = new List<TiffDataType>(mainTags);

        //remove tags that will be replaced with node
        foreach (TiffDataType tag in mainTags)
        {
            // Drops entries with the standard Exif IFD (34665), GPS IFD (34853) and XMP (700) ids;
            // Exif and GPS come back below as sub-directory pointers when their lists are
            // non-empty.
            if (tag.Id == 34665 || tag.Id == 34853 || tag.Id == 700)
                m_allTags.Remove(tag);
        }

        //replace tags with node
        if (exifTags != null && exifTags.Length > 0)
            m_allTags.Add(new SubIfdPointer(exifTags, 34665));

        if (gpsTags != null && gpsTags.Length > 0)
            m_allTags.Add(new SubIfdPointer(gpsTags, 34853));

        if (iccProfileTags != null && iccProfileTags.Length > 0)
        {
            foreach (TiffDataType tag in iccProfileTags)
                m_allTags.Add(tag);
        }

        // Sorts by the tags' own ordering, which fixes the order in which entries and data are
        // written.
        m_allTags.Sort();
    }

    public int ValidTagCount()
    {
        return TiffOptionsUtils.GetValidTagsCount(m_allTags.ToArray());
    }

    public static void WriteHeader(TiffStreamWriter writer)
    {
        TiffByteOrder bo = TiffByteOrder.LittleEndian;
        if (writer is TiffStreamDataWriter)
            bo = TiffByteOrder.BigEndian;

        writer.WriteSShort((short)bo);
        writer.WriteSShort(42); //Magic number

        // The header is a 2-byte byte order, the 2-byte magic and this 4-byte offset, so the first
        // directory is placed right after it, at byte 8 when the header starts at 0.
        long tagsOffset = writer.Position + 4;
        writer.WriteULong((uint)tagsOffset);
    }
    /// <summary>
    /// Replaces the first entry with a matching id; a tag whose id is absent is not added.
    /// </summary>
    public void ReplaceTags(TiffDataType[] tags)
    {
        foreach (TiffDataType curTag in tags)
        {
            for (int i = 0; i < this.m_allTags.Count; i++)
            {
                if (m_allTags[i].Id == curTag.Id)
                {
                    m_allTags[i] = curTag;
                    break;
                }
            }
        }
    }

    public long GetIfdSize()
    {
        long validTagsCount = this.ValidTagCount();
        // A 2-byte count plus 12 bytes per valid entry plus the 4-byte next offset, so 10 valid
        // tags give 126 bytes; out-of-line data is not included.
        long tagsBlockLength = validTagsCount * 12 + 2;
        long padding = 4;
        long val1 = tagsBlockLength + padding;
        return val1;
    }

    public void WriteIfd(TiffStreamWriter writer, long startOffset, bool writeOnlyTags)
    {
        // Rounds startOffset up to a multiple of 4: 13 has remainder 1 and difference 3, so it
        // becomes 16, while 12 stays 12.
        long unalignedOffset = startOffset % 4;
        long dif = 4 - unalignedOffset;
        if (dif != 4)
            startOffset += dif;

        int tagsCount = ValidTagCount();
        writer.WriteUShort((ushort)tagsCount);

        TiffDataType[] tags = m_allTags.ToArray();
        long val2 = WriteTags(writer, tags, startOffset);

        // The next-directory offset is the end of this directory's data as WriteTags computed it,
        // or 0 when only tags are written.
        writer.WriteULong(writeOnlyTags ? 0 : (uint)val2); //write next IFD offset

        // Jumps to the aligned data start so each tag's data lands at the offset its entry
        // recorded.
        writer.Position = startOffset;
        WriteTagsData(writer, tags);
    }

    #region Write Specialization

    private static
    long WriteTags(TiffStreamWriter writer, TiffDataType[] tags, long startOffset)
    {
        foreach (TiffDataType tag in tags)
        {
            // Null, invalid and TiffTypedValue tags are skipped both here and in WriteTagsData,
            // which keeps offsets and data in step.
            if (tag == null || !tag.IsValid || tag is TiffTypedValue)
                continue;

            tag.WriteTag(writer, startOffset);
            startOffset += tag.AlignedDataSize;
        }

        return startOffset;
    }
    private static void WriteTagsData(TiffStreamWriter writer, TiffDataType[] tags)
    {
        foreach (TiffDataType tag in tags)
        {
            if (tag == null || !tag.IsValid || tag is TiffTypedValue)
                continue;

            long offset = tag.WriteAdditionalData(writer);
            // Pads to a 4-byte boundary from the value WriteAdditionalData returns: 6 gives 2 zero
            // bytes, and 8 gives none.
            long padding = 4 - offset % 4;
            if (padding != 4)
            {
                writer.Write(new byte[padding]);
            }
        }
    }

    #endregion
    #region Internal Classes

    private sealed class SubIfdPointer : TiffDataType
    {
        private readonly TiffDataType[] m_tags;
        private readonly uint m_dataSize;
        private uint m_count;

        public SubIfdPointer(TiffDataType[] tags, ushort tagId)
            : base(tagId)
        {
            this.m_tags = tags;
            uint size = 0;
            foreach (TiffDataType tag in m_tags)
            {
                if (tag == null || !tag.IsValid || tag is TiffTypedValue)
                    continue;
                size += tag.AlignedDataSize;
                m_count++;
            }
            // The size covers the entries' data plus 12 bytes per entry, then the 2-byte count and
            // the 4-byte end of IFD.
            size += (uint)(12 * m_count);

            // With 3 valid tags of aligned sizes 0, 8 and 4, the size is 12 plus 36 plus 6, which
            // is 54; with no valid tags it stays 0.
            if (size > 0)
                size += 6; //count and end of IFD

            this.m_dataSize = size;
        }

        public override uint Count
        {
            get
            {
                return 1;
            }
        }
        public override TiffDataTypes TagType
        {
            get
            {
                return TiffDataTypes.Long;
            }
        }
        public override uint DataSize
        {
            get
            {
                return this.m_dataSize;
            }
        }

        public override long WriteAdditionalData(TiffStreamWriter writer)
        {
            writer.WriteUShort((ushort)m_count);
            // Sub-directory data begins after the 2-byte count, 12 bytes per entry and the 4-byte
            // NextIFD offset.
            long startOffset = writer.Position + (12 * this.m_count) + 4;
            WriteTags(writer, m_tags, startOffset);

            writer.WriteULong(0); //NextIFD offset

            WriteTagsData(writer, m_tags);

            // Zero bytes fill the gap between the raw size and AlignedDataSize, and that aligned
            // size is returned.
            long val3 = AlignedDataSize;
            long padding = val3 - this.m_dataSize;
            if (padding > 0)
                writer.Write(new byte[padding]);

            return val3;
        }

        protected override void WriteTagValueOrOffset(TiffStreamWriter writer, long offset)
        {
            writer.WriteULong((uint)offset);
        }
    }

    #endregion

    private readonly List<TiffDataType> m_allTags;
}
