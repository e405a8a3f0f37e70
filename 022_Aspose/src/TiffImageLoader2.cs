/*
 * Loads a TIFF stream as a multi-page image. LoadFrames checks the II/MM byte-order mark, then
 * follows the chain of IFD offsets that starts at byte 4. For each IFD it reads the tag table,
 * fills in missing strip byte counts with FixStripByteCounts, and builds a TiffImage. A page whose
 * compression is not in the supported list is first decoded through a System.Drawing Bitmap frame.
 * If that decoding throws, a page with only its tags and size is added. The chain ends on an
 * out-of-range or repeated offset, or on an empty tag table. Every failure comes out as
 * ImageLoadException.
 */
using System.Drawing;
using System.Drawing.Imaging;

using Aspose.PSD;
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.Exif;
using Aspose.PSD.FileFormats.Tiff;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;
using Aspose.PSD.ImageOptions;
using Aspose.PSD.Xmp;

using Image = Aspose.PSD.Image;
using Rectangle = Aspose.PSD.Rectangle;

internal sealed partial class TiffImageLoader2 : IImageLoader {
    public TiffImageLoader2() {
    }

    public Image Load(StreamContainer sourceStream, LoadOptions tempLoadOptions) {
        var src = TiffStreamHelper.CreateReaderFromStream(sourceStream, true);

        // All frames are read first and then wrapped together, so one bad page fails the whole
        // load.
        var images = TiffImageLoader2.LoadFrames(sourceStream, src, tempLoadOptions);
        var tiffImage = new TiffMultiPageImage(images);

        return tiffImage;
    }

    /// <summary>
    /// Only acts when the first strip offset is nonzero and the byte counts are missing or start
    /// with zero. Compressed data gets an estimate from the space left in the file. Uncompressed
    /// data gets row stride times rows per strip.
    /// </summary>
    private static void FixStripByteCounts(TiffOptions options, TiffStreamReader reader, long offset, long ifdEndOffset)
    {
        var tags = options.Tags;
        var tagsLen = (uint)tags.Length;

        uint[] byteCounts = options.GetLongs(TiffTags.StripByteCounts);
        uint[] offsets = options.GetLongs(TiffTags.StripOffsets);
        // check only image tiff
        if ((offsets != null) && (offsets.Length > 0) && (offsets[0] != 0))
        {
            if ((byteCounts == null) || ((byteCounts.Length > 0) && (byteCounts[0] == 0)))
            {
                if (byteCounts == null)
                {
                    byteCounts = new uint[offsets.Length];
                }

                // ifdEndOffset points at the next-IFD offset field, so the next page's start is
                // taken as this page's data end. A value of zero, meaning the last page, or a
                // value past the stream falls back to the stream length.
                var fileSize = reader.ReadULong(ifdEndOffset);
                if ((fileSize == 0) || (fileSize > reader.Length))
                {
                    fileSize = (uint)reader.Length;
                }

                // compressed
                if (options.Compression != TiffCompressions.None)
                {
                    // Bytes assumed not to be strip data: the IFD offset, the 2-byte entry count,
                    // 12 bytes per entry, the 4-byte next offset and each tag's aligned data. For
                    // example, offset 8, 10 tags and 100 data bytes give 234; a file end of 10234
                    // then leaves 10000.
                    uint size = (uint)offset + 2U + (uint)(tagsLen * 12) + 4U;
                    foreach (TiffDataType tag in tags)
                    {
                        size += tag.AlignedDataSize;
                    }

                    size = fileSize - size;
                    if (options.PlanarConfiguration == TiffPlanarConfigs.Separate)
                    {
                        // With separate planes the remainder is split evenly across the samples
                        // per pixel.
                        size = size / options.SamplesPerPixel;
                    }

                    int i = 0;
                    for (; i < byteCounts.Length; i++)
                    {
                        byteCounts[i] = size;
                    }
                    // After the loop i equals the length, so decrementing selects the last strip
                    // for clamping.
                    i--;
                    if (offsets[i] + byteCounts[i] > fileSize)
                    {
                        // The last strip is clamped to the file end. For example, offset 9000 with
                        // size 10000 and file end 10234 gives 1234. An offset at or past the end
                        // gives 0.
                        byteCounts[i] = offsets[i] < fileSize ? fileSize - offsets[i] : 0u;
                    }
                }
                else
                {
                    var elementSize = CalculateStride(options);
                    var stripsNumber = (uint)LoadSource.GetStripRowCount(options);

                    for (var i = 0; i < byteCounts.Length; i++)
                    {
                        byteCounts[i] = elementSize * stripsNumber;
                    }
                }

                options.StripByteCounts = byteCounts;
            }
        }
    }

