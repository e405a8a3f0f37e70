/*
 * Low-level TIFF reading helpers. The two factory methods check the byte-order mark, and the value
 * 42 after it, before building a TiffStreamReader. The other methods use such a reader to read an
 * IFD's tag table, or take tag arrays and extract Exif and GPS sub-IFDs, an embedded JPEG
 * thumbnail, an XMP packet and JPEG tables. ReadExifData ties these together: it reads the first
 * IFD, reads the next IFD for a thumbnail, then resolves the Exif and GPS sub-IFDs through
 * ReadExifTagSets and ResolveSubIfd. The static constructor fills the list of supported
 * compressions and sorts it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.Exif;
using Aspose.PSD.FileFormats.Tiff;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;
using Aspose.PSD.Xmp;

internal sealed partial class TiffStreamHelper
{
    private static readonly List<TiffCompressions> supportedCompressions;

    static TiffStreamHelper()
    {
        supportedCompressions = new List<TiffCompressions>();
        GetSupportedCompressions().Add(TiffCompressions.Lzw);
        GetSupportedCompressions().Add(TiffCompressions.CcittFax3);
        GetSupportedCompressions().Add(TiffCompressions.CcittRle);
        GetSupportedCompressions().Add(TiffCompressions.CcittFax4);
        GetSupportedCompressions().Add(TiffCompressions.Jpeg);
        GetSupportedCompressions().Add(TiffCompressions.None);
        GetSupportedCompressions().Add(TiffCompressions.Deflate);
        GetSupportedCompressions().Add(TiffCompressions.AdobeDeflate);
        GetSupportedCompressions().Add(TiffCompressions.Ojpeg);
        GetSupportedCompressions().Add(TiffCompressions.Packbits);
        // Sorting uses the enum's underlying values, so the final order does not follow the Add
        // calls.
        GetSupportedCompressions().Sort();
    }

    public TiffStreamHelper()
    {
    }

    public static List<TiffCompressions> GetSupportedCompressions()
    {
        return supportedCompressions;
    }

    public static TiffStreamReader CreateReaderFromBytes(byte[] data, int offset)
    {
        TiffStreamReader reader = null;
        // With fewer than four bytes after offset, the method returns null instead of throwing.
        if (data.Length - offset >= 4)
        {
            // BitConverter reads in the machine's byte order. Both accepted marks are two equal
            // bytes, so the result is the same on any machine.
            short byteOrderMark = BitConverter.ToInt16(data, offset);
            offset += 2;
            TiffByteOrder byteOrder;
            // throwOnError is true here, so an unknown mark throws rather than returning null.
            if (TryGetByteOrder(byteOrderMark, true, out byteOrder))
            {
                short magic;
                if (byteOrder == TiffByteOrder.BigEndian)
                {
                    magic = BigEndianConverter.ReadInt16(data, offset);
                }
                else
                {
                    magic = BitConverter.ToInt16(data, offset);
                }

                // 42 is the TIFF identifier that follows the mark, read in the byte order the mark
                // selected; any other value throws.
                if (magic != 42)
                {
                    throw new ImageLoadException(StringTable.DecodeString(2109672449));
                }

                // Steps back to the mark so the reader covers the whole header. For example,
                // offset 10 in a 100-byte array gives a reader over the 90 bytes from position 10.
                offset -= 2;
                reader = TiffReaderFactory.CreateFromBytes(data, offset, data.Length - offset, byteOrder);
            }
        }

        return reader;
    }

    public static bool TryGetByteOrder(short byteOrderMark, bool throwOnError, out TiffByteOrder byteOrder)
    {
        bool isKnown = true;
        // 18761 (0x4949) selects little-endian and 19789 (0x4D4D) big-endian, the TIFF "II" and
        // "MM" marks.
        if (byteOrderMark == 18761)
        {
            byteOrder = TiffByteOrder.LittleEndian;
        }
        else if (byteOrderMark == 19789)
        {
            byteOrder = TiffByteOrder.BigEndian;
        }
        else
        {
            // An unknown mark returns false with byteOrder at its default, or throws when
            // throwOnError is set.
            byteOrder = default(TiffByteOrder);
            isKnown = false;
            if (throwOnError)
            {
                throw new ImageLoadException(StringTable.DecodeString(2109672526));
            }
        }

        return isKnown;
    }

    public static TiffStreamReader CreateReaderFromStream(StreamContainer container, bool throwOnError)
    {
        byte[] header;
        TiffStreamReader reader = null;
        header = new byte[4];
        short magic;
        bool isValid;
        // The seek and the read happen under the container's lock, so no other user can move the
        // position between them.
        lock (container.SyncRoot)
        {
            container.Seek(0, Aspose.PSD.SeekOrigin.Begin);
            container.Read(header, 0, 4);
        }

        short byteOrderMark = BitConverter.ToInt16(header, 0);
        TiffByteOrder byteOrder;
        if (TryGetByteOrder(byteOrderMark, throwOnError, out byteOrder))
        {
            if (byteOrder == TiffByteOrder.BigEndian)
            {
                magic = BigEndianConverter.ReadInt16(header, 2);
            }
            else
            {
                magic = BitConverter.ToInt16(header, 2);
            }

            isValid = true;
            // With throwOnError false, a wrong identifier returns null, just as an unknown mark
            // does.
            if (magic != 42)
            {
                isValid = false;
                if (throwOnError)
                {
                    throw new ImageLoadException(StringTable.DecodeString(2109670306));
                }
            }

            if (isValid)
            {
                // Rewinds to the start again under the lock before handing the container to the
                // reader, because the header read moved the position.
                lock (container.SyncRoot)
                {
                    container.Seek(0, Aspose.PSD.SeekOrigin.Begin);
                    reader = TiffReaderFactory.CreateFromStream(container, byteOrder);
                }
            }
        }

        return reader;
    }

    public static TiffDataType[] ReadIfdTags(TiffStreamReader reader, long offset)
    {
        // Only the tag array is returned; the declared count is dropped.
        return ReadTagTable(reader, null, offset).tags;
    }

    public static JpegExifData ReadExifData(TiffStreamReader reader)
    {
        JpegExifData exifData;
        // The first IFD's offset is stored at byte 4 of the TIFF header.
        long offset = 4;
        int i;
        TiffDataType[] thumbnailTags;
        TiffDataType[] commonTags;
        TiffStreamHelper.ExifTagSets tagSets;
        RasterImage thumbnail = null;
        offset = reader.ReadULong(offset);
        exifData = null;
        // A zero first-IFD offset means there is nothing to read, and the method returns null.
        if (offset > 0L)
        {
            commonTags = ReadIfdTags(reader, offset);
            TiffDataType[] allTags;
            int nextIfdOffset;
            // Skips the two-byte entry count and twelve bytes per entry to reach the next-IFD
            // link. For example, an IFD at 8 with 10 entries has its link at 8 + 2 + 120 = 130.
            long nextIfdPosition = (long)(offset + ((commonTags.Length * 12) + 2));
            nextIfdOffset = (int)reader.ReadULong(nextIfdPosition);
            // A zero link means there is no second IFD, so no thumbnail is sought.
            if (nextIfdOffset != 0)
            {
                thumbnailTags = ReadIfdTags(reader, nextIfdOffset);
                bool isJpegCompressed = false;
                long thumbnailOffset = 0L;
                long thumbnailLength = 0L;
                for (i = 0; i < thumbnailTags.Length; i++)
                {
                    // Tag 259 is read as the compression; a first value of 6 is treated as JPEG
                    // data.
                    if (thumbnailTags[i].Id == 259)
                    {
                        ShortArrayTag compressionTag = (ShortArrayTag)thumbnailTags[i];
                        if (compressionTag.Values()[0] == 6)
                        {
                            isJpegCompressed = true;
                        }
                    }

                    // Tags 513 and 514 give the thumbnail's byte offset and length; if either
                    // repeats, the last one counts.
                    if (thumbnailTags[i].Id == 513)
                    {
                        LongArrayTiffTag offsetTag = (LongArrayTiffTag)thumbnailTags[i];
                        thumbnailOffset = (long)offsetTag.GetValues()[0];
                    }

                    if (thumbnailTags[i].Id == 514)
                    {
                        LongArrayTiffTag lengthTag = (LongArrayTiffTag)thumbnailTags[i];
                        thumbnailLength = (long)lengthTag.GetValues()[0];
                    }
                }

                // The thumbnail is loaded only when JPEG compression, a nonzero offset and a
                // nonzero length were all found; otherwise Thumbnail stays null.
                if (isJpegCompressed && thumbnailOffset > 0 && thumbnailLength > 0)
                {
                    byte[] thumbnailData = reader.ReadBytes(thumbnailOffset, thumbnailLength);
                    // If Image.Load returns something other than a RasterImage, the cast throws.
                    thumbnail = (RasterImage)Image.Load(new MemoryStream(thumbnailData));
                }
            }

            // offset is the first IFD's position, so a sub-IFD link pointing back at it resolves
            // to commonTags itself.
            tagSets = ReadExifTagSets(commonTags, reader, offset, null);
            if (tagSets.HasTags())
            {
                List<TiffDataType> tagList = new List<TiffDataType>();
                tagList.AddRange(commonTags);
                // The reference check keeps the first IFD's tags from being appended a second
                // time.
                if (tagSets.GetCommonTags() != null && tagSets.GetCommonTags() != commonTags)
                {
                    tagList.AddRange(tagSets.GetCommonTags());
                }

                allTags = tagList.ToArray();
                exifData = new JpegExifData();
                exifData.CommonTags = allTags;
                exifData.ExifTags = tagSets.GetExifTags();
                exifData.GPSTags = tagSets.GetGpsTags();
                exifData.Thumbnail = thumbnail;
            }
            else if (commonTags.Length > 0)
            {
                exifData = new JpegExifData();
                exifData.CommonTags = commonTags;
                exifData.Thumbnail = thumbnail;
            }
        }

        return exifData;
    }

    public static TiffDataType[] ResolveSubIfd(TiffDataType[] tags, TiffStreamReader reader, long currentOffset, ushort tagId, LoadOptions loadOptions)
    {
        TiffDataType[] result = null;
        // Searches from the end, so only the last tag with tagId is examined.
        for (int i = tags.Length - 1; i >= 0; i--)
        {
            if (tags[i].Id == tagId)
            {
                TiffDataType tag = tags[i];
                // The link must be exactly one value in a tag of type LongArrayTiffTag itself, not
                // a subclass; anything else gives null.
                if (tag.Count != 1 || tag.GetType() != typeof(LongArrayTiffTag))
                {
                    break;
                }

                long subIfdOffset = (long)((uint[])tags[i].Value)[0];
                // An offset beyond reader.Length gives null instead of a read attempt.
                if (subIfdOffset > reader.Length)
                {
                    break;
                }

                // A link back to the current IFD returns the same array instead of reading it
                // again, and callers detect this by reference.
                if (subIfdOffset == currentOffset)
                {
                    result = tags;
                    break;
                }

                // Reading with loadOptions lets recovery mode truncate a damaged sub-IFD instead
                // of throwing.
                result = ReadTagTable(reader, loadOptions, subIfdOffset).tags;
                break;
            }
        }

        return result;
    }

    public static XmpPacketWrapper ReadXmpPacket(TiffDataType[] tags)
    {
        TiffDataType xmpTag = null;
        // The scan continues to the end, so the last tag 700 wins.
        for (int i = 0; i < tags.Length; i++)
        {
            TiffDataType tag = tags[i];
            if (tag.Id == 700)
            {
                xmpTag = tag;
            }
        }

        {
            XmpPacketWrapper packet = null;
            // Only an array value is parsed, and the cast then requires it to be a byte array.
            if (xmpTag != null && xmpTag.Value != null && xmpTag.Value is Array)
            {
                Stream stream = new MemoryStream((byte[])xmpTag.Value);
                try
                {
                    BinaryStreamHelper streamHelper = new BinaryStreamHelper(System.Text.Encoding.UTF8);
                    // DataSize bytes are read as UTF-8 text, which XmpPacketReader parses into the
                    // packet.
                    string xml = streamHelper.ReadString(stream, (int)xmpTag.DataSize);
                    XmpPacketReader packetReader = new XmpPacketReader(xml);
                    packet = packetReader.GetPacket();
                }
                finally
                {
                    // Disposed in finally so that a parse error does not leave the stream open.
                    stream.Dispose();
                }
            }

            return packet;
        }
    }

    public static TiffStreamHelper.ExifTagSets ReadExifTagSets(TiffDataType[] tags, TiffStreamReader reader, long offset, LoadOptions loadOptions)
    {
        TiffStreamHelper.ExifTagSets tagSets = new TiffStreamHelper.ExifTagSets();
        TiffDataType[] exifTags = ResolveSubIfd(tags, reader, offset, 34665, loadOptions);
        if (exifTags != null)
        {
            // A sub-IFD that resolved to the input array itself is reported as common tags, not as
            // Exif tags.
            if (exifTags == tags)
            {
                tagSets.SetCommonTags(exifTags);
            }
            else
            {
                tagSets.SetExifTags(exifTags);
            }
        }

        // The GPS lookup runs whether or not the Exif lookup found anything.
        TiffDataType[] gpsTags = ResolveSubIfd(tags, reader, offset, 34853, loadOptions);
        if (gpsTags != null)
        {
            if (gpsTags == tags)
            {
                tagSets.SetCommonTags(gpsTags);
            }
            else
            {
                tagSets.SetGpsTags(gpsTags);
            }
        }

        return tagSets;
    }

    public static TiffStreamHelper.TagTable ReadTagTable(TiffStreamReader reader, LoadOptions loadOptions, long offset)
    {
        // The table starts with a 16-bit entry count, followed by 12-byte entries, which the loop
        // steps through.
        uint count = reader.ReadUShort(offset);
        offset += 2;
        TiffDataType[] tags = new TiffDataType[count];
        for (int i = 0; i < count; i++)
        {
            try
            {
                tags[i] = TiffDataType.ReadTag(reader, offset);
            }
            catch (StreamReadException)
            {
                // On a read error, any recovery mode other than NoRecovery keeps the tags read so
                // far; for example, a failure at entry 5 keeps entries 0–4. With null options or
                // NoRecovery, the exception is rethrown.
                if (loadOptions != null && loadOptions.DataRecoveryMode != DataRecoveryModes.NoRecovery)
                {
                    TiffDataType[] readTags = new TiffDataType[i];
                    Array.Copy(tags, readTags, i);
                    tags = readTags;
                    break;
                }

                throw;
            }

            offset += 12;
        }

        // tagCount keeps the declared count even when recovery shortened tags, so the two can
        // differ.
        return new TiffStreamHelper.TagTable() { tagCount = count, tags = tags };
    }

    public static void ReadJpegTables(TiffDataType[] tags, ref byte[] jpegTables)
    {
        for (int i = 0; i < tags.Length; i++)
        {
            TiffDataType tag = tags[i];
            // Tag 347 supplies the JPEG tables. The first match replaces jpegTables; with no
            // match, the caller's array is left unchanged.
            if (tag.Id == 347)
            {
                jpegTables = (byte[])tag.Value;
                break;
            }
        }
    }

    internal sealed partial class ExifTagSets
    {
        /// <summary>
        /// Filled by ReadExifTagSets; any of the three may stay null when its sub-IFD is absent or
        /// unreadable.
        /// </summary>
        private TiffDataType[] commonTags;
        private TiffDataType[] exifTags;
        private TiffDataType[] gpsTags;

        public ExifTagSets()
        {
        }
    }

    internal struct TagTable
    {
        public TiffDataType[] tags;

        /// <summary>
        /// Count declared in the IFD; it may exceed tags.Length after recovery.
        /// </summary>
        public long tagCount;
    }
}
