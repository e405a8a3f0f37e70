/*
 * Reads TIFF-structured metadata (Exif blocks and TIFF image file directories) and separately
 * identifies and loads EPS files by their leading bytes. For Exif, ParseExifBytes builds a
 * byte-order-aware reader with CreateTiffReader, then ParseExif follows the first IFD, the
 * optional next IFD that may hold a JPEG thumbnail, and the Exif and GPS sub-IFDs reached through
 * pointer tags. Every IFD is decoded by ReadIfd, which honours LoadOptions.DataRecoveryMode and
 * then rewrites floating-point grayscale tags in place. ReadTagArray wraps ReadIfd with a
 * per-thread record of the IFD offsets currently being read, so an offset that is already being
 * read makes it throw. EpsImageLoader2 compares the stream start against two signatures to choose
 * the EPS variant.
 */
using SelneNo;
using SelneNo.Exif;
using SelneNo.FileFormats.Eps.Consts;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff.FileManagement;
using SelneNo.FileFormats.Tiff.TiffTagTypes;
using SelneNo.Xmp;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Holds the list of supported compressions, built once and sorted, and the static helpers that
/// turn raw TIFF bytes into tag arrays and ExifData.
/// </summary>
internal sealed class TiffMetadataReader
{
    private static readonly List<TiffCompressions> supportedCompressions;
    static TiffMetadataReader()
    {
        supportedCompressions = new List<TiffCompressions>();
        GetSupportedCompressions().Add(TiffCompressions.None);
        GetSupportedCompressions().Add(TiffCompressions.Ccitt3);
        GetSupportedCompressions().Add(TiffCompressions.Ccitt4);
        GetSupportedCompressions().Add(TiffCompressions.CcittRle);
        GetSupportedCompressions().Add(TiffCompressions.Ojpeg);
        GetSupportedCompressions().Add(TiffCompressions.Jpeg);
        GetSupportedCompressions().Add(TiffCompressions.Deflate);
        GetSupportedCompressions().Add(TiffCompressions.Lzw);
        GetSupportedCompressions().Add(TiffCompressions.AdobeDeflate);
        GetSupportedCompressions().Add(TiffCompressions.Packbits);
        GetSupportedCompressions().Sort();
    }

    public static List<TiffCompressions> GetSupportedCompressions()
    {
        return supportedCompressions;
    }

    /// <summary>
    /// Returns null when fewer than four bytes follow offset, since the two-byte byte-order mark
    /// and the two-byte value 42 cannot both be present. The mark is read with BitConverter, so its
    /// value depends on the host byte order, while the second field is read in the detected order.
    /// After the check, offset is moved back two bytes so the reader starts at the byte-order mark,
    /// at the start of the TIFF header.
    /// </summary>
    public static TiffStreamReader CreateTiffReader(byte[] data, int offset)
    {
        TiffStreamReader reader = null;
        if (data.Length - offset >= 4)
        {
            short byteOrderMark = BitConverter.ToInt16(data, offset);
            offset += 2;
            TiffByteOrder byteOrder = DetectByteOrder(byteOrderMark, true);
            if (byteOrder != default(TiffByteOrder))
            {
                if ((byteOrder == TiffByteOrder.BigEndian ? ByteOrderConverter.ReadInt16BigEndian(data, offset) : BitConverter.ToInt16(data, offset)) != 42)
                {
                    throw new SelneNo.CoreExceptions.ImageLoadException(StringDecoder.DecodeString(312909046));
                }
                offset -= 2;
                reader = TiffStreamFactory.GetTiffReader(data, offset, data.Length - offset, byteOrder, false);
            }
        }

        return reader;
    }

    /// <summary>
    /// Maps the header mark to a byte order. Unknown marks throw when throwIfUnknown is set;
    /// otherwise they return default(TiffByteOrder), which callers compare against.
    /// </summary>
    public static TiffByteOrder DetectByteOrder(short byteOrderMark, bool throwIfUnknown)
    {
        if (byteOrderMark == 18761)
        {
            return TiffByteOrder.LittleEndian;
        }

        if (byteOrderMark == 19789)
        {
            return TiffByteOrder.BigEndian;
        }

        if (throwIfUnknown)
        {
            throw new SelneNo.CoreExceptions.ImageLoadException(StringDecoder.DecodeString(312908876));
        }

        return default(TiffByteOrder);
    }
    