    /// <summary>
    /// Returns the bytes per row from the first bits-per-sample value. With contiguous samples,
    /// width 100, 3 samples and 8 bits give (300*8+7)/8 = 300. With separate planes only the width
    /// is used.
    /// </summary>
    private static uint CalculateStride(TiffOptions options)
    {
        uint stride;
        var bitsPerSample = options.BitsPerSample;
        if ((bitsPerSample == null) || (bitsPerSample.Length == 0))
        {
            throw new TiffImageException("Unsuppored case: TIFF Image without bits per sample information.");
        }

        if (options.PlanarConfiguration == TiffPlanarConfigs.Contiguous)
        {
            if (options.Photometric == TiffPhotometrics.Ycbcr)
            {
                // A missing YCbCr subsampling tag is treated as a horizontal factor of 2.
                var yCx = options.GetTagByType(TiffTags.YcbcrSubSampling);

                if (yCx == null)
                {
                    yCx  = new ShortArrayTag(TiffTags.YcbcrSubSampling);
                    yCx.Value = new ushort[] {2};
                }

                if (!(yCx.Value is ushort[]))
                {
                    throw new TiffImageException("Unsuppored case: YCbCr image with YcbcrSubSampling of unknown datatype.");
                }

                var subsamples = (ushort[]) yCx.Value;
                if (subsamples.Length == 0)
                {
                    throw new TiffImageException("Unsuppored case: YCbCr image with empty YcbcrSubSampling tag.");
                }

                var ycbcrSubsMult = subsamples[0];
                if (ycbcrSubsMult == 0)
                {
                    throw new TiffImageException("Unsuppored case: YCbCr image with zero YcbcrSubSampling (X) tag.");
                }

                // The width is rounded up to whole blocks of the factor. For example, width 101
                // with factor 2 gives 51 blocks, so 102 samples.
                var images = (((long) options.ImageWidth + (ycbcrSubsMult - 1))/ycbcrSubsMult);
                if (images > int.MaxValue)
                {
                    // A block count above int.MaxValue is replaced by zero before the uint
                    // arithmetic.
                    images = 0;
                }

                stride = (uint) images*ycbcrSubsMult;
                // Continuing the example at 8 bits, 102 bytes with nY 51 return 102 + 2*51 = 204.
                stride = (stride*bitsPerSample[0] + 7U)/8U;
                var nY = stride/ycbcrSubsMult;
                return stride + 2U*nY;
            }
            else
            {
                stride = (options.ImageWidth*options.SamplesPerPixel);
            }
        }
        else
        {
            stride = options.ImageWidth;
        }

        stride = (stride*bitsPerSample[0] + 7U)/8U;
        return stride;
    }

