/*
 * Opens TIFF data from a byte array or a stream, checking the byte-order mark and the version
 * value 42 before handing the data to TiffStreamFactory, then reads image file directories (IFDs)
 * and the metadata reached from them. ReadMetadata walks the first IFD, an optional second IFD
 * holding a JPEG thumbnail, and the EXIF and GPS sub-IFDs found through ExtractExifAndGpsTags and
 * ReadSubIfd. All of these read entries through the three-argument ReadIfdEntries, which ends
 * every directory read with CorrectPhotometrics rewriting some sample tags in place. The
 * two-argument ReadIfdEntries also records its offset in a per-thread tracker while the read runs,
 * and refuses an offset already in progress on that thread.
 */
using ZenviNor;
using ZenviNor.CadExceptions;
using ZenviNor.FileFormats.Tiff;
using ZenviNor.FileFormats.Tiff.Enums;
using ZenviNor.FileFormats.Tiff.FileManagement;
using ZenviNor.FileFormats.Tiff.TiffTagTypes;
using System;
using System.Collections.Generic;

internal sealed class TiffDataReader
{
    /// <summary>
    /// Shared list of compression schemes, filled once by the static constructor.
    /// GetSupportedCompressions hands out this same instance, so any caller's changes are seen by
    /// every other caller.
    /// </summary>
    private static readonly List<TiffCompressions> _supportedTiffCompressions;

    /// <summary>
    /// Runs once before the type is first used; it adds the ten schemes and sorts them by enum
    /// value, so the list order does not depend on the order of the Add calls.
    /// </summary>
    static TiffDataReader()
    {
        _supportedTiffCompressions = new List<TiffCompressions>();
        GetSupportedCompressions().Add(TiffCompressions.Lzw);
        GetSupportedCompressions().Add(TiffCompressions.Ccitt3);
        GetSupportedCompressions().Add(TiffCompressions.CcittRle);
        GetSupportedCompressions().Add(TiffCompressions.Ccitt4);
        GetSupportedCompressions().Add(TiffCompressions.Jpeg);
        GetSupportedCompressions().Add(TiffCompressions.CompressionNone);
        GetSupportedCompressions().Add(TiffCompressions.DeflateOld);
        GetSupportedCompressions().Add(TiffCompressions.Deflate);
        GetSupportedCompressions().Add(TiffCompressions.JpegOld);
        GetSupportedCompressions().Add(TiffCompressions.PackBits);

        // Sort list of supported compressions
        GetSupportedCompressions().Sort();
    }

    public static List<TiffCompressions> GetSupportedCompressions()
    {
        return _supportedTiffCompressions;
    }

    /// <summary>
    /// Returns null when fewer than 4 bytes remain after offset. Otherwise a bad byte-order mark or
    /// a version other than 42 throws ImageLoadException, so a non-null result always follows a
    /// valid header. Example: a 10-byte array with offset 7 has 3 bytes left and gives null.
    /// </summary>
    public static TiffStreamReader CreateReaderFromBytes(byte[] tiffData, int offset)
    {
        TiffStreamReader tiffDataReader = null;

        if (tiffData.Length - offset >= 4)
        {
            // Each mark is two equal bytes, so this value compares the same whichever byte order
            // BitConverter reads in.
            short orderIndicator = BitConverter.ToInt16(tiffData, offset);
            int testerOffset = offset + 2;
            // Moves past the mark to read the version; the offset is stepped back below.
            offset = testerOffset;

            TiffByteOrder byteOrder;
            // Passing true makes an unknown mark throw rather than return false.
            if (TryGetByteOrder(orderIndicator, true, out byteOrder))
            {
                // first 2 bytes is indication of BIG or Little endian
                // next 2 bytes is always 42 for Tiff
                short tiffVersion;
                if (byteOrder == TiffByteOrder.BigEndian)
                {
                    tiffVersion = BigEndianConverter.ReadInt16BigEndian(tiffData, offset);
                }
                else
                {
                    tiffVersion = BitConverter.ToInt16(tiffData, offset);
                }

                if (tiffVersion != 42)
                {
                    throw new ImageLoadException(ResourceStrings2.GetString(-923749108));
                }

                // Steps back to the mark so the reader's range begins at the byte-order mark, not
                // at the version value.
                offset -= 2;

                tiffDataReader = TiffStreamFactory.CreateReader(tiffData, offset, tiffData.Length - offset, byteOrder);
            }
        }

        return tiffDataReader;
    }