    /// <summary>
    /// Uses the thread's IfdVisitTracker as a stack of IFD offsets being read; entering an offset
    /// that is already on it throws instead of reading it again. Exit runs in finally so the stack
    /// stays balanced even when ReadIfd throws.
    /// </summary>
    public static TiffDataType[] ReadTagArray(TiffStreamReader reader, long ifdOffset)
    {
        TiffDataType[] tags = null;
        var tracker = IfdVisitTracker.GetCurrent();
        if (!tracker.TryEnter(ifdOffset))
        {
            throw new ArgumentException(StringDecoder.DecodeString(312908824), StringDecoder.DecodeString(312908854));
        }

        try
        {
            tags = ReadIfd(reader, null, ifdOffset).Tags;
        }
        finally
        {
            tracker.Exit();
        }

        return tags;
    }

    /// <summary>
    /// Reads length bytes from the stream first; only parsing is guarded, so any exception while
    /// parsing is logged and turned into a null result.
    /// </summary>
    public static ExifData ReadExifFromStream(Stream stream, int length)
    {
        ExifData exifData = null;
        byte[] buffer = StreamHelpers2.ReadBytes(stream, length);
        try
        {
            exifData = ParseExifBytes(buffer);
        }
        catch (Exception ex)
        {
            ErrorLogger.Log(ex);
            exifData = null;
        }

        return exifData;
    }

    public static ExifData ParseExifBytes(byte[] data)
    {
        return ParseExif(CreateTiffReader(data, 0));
    }
    
    /// <summary>
    /// The first-IFD offset sits at byte 4 of the header; zero means no directories and gives null.
    /// </summary>
    public static ExifData ParseExif(TiffStreamReader reader)
    {
        long firstIfdOffset = reader.ReadUInt(4L);
        ExifData exifData = null;
        if (firstIfdOffset <= 0)
        {
            return exifData;
        }

        TiffDataType[] firstIfdTags = ReadTagArray(reader, firstIfdOffset);
        int index;
        TiffDataType tag;
        long thumbnailOffset = 0L;
        long thumbnailLength = 0L;
        RasterImage thumbnail = null;
        // The next-IFD pointer follows the count field and the 12-byte entries: a first IFD at 8
        // with 10 entries and a 2-byte count gives 8 + 120 + 2 = 130.
        long nextIfdPointerOffset = firstIfdOffset + (firstIfdTags.Length * 12) + reader.SizeOfIfdTagLength;
        int nextIfdOffset = (int)reader.ReadUInt(nextIfdPointerOffset);
        if (nextIfdOffset != 0)
        {
            TiffDataType[] thumbnailTags = ReadTagArray(reader, nextIfdOffset);
            bool isJpegThumbnail = false;
            // A thumbnail is taken only when this second IFD marks Ojpeg compression and gives a
            // positive offset and length; if several entries share an id, the last one seen wins.
            for (index = 0; index < thumbnailTags.Length; index++)
            {
                tag = thumbnailTags[index];
                switch ((ExifProperties)tag.Id)
                {
                    case ExifProperties.Compression:
                        if (((TiffShortType)tag).Values[0] == (ushort)TiffCompressions.Ojpeg)
                        {
                            isJpegThumbnail = true;
                        }

                        break;

                    case ExifProperties.JPEGInterchangeFormat:
                        thumbnailOffset = ((TiffLongType)tag).Values[0];
                        break;

                    case ExifProperties.JPEGInterchangeFormatLength:
                        thumbnailLength = ((TiffLongType)tag).Values[0];
                        break;
                }
            }

            if (isJpegThumbnail && thumbnailOffset > 0 && thumbnailLength > 0)
            {
                byte[] thumbnailData = reader.ReadBytes(thumbnailOffset, thumbnailLength);
                try
                {
                    // A thumbnail that fails to decode is logged and left null, so the rest of the
                    // Exif data is still returned.
                    thumbnail = (RasterImage)Image.Load(new MemoryStream(thumbnailData), new LoadOptions() { DisposeStream = true });
                }
                catch (Exception ex)
                {
                    ErrorLogger.Log(StringDecoder.DecodeString(312909773));
                    ErrorLogger.Log(ex);
                    thumbnail = null;
                }
            }
        }

        ExifTagGroups groups = CollectExifGroups(firstIfdTags, reader, firstIfdOffset, null);
        if (groups.HasAnyTags())
        {
            List<TiffDataType> commonTags = new List<TiffDataType>(firstIfdTags);
            // CommonTags equals firstIfdTags when a pointer tag points back at the first IFD
            // itself; the reference check stops those tags being added twice.
            if (groups.CommonTags() != null && groups.CommonTags() != firstIfdTags)
            {
                commonTags.AddRange(groups.CommonTags());
            }

            exifData = new ExifData()
            {
                CommonTags = commonTags.ToArray(),
                ExifTags = groups.ExifTags(),
                GPSTags = groups.GpsTags(),
                Thumbnail = thumbnail
            };
        }
        else if (firstIfdTags.Length != 0)
        {
            exifData = new ExifData()
            {
                CommonTags = firstIfdTags,
                Thumbnail = thumbnail
            };
        }

        if (exifData != null)
        {
            // Endianness is inferred from the concrete reader type CreateTiffReader produced.
            exifData.IsBigEndian = reader is TiffBigEndianStreamReader;
        }

        return exifData;
    }

