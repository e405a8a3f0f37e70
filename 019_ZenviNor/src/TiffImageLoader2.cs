/*
 * Loads a multi-frame TIFF. ReadShape reads the byte order, builds a matching stream reader, walks
 * the chain of image file directories into frames, and wraps the frames in a TiffImage. Each
 * directory's tags become a TiffImageOptions frame, and missing strip byte counts are estimated
 * before the frame's pixel loader is set up. Frames whose compression is outside the supported
 * list are kept as raw frames without a loader. Any failure during the walk is rethrown as an
 * ImageLoadException.
 */
using System;
using System.Collections.Generic;
using ZenviNor.CadExceptions;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.Exif;
using ZenviNor.FileFormats.Tiff;
using ZenviNor.FileFormats.Tiff.Enums;
using ZenviNor.FileFormats.Tiff.FileManagement;
using ZenviNor.FileFormats.Tiff.TiffTagTypes;

/// <summary>
/// Reads a Tiff image from a stream.
/// </summary>
internal sealed class TiffImageLoader2 : IShapeReader
{
    public CadRasterImage2 ReadShape(ZenviNor.StreamContainer dataStream, EntityAppearance loadOptions)
    {
        TiffStreamReader reader = this.CreateStreamReader(dataStream);
        TiffRasterImage[] frames = this.LoadImageFrames(dataStream, reader, loadOptions);
        return this.CreateImage(frames);
    }

    protected CadRasterImage2 CreateImage(TiffRasterImage[] tiffFrames)
    {
        return new TiffImage(tiffFrames);
    }

    protected TiffStreamReader CreateStreamReader(ZenviNor.StreamContainer dataStream)
    {
        var byteOrder = TiffStreamReader.ReadByteOrder(dataStream);
        return TiffStreamFactory.CreateReader(dataStream, byteOrder);
    }

    protected TiffImageOptions CreateFrame(TiffDataType[] tiffFrameTags)
    {
        TiffImageOptions currentFrame = new TiffImageOptions(tiffFrameTags);
        return currentFrame;
    }

    /// <summary>
    /// Fills StripByteCounts when the tag is missing or its first entry is zero. For compressed
    /// data the estimate comes from the next directory's position or the stream end. For
    /// uncompressed data it comes from the row size. Tiled frames, and frames whose first strip
    /// offset is zero, are left unchanged.
    /// </summary>
    private static void CalculateStripByteCounts(TiffImageOptions frame, TiffStreamReader reader, long ifdOffset, long nextIfdOffset)
    {
        if (frame.HasTileData())
        {
            // no calculations required
            return;
        }

        var stripOffsets = frame.GetCachedLongs(TiffTags.StripOffsets);
        if (stripOffsets == null)
        {
            // The JPEG interchange format offset stands in for the strip offsets and is stored on
            // the frame as such. Without either tag, the frame throws.
            stripOffsets = frame.GetCachedLongs(TiffTags.JpegInerchangeFormat);
            if (stripOffsets == null)
            {
                throw new TiffImageException(ResourceStrings2.GetString(-923749125));
            }

            frame.SetStripOffsets(stripOffsets);
        }

        if (stripOffsets[0] == 0)
        {
            return;
        }

        var stripByteCounts = frame.GetCachedLongs(TiffTags.StripByteCounts);
        if (stripByteCounts == null)
        {
            stripByteCounts = frame.GetCachedLongs(TiffTags.JpegInterchangeFormatLength);
            if (stripByteCounts == null)
            {
                // With no length tag, a zeroed array is created. Its first entry is zero, so the
                // estimate below runs and stores it.
                stripByteCounts = new uint[stripOffsets.Length];
            }
            else
            {
                frame.SetStripByteCounts(stripByteCounts);
            }
        }

        if (stripByteCounts[0] == 0)
        {
            // if there is only one strip the StripByteCounts tag may not be presented
            long currentOffset = reader.ReadOffset(nextIfdOffset);
            // The next directory's offset bounds the strip data. An offset of zero, or one past
            // the stream end, falls back to the stream length.
            if ((currentOffset == 0) || (currentOffset > reader.Length))
            {
                currentOffset = reader.Length;
            }

            if (frame.GetCompression() != TiffCompressions.None)
            {
                // The directory size is computed as its offset, plus the entry count field, plus
                // every tag entry, plus the next-directory field, plus each tag's aligned data
                // added below. The strips are sized to fill the space from there to currentOffset.
                long headerSize = ifdOffset + reader.SizeOfIfdTagLength + (frame.GetTagCount() * reader.TagSize) + reader.SizeOfTagValue;
                foreach (TiffDataType type in frame.EnumerateTags())
                {
                    headerSize += type.GetAlignedDataSize(reader.SizeOfTagValue);
                }

                long sizeInBytes = currentOffset - headerSize;
                if (frame.GetPlanarConfig() == TiffPlanarConfigs.Separate)
                {
                    // With separate planes, the space is split across samples. For example, 3000
                    // bytes over 3 samples gives 1000 per strip.
                    sizeInBytes /= frame.GetSamplesPerPixel();
                }

                int i = 0;
                for (; i < stripByteCounts.Length; i++)
                {
                    stripByteCounts[i] = (uint)sizeInBytes;
                }

                // After the loop, i indexes the last strip. If that strip's offset plus the
                // estimate runs past currentOffset, it is clipped. For example, offset 900 with
                // 300 bytes against 1000 becomes 100. If the offset is already past currentOffset,
                // the count becomes 0.
                i--;
                if (stripOffsets[i] + stripByteCounts[i] > currentOffset)
                {
                    //for corrupted last offset when the stripOffset goes after the file end
                    stripByteCounts[i] = stripOffsets[i] < currentOffset ? (uint)currentOffset - stripOffsets[i] : 0u;
                }
            }
            else
            {
                uint sizeInBytes = GetNotCompressedFrameRowSize(frame);
                uint stripRowsCount = (uint)TiffRasterBase.GetRowsPerStrip(frame);
                for (int i = 0; i < stripByteCounts.Length; i++)
                {
                    // Every uncompressed strip is sized as row bytes times rows per strip, for
                    // example 300 * 16 = 4800.
                    stripByteCounts[i] = sizeInBytes * stripRowsCount;
                }
            }

            frame.SetStripByteCounts(stripByteCounts);
        }
    }