    /// <summary>
    /// Gets tiff byte order is indicated tiff data format
    /// </summary>
    /// <param name="orderIndicator">Byte order indicator</param>
    /// <param name="throwException">Throws exception if order indicator is not mapped to any Tiff byte order</param>
    /// <param name="byteOrder">Tiff byte order</param>
    /// <returns>True of tiff order is mapped to byteorder value; else false.</returns>
    public static bool TryGetByteOrder(short orderIndicator, bool throwException, out TiffByteOrder byteOrder)
    {
        bool result = true;

        // 0x4949 and 0x4D4D are the TIFF little-endian and big-endian marks. Any other value
        // yields the default byte order and false, or throws when throwException is set.
        if (orderIndicator == 0x4949)
        {
            byteOrder = TiffByteOrder.LittleEndian;
        }
        else if (orderIndicator == 0x4D4D)
        {
            byteOrder = TiffByteOrder.BigEndian;
        }
        else
        {
            byteOrder = default(TiffByteOrder);
            result = false;

            if (throwException)
            {
                throw new ImageLoadException(ResourceStrings2.GetString(-923748653));
            }
        }

        return result;
    }

    /// <summary>
    /// Reads the first 4 bytes under SyncRoot, so another user of the same container cannot move
    /// the position between the seek and the read. When throwExceptions is false, a bad mark or
    /// version returns null instead of throwing.
    /// </summary>
    public static TiffStreamReader CreateReaderFromStream(StreamContainer data, bool throwExceptions)
    {
        TiffStreamReader tiffDataReader = null;

        byte[] tiffOrderBuffer = new byte[4];
        lock (data.SyncRoot)
        {
            data.Seek(0, SeekOrigin.Begin);
            data.Read(tiffOrderBuffer, 0, 4);
        }

        // first 2 bytes is indication of BIG or Little endian
        // next 2 bytes is always 42 for Tiff
        TiffByteOrder byteOrder;
        if (TryGetByteOrder(BitConverter.ToInt16(tiffOrderBuffer, 0), throwExceptions, out byteOrder))
        {
            short tiffVersion;
            if (byteOrder == TiffByteOrder.BigEndian)
            {
                tiffVersion = BigEndianConverter.ReadInt16BigEndian(tiffOrderBuffer, 2);
            }
            else
            {
                tiffVersion = BitConverter.ToInt16(tiffOrderBuffer, 2);
            }

            bool result = true;
            if (tiffVersion != 42)
            {
                result = false;
                if (throwExceptions)
                {
                    throw new ImageLoadException(ResourceStrings2.GetString(-923748753));
                }
            }

            if (result)
            {
                // Rewinds again under the lock because the header read left the position at 4, and
                // the reader is created from the start of the stream.
                lock (data.SyncRoot)
                {
                    data.Seek(0, SeekOrigin.Begin);
                    tiffDataReader = TiffStreamFactory.CreateReader(data, byteOrder);
                }
            }
        }

        return tiffDataReader;
    }