    /// <summary>
    /// Scans from the last tag backwards and acts only on the first match found, so a later
    /// duplicate pointer wins. The pointer must be a single TiffLongType value no larger than the
    /// stream length, or the result is null. A pointer to the current IFD returns the same array
    /// instance, which CollectExifGroups detects by reference.
    /// </summary>
    public static TiffDataType[] FindAndLoadSubIfd(TiffDataType[] tags, TiffStreamReader reader, long currentIfdOffset, ushort pointerTagId, LoadOptions loadOptions)
    {
        TiffDataType[] result = null;
        for (int index = tags.Length - 1; index >= 0; index--)
        {
            if (tags[index].Id == pointerTagId)
            {
                TiffDataType pointerTag = tags[index];
                if (pointerTag.Count != 1 || pointerTag.GetType() != typeof(TiffLongType))
                {
                    break;
                }

                long subIfdOffset = ((uint[])tags[index].Value)[0];
                if (subIfdOffset > reader.Length)
                {
                    break;
                }

                if (subIfdOffset == currentIfdOffset)
                {
                    result = tags;
                }
                else
                {
                    result = ReadIfd(reader, loadOptions, subIfdOffset).Tags;
                }

                break;
            }
        }

        return result;
    }

    /// <summary>
    /// The foreach keeps the last tag with id 700. Its bytes are copied into a buffer sized by
    /// GetAdditionalDataSize(4): shorter data leaves zero bytes at the end and longer data is cut
    /// to that size before parsing.
    /// </summary>
    public static XmpPacketWrapper ExtractXmpPacket(TiffDataType[] tags)
    {
        TiffDataType xmpTag = null;
        foreach (TiffDataType tag in tags)
        {
            if (tag.Id == 700)
            {
                xmpTag = tag;
            }
        }

        XmpPacketWrapper packet = null;
        if (xmpTag != null && xmpTag.Value != null && xmpTag.Value is Array)
        {
            byte[] rawData = (byte[])xmpTag.Value;
            int size = (int)xmpTag.GetAdditionalDataSize(4);
            byte[] xmpData = new byte[size];
            Array.Copy(rawData, 0, xmpData, 0, Math.Min(rawData.Length, size));
            XmpPacketReader xmpReader = new XmpPacketReader(xmpData, false);
            packet = xmpReader.GetXmpPacketWrapper();
        }

        return packet;
    }

    /// <summary>
    /// Each pointer is resolved independently; a sub-IFD that is the same array as the given IFD is
    /// stored as common tags rather than as its own group.
    /// </summary>
    public static ExifTagGroups CollectExifGroups(TiffDataType[] tags, TiffStreamReader reader, long ifdOffset, LoadOptions loadOptions)
    {
        ExifTagGroups groups = new ExifTagGroups();
        TiffDataType[] exifTags = FindAndLoadSubIfd(tags, reader, ifdOffset, 34665, loadOptions);
        if (exifTags != null)
        {
            if (exifTags == tags)
            {
                groups.SetCommonTags(exifTags);
            }
            else
            {
                groups.SetExifTags(exifTags);
            }
        }

        TiffDataType[] gpsTags = FindAndLoadSubIfd(tags, reader, ifdOffset, 34853, loadOptions);
        if (gpsTags != null)
        {
            if (gpsTags == tags)
            {
                groups.SetCommonTags(gpsTags);
            }
            else
            {
                groups.SetGpsTags(gpsTags);
            }
        }

        return groups;
    }