    /// <summary>
    /// Returns the byte size of one uncompressed row. Contiguous data uses width times samples per
    /// pixel, and separate planes use width alone. Either value is multiplied by the first sample's
    /// bit depth and rounded up to whole bytes. For example, width 10 with 1 bit gives (10 + 7) / 8
    /// = 2.
    /// </summary>
    private static uint GetNotCompressedFrameRowSize(TiffImageOptions frame)
    {
        ushort[] bitsPerSample = frame.GetBitsPerSample();
        if (bitsPerSample == null || bitsPerSample.Length == 0)
        {
            throw new TiffImageException(ResourceStrings2.GetString(-923749207));
        }

        uint framePixelCount;
        if (frame.GetPlanarConfig() == TiffPlanarConfigs.Contiguous)
        {
            if (frame.GetPhotometric() == TiffPhotometrics.Ycbcr)
            {
                var ycbcrSubSampling = frame.FindTag(TiffTags.YcbcrSubSampling);
                if (ycbcrSubSampling == null)
                {
                    // assume default no subsampling
                    ycbcrSubSampling = new TiffShortType(TiffTags.YcbcrSubSampling);
                    // A missing subsampling tag is treated as a horizontal factor of 2.
                    ycbcrSubSampling.Value = new ushort[] { 2 };
                }

                if (!(ycbcrSubSampling.Value is ushort[]))
                {
                    throw new TiffImageException(ResourceStrings2.GetString(-923749310));
                }

                var subSampling = (ushort[])ycbcrSubSampling.Value;
                if (subSampling.Length == 0)
                {
                    throw new TiffImageException(ResourceStrings2.GetString(-923748891));
                }

                ushort subSamplingHor = subSampling[0];
                if (subSamplingHor == 0)
                {
                    throw new TiffImageException(ResourceStrings2.GetString(-923748987));
                }

                // ceil for odd widthes
                long subSampRowsCount = (long)(frame.GetImageWidth() + (subSamplingHor - 1ul)) / subSamplingHor;
                // The width is rounded up to a multiple of the factor: width 101 with factor 2
                // gives 51 groups. A group count above int.MaxValue becomes 0.
                if (subSampRowsCount > int.MaxValue)
                {
                    subSampRowsCount = 0;
                }

                framePixelCount = (uint)subSampRowsCount * subSamplingHor;
                framePixelCount = ((framePixelCount * bitsPerSample[0]) + 7) / 8;
                // Adds 2 * (bytes / factor). For example, 102 pixels at 8 bits give 102 + 2 * 51 =
                // 204.
                return framePixelCount + 2 * (framePixelCount / subSamplingHor);
            }

            framePixelCount = frame.GetImageWidth() * frame.GetSamplesPerPixel();
        }
        else
        {
            framePixelCount = frame.GetImageWidth();
        }

        return ((framePixelCount * bitsPerSample[0]) + 7) / 8; // calc bytes count
    }

