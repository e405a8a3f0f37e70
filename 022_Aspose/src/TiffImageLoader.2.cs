/*
 * Reads every page of a TIFF stream into TiffImage objects and wraps them in a TiffMultiPageImage.
 * LoadPages checks the byte-order bytes, then follows the chain of image file directories,
 * starting from the pointer at offset 4 and stopping on loops or out-of-range pointers. For each
 * directory it reads the tags, Exif and XMP and repairs missing strip byte counts. It then builds
 * the page through TiffRasterImageLoader or, for unsupported compressions, by decoding the frame
 * with System.Drawing.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.ImageOptions;
using Aspose.PSD.FileFormats.Tiff.FileManagement;
using Aspose.PSD.FileFormats.Tiff;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.Xmp;
using Aspose.PSD.Exif;
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.CoreExceptions.ImageFormats;

/// Loads the pages of a TIFF image.
internal sealed class TiffImageLoader : IImageLoader
{
    public TiffImageLoader()
    {
    }

    /// <summary>
    /// Loads the image from the stream.
    /// </summary>
    /// <param name="streamContainer">A stream container that incapsulates the data stream.</param>
    /// <param name="options">Additional TIFF image loading options.</param>
    /// <returns>An Image that was loaded from incapsulated data stream.</returns>
    public Image Load(StreamContainer streamContainer, LoadOptions options)
    {
        var reader = TiffStreamHelper.CreateReaderFromStream(streamContainer, true);
        var pages = LoadPages(streamContainer, reader, options);

        return new TiffMultiPageImage(pages);
    }

    /// <summary>
    /// Fills in StripByteCounts only when strip offsets exist with a nonzero first entry and the
    /// counts are absent or start with 0; a present but empty counts array is left alone.
    /// </summary>
    private static void FixStripByteCounts(TiffOptions options, TiffStreamReader reader, long ifdOffset, long nextIfdPointerOffset)
    {
        var tags = options.Tags;
        var tagCount = (uint)tags.Length;

        var stripByteCounts = options.aodj(TiffTags.StripByteCounts);
        var stripOffsets = options.aodj(TiffTags.StripOffsets);

        if (stripOffsets != null && stripOffsets.Length > 0 && stripOffsets[0] != 0)
        {
            if (stripByteCounts == null || (stripByteCounts.Length > 0 && stripByteCounts[0] == 0))
            {
                if (stripByteCounts == null)
                {
                    stripByteCounts = new uint[stripOffsets.Length];
                }

                // The next-IFD pointer serves as the end of the image data; a zero or out-of-range
                // pointer falls back to the stream length.
                var dataEnd = reader.ReadULong(nextIfdPointerOffset);
                if (dataEnd == 0 || dataEnd > reader.Length)
                {
                    dataEnd = (uint)reader.Length;
                }

                if (options.Compression == TiffCompressions.None)
                {
                    var rowSize = GetRowSize(options);
                    var rowsPerStrip = (uint)LoadSource.asod(options);

                    for (var i = 0; i < stripByteCounts.Length; i++)
                    {
                        // Uncompressed strips all get rowSize times the rows per strip from
                        // LoadSource.asod, so 300-byte rows and 16 rows give 4800 each.
                        stripByteCounts[i] = rowSize * rowsPerStrip;
                    }
                }
                else
                {
                    // This is where the data after the directory begins: its offset, the 2-byte
                    // count, 12 bytes per entry, the 4-byte next pointer and each tag's aligned
                    // data. An IFD at 8 with 10 tags and 40 data bytes gives 174.
                    uint num = (uint)ifdOffset + 2 + tagCount * 12 + 4;
                    for (var i = 0; i < tags.Length; i++)
                    {
                        var tiffDataType = tags[i];
                        num += tiffDataType.AlignedDataSize;
                    }

                    // Everything from there to dataEnd goes to each strip, divided by
                    // SamplesPerPixel for separate planes; dataEnd 10174 with the 174 above and 3
                    // planes gives 3333 per strip.
                    num = dataEnd - num;
                    if (options.PlanarConfiguration == TiffPlanarConfigs.Separate)
                    {
                        num /= options.SamplesPerPixel;
                    }

                    int num3;
                    for (num3 = 0; num3 < stripByteCounts.Length; num3++)
                    {
                        stripByteCounts[num3] = num;
                    }

                    // After the loop num3 equals the count length, so this steps back to the last
                    // strip, which is clipped to end at dataEnd, or set to 0 if it starts at or
                    // past it.
                    num3--;
                    if (stripOffsets[num3] + stripByteCounts[num3] > dataEnd)
                    {
                        stripByteCounts[num3] = stripOffsets[num3] < dataEnd ? dataEnd - stripOffsets[num3] : 0u;
                    }
                }

                options.StripByteCounts = stripByteCounts;
            }
        }
    }

    private static uint GetRowSize(TiffOptions options)
    {
        var bitsPerSample = options.BitsPerSample;
        if (bitsPerSample == null || bitsPerSample.Length == 0)
        {
            throw new TiffImageException(StringTable.DecodeString(2109672960));
        }

        uint num;
        if (options.PlanarConfiguration == TiffPlanarConfigs.Contiguous)
        {
            if (options.Photometric == TiffPhotometrics.Ycbcr)
            {
                var tagByType = options.GetTagByType(TiffTags.YcbcrSubSampling);
                // With no subsampling tag, a horizontal factor of 2 is assumed, and only the tag's
                // first value is ever used.
                if (tagByType == null)
                {
                    tagByType = new ShortArrayTag(TiffTags.YcbcrSubSampling) { Value = new ushort[] { 2 } };
                }

                if (!(tagByType.Value is ushort[]))
                {
                    throw new TiffImageException(StringTable.DecodeString(2109673083));
                }

                var array = (ushort[])tagByType.Value;
                if (array.Length == 0)
                {
                    throw new TiffImageException(StringTable.DecodeString(2109672916));
                }

                var num2 = array[0];
                if (num2 == 0)
                {
                    throw new TiffImageException(StringTable.DecodeString(2109672756));
                }

                long num3 = (long)(options.ImageWidth + (num2 - 1UL)) / num2;
                if (num3 > 2147483647L)
                {
                    num3 = 0L;
                }

                num = (uint)num3 * num2;
                // Width is first rounded up to whole subsampling blocks; width 101 with factor 2
                // and 8 bits gives 51 blocks, 102 luma bytes and 102 + 2 * 51 = 204.
                num = ((num * bitsPerSample[0]) + 7) / 8;
                var num4 = num / num2;
                return num + (2 * num4);
            }

            // Contiguous rows hold every sample of each pixel, while separate planes hold one;
            // width 10 with 3 samples at 8 bits gives 30 bytes, and width 10 at 1 bit gives (10 +
            // 7) / 8 = 2.
            num = options.ImageWidth * options.SamplesPerPixel;
        }
        else
        {
            num = options.ImageWidth;
        }

        return ((num * bitsPerSample[0]) + 7) / 8;
    }

    private static TiffImage[] LoadPages(StreamContainer streamContainer, TiffStreamReader reader, LoadOptions loadOptions)
    {
        TiffImage[] array3;
        byte[] jpegTables = null;
        try
        {
            byte[] array;
            TiffByteOrder byteOrder;
            {
                array = new byte[2];
                reader.ReadBytes(array, 0, 0L, array.Length);

                // The first two bytes must be one of the two TIFF byte-order marks; anything else
                // throws before any directory is read.
                if (array[0] == 73 && array[1] == 73)
                {
                    byteOrder = TiffByteOrder.LittleEndian;
                }
                else
                {
                    if (array[0] != 77 || array[1] != 77)
                    {
                        throw new TiffImageException(StringTable.DecodeString(2109672602));
                    }

                    byteOrder = TiffByteOrder.BigEndian;
                }
            }

            long offset = 4L;

            var list = new List<TiffImage>();
            var visited = new HashSet<long>();
            do
            {
                offset = reader.ReadULong(offset);
                // A pointer at or beyond the stream end, or one already visited, ends the chain,
                // so cyclic files stop; a zero pointer skips the body and ends the loop at the
                // while test.
                if (offset >= reader.Length || !visited.Add(offset))
                {
                    break;
                }

                if (offset > 0L)
                {
                    reader.ThrowExceptions = false;
                    TiffStreamHelper.TagTable tagTable = null;

                    try
                    {
                        tagTable = TiffStreamHelper.ReadTagTable(reader, loadOptions, offset);
                    }
                    finally
                    {
                        reader.ThrowExceptions = true;
                    }

                    var pageOptions = new TiffOptions(tagTable.tags);
                    pageOptions.ByteOrder = byteOrder;

                    var exifTagSets = TiffStreamHelper.ReadExifTagSets(tagTable.tags, reader, offset, loadOptions);
                    var xmpData = TiffStreamHelper.ReadXmpPacket(tagTable.tags);

                    long ifdOffset = offset;
                    // offset now points at this directory's next-IFD pointer, which both
                    // FixStripByteCounts and the next pass read.
                    offset += 12L * tagTable.tagCount + 2L;
                    FixStripByteCounts(pageOptions, reader, ifdOffset, offset);

                    if (tagTable.tags.Length <= 0)
                    {
                        break;
                    }

                    var height = (int)pageOptions.ImageLength;
                    var width = (int)pageOptions.ImageWidth;

                    // jpegTables lives outside the loop and is passed by reference, so whatever it
                    // holds after one page is what the next page starts with.
                    TiffStreamHelper.ReadJpegTables(tagTable.tags, ref jpegTables);

                    if (pageOptions.IsTagPresent(TiffTags.Compression))
                    {
                        var compressionIndex = TiffStreamHelper.GetSupportedCompressions().BinarySearch(pageOptions.Compression);
                        if (compressionIndex < 0)
                        {
                            var loaded = true;

                            try
                            {
                                lock (streamContainer.SyncRoot)
                                {
                                    using (var bitmap = new System.Drawing.Bitmap(streamContainer.Stream))
                                    {
                                        // The frame index is the number of pages loaded so far; if
                                        // System.Drawing reports no such frame, control falls
                                        // through to the native loader below.
                                        int frameCount = bitmap.GetFrameCount(System.Drawing.Imaging.FrameDimension.Page);
                                        if (frameCount > list.Count)
                                        {
                                            bitmap.SelectActiveFrame(System.Drawing.Imaging.FrameDimension.Page, list.Count);

                                            // The decoded frame is described as uncompressed 8-bit
                                            // RGB, with the bitmap's resolution truncated to whole
                                            // units.
                                            var options = new TiffOptions(tagTable.tags)
                                            {
                                                Photometric = TiffPhotometrics.Rgb,
                                                Compression = TiffCompressions.None,
                                                Xresolution = new TiffRational((uint)bitmap.HorizontalResolution, 1),
                                                Yresolution = new TiffRational((uint)bitmap.VerticalResolution, 1),
                                                BitsPerSample = new ushort[] { 8, 8, 8 }
                                            };

                                            var image = new TiffImage(options, bitmap.Width, bitmap.Height);

                                            var rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);

                                            var handler = new BitmapFrameSource(bitmap, image);
                                            PixelPipeline.gry(rect, handler, (IProgressReporter)loadOptions);

                                            list.Add(image);
                                            // continue inside the using and lock disposes the
                                            // bitmap and releases the lock, then jumps to the
                                            // while test with offset already at the next pointer.
                                            continue;
                                        }
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                // Any failure of the System.Drawing path still yields a page: a
                                // TiffImage built only from the tags and the directory's width and
                                // height.
                                loaded = false;
                            }

                            if (!loaded)
                            {
                                var image2 = new TiffImage(new TiffOptions(tagTable.tags), width, height);
                                list.Add(image2);
                                continue;
                            }
                        }
                    }

                    var loaderOptions = new TiffOptions(pageOptions);

                    var loader = new TiffRasterImageLoader(loaderOptions, width, height, streamContainer.Stream, loadOptions);
                    MetadataCopier.MergeEntryData(loader.GetDecoder(), null, jpegTables, tagTable.tags);

                    TiffImage image3 = TiffImage.Create(pageOptions, width, height, loader);
                    loader.SetActiveImage(image3);

                    if (exifTagSets.arbq())
                    {
                        // IsBigEndian comes from the reader's type, not from the byte order found
                        // above.
                        var exifData = new ExifData() { CommonTags = exifTagSets.rfu(), ExifTags = exifTagSets.rfv(), GPSTags = exifTagSets.rfw(), IsBigEndian = reader is BigEndianReader4 };
                        image3.SetExifData(exifData);
                    }

                    image3.XmpData = xmpData;
                    list.Add(image3);
                }
            }
            while (offset > 0L);

            array3 = new TiffImage[list.Count];
            list.CopyTo(array3, 0);
        }
        catch (Exception ex)
        {
            // Every exception, including the one thrown for a bad header, becomes an
            // ImageLoadException that keeps only the original message.
            throw new ImageLoadException(StringTable.DecodeString(2109672639) + ex.Message);
        }

        return array3;
    }

    /// <summary>
    /// Adapter handed to PixelPipeline.gry for one decoded frame; the bitmap it holds is disposed
    /// by the enclosing using, so it must not be used after gry returns.
    /// </summary>
    private sealed class BitmapFrameSource : IBufferEstimator, IRegionSetter, IInfoHolder
    {
        private readonly System.Drawing.Bitmap bitmap;

        private readonly TiffImage image;

        public BitmapFrameSource(System.Drawing.Bitmap bitmap, TiffImage image)
        {
            this.bitmap = bitmap;
            this.image = image;
        }
    }
}