    /// <summary>
    /// The count field is read at offset, and entries start right after it.
    /// </summary>
    public static IfdReadResult ReadIfd(TiffStreamReader reader, LoadOptions loadOptions, long offset)
    {
        long tagCount = reader.ReadIfdTagCount(offset);
        offset += reader.SizeOfIfdTagLength;
        // Caps the count by what fits in the stream: length 200, entries from 10 and 12-byte tags
        // give (200 - 10) / 12 = 15.
        long availableTags = reader.Length > offset ? (reader.Length - offset) / reader.TagSize : 0L;
        long tagsToRead = tagCount;
        // A negative or too-large count throws unless recovery mode is on, in which case it reads
        // 0 or the capped number of entries.
        if (tagCount < 0 || tagCount > availableTags)
        {
            if (loadOptions == null || loadOptions.DataRecoveryMode == 0)
            {
                throw new InvalidDataException("The IFD tag count exceeds the available data.");
            }

            tagsToRead = tagCount < 0 ? 0L : availableTags;
        }

        TiffDataType[] tags = new TiffDataType[tagsToRead];
        for (int index = 0; index < tagsToRead; index++)
        {
            try
            {
                tags[index] = TiffDataType.ReadTag(reader, offset);
            }
            catch (Exception ex)
            {
                // In recovery mode an InvalidDataException keeps only the entries read before the
                // failing one; any other exception, or any failure without recovery, is rethrown.
                if (ex is InvalidDataException
                    && loadOptions != null
                    && loadOptions.DataRecoveryMode != 0)
                {
                    // Skip rest of tags and create tags with only valid tags found.
                    TiffDataType[] validTags = new TiffDataType[index];
                    Array.Copy(tags, validTags, index);
                    tags = validTags;
                    break;
                }

                throw;
            }

            offset += reader.TagSize;
        }

        // TagCount keeps the count stored in the file even when fewer entries were read.
        var result = new IfdReadResult()
        {
            TagCount = tagCount,
            Tags = tags
        };
        NormalizeFloatingPointGrayscaleTags(result);
        return result;
    }
    
    /// <summary>
    /// For IEEE floating-point samples with MinIsBlack or zero photometric (GetTagValue also gives
    /// zero when the tag is missing), sets SamplesPerPixel to 1 and trims BitsPerSample and
    /// SampleFormat to their first value. The tag objects in the IFD are changed in place.
    /// </summary>
    private static void NormalizeFloatingPointGrayscaleTags(IfdReadResult result)
    {
        TiffTagLookup lookup = new TiffTagLookup(result.Tags);
        TiffPhotometrics photometric = (TiffPhotometrics)lookup.GetTagValue(TiffTags.Photometric);
        TiffSampleFormats sampleFormat = (TiffSampleFormats)lookup.GetTagValue(TiffTags.SampleFormat);
        if (photometric == default(TiffPhotometrics) || photometric == TiffPhotometrics.MinIsBlack)
        {
            if (sampleFormat == TiffSampleFormats.IeeeFp)
            {
                TiffShortType samplesPerPixel = lookup.FindTag(TiffTags.SamplesPerPixel);
                if (samplesPerPixel != null)
                {
                    ushort[] values = samplesPerPixel.Values;
                    if (values[0] != 1)
                    {
                        values[0] = 1;
                    }
                }

                lookup.TrimTagValues(TiffTags.BitsPerSample);
                lookup.TrimTagValues(TiffTags.SampleFormat);
            }
        }
    }

    /// <summary>
    /// Finds short-typed tags by id. FindTag stores the wanted id in searchTagId before calling
    /// Array.FindIndex, because the MatchesTagIdShort predicate reads that field; one instance
    /// should not run two searches at once.
    /// </summary>
    internal sealed class TiffTagLookup
    {
        private readonly TiffDataType[] tags;
        private ushort searchTagId;

        internal TiffTagLookup(TiffDataType[] tags)
        {
            this.tags = tags;
        }

        public bool MatchesTagIdShort(TiffDataType tag)
        {
            TiffDataType candidate = tag;
            return candidate.Id == this.searchTagId && candidate is TiffShortType;
        }

        /// <summary>
        /// Gives 0 both for a missing tag and for one with no values, so callers cannot tell these
        /// cases apart.
        /// </summary>
        internal ushort GetTagValue(TiffTags tagId)
        {
            TiffShortType tag = FindTag(tagId);
            if (tag != null)
            {
                ushort[] values = tag.Values;
                if (values.Length == 0)
                {
                    return 0;
                }

                return values[0];
            }

            return 0;
        }

        internal TiffShortType FindTag(TiffTags tagId)
        {
            searchTagId = (ushort)tagId;
            // Returns the first entry whose id matches and whose type is TiffShortType; a same-id
            // entry of another type is skipped.
            int index = Array.FindIndex(tags, MatchesTagIdShort);
            if (index >= 0)
            {
                return (TiffShortType)tags[index];
            }

            return null;
        }

        internal void TrimTagValues(TiffTags tagId)
        {
            TiffShortType tag = FindTag(tagId);
            if (tag != null)
            {
                ushort[] values = tag.Values;
                if (values.Length > 1)
                {
                    // Array.Resize makes a new array, so it must be assigned back to tag.Values
                    // for the tag to change.
                    Array.Resize(ref values, 1);
                    tag.Values = values;
                }
            }
        }
    }