    private static TiffImage[] LoadFrames(StreamContainer stream, TiffStreamReader tiffReader, LoadOptions tempLoadOptions)
    {
        try
        {
            bool error = false;
            // The first IFD offset is stored at byte 4 of the header, after the byte-order mark
            // and the 2-byte identifier.
            long pos = 4;
            byte[] buffer = new byte[2];
            tiffReader.ReadBytes(buffer, 0, 0, buffer.Length);
            TiffByteOrder order;
            //check if the Intel byte order is used
            if ((buffer[0] == 'I') && (buffer[1] == 'I'))
            {
                order = TiffByteOrder.LittleEndian;
            }
            else if ((buffer[0] == 'M') && (buffer[1] == 'M'))
            {
                //if the Motorolla byte order is used
                order = TiffByteOrder.BigEndian;
            }
            else
            {
                throw new TiffImageException("Not a TIFF image!");
            }

            var images = new System.Collections.Generic.List<TiffImage>();
            byte[] iccProfileBytes = null;
            // Remembers every IFD offset already visited, so a chain that points back on itself
            // stops instead of looping forever.
            var visited = new System.Collections.Generic.HashSet<long>();
            do
            {
                // Reads the next IFD offset stored at pos. On later passes, pos is the field right
                // after the previous IFD's entries.
                pos = tiffReader.ReadULong(pos);
                if (pos >= tiffReader.Length || !visited.Add(pos))
                {
                    break;
                }

                // check for multipage
                if (pos > 0)
                {
                    // Reader exceptions are suppressed only while the tag table is read, and the
                    // finally block turns them back on even if reading throws.
                    tiffReader.ThrowExceptions = false;
                    TiffStreamHelper.TagTable tagTable;
                    try
                    {
                        tagTable = TiffStreamHelper.ReadTagTable(tiffReader, tempLoadOptions, pos);
                    }
                    finally
                    {
                        tiffReader.ThrowExceptions = true;
                    }

                    var options = new TiffOptions(tagTable.tags);
                    options.ByteOrder = order;

                    var head = TiffStreamHelper.ReadExifTagSets(tagTable.tags, tiffReader, pos, tempLoadOptions);
                    var xmp = TiffStreamHelper.ReadXmpPacket(tagTable.tags);
                    var offset = pos;
                    // Moves pos past the 2-byte count and 12 bytes per entry to the next-IFD
                    // offset field. For example, an IFD at 8 with 10 entries gives 130.
                    pos += 12L * tagTable.tagCount + 2L;
                    FixStripByteCounts(options, tiffReader, offset, pos);

                    // load frame
                    if (tagTable.tags.Length > 0)
                    {
                        var imageHeight = (int) options.ImageLength;
                        var imageWidth = (int) options.ImageWidth;

                        // iccProfileBytes lives outside the loop, so a value found on one page
                        // carries over to the pages after it.
                        TiffStreamHelper.ReadJpegTables(tagTable.tags, ref iccProfileBytes);

                        if (options.IsTagPresent(TiffTags.Compression))
                        {
                            // BinarySearch relies on the supported-compressions list being sorted.
                            // A negative result means this compression is not in the list.
                            var index = TiffStreamHelper.GetSupportedCompressions().BinarySearch(options.Compression);
                            if (index < 0)
                            {
                                error = true;
                                try
                                {
                                    // The Bitmap reads the shared stream directly, so the stream's
                                    // sync root is held for the whole decode.
                                    lock (stream.SyncRoot)
                                    {
                                        using (var image = new Bitmap(stream.Stream))
                                        {
                                            var count = image.GetFrameCount(FrameDimension.Page);
                                            // images.Count is used as the frame index, which
                                            // assumes each earlier IFD added exactly one image. A
                                            // bitmap with too few frames leaves error set, and the
                                            // page falls through to the regular decoder.
                                            if (count > images.Count)
                                            {
                                                image.SelectActiveFrame(FrameDimension.Page, images.Count);

                                                // The decoded frame is described as uncompressed
                                                // 8-bit RGB, with the bitmap's own resolution.
                                                var options2 = new TiffOptions(tagTable.tags);
                                                options2.Photometric = TiffPhotometrics.Rgb;
                                                options2.Compression = TiffCompressions.None;
                                                options2.Xresolution = new TiffRational((uint) image.HorizontalResolution,
                                                    1);
                                                options2.Yresolution = new TiffRational((uint) image.VerticalResolution,
                                                    1);
                                                options2.BitsPerSample = new ushort[] {8, 8, 8};
                                                var img = new TiffImage(options2, image.Width, image.Height);
                                                var rect = new Rectangle(0, 0, image.Width, image.Height);
                                                var loader = new BitmapPageSource(image, img);
                                                // Pixels are cached now because the using block
                                                // disposes the bitmap right after this.
                                                PixelPipeline.CacheData(rect, loader, (IProgressReporter)tempLoadOptions);
                                                images.Add(img);
                                                // continue leaves the using and lock blocks, so the
                                                // bitmap is disposed and the lock released. It then
                                                // goes to the loop test, where pos already points at
                                                // the next-offset field.
                                                continue;
                                            }
                                        }
                                    }
                                }
                                catch (System.Exception)
                                {
                                    error = false; // it was just a try - skip and continue.
                                }

                                // error is false here only when the bitmap path threw. The page is
                                // then added with its tags and size but no pixel loader.
                                if (!error)
                                {
                                    var image = new TiffImage(new TiffOptions(tagTable.tags), imageWidth,
                                        imageHeight);
                                    images.Add(image);
                                    continue;
                                }
                            }
                        }

                        // The loader gets its own copy of the options. The original options object
                        // is used for the image.
                        var options_ = new TiffOptions(options);
                        var pixelLoader = new TiffRasterImageLoader(options_, imageWidth, imageHeight, stream.Stream, tempLoadOptions);
                        MetadataCopier.MergeEntryData(pixelLoader.GetDecoder(), null, iccProfileBytes, tagTable.tags);
                        var image_ = TiffImage.Create(options, imageWidth, imageHeight, (IRasterImageArgb32PixelLoader)pixelLoader);
                        // The loader is given the image it fills after that image exists, since
                        // TiffImage.Create needs the loader first.
                        pixelLoader.SetActiveImage(image_);
                        if (head.IsSupportedDict())
                        {
                            var data = new ExifData();

                            data.CommonTags = head.GetCommonTags();
                            data.ExifTags = head.GetExifTags();
                            data.GPSTags = head.GetGpsTags();
                            // The big-endian flag comes from the reader's runtime type, not from
                            // the byte-order mark read above.
                            data.IsBigEndian = tiffReader is BigEndianReader4;
                            image_.SetExifData(data);
                        }

                        image_.XmpData = xmp;
                        images.Add(image_);
                    }
                    else
                    {
                        // An IFD with no tags ends the page chain.
                        break;
                    }
                }
            }
            while (pos > 0);

            var imagesArray = new TiffImage[images.Count];
            images.CopyTo(imagesArray, 0);
            return imagesArray;
        }
        catch (System.Exception ex)
        {
            // Every failure, including the byte-order check, comes out as ImageLoadException, and
            // only the inner exception's message text is kept.
            throw new ImageLoadException("Image loading failed: " + ex.Message);
        }
    }

    private sealed partial class BitmapPageSource : IBufferEstimator, IRegionSetter, IInfoHolder
    {
        /// <summary>
        /// Pairs a decoded bitmap frame with the TiffImage it fills; PixelPipeline.CacheData uses
        /// it while the bitmap is still open.
        /// </summary>
        readonly Bitmap bitmap;
        readonly TiffImage ownerImage;
        public BitmapPageSource(Bitmap bitmap, TiffImage tiffImage)
        {
            this.bitmap = bitmap;
            ownerImage = tiffImage;
        }
    }
}
