/*
 * Several unrelated internal helpers sit together here. TiffLoader walks a TIFF stream's chain of
 * image file directories (IFDs) and turns each directory into a TiffFrame. It estimates missing
 * strip byte counts on the way and passes frames with unsupported compression to an external
 * decoder. SourcePair splits one value into a first and second resolved value, or records which of
 * two marker objects it was given. ByteTransform raises a byte array to a stored exponent modulo a
 * stored modulus. StringTable3 caches decoded strings, and WindowWidthFilter compares a cached
 * width against a window width.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.Exif;
using SelneNo.Exif.Enums;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff.FileManagement;
using SelneNo.FileFormats.Tiff.TiffTagTypes;
using SelneNo.ImageOptions;
using SelneNo.Xmp;

/// <summary>
/// Built only through Create; the constructor picks one of three shapes from the value and the node
/// it wraps.
/// </summary>
internal sealed class SourcePair : ValueNodeBase
{
    private ResolvedValue first;
    private ResolvedValue second;
    private bool hasFirstSpecial;
    private bool hasSecondSpecial;
    private SourcePair(ValueBase value) : base(value)
    {
        if (IsListNode())
        {
            // ReferenceEquals tests identity, so a distinct but equal value sets no flag; in the
            // list-node branch first and second always stay null.
            if (ReferenceEquals(ValueCatalog.StandardProperties.FirstMarker, value))
            {
                hasFirstSpecial = true;
                return;
            }
            if (ReferenceEquals(ValueCatalog.StandardProperties.SecondMarker, value))
            {
                hasSecondSpecial = true;
                return;
            }
        }
        else
        {
            // Code 2 marks an OptionList: one entry pairs it with the catalog default, and two or
            // more use the first two entries, ignoring the rest.
            if (GetNode().GetCode() == 2)
            {
                OptionList list = (OptionList)value;
                if (list.Count() == 1)
                {
                    first = ResolvedValue.FromSource(list[0]);
                    second = ResolvedValue.FromSource(ValueCatalog.StandardProperties.DefaultValue);
                    return;
                }
                first = ResolvedValue.FromSource(list[0]);
                second = ResolvedValue.FromSource(list[1]);
                return;
            }
            // Any other value fills both slots with the same resolved instance.
            second = first = ResolvedValue.FromSource(value);
        }
    }
    internal static SourcePair Create(ValueBase value)
    {
        return new SourcePair(value);
    }
    public ResolvedValue GetFirst()
    {
        return first;
    }
    public ResolvedValue GetSecond()
    {
        return second;
    }
    public bool HasFirstSpecial()
    {
        return hasFirstSpecial;
    }
    public bool HasSecondSpecial()
    {
        return hasSecondSpecial;
    }
}

/// <summary>
/// ForwardCipher acts as the modulus and ReverseCipher as the exponent in Transform, despite the
/// names.
/// </summary>
internal sealed class ByteTransform
{
    internal BigNumber ForwardCipher;
    internal BigNumber ReverseCipher;
    public ByteTransform(byte[] forward, byte[] reverse)
    {
        ForwardCipher = new BigNumber(forward);
        ReverseCipher = new BigNumber(reverse);
    }
    public byte[] Transform(byte[] data)
    {
        BigNumber source = new BigNumber(data);
        // Computes data^ReverseCipher mod ForwardCipher; for example data 4, exponent 3 and
        // modulus 5 give 64 mod 5 = 4.
        BigNumber result = source.ModPow(ReverseCipher, ForwardCipher);
        byte[] bytes = result.ToByteArray();
        // Only the two temporaries are released; the stored numbers stay owned by this instance.
        source.Release();
        result.Release();
        return bytes;
    }
    public BigNumber GetForwardCipher()
    {
        return ForwardCipher;
    }
    public BigNumber GetReverseCipher()
    {
        return ReverseCipher;
    }
}

internal partial class TiffLoader :
    IImageLoader
{
    /// <summary>
    /// Loads the specified TIFF image.
    /// </summary>
    /// <param name="streamContainer">The raw image stream container.</param>
    /// <param name="loadOptions">The load options.</param>
    /// <returns> Loaded TiffImage.</returns>
    public Image Load(StreamContainer streamContainer, LoadOptions loadOptions)
    {
        var reader = CreateReader(streamContainer);
        var frames = LoadFrames(streamContainer, reader, loadOptions);
        return CreateImage(frames);
    }
    protected virtual Image CreateImage(TiffFrame[] frames)
    {
        return new TiffImage(frames);
    }
    protected virtual TiffStreamReader CreateReader(StreamContainer streamContainer)
    {
        // Byte order is detected before the reader is built because the reader needs it to decode
        // every offset and tag.
        var byteOrder = TiffStreamReader.DetectByteOrder(streamContainer);
        return TiffStreamFactory.GetTiffReader(streamContainer, byteOrder, false);
    }
    protected virtual TiffOptions CreateOptions(TiffDataType[] tags)
    {
        return new TiffOptions(tags);
    }
    /// <summary>
    /// Fills in missing strip offsets and strip byte counts of a directory.
    /// </summary>
    /// <param name="options">The directory options.</param>
    /// <param name="reader">The stream reader.</param>
    /// <param name="directoryOffset">The offset of the directory.</param>
    /// <param name="nextOffsetPosition">The position of the next directory offset.</param>
    private static void PreloadStripInfo(TiffOptions options, TiffStreamReader reader, long directoryOffset, long nextOffsetPosition)
    {
        // Tiled images describe their data through tile tags, so strip info is left as read.
        if (options.IsTiled)
        {
            return;
        }
        ulong[] byteCounts;
        int index;
        ulong[] offsets = options.GetTagValuesAsULong(TiffTags.StripOffsets);
        if (offsets == null || offsets.Length == 0)
        {
            // With no StripOffsets, the JPEG interchange offset stands in and is stored as the
            // strip offsets; with neither, loading fails.
            offsets = options.GetTagValuesAsULong(TiffTags.JpegInerchangeFormat);
            if (offsets == null || offsets.Length == 0)
            {
                throw new TiffImageException(StringDecoder.DecodeString(312908530));
            }
            options.StripOffsets = offsets;
        }
        // A zero first offset means no strip data to size, so byte counts are left untouched.
        if (offsets[0] == 0UL)
        {
            return;
        }
        byteCounts = options.GetTagValuesAsULong(TiffTags.StripByteCounts);
        if (byteCounts == null || byteCounts.Length == 0)
        {
            byteCounts = options.GetTagValuesAsULong(TiffTags.JpegInterchangeFormatLength);
            if (byteCounts == null || byteCounts.Length == 0)
            {
                // With no count tag at all, a zeroed array the length of the offsets forces the
                // estimate below; it is stored only at the end.
                byteCounts = new ulong[offsets.Length];
            }
            else
            {
                options.StripByteCounts = byteCounts;
            }
        }
        if (byteCounts[0] == 0UL)
        {
            long dataSize;
            // The data is assumed to end where the next directory starts, or at the stream end
            // when that offset is zero or past it.
            long dataEnd = reader.ReadOffsetAt(nextOffsetPosition);
            if (dataEnd == 0L || dataEnd > reader.Length)
            {
                dataEnd = reader.Length;
            }
            if (options.Compression != TiffCompressions.None)
            {
                // get size of data - length of offset list
                dataSize = directoryOffset + reader.SizeOfIfdTagLength + options.TagCount * reader.TagSize + reader.SizeOfTagValue;
                foreach (var tag in options.GetTagList())
                {
                    // align each tag value size
                    dataSize += tag.GetAlignedDataSize(reader.SizeOfTagValue);
                }
                dataSize = dataEnd - dataSize;
                if (options.PlanarConfiguration == TiffPlanarConfigs.Separate)
                {
                    // Separate planes split that span per sample, so 1000 bytes with 3 samples
                    // gives 333 per strip.
                    dataSize /= options.SamplesPerPixel;
                }
                for (index = 0; index < byteCounts.Length; index++)
                {
                    byteCounts[index] = (uint)dataSize;
                }
                // Index now points at the last strip, whose count is clipped so it ends at
                // dataEnd, or set to 0 when its offset already lies past dataEnd.
                index--;
                if (index < offsets.Length && (long)(offsets[index] + byteCounts[index]) > dataEnd)
                {
                    byteCounts[index] = offsets[index] < (ulong)dataEnd ? (ulong)dataEnd - offsets[index] : 0UL;
                }
            }
            else
            {
                int s;
                // Uncompressed strips are sized exactly: 100 pixels wide with 3 samples of 8 bits
                // gives a 300-byte row, times 16 rows per strip = 4800.
                uint rowLength = GetRowByteLength(options);
                uint rowsPerStrip = (uint)TiffBaseDecoder.ComputeRowsPerStrip(options);
                for (s = 0; s < byteCounts.Length; s++)
                {
                    byteCounts[s] = rowLength * rowsPerStrip;
                }
            }
            options.StripByteCounts = byteCounts;
        }
    }
    /// <summary>
    /// Returns the bytes in one row of one strip, using only the first BitsPerSample entry.
    /// </summary>
    private static uint GetRowByteLength(TiffOptions options)
    {
        uint length;
        TiffDataType subSamplingTag;
        ushort horizontalFactor;
        var bitsPerSample = options.BitsPerSample;
        if (bitsPerSample == null || bitsPerSample.Length == 0)
        {
            throw new TiffImageException(StringDecoder.DecodeString(312908448));
        }
        if (options.PlanarConfiguration == TiffPlanarConfigs.Contiguous)
        {
            if (options.Photometric == TiffPhotometrics.Ycbcr)
            {
                subSamplingTag = options.GetTagByType(TiffTags.YcbcrSubSampling);
                if (subSamplingTag == null)
                {
                    subSamplingTag = new TiffShortType(TiffTags.YcbcrSubSampling);
                    // A missing subsampling tag is treated as a horizontal factor of 2.
                    subSamplingTag.Value = new[] { (ushort) 2 };
                }
                if (!(subSamplingTag.Value is ushort[]))
                {
                    throw new TiffImageException(StringDecoder.DecodeString(312908299));
                }
                var yCbCrSubsampling = (ushort[])subSamplingTag.Value;
                if (yCbCrSubsampling.Length == 0)
                {
                    throw new TiffImageException(StringDecoder.DecodeString(312909292));
                }
                horizontalFactor = yCbCrSubsampling[0];
                if (horizontalFactor == 0)
                {
                    throw new TiffImageException(StringDecoder.DecodeString(312909132));
                }
                // Round up to the next integer
                long ceiling = (long)(options.ImageWidth + (horizontalFactor - 1)) / horizontalFactor;
                // Ensure that the result does not exceed int.MaxValue
                if (ceiling > int.MaxValue)
                {
                    // A zero ceiling makes the whole row length zero.
                    ceiling = 0;
                }
                // Convert to uint and multiply by subsampling factor
                length = (uint)ceiling * horizontalFactor;
                length = ((length * bitsPerSample[0] + 7) / 8);
                // Luma bytes plus one Cb and one Cr byte per horizontal group. With width 101,
                // factor 2 and 8 bits, the width rounds up to 102, giving 102 + 2*51 = 204.
                return length + 2 * (length / horizontalFactor);
            }
            // Contiguous data interleaves every sample in a row; separate planes hold one sample
            // per row, so only the width counts.
            length = options.ImageWidth * options.SamplesPerPixel;
        }
        else
        {
            length = options.ImageWidth;
        }
        // Rounds bits up to whole bytes: 10 pixels at 1 bit gives (10+7)/8 = 2.
        return (length * bitsPerSample[0] + 7) / 8;
    }
    /// <summary>
    /// Offset alternates between the position of a stored pointer and the directory it points to.
    /// LoadFrame returns the position of the next pointer field, and the loop stops on a repeat
    /// directory or a non-positive result.
    /// </summary>
    private TiffFrame[] LoadFrames(StreamContainer streamContainer, TiffStreamReader reader, LoadOptions loadOptions)
    {
        long offset = default;
        var list = new List<TiffFrame>();
        try
        {
            offset = (long)reader.InitialOffset;
            var visited = new HashSet<long>();
            do
            {
                offset = reader.ReadOffsetAt(offset);
                // A directory already read ends the chain, so an offset pointing back does not
                // loop.
                if (!visited.Add(offset))
                {
                    break;
                }
                offset = LoadFrame(streamContainer, reader, loadOptions, offset, true, list, list.Count);
            }
            while (offset > 0L);
        }
        catch (Exception ex)
        {
            // InvalidDataException passes through unchanged; any other failure is wrapped in an
            // ImageLoadException, and frames loaded so far are discarded.
            if (ex is InvalidDataException)
            {
                throw;
            }
            throw new ImageLoadException(StringDecoder.DecodeString(312909098) + ex.Message);
        }
        return list.ToArray();
    }

    /// <summary>
    /// Loads the frames.
    /// </summary>
    /// <param name="streamContainer">The source stream container.</param>
    /// <param name="reader">The stream reader.</param>
    /// <param name="loadOptions">The load options.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="loadPixels">if set to true [load pixels].</param>
    /// <param name="frames">The frames.</param>
    /// <param name="frameIndex">The index of the frame being loaded.</param>
    private long LoadFrame(StreamContainer streamContainer, TiffStreamReader reader, LoadOptions loadOptions, long offset, bool loadPixels, List<TiffFrame> frames, int frameIndex)
    {
        // Returns -1 to end the chain for an out-of-range offset or an empty directory; otherwise
        // returns the position of the next-directory field.
        TiffMetadataReader.IfdReadResult ifd = default;
        if (offset >= reader.Length)
        {
            return -1L;
        }
        if (offset <= 0L)
        {
            return -1L;
        }
        // Tolerant reading applies only while the directory is parsed; the finally block restores
        // strict mode even if ReadIfd throws.
        reader.ThrowExceptions = false;
        try
        {
            ifd = TiffMetadataReader.ReadIfd(reader, loadOptions, offset);
        }
        finally
        {
            reader.ThrowExceptions = true;
        }
        TiffDataType[] tags = ifd.Tags;
        if (tags.Length == 0)
        {
            return -1L;
        }
        TiffOptions options = CreateOptions(tags);
        options.ByteOrder = reader.ByteOrder;
        TiffMetadataReader.ExifTagGroups exifGroups = TiffMetadataReader.CollectExifGroups(tags, reader, offset, loadOptions);
        TiffFrame frame;
        int height, width;
        TiffFrame externalFrame;
        TiffRasterImage rasterImage;
        XmpPacketWrapper xmpData = TiffMetadataReader.ExtractXmpPacket(tags);
        long directoryOffset = offset;
        // Steps past the count field and tag entries to the next-offset field; directory 8 with 10
        // entries of 12 bytes and a 2-byte count gives 130.
        offset += reader.TagSize * ifd.TagCount + reader.SizeOfIfdTagLength;
        PreloadStripInfo(options, reader, directoryOffset, offset);
        height = (int)options.ImageLength;
        width = (int)options.ImageWidth;
        // BinarySearch relies on the supported list being sorted, and a negative result means not
        // found. Without a Compression tag, the raster path is taken.
        if (options.IsTagPresent(TiffTags.Compression) && TiffMetadataReader.GetSupportedCompressions().BinarySearch(options.Compression) < 0)
        {
            if (loadPixels)
            {
                // The external decoder's frame is added only when non-null; the offset is returned
                // either way, so later directories still load.
                externalFrame = LoadWithExternalDecoder(streamContainer, loadOptions, tags, frameIndex, width, height, reader);
                if (externalFrame != null)
                {
                    frames.Add(externalFrame);
                }
            }
            return offset;
        }
        rasterImage = new TiffRasterImage(options, width, height, streamContainer.Stream, loadOptions);
        frame = new TiffFrame(options, width, height, rasterImage);
        // The raster image keeps a back-reference to the frame that owns it.
        rasterImage.Frame = frame;
        // EXIF data is attached when any EXIF group has tags or the orientation is greater than 1,
        // so a rotation without EXIF tags is still recorded.
        if (exifGroups.HasAnyTags() || (ushort)options.Orientation > 1)
        {
            var exifData = new ExifData()
            {
                CommonTags = exifGroups.CommonTags(), ExifTags = exifGroups.ExifTags(), GPSTags = exifGroups.GpsTags(), IsBigEndian = reader.ByteOrder == TiffByteOrder.BigEndian, Orientation = (ExifOrientation)options.Orientation
            };
            frame.ExifData = exifData;
        }
        // Set on every frame, whatever ExtractXmpPacket returned.
        frame.XmpData = xmpData;
        frames.Add(frame);
        return offset;
    }
}

/// <summary>
/// Each field is decoded once, when the type is first initialized.
/// </summary>
internal sealed class StringTable3
{
    internal static string DecodedText1 = StringDecoder.DecodeString(313132869);
    internal static string DecodedText2 = StringDecoder.DecodeString(313132883);
    internal static string DecodedText3 = StringDecoder.DecodeString(313132923);
    internal static string DecodedText4 = StringDecoder.DecodeString(312853400);
    internal static string DecodedText5 = StringDecoder.DecodeString(313132812);
    internal static string DecodedText6 = StringDecoder.DecodeString(313132831);
    internal static string DecodedText7 = StringDecoder.DecodeString(313132845);
    internal static string DecodedText8 = StringDecoder.DecodeString(313132862);
}

internal sealed class WindowWidthFilter :
    SizeWidthFilter
{
    /// <summary>
    /// An equal width counts as a match: a cached width of 800 against a window 800 wide returns
    /// true.
    /// </summary>
    public override bool IsWidthMatch(DisplaySettings settings)
    {
        float width = GetNodeCache().GetWidth();
        System.Drawing.Size windowSize = settings.GetWindowSize();
        return width >= windowSize.Width;
    }
}