    /// <summary>
    /// Carries the results of CollectExifGroups; each group stays null when its pointer tag is
    /// missing or invalid.
    /// </summary>
    internal sealed class ExifTagGroups
    {
        private TiffDataType[] commonTags;
        private TiffDataType[] exifTags;

        private TiffDataType[] gpsTags;
        public TiffDataType[] CommonTags()
        {
            return commonTags;
        }

        public void SetCommonTags(TiffDataType[] tags)
        {
            commonTags = tags;
        }

        public TiffDataType[] ExifTags()
        {
            return exifTags;
        }

        public void SetExifTags(TiffDataType[] tags)
        {
            exifTags = tags;
        }

        public TiffDataType[] GpsTags()
        {
            return gpsTags;
        }

        public void SetGpsTags(TiffDataType[] tags)
        {
            gpsTags = tags;
        }

        public bool HasAnyTags()
        {
            return CommonTags() != null || ExifTags() != null || GpsTags() != null;
        }
    }
    
    /// <summary>
    /// Per-thread stack of IFD offsets being read, shared by nested ReadTagArray calls on the same
    /// thread.
    /// </summary>
    private sealed class IfdVisitTracker
    {
        [ThreadStatic] private static IfdVisitTracker current;
        private readonly List<long> visitedOffsets = new List<long>(50);

        public IfdVisitTracker()
        {
        }

        /// <summary>
        /// Creates the tracker lazily; Exit sets it back to null once the stack is empty, so a
        /// fresh one is made for the next top-level read.
        /// </summary>
        internal static IfdVisitTracker GetCurrent()
        {
            if (current == null)
            {
                current = new IfdVisitTracker();
            }

            return current;
        }

        /// <summary>
        /// Contains is a linear search, which is cheap for the few IFDs usually nested.
        /// </summary>
        internal bool TryEnter(long offset)
        {
            if (visitedOffsets.Contains(offset))
            {
                return false;
            }

            visitedOffsets.Add(offset);
            return true;
        }

        /// <summary>
        /// Removes the most recent entry, so calls must pair with TryEnter in nested order.
        /// </summary>
        internal void Exit()
        {
            visitedOffsets.RemoveAt(visitedOffsets.Count - 1);
            if (visitedOffsets.Count == 0)
            {
                current = null;
            }
        }
    }

    internal struct IfdReadResult
    {
        public TiffDataType[] Tags;
        public long TagCount;
    }
}

/// <summary>
/// Picks the EPS variant from the leading bytes; Binary is tried first and Interchange second, and
/// a stream matching neither throws NotSupportedException.
/// </summary>
internal sealed class EpsImageLoader2 : IImageLoader
{
    public Image Load(StreamContainer container, LoadOptions loadOptions)
    {
        EpsType epsType;
        if (MatchesSignature(container, KeyValueLookup.PrimaryKeyBytes))
        {
            epsType = EpsType.Binary;
        }
        else if (MatchesSignature(container, KeyValueLookup.SecondaryKeyBytes))
        {
            epsType = EpsType.Interchange;
        }
        else
        {
            throw new NotSupportedException(StringDecoder.DecodeString(312907962));
        }

        var image = EpsFormatHandler.Create(epsType).Load(container.Stream);
        // Recovery mode and license are copied onto the image only when options are given; with
        // null options the image keeps its own defaults.
        if (loadOptions != null)
        {
            image.RecoveryMode = loadOptions.DataRecoveryMode;
            image.SetVentureLicense(loadOptions.VentureLicense);
        }

        return image;
    }
    
    internal static bool IsEpsFile(StreamContainer container)
    {
        return (MatchesSignature(container, KeyValueLookup.PrimaryKeyBytes) || MatchesSignature(container, KeyValueLookup.SecondaryKeyBytes));
    }

    /// <summary>
    /// Rewinds to position 0 and compares byte by byte, stopping at the first mismatch. A container
    /// shorter than the signature, or an empty signature, gives false. Afterwards the position is
    /// left just past the last byte compared.
    /// </summary>
    internal static bool MatchesSignature(StreamContainer container, byte[] signature)
    {
        container.Position = 0;
        bool matches = false;
        int length = signature.Length;
        if (container.Length >= length)
        {
            for (int index = 0; index < length; index++)
            {
                matches = container.ReadByte() == signature[index];
                if (!matches)
                {
                    break;
                }
            }
        }

        return matches;
    }
}
