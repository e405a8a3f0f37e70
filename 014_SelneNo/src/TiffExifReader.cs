/*
 * Reads EXIF data stored in TIFF layout. CreateTiffReader checks the byte order mark and the value
 * 42 and builds a reader at the header. ParseExifData takes the first IFD offset from byte 4 and
 * reads that directory's tags. It decodes the following IFD as a JPEG thumbnail, then follows the
 * EXIF and GPS pointer tags into sub-directories to assemble an ExifData. Every tag block is read
 * by ReadIfdTagBlock, which also normalises floating-point grayscale tags. ReadIfdTagArray adds a
 * per-thread guard against an IFD offset that is re-entered while it is still being read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.Exif;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff.FileManagement;
using SelneNo.FileFormats.Tiff.TiffTagTypes;
using SelneNo.Xmp;

internal sealed class TiffExifReader
{
    /// <summary>
    /// Per-thread stack of IFD offsets being read. TryEnter refuses an offset already on the stack,
    /// so entering 8 and then 8 again returns false. Exit pops the top and drops the instance once
    /// the stack is empty.
    /// </summary>
    private sealed class IfdRecursionGuard
    {
#pragma warning disable 0649
        /// <summary>
        /// ThreadStatic gives each thread its own guard; it is created lazily in GetInstance
        /// because a field initialiser would not run per thread.
        /// </summary>
        [ThreadStatic]
        private static IfdRecursionGuard _tracer;
#pragma warning restore 0649
        ///<summary>
        ///Holds a reference id of a TIFF directory to detect a recursion.
        ///</summary>
        private readonly List<long> _references = new List<long>(50);

        internal static IfdRecursionGuard GetInstance()
        {
            return _tracer ?? (_tracer = new IfdRecursionGuard());
        }

        internal bool TryEnter(long reference)
        {
            if (_references.Contains(reference))
            {
                return false;
            }

            _references.Add(reference);
            return true;
        }

        /// <summary>
        /// Must follow a successful TryEnter. It removes the most recent entry, in
        /// last-in-first-out order.
        /// </summary>
        internal void Exit()
        {
            _references.RemoveAt(_references.Count - 1);
            if (_references.Count == 0)
            {
                _tracer = null;
            }
        }
    }

    /// <summary>
    /// Filled once by the static constructor with ten compressions and sorted by enum value.
    /// GetSupportedCompressions hands out this same list instance to every caller.
    /// </summary>
    private static readonly List<TiffCompressions> WriteCompressions;

    static TiffExifReader()
    {
        WriteCompressions = new List<TiffCompressions>();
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
        GetSupportedCompressions().Sort();
    }

    public static List<TiffCompressions> GetSupportedCompressions()
    {
        return WriteCompressions;
    }

    /// <summary>
    /// Returns null when fewer than four bytes remain from idx. Both byte order marks are two equal
    /// bytes, so BitConverter reads them the same on any host. An unknown mark throws, because
    /// ParseByteOrder is called with throwing enabled.
    /// </summary>
    public static TiffStreamReader CreateTiffReader(byte[] imageBytes, int idx)
    {
        TiffStreamReader tiffStreamReader = null;
        if ((imageBytes.Length - idx) >= 4)
        {
            short buffByteOrder = BitConverter.ToInt16(imageBytes, idx);
            idx += 2;
            TiffByteOrder tiffByteOrder = ParseByteOrder(buffByteOrder, true);
            if (tiffByteOrder != default(TiffByteOrder))
            {
                short tiffName;
                if (tiffByteOrder == TiffByteOrder.BigEndian)
                {
                    tiffName = BigEndianConverter.ReadBigEndianInt16(imageBytes, idx);
                }
                else
                {
                    tiffName = BitConverter.ToInt16(imageBytes, idx);
                }
                // The TIFF identifier 42 must follow, read in the detected byte order; anything
                // else fails the load.
                if (tiffName != 42)
                {
                    throw new ImageLoadException(StringTable.GetString(1522792448));
                }
                else
                {
                    // Steps back to the byte order mark, so the reader covers the header and the
                    // rest of the buffer.
                    idx -= 2;
                    tiffStreamReader = TiffStreamFactory.GetTiffReader(imageBytes, idx, imageBytes.Length - idx, tiffByteOrder, false);
                }
            }
        }

        return tiffStreamReader;
    }

    /// <summary>
    /// With throwing disabled, an unrecognised mark returns the enum's default value.
    /// </summary>
    public static TiffByteOrder ParseByteOrder(short buff, bool throwByException)
    {
        if (buff == 18761)
        {
            return TiffByteOrder.LittleEndian;
        }
        else if (buff == 19789)
        {
            return TiffByteOrder.BigEndian;
        }
        else if (throwByException)
        {
            throw new ImageLoadException(StringTable.GetString(1522792650));
        }

        return default(TiffByteOrder);
    }

    /// <summary>
    /// Detects an offset only while an outer read of it is still running on the same thread.
    /// Sequential reads of one offset are allowed, since Exit pops the entry in finally even when
    /// reading throws.
    /// </summary>
    public static TiffDataType[] ReadIfdTagArray(TiffStreamReader stream, long offSetIFD)
    {
        IfdRecursionGuard tracer = IfdRecursionGuard.GetInstance();
        if (!tracer.TryEnter(offSetIFD)) // Detect reference recursion.
        {
            throw new ArgumentException(StringTable.GetString(1522793318), StringTable.GetString(1522793280));
        }

        try
        {
            return ReadIfdTagBlock(stream, null, offSetIFD).Tags;
        }
        finally
        {
            tracer.Exit();
        }
    }

    /// <summary>
    /// The byte read happens outside the try, so failures there reach the caller.
    /// </summary>
    public static ExifData ReadExifFromStream(Stream streamData, int count)
    {
        byte[] exifBuffer = StreamHelpers2.ReadBytes(streamData, count);
        // Any parse failure is logged and gives null.
        try
        {
            return ParseExifData(exifBuffer);
        }
        catch (Exception e)
        {
            ErrorLogger.Log(e);
            return null;
        }
    }

    /// <summary>
    /// With fewer than four bytes CreateTiffReader returns null and the overload below dereferences
    /// it; through ReadExifFromStream that becomes a logged null result.
    /// </summary>
    public static ExifData ParseExifData(byte[] imgBytes)
    {
        return ParseExifData(CreateTiffReader(imgBytes, 0));
    }

    public static ExifData ParseExifData(TiffStreamReader stream)
    {
        // The first IFD offset sits at byte 4; zero means no directory, and the result is null.
        long offset = 4;
        offset = stream.ReadUInt(offset);
        ExifData exifData = null;
        if (offset <= 0)
        {
            return exifData;
        }
        else
        {
            TiffDataType[] commonTags = ReadIfdTagArray(stream, offset);

            RasterImage thumbImage = null;
            // The next-IFD pointer follows the count field and 12 bytes per entry. An IFD at 8
            // with 10 tags and a 2-byte count field puts it at 8 + 120 + 2 = 130.
            long length = offset + commonTags.Length * 12;
            length = length + stream.SizeOfIfdTagLength;
            int nextOffset = (int)stream.ReadUInt(length);
            // The second IFD is treated as the thumbnail. It is decoded only with Ojpeg
            // compression and a positive data offset and length. A decoding failure is logged and
            // leaves no thumbnail.
            if (nextOffset != 0)
            {
                TiffDataType[] thumbTags = ReadIfdTagArray(stream, nextOffset);
                var jpegCompression = false;
                long offsetT = 0;
                long lenT = 0;
                for (int i = 0; i < thumbTags.Length; ++i)
                {
                    TiffDataType tag = thumbTags[i];
                    ExifProperties id = (ExifProperties)tag.Id;
                    if (id == ExifProperties.Compression)
                    {
                        if (((TiffShortType)tag).Values[0] == (int)TiffCompressions.Ojpeg)
                        {
                            jpegCompression = true;
                        }
                    }
                    else if (id == ExifProperties.JPEGInterchangeFormat)
                    {
                        offsetT = ((TiffLongType)tag).Values[0];
                    }
                    else if (id == ExifProperties.JPEGInterchangeFormatLength)
                    {
                        lenT = ((TiffLongType)tag).Values[0];
                    }
                }

                if (jpegCompression && offsetT > 0 && lenT > 0)
                {
                    byte[] imgBytes = stream.ReadBytes(offsetT, lenT);
                    try
                    {
                        // DisposeStream lets the loaded image take over the MemoryStream.
                        thumbImage = (RasterImage)Image.Load(new MemoryStream(imgBytes),
                        new LoadOptions()
                        {
                            DisposeStream = true
                        });
                    }
                    catch (Exception e1)
                    {
                        ErrorLogger.Log(StringTable.GetString(1522793269));
                        ErrorLogger.Log(e1);
                        thumbImage = null;
                    }
                }
            }

            TiffTagGroups gpsTags = CollectGroupedTags(commonTags, stream, offset, null);

            // True when an EXIF or GPS sub-directory was read, or when a pointer refers back to
            // the first IFD. In that case the tags are not added twice.
            if (gpsTags.HasTags())
            {
                List<TiffDataType> commonTagsList = new List<TiffDataType>(commonTags);
                if (gpsTags.GetCommonTags() != null && gpsTags.GetCommonTags() != commonTags)
                {
                    commonTagsList.AddRange(gpsTags.GetCommonTags());
                }

                exifData = new ExifData()
                {
                    CommonTags = commonTagsList.ToArray(),
                    ExifTags = gpsTags.GetExifTags(),
                    GPSTags = gpsTags.GetGpsTags(),
                    Thumbnail = thumbImage,
                };
            }
            else if (commonTags.Length > 0)
            {
                exifData = new ExifData()
                {
                    CommonTags = commonTags,
                    Thumbnail = thumbImage,
                };
            }

            if (exifData != null)
            {
                exifData.IsBigEndian = (stream is TiffBigEndianStreamReader);
            }

            return exifData;
        }
    }

    /// <summary>
    /// Scans from the last tag back, and the first match decides. The tag needs exactly one
    /// TiffLongType value, and an offset past the stream end gives null. An offset equal to the
    /// current IFD returns commonTags itself instead of reading it again. Any other offset is read
    /// directly, without the recursion guard.
    /// </summary>
    public static TiffDataType[] FindSubIfd(TiffDataType[] commonTags, TiffStreamReader stream, long thisOffSet, ushort gidBygID, LoadOptions loadOptions)
    {
        TiffDataType[] exifTags = null;
        for (int i = commonTags.Length - 1; i >= 0; i--)
        {
            if (commonTags[i].Id == gidBygID)
            {
                TiffDataType dataType = commonTags[i];
                if (dataType.Count != 1 || dataType.GetType() != typeof(TiffLongType))
                {
                    break;
                }

                long nextOffSet = ((uint[])commonTags[i].Value)[0];
                if (nextOffSet > stream.Length)
                {
                    break;
                }
                else if (nextOffSet == thisOffSet)
                {
                    exifTags = commonTags;
                    break;
                }

                exifTags = ReadIfdTagBlock(stream, loadOptions, nextOffSet).Tags;
                break;
            }
        }

        return exifTags;
    }

    /// <summary>
    /// The last tag with id 700 wins, and its array value is taken as bytes. Up to
    /// GetAdditionalDataSize(4) bytes are copied into a new buffer, so a 10-byte value with length
    /// 16 gets 6 trailing zero bytes.
    /// </summary>
    public static XmpPacketWrapper ExtractXmp(TiffDataType[] tags)
    {
        TiffDataType xmlTag = null;
        foreach (TiffDataType tag in tags)
        {
            if (tag.Id == 700)
            {
                xmlTag = tag;
            }
        }

        {
            XmpPacketWrapper xmpPacket = null;
            if (xmlTag != null && xmlTag.Value != null && xmlTag.Value is Array)
            {
                byte[] bytes = (byte[])xmlTag.Value;
                int len = (int)xmlTag.GetAdditionalDataSize(4);
                byte[] data = new byte[len];
                Array.Copy(bytes, 0, data, 0, Math.Min(bytes.Length, len));
                XmpPacketReader2 parser = new XmpPacketReader2(data, false);
                xmpPacket = parser.GetXmpPacket();
            }

            return xmpPacket;
        }
    }

    /// <summary>
    /// Ids 34665 and 34853 lead to the EXIF and GPS groups respectively. A pointer back to the
    /// current IFD lands in the common tags instead.
    /// </summary>
    public static TiffTagGroups CollectGroupedTags(TiffDataType[] commonTags, TiffStreamReader stream, long thisOffSet, LoadOptions loadOptions)
    {
        TiffTagGroups tagGroup = new TiffTagGroups();

        TiffDataType[] exifTags = FindSubIfd(commonTags, stream, thisOffSet, 34665, loadOptions);
        if (exifTags != null)
        {
            if (exifTags == commonTags)
            {
                tagGroup.SetCommonTags(exifTags);
            }
            else
            {
                tagGroup.SetExifTags(exifTags);
            }
        }

        TiffDataType[] gpsTags = FindSubIfd(commonTags, stream, thisOffSet, 34853, loadOptions);
        if (gpsTags != null)
        {
            if (gpsTags == commonTags)
            {
                tagGroup.SetCommonTags(gpsTags);
            }
            else
            {
                tagGroup.SetGpsTags(gpsTags);
            }
        }

        return tagGroup;
    }

    /// <summary>
    /// Reads a collection of TIFF tags located at the specified offset.
    /// </summary>
    /// <param name="stream">The TIFF stream.</param>
    /// <param name="loadOptions">The TIFF load options.</param>
    /// <param name="offset">The offset of TIFF tags collection.</param>
    /// <returns>A collection of TIFF tags.</returns>
    public static TiffIfdContent ReadIfdTagBlock(TiffStreamReader stream, LoadOptions loadOptions, long offset)
    {
        // Entries start after the count field, stream.TagSize apart. With recovery enabled, an
        // InvalidDataException cuts the result down to the tags read so far, while TagCount keeps
        // the declared count. Any other error is rethrown.
        long count = stream.ReadUInt16EntryCount(offset);
        offset += stream.SizeOfIfdTagLength;

        var readTiffDataTypes = new TiffDataType[count];
        for (int i = 0; i < count; i++)
        {
            try
            {
                readTiffDataTypes[i] = TiffDataType.ReadTag(stream, offset);
            }
            catch (Exception e)
            {
                if (e is InvalidDataException && loadOptions != null && loadOptions.DataRecoveryMode != DataRecoveryMode.Disabled)
                {
                    TiffDataType[] temp = new TiffDataType[i];
                    Array.Copy(readTiffDataTypes, temp, i);
                    readTiffDataTypes = temp;
                    break;
                }

                throw;
            }

            offset += stream.TagSize;
        }

        TiffIfdContent group = new TiffIfdContent
        {
            TagCount = count,
            Tags = readTiffDataTypes
        };

        FixSimpleBW(group);

        return group;
    }

    /// <summary>
    /// For MinIsWhite or MinIsBlack images with floating-point samples, SamplesPerPixel is set to 1
    /// and BitsPerSample and SampleFormat are cut to their first value, so [32,32,32] becomes [32].
    /// A missing tag reads as 0, which skips the change.
    /// </summary>
    private static void FixSimpleBW(TiffIfdContent group)
    {
        TiffTagLookup indexer = new TiffTagLookup(group.Tags);
        TiffPhotometrics photometric = (TiffPhotometrics)indexer.GetShortTagValue(TiffTags.Photometric);
        TiffSampleFormats sampleFormat = (TiffSampleFormats)indexer.GetShortTagValue(TiffTags.SampleFormat);
        if (photometric == TiffPhotometrics.MinIsWhite || photometric == TiffPhotometrics.MinIsBlack)
        {
            if (sampleFormat == TiffSampleFormats.IeeeFp)
            {
                TiffShortType tagSamplesPerPixel = indexer.FindShortTag(TiffTags.SamplesPerPixel);
                if (tagSamplesPerPixel != null)
                {
                    ushort[] vSamplesPerPixel = tagSamplesPerPixel.Values;
                    if (vSamplesPerPixel[0] != 1)
                    {
                        vSamplesPerPixel[0] = 1;
                    }
                }

                indexer.TrimSampleValues(TiffTags.BitsPerSample);
                indexer.TrimSampleValues(TiffTags.SampleFormat);
            }
        }
    }

    /// <summary>
    /// Finds the first short-typed tag with a given id. FindShortTag stores the id in _id for the
    /// MatchesTag predicate, so a tag with the right id but another type is passed over.
    /// </summary>
    internal sealed class TiffTagLookup
    {
        private readonly TiffDataType[] _tags;
        private ushort _id;

        internal TiffTagLookup(TiffDataType[] tags)
        {
            _tags = tags;
        }

        public bool MatchesTag(TiffDataType tag)
        {
            return tag.Id == _id && tag is TiffShortType;
        }

        /// <summary>
        /// A missing tag and an empty value array both give 0, so 0 cannot be told apart from
        /// absence.
        /// </summary>
        internal ushort GetShortTagValue(TiffTags id)
        {
            TiffShortType type = FindShortTag(id);
            if (type != null)
            {
                ushort[] values = type.Values;
                if (values.Length != 0)
                {
                    return values[0];
                }

                return 0;
            }

            return 0;
        }

        internal TiffShortType FindShortTag(TiffTags id)
        {
            _id = (ushort)id;
            int tagIndex = Array.FindIndex(_tags, this.MatchesTag);
            if (tagIndex >= 0)
            {
                return ((TiffShortType)_tags[tagIndex]);
            }

            return null;
        }

        /// <summary>
        /// Array.Resize creates a new array, so it is assigned back to the tag.
        /// </summary>
        internal void TrimSampleValues(TiffTags id)
        {
            TiffShortType tag = FindShortTag(id);
            if (tag != null)
            {
                ushort[] values = tag.Values;
                if (values.Length > 1)
                {
                    Array.Resize(ref values, 1);
                    tag.Values = values;
                }
            }
        }
    }

    /// <summary>
    /// Groups the tag arrays found through sub-IFD pointers; a null array means that group was not
    /// found.
    /// </summary>
    internal sealed class TiffTagGroups
    {
        private TiffDataType[] _commonTags;
        private TiffDataType[] _exifTags;
        private TiffDataType[] _gpsTags;

        public TiffDataType[] GetCommonTags()
        {
            return _commonTags;
        }

        public void SetCommonTags(TiffDataType[] value)
        {
            _commonTags = value;
        }

        public TiffDataType[] GetExifTags()
        {
            return _exifTags;
        }

        public void SetExifTags(TiffDataType[] value)
        {
            _exifTags = value;
        }

        public TiffDataType[] GetGpsTags()
        {
            return _gpsTags;
        }

        public void SetGpsTags(TiffDataType[] value)
        {
            _gpsTags = value;
        }

        public bool HasTags()
        {
            return GetCommonTags() != null || GetExifTags() != null || GetGpsTags() != null;
        }
    }

    /// <summary>
    /// Tags can be shorter than TagCount when recovery truncated the block.
    /// </summary>
    internal struct TiffIfdContent
    {
        public TiffDataType[] Tags;
        public long TagCount;
    }
}