    /// <summary>
    /// Reads the tags of the directory at the given offset.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <param name="offset">The offset.</param>
    /// <returns>Tags.</returns>
    public static TiffDataType[] ReadIfdEntries(TiffStreamReader reader, long offset)
    {
        // The tracker is per thread. An offset that is still entered on this thread, meaning a
        // read of that offset is already under way further up the call stack, is rejected with
        // ArgumentException.
        IfdOffsetTracker tracker = IfdOffsetTracker.GetInstance();
        if (!tracker.TryEnter(offset))
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923748810), ResourceStrings2.GetString(-923748844));
        }

        try
        {
            // Passes null load options, so a read error is always rethrown rather than shortening
            // the tag list. The finally block releases the offset even when the read fails.
            return ReadIfdEntries(reader, (EntityAppearance)null, offset).Tags;
        }
        finally
        {
            tracker.Release();
        }
    }

    public static ExifBlockBuilder ReadMetadata(TiffStreamReader reader)
    {
        // Position 4 follows the 2-byte order mark and the 2-byte version. The value stored there
        // is the first IFD's offset, and 0 means there is none, which gives a null result.
        long ifdOffset = 4L;
        RasterCanvas thumbnail = null;
        ifdOffset = reader.ReadULong(ifdOffset);
        ExifBlockBuilder result = null;
        if (ifdOffset > 0L)
        {
            TiffDataType[] tags = ReadIfdEntries(reader, ifdOffset);
            // An IFD holds a 2-byte entry count, then 12 bytes per entry, then the next IFD's
            // offset. Example: an IFD at 8 with 10 tags puts the pointer at 8 + 10*12 + 2 = 130.
            // Tags.Length matches the stored count here because the read above never truncates.
            long nextIfdPointer = ifdOffset + (tags.Length * 12 + 2);
            int nextIfdOffset = (int)reader.ReadULong(nextIfdPointer);
            // A non-zero next offset is read as a thumbnail IFD. Only a JPEG-compressed one with a
            // usable offset and length is decoded.
            if (nextIfdOffset != 0)
            {
                TiffDataType[] thumbnailTags = ReadIfdEntries(reader, (long)nextIfdOffset);
                bool isJpeg = false;
                long jpegOffset = 0L;
                long jpegLength = 0L;
                for (int i = 0; i < thumbnailTags.Length; i++)
                {
                    // compression tag with JPEG compression
                    if (thumbnailTags[i].Id == 259 && ((TiffShortType)thumbnailTags[i]).Values[0] == 6)
                    {
                        isJpeg = true;
                    }

                    // Tags 513 and 514 supply jpegOffset and jpegLength from their first value. A
                    // later duplicate overwrites an earlier one.
                    if (thumbnailTags[i].Id == 513)
                    {
                        jpegOffset = ((TiffLongType)thumbnailTags[i]).Values[0];
                    }

                    if (thumbnailTags[i].Id == 514)
                    {
                        jpegLength = ((TiffLongType)thumbnailTags[i]).Values[0];
                    }
                }

                // Keeps the byte read inside the data. With Length 1000 and jpegOffset 900, a
                // length of 100 passes and 101 is rejected; subtracting from Length avoids adding
                // offset and length together.
                if (isJpeg && jpegOffset > 0L && jpegLength > 0L && jpegOffset < reader.Length && jpegLength <= reader.Length - jpegOffset)
                {
                    thumbnail = (RasterCanvas)CadRasterImage2.Load(new System.IO.MemoryStream(reader.ReadBytes(jpegOffset, jpegLength)));
                }
            }

            // Null load options mean a failed sub-IFD read rethrows.
            TagGroups groups = ExtractExifAndGpsTags(tags, reader, ifdOffset, null);
            if (groups.HasTags())
            {
                // Common tags start with every first-IFD tag. A self-referenced group is appended
                // only when it is a different array, because the same array is already included.
                var commonTags = new List<TiffDataType>();
                commonTags.AddRange(tags);
                if (groups.GetSelfReferencedTags() != null && groups.GetSelfReferencedTags() != tags)
                {
                    commonTags.AddRange(groups.GetSelfReferencedTags());
                }

                result = new ExifBlockBuilder();
                result.CommonTags = commonTags.ToArray();
                result.ExifTags = groups.GetExifTags();
                result.GPSTags = groups.GetGpsTags();
                result.SetThumbnail(thumbnail);
            }
            else if (tags.Length != 0)
            {
                result = new ExifBlockBuilder();
                result.CommonTags = tags;
                result.SetThumbnail(thumbnail);
            }
        }

        return result;
    }

    /// <summary>
    /// Scans from the end, so only the last entry whose id equals the offset parameter is examined.
    /// Returns null unless that entry is a single TiffLongType value pointing no further than the
    /// reader's length. A pointer equal to dataOffset returns the passed array itself, which
    /// callers detect by reference, instead of reading the same directory again.
    /// </summary>
    public static TiffDataType[] ReadSubIfd(TiffDataType[] value, TiffStreamReader reader, long dataOffset, ushort offset, EntityAppearance loadOptions)
    {
        TiffDataType[] result = null;
        for (int i = value.Length - 1; i >= 0; --i)
        {
            if (value[i].Id == offset)
            {
                TiffDataType tiffType = value[i];
                if (tiffType.Count != 1 || tiffType.GetType() != typeof(TiffLongType))
                {
                    break;
                }

                long tiffTagsOffset = ((uint[])value[i].Value)[0];
                if (tiffTagsOffset > reader.Length)
                {
                    break;
                }

                if (tiffTagsOffset == dataOffset)
                {
                    result = value;
                    break;
                }

                // Uses the untracked overload, so this read leaves the per-thread offset tracker
                // untouched.
                result = ReadIfdEntries(reader, loadOptions, tiffTagsOffset).Tags;
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Returns null unless an entry with id 700 holds an array value; when there are several, the
    /// last one wins. DataSize bytes are decoded as UTF-8 and parsed by XmpMetadataReader.
    /// </summary>
    public static ReportDocument ReadXmpPacket(TiffDataType[] value)
    {
        TiffDataType xmpTag = null;
        foreach (TiffDataType tag in value)
        {
            // XMP packet tag
            if (tag.Id == 700)
            {
                xmpTag = tag;
            }
        }

        ReportDocument result = null;
        if (xmpTag != null && xmpTag.Value != null && xmpTag.Value is Array)
        {
            using (var stream = new System.IO.MemoryStream((byte[])xmpTag.Value))
            {
                var reader = new BinaryStreamHelper(System.Text.Encoding.UTF8);

                var xmpReader = new XmpMetadataReader(reader.ReadString(stream, (int)xmpTag.DataSize));
                result = xmpReader.GetConfiguration();
            }
        }

        return result;
    }

    /// <summary>
    /// Looks up the EXIF pointer (34665) and the GPS pointer (34853). A pointer back to dataOffset
    /// is stored as self-referenced rather than as its own group. A missing or rejected pointer
    /// leaves that group null.
    /// </summary>
    public static TagGroups ExtractExifAndGpsTags(TiffDataType[] tags, TiffStreamReader reader, long dataOffset, EntityAppearance loadOptions)
    {
        var result = new TagGroups();

        // check for exifTags (tag=34665)
        var iftEnd = ReadSubIfd(tags, reader, dataOffset, 34665, loadOptions);
        if (iftEnd != null)
        {
            if (iftEnd == tags)
            {
                result.SetSelfReferencedTags(iftEnd);
            }
            else
            {
                result.SetExifTags(iftEnd);
            }
        }

        // check for gpsTags (tag=34853)
        var gpsTagCandidate = ReadSubIfd(tags, reader, dataOffset, 34853, loadOptions);
        if (gpsTagCandidate != null)
        {
            if (gpsTagCandidate == tags)
            {
                result.SetSelfReferencedTags(gpsTagCandidate);
            }
            else
            {
                result.SetGpsTags(gpsTagCandidate);
            }
        }

        return result;
    }

    /// <summary>
    /// Reads the tags of the directory at the given offset.
    /// </summary>
    /// <param name="reader">Image data reader</param>
    /// <param name="loadOptions">Load options</param>
    /// <param name="offset">Directory offset</param>
    /// <returns>Returns tiff tags</returns>
    public static IfdResult ReadIfdEntries(TiffStreamReader reader, EntityAppearance loadOptions, long offset)
    {
        // A directory starts with a 2-byte count followed by 12-byte entries. Example: offset 8
        // with count 3 reads entries at 10, 22 and 34.
        ushort tagsCount = reader.ReadUShort(offset);
        offset = offset + 2;

        var tags = new TiffDataType[tagsCount];
        for (int i = 0; i < tagsCount; i++)
        {
            // On a StreamReadException, the loop keeps the tags read so far and stops only when
            // loadOptions is given and its GetLineWeight value is non-zero. Otherwise the
            // exception propagates.
            try
            {
                tags[i] = TiffDataType.ReadTag(reader, offset);
            }
            catch (StreamReadException)
            {
                if (loadOptions != null && (int)loadOptions.GetLineWeight() != 0)
                {
                    // Copies the first i complete entries. EntryCount below still reports the
                    // count stored in the file, so it can exceed Tags.Length.
                    var copyData = new TiffDataType[i];
                    Array.Copy(tags, copyData, i);
                    tags = copyData;

                    break;
                }

                throw;
            }

            offset += 12;
        }

        var result = new IfdResult
        {
            EntryCount = tagsCount,
            Tags = tags
        };

        // Runs on every directory read, including EXIF and GPS sub-directories.
        CorrectPhotometrics(result);

        return result;
    }

    /// <summary>
    /// Acts only on MinIsWhite or MinIsBlack data with IEEE floating-point samples. It writes 1
    /// into the first SamplesPerPixel value (held in bitsPerSample) and cuts BitsPerSample and
    /// SampleFormat to their first value. The changes go into the tag objects of the result. A
    /// missing tag reads as 0 through GetShortValue.
    /// </summary>
    private static void CorrectPhotometrics(IfdResult tiffTagsValues)
    {
        var tagsReader = new TagLookup(tiffTagsValues.Tags);
        var photometrics = (TiffPhotometrics)tagsReader.GetShortValue(TiffTags.Photometric);
        TiffShortType bitsPerSample;
        ushort[] tiffShortValues;
        var sampleFormat = (TiffSampleFormats)tagsReader.GetShortValue(TiffTags.SampleFormat);
        if (photometrics == TiffPhotometrics.MinIsWhite || photometrics == TiffPhotometrics.MinIsBlack)
        {
            if (sampleFormat == TiffSampleFormats.IeeeFp)
            {
                bitsPerSample = tagsReader.FindShortTag(TiffTags.SamplesPerPixel);
                if (bitsPerSample != null)
                {
                    tiffShortValues = bitsPerSample.Values;
                    if (tiffShortValues[0] != 1)
                    {
                        tiffShortValues[0] = 1;
                    }
                }

                tagsReader.TruncateToFirstValue(TiffTags.BitsPerSample);
                tagsReader.TruncateToFirstValue(TiffTags.SampleFormat);
            }
        }
    }

    /// <summary>
    /// Takes the value of the first tag with id 347 as a byte array and stops. When no such tag
    /// exists, jpegTables keeps the value the caller passed in.
    /// </summary>
    public static void GetJpegTables(TiffDataType[] tags, ref byte[] jpegTables)
    {
        foreach (var tag in tags)
        {
            if (tag.Id == 347)
            {
                jpegTables = (byte[])tag.Value;
                return;
            }
        }
    }

    /// <summary>
    /// Finds tags by id among TiffShortType entries only. An entry with a matching id but another
    /// type counts as missing.
    /// </summary>
    internal sealed class TagLookup
    {
        private readonly TiffDataType[] _dataType;
        /// <summary>
        /// Tag id for MatchesCurrentTag, set by FindShortTag before each Array.FindIndex call.
        /// Every lookup overwrites it, so one instance serves one lookup at a time.
        /// </summary>
        private ushort value;

        internal TagLookup(TiffDataType[] dataType)
        {
            _dataType = dataType;
        }

        /// <summary>
        /// Returns the first value of the first matching tag, or 0 when the tag is missing or has
        /// no values, so a stored 0 and a missing tag look the same.
        /// </summary>
        internal ushort GetShortValue(TiffTags tag)
        {
            TiffShortType item = FindShortTag(tag);
            if (item != null)
            {
                ushort[] values = item.Values;
                if (values.Length == 0)
                {
                    return 0;
                }

                return values[0];
            }

            return 0;
        }

        internal TiffShortType FindShortTag(TiffTags tag)
        {
            value = (ushort)tag;
            int index = Array.FindIndex(_dataType, MatchesCurrentTag);
            if (index >= 0)
            {
                return (TiffShortType)_dataType[index];
            }

            return null;
        }

        /// <summary>
        /// Array.Resize creates a new one-element array, which is assigned back through Values so
        /// the tag itself changes. Tags with zero or one value are left alone.
        /// </summary>
        internal void TruncateToFirstValue(TiffTags tag)
        {
            TiffShortType tiffType = FindShortTag(tag);
            if (tiffType != null)
            {
                ushort[] values = tiffType.Values;
                if (values.Length > 1)
                {
                    Array.Resize(ref values, 1);
                    tiffType.Values = values;
                }
            }
        }

        public bool MatchesCurrentTag(TiffDataType dataType)
        {
            if (dataType.Id != value || !(dataType is TiffShortType))
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Holds the outcome of ExtractExifAndGpsTags; each group stays null when its pointer is absent
    /// or rejected.
    /// </summary>
    internal sealed class TagGroups
    {
        private TiffDataType[] selfReferencedTags;
        private TiffDataType[] exifTags;
        private TiffDataType[] gpsTags;

        public TiffDataType[] GetSelfReferencedTags()
        {
            return selfReferencedTags;
        }

        public void SetSelfReferencedTags(TiffDataType[] value)
        {
            this.selfReferencedTags = value;
        }

        public TiffDataType[] GetExifTags()
        {
            return exifTags;
        }

        public void SetExifTags(TiffDataType[] value)
        {
            this.exifTags = value;
        }

        public TiffDataType[] GetGpsTags()
        {
            return gpsTags;
        }

        public void SetGpsTags(TiffDataType[] value)
        {
            this.gpsTags = value;
        }

        /// <summary>
        /// True when any one of the three groups is set.
        /// </summary>
        public bool HasTags()
        {
            if (this.GetSelfReferencedTags() != null || this.GetExifTags() != null)
            {
                return true;
            }

            return this.GetGpsTags() != null;
        }
    }

    /// <summary>
    /// Per-thread stack of the IFD offsets being read by the two-argument ReadIfdEntries.
    /// </summary>
    private sealed class IfdOffsetTracker
    {
        /// <summary>
        /// GetInstance creates the instance lazily because a ThreadStatic inline initializer would
        /// run on only one thread.
        /// </summary>
        [ThreadStatic]
        private static IfdOffsetTracker instance;

        private readonly List<long> offsets = new List<long>(50);

        private IfdOffsetTracker()
        {
        }

        internal static IfdOffsetTracker GetInstance()
        {
            if (instance == null)
            {
                instance = new IfdOffsetTracker();
            }

            return instance;
        }

        /// <summary>
        /// Searches the offsets in progress in order; returns false for a repeat, otherwise records
        /// the offset and returns true.
        /// </summary>
        internal bool TryEnter(long offset)
        {
            if (offsets.Contains(offset))
            {
                return false;
            }

            offsets.Add(offset);
            return true;
        }

        /// <summary>
        /// Removes the most recently entered offset, so Release must pair with TryEnter in nested
        /// order. When the list empties, the thread's instance is dropped and the next GetInstance
        /// creates a new one.
        /// </summary>
        internal void Release()
        {
            offsets.RemoveAt(offsets.Count - 1);
            if (offsets.Count == 0)
            {
                instance = null;
            }
        }
    }

    /// <summary>
    /// EntryCount is the count stored in the file; Tags may be shorter when a read error truncated
    /// it.
    /// </summary>
    internal struct IfdResult
    {
        public TiffDataType[] Tags;
        public long EntryCount;
    }
}