    /// <summary>
    /// Reads image from stream
    /// </summary>
    /// <param name="dataStream">Image stream</param>
    /// <param name="reader">Tiff reader instance</param>
    /// <param name="loadOptions">Load options</param>
    /// <returns>Returns array of Tiff image frames</returns>
    /// <exception cref="ImageLoadException">when image is not compatible with Tiff standard</exception>
    private TiffRasterImage[] LoadImageFrames(ZenviNor.StreamContainer dataStream, TiffStreamReader reader, EntityAppearance loadOptions)
    {
        long ifdOffset = default;
        TiffDataReader.IfdResult ifd = default;
        var tiffFrames = new List<TiffRasterImage>();
        // The JPEG tables persist across frames because they are passed by reference to
        // GetJpegTables for each directory.
        byte[] jpegTables = null;
        try
        {
            var initialOffset = reader.InitialOffset;
            ifdOffset = (long)initialOffset;
            // Offsets already read are recorded, so a directory chain that loops back ends the
            // walk instead of repeating.
            var visited = new HashSet<long>();
            //Parse IFDs and fill frames collection
            TiffDataType[] tiffFrameTags;
            do
            {
                // Reads the offset stored at ifdOffset: first the header's pointer, then the
                // next-directory field after the previous entries. Zero adds no frame and ends the
                // loop through its condition.
                ifdOffset = reader.ReadOffset(ifdOffset);
                // An offset at or past the end of the stream, or of an IFD already read, ends the
                // frame list.
                if (ifdOffset >= reader.Length || !visited.Add(ifdOffset))
                {
                    break;
                }

                if (ifdOffset > 0)
                {
                    // Entries are read with exceptions suppressed. The finally block restores
                    // throwing even if this read fails.
                    reader.ThrowExceptions = false;
                    try
                    {
                        ifd = TiffDataReader.ReadIfdEntries(reader, loadOptions, ifdOffset);
                    }
                    finally
                    {
                        reader.ThrowExceptions = true;
                    }

                    tiffFrameTags = ifd.Tags;
                    if (tiffFrameTags.Length == 0)
                    {
                        //Reader has stopped reading file because of exeption
                        break;
                    }

                    var currentFrame = this.CreateFrame(tiffFrameTags);
                    currentFrame.SetByteOrder(reader.ByteOrder);
                    var tagGroups = TiffDataReader.ExtractExifAndGpsTags(tiffFrameTags, reader, ifdOffset, loadOptions);
                    var xmpPacket = TiffDataReader.ReadXmpPacket(tiffFrameTags);
                    var ifdTagOffset = ifdOffset;
                    // Steps past the count field and all entries so that ifdOffset points at the
                    // next-directory field. The directory start stays in ifdTagOffset for the size
                    // estimate.
                    ifdOffset += (reader.TagSize * ifd.EntryCount) + reader.SizeOfIfdTagLength;
                    CalculateStripByteCounts(currentFrame, reader, ifdTagOffset, ifdOffset);

                    var frameHeight = (int)currentFrame.GetImageLength();
                    var frameWidth = (int)currentFrame.GetImageWidth();

                    TiffDataReader.GetJpegTables(tiffFrameTags, ref jpegTables);
                    // BinarySearch needs the supported list to be sorted, and a negative result
                    // means the compression is unsupported. Frames without a Compression tag take
                    // the normal path.
                    if (currentFrame.HasTag(TiffTags.Compression) && TiffDataReader.GetSupportedCompressions().BinarySearch(currentFrame.GetCompression()) < 0)
                    {
                        // not supported compression algorithm
                        var frame = this.LoadRawRasterDataTiffImageFrame(dataStream, loadOptions, tiffFrameTags, tiffFrames.Count, frameWidth, frameHeight);
                        tiffFrames.Add(frame);
                    }
                    else
                    {
                        // The loader gets a TiffImageOptions built from currentFrame.
                        // SetLineFormat runs only after the raster image exists, because it takes
                        // that image.
                        var tiffFrameImageLoader = new TiffPageWriter(new TiffImageOptions(currentFrame), frameWidth, frameHeight, dataStream.Stream, loadOptions);
                        TiffDataApplier.ApplyTiffData(tiffFrameImageLoader.GetCodec(), null, jpegTables, tiffFrameTags);
                        TiffRasterImage tiffFrame = new TiffRasterImage(currentFrame, frameWidth, frameHeight, tiffFrameImageLoader);
                        tiffFrameImageLoader.SetLineFormat(tiffFrame);
                        if (tagGroups.HasTags())
                        {
                            ExifData exifData = new ExifData
                            {
                                CommonTags = tagGroups.GetSelfReferencedTags(),
                                ExifTags = tagGroups.GetExifTags(),
                                GPSTags = tagGroups.GetGpsTags(),
                                IsBigEndian = reader.ByteOrder == TiffByteOrder.BigEndian
                            };
                            tiffFrame.SetExif(exifData);
                        }

                        tiffFrame.SetImageBlock(xmpPacket);
                        tiffFrames.Add(tiffFrame);
                    }
                }
            }
            while (ifdOffset > 0);
        }
        catch (Exception ex)
        {
            // Every failure, including TiffImageException thrown by the strip estimate, becomes an
            // ImageLoadException whose message appends the inner message.
            throw new ImageLoadException(ResourceStrings2.GetString(-923749085) + ex.Message);
        }

        return tiffFrames.ToArray();
    }

    /// <summary>
    /// Builds a frame from the tags and size alone, with no pixel loader.
    /// </summary>
    private TiffRasterImage LoadRawRasterDataTiffImageFrame(ZenviNor.StreamContainer dataStream, EntityAppearance loadOptions, TiffDataType[] tiffFrameTags, int index, int frameWidth, int frameHeight)
    {
        return new TiffRasterImage(this.CreateFrame(tiffFrameTags), frameWidth, frameHeight);
    }
}
