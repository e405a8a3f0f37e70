/*
 * Encodes a raster image region as a PNG stream. WriteImage wraps the output and derives a single
 * ImageInfo2 with BuildState. It then calls WriteChunks for the signature and descriptive blocks
 * and WritePixels for the compressed rows, and writes Bj last. WriteChunks must run before
 * WritePixels: it can clear the options' packed flag, which WritePixels reads to decide whether to
 * wrap its row writer in ValueReplacer or ValueRemapper.
 */
using System;
using System.IO;
using System.Text;

internal static class PngWriter
{
    public static void WriteImage(Stream streamOut, RasterImageBase rawImage, EncoderSettings optimizations, BlockRegion matrix, string date)
    {
        var options = PngWriter.BuildState(optimizations, rawImage, matrix);

        var ms = new fd(streamOut, (object)null);
        // ms is disposed in the finally block whether or not a write throws.
        try
        {
            var outstream = new Tt(ms);

            // write header
            PngWriter.WriteChunks(outstream, options, date);

            // write image data
            var writer = new It(outstream);
            PngWriter.WritePixels(writer, rawImage, options, matrix);

            // Write end-of-file to PNG
            var endChunk = new Bj();
            endChunk.d(outstream);
        }
        finally
        {
            ms.Dispose();
        }
    }

    public static ImageInfo2 BuildState(EncoderSettings optimizations, RasterImageBase rawImage, BlockRegion matrix)
    {
        var options = new ImageInfo2(optimizations);
        options.SetIsPacked(rawImage.IsPremultiplied());
        options.SetBackground(rawImage.GetDefaultFormat());
        // rawImage must be a RasterImage2 for these casts; any other RasterImageBase throws
        // InvalidCastException.
        options.SetInterlaced(((RasterImage2)rawImage).ClearState());
        options.SetChromaticity(((RasterImage2)rawImage).GetColorMapValue());
        // Height comes from matrix.c() and width from matrix.t(), so the sizes describe the
        // requested region rather than the image bounds.
        options.SetHeight((uint)matrix.c());
        options.SetWidth((uint)matrix.t());
        return options;
    }

    public static void WriteChunks(Tt writeStrat, ImageInfo2 options, string date)
    {
        // Signature bytes go first, then Oj built from the options; the optional blocks follow in
        // the order of the checks below.
        byte[] bytes = PngSignatureHolder.GetSignature();
        ((DataSource)writeStrat).oziFd(bytes, 0, bytes.Length);

        var header = new Oj(options);
        header.d(writeStrat);

        if (options.GetTransparency() != null)
        {
            var blobWriter = new HeaderedBlobWriter();
            blobWriter.Data(options.GetTransparency().c());
            ((BlockSerializerBase)blobWriter).d(writeStrat);
        }

        if (options.Node() != null)
        {
            var blob = new HeaderedBlob();
            blob.d(options.Node());
            blob.d(writeStrat);
        }

        // A null or empty date writes no timestamp. Otherwise DateTime.Parse must accept the
        // string, or FormatException is thrown after the earlier blocks have already been written.
        if (!string.IsNullOrEmpty(date))
        {
            DateTime dt = DateTime.Parse(date);
            var tim = new TimestampHeader();
            tim.SetTimestamp(dt);
            tim.d(writeStrat);
        }

        if (options.GetColorType() == PixelFormat2.IndexedColor)
        {
            PngWriter.WritePalette(writeStrat, options);
        }

        if (options.GetHasTransparencyChunk())
        {
            var phys = new Qj();
            // Both values are multiplied by 39.3701 and truncated to int, so 96 becomes 3779.
            phys.d((int)(options.GetGamma() * 39.3701));
            phys.v((int)(options.GetResolution() * 39.3701));
            phys.c(1);
            phys.d(writeStrat);
        }

        // Packed images get an lj block only for Grayscale and Truecolor. For other color types
        // the flag is cleared instead, which stops WritePixels from wrapping its writers in
        // ValueReplacer or ValueRemapper.
        if (options.IsPacked())
        {
            if (options.GetColorType() == PixelFormat2.Grayscale || options.GetColorType() == PixelFormat2.Truecolor)
            {
                var trans = new lj();
                byte[] transparency = null;
                // The background ARGB is split into channels, so 0xFF336699 gives R 51, G 102 and
                // B 153.
                var cg = options.GetBackground();
                int cInt = cg.ToArgb();
                byte R = (byte)(cInt >> 16);
                byte G = (byte)(cInt >> 8);
                byte B = (byte)cInt;
                if (options.GetColorType() == PixelFormat2.Grayscale)
                {
                    transparency = new byte[2];
                    transparency[0] = 0;
                    // Grayscale stores one two-byte sample whose low byte is the channel average,
                    // here (51 + 102 + 153) / 3 = 102.
                    transparency[1] = (byte)((R + G + B) / 3);
                }

                if (options.GetColorType() == PixelFormat2.Truecolor)
                {
                    // Truecolor stores three two-byte samples with zero high bytes and R, G and B
                    // in the low bytes.
                    transparency = new byte[6];
                    transparency[1] = R;
                    transparency[3] = G;
                    transparency[5] = B;
                }

                trans.d(transparency);
                ((BlockSerializerBase)trans).d(writeStrat);
            }
            else
            {
                // writing transparency rows are not supposed to be available for
                // this color models
                options.SetIsPacked(false);
            }
        }

        if (options.GetInterlaced())
        {
            switch (options.GetColorType())
            {
                case PixelFormat2.Grayscale:
                case PixelFormat2.GrayscaleWithAlpha:
                    var bkgd = new mj();
                    var rad = options.GetChromaticity();
                    int rad1 = rad.ToArgb();
                    // The ARGB from GetChromaticity is averaged over its three color bytes, the
                    // same way as the grayscale case above.
                    bkgd.d((ushort)((((rad1 >> 16) & 0xFF) + ((rad1 >> 8) & 0xFF) + (rad1 & 0xFF)) / 3));
                    ((BlockSerializerBase)bkgd).d(writeStrat);
                    break;

                case PixelFormat2.Truecolor:
                case PixelFormat2.TruecolorWithAlpha:
                    var bkgdC = new cj();
                    var rad5 = options.GetChromaticity();
                    bkgdC.d(rad5.ToArgb());
                    ((BlockSerializerBase)bkgdC).d(writeStrat);
                    break;

                case PixelFormat2.IndexedColor:
                    var bkgdI = new ij();
                    var wP2 = options.GetPalette();
                    if (wP2 == null)
                    {
                        throw new CodecException2(string.Empty, new Xa(ResourceLoader.GetString("grayscaleNotSupported1")));
                    }

                    // Indexed images map the color through wP2.eoiFd, so a palette is required,
                    // and a missing one throws CodecException2.
                    bkgdI.d(wP2.eoiFd(options.GetChromaticity().ToArgb()));
                    ((BlockSerializerBase)bkgdI).d(writeStrat);
                    break;

                default:
                    // Any other color type throws, with the type named in the message.
                    throw new ArgumentOutOfRangeException(string.Format(ResourceLoader.GetString("ArgumentOutOfRangeException1"), options.GetColorType()));
            }
        }
    }

    public static void WritePixels(Stream streamOut, RasterImageBase rawImage, ImageInfo2 options, BlockRegion matrix)
    {
        var zipOut = new Ut(streamOut, options, rawImage.GetBufferPool());

        // write the image
        try
        {
            // Pixels are read from the intersection of the image bounds and matrix. An empty
            // intersection skips the export, but the buffers are still finished and disposed and
            // the stream is ended.
            BlockRegion lrect = BlockRegion.Intersect(((RasterImage2)rawImage).Bounds(), matrix);

            var hasPixels = lrect.c() > 0 && lrect.t() > 0;

            // There are two paths. When IsReady and GetDefaultDepth both hold, a ComponentList
            // describing the target format is built and the image writes into a ByteBlockBuffer;
            // otherwise a strategy from ByteEncoderBase.d feeds a block buffer chosen by bit
            // depth.
            if (rawImage.IsReady() && rawImage.GetDefaultDepth())
            {
                ComponentList cIHDR = new ComponentList();
                switch (options.GetColorType())
                {
                    case PixelFormat2.Grayscale:
                        cIHDR.d(ColorFormat.Grayscale8);
                        break;

                    case PixelFormat2.Truecolor:
                        cIHDR.d(ColorFormat.Rgb24Format());
                        break;

                    case PixelFormat2.IndexedColor:
                        cIHDR.d(ColorFormat.Indexed8Format());
                        cIHDR.d(options.GetPalette());
                        break;

                    case PixelFormat2.GrayscaleWithAlpha:
                        cIHDR.d(ColorFormat.GrayAlpha8Format());
                        break;

                    case PixelFormat2.TruecolorWithAlpha:
                        cIHDR.d(ColorFormat.Rgba32Format());
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }

                cIHDR.d(rawImage.SaveOptions.lka());
                cIHDR.d(rawImage.SaveOptions.ljy());
                cIHDR.d(rawImage.SaveOptions.lkb());
                // The row size comes from the region width times the format's bit count, passed
                // through wM.d.
                cIHDR.v(wM.d(lrect.c() * cIHDR.d().GetBitCount()));
                var filterSt = new ByteBlockBuffer(rawImage, cIHDR, matrix, zipOut, true, 0);
                try
                {
                    if (hasPixels)
                    {
                        rawImage.WriteIntersection(lrect, lrect, cIHDR, filterSt);
                    }

                    // Process runs even when hasPixels is false, and the buffer is disposed in
                    // finally.
                    filterSt.Process();
                }
                finally
                {
                    filterSt.Dispose();
                }
            }
            else
            {
                var filterWriteStrategy = ByteEncoderBase.d(options, (IBufferEncoder)zipOut);

                // A bit depth of 16 selects LongBlockBuffer fed through IRowWriter and ExportTo;
                // any other depth selects IntBlockBuffer fed through IIndexWriter and
                // ProcessInternal.
                var deep = options.GetBitDepth() == 16;
                var filterSt = deep
                    ? (RegionProcessor2)new LongBlockBuffer(rawImage, matrix, filterWriteStrategy as IRowWriter, new EncoderSettings(options), true)
                    : new IntBlockBuffer(rawImage, matrix, filterWriteStrategy, new EncoderSettings(options), true, 0);

                try
                {
                    if (hasPixels)
                    {
                        if (deep)
                        {
                            var convertingStrategy = filterSt as IRowWriter;

                            // For a premultiplied image whose packed flag survived WriteChunks,
                            // the writer is wrapped in ValueReplacer, given the default-format
                            // ARGB as both arguments.
                            if (rawImage.IsPremultiplied() && options.IsPacked())
                            {
                                var translatedConvertingStrategy = new ValueReplacer(rawImage.GetDefaultFormat().ToArgb(), rawImage.GetDefaultFormat().ToArgb(), convertingStrategy);
                                rawImage.ExportTo(lrect, translatedConvertingStrategy);
                            }
                            else
                            {
                                rawImage.ExportTo(lrect, convertingStrategy);
                            }
                        }
                        else
                        {
                            var filtStrategy = filterSt as IIndexWriter;

                            if (rawImage.IsPremultiplied() && options.IsPacked())
                            {
                                var translatedFilterStrategy = new ValueRemapper(rawImage.GetDefaultFormat().ToArgb(), rawImage.GetDefaultFormat().ToArgb(), filtStrategy);
                                rawImage.ProcessInternal(lrect, translatedFilterStrategy);
                            }
                            else
                            {
                                rawImage.ProcessInternal(lrect, filtStrategy);
                            }
                        }
                    }
                }
                finally
                {
                    filterSt?.Dispose();
                }
            }

            // write end of stream
            zipOut.d();
        }
        finally
        {
            // zipOut is always disposed, but zipOut.d() above runs only if writing succeeded.
            zipOut.Dispose();
        }
    }

    private static void WritePalette(Tt writeStrat, ImageInfo2 options)
    {
        // palette
        var palette = options.GetPalette();
        // A null palette throws before any palette bytes are written.
        if (palette == null)
        {
            throw new CodecException2(string.Empty, new Xa(ResourceLoader.GetString("grayscaleNotSupported1")));
        }
        var pltt = new fj(palette);
        ((BlockSerializerBase)pltt).d(writeStrat);

        // transparencyTable
        int[] argb = palette.eoiFd();
        var transparencyTable = new byte[argb.Length];
        // One alpha byte per palette entry, taken from the top byte of its ARGB (0x80FF0000 gives
        // 128), written after fj.
        for (var i = 0; i < argb.Length; i++)
        {
            int versionNumber = argb[i];
            var alpha = (byte)(versionNumber >> 24);
            transparencyTable[i] = alpha;
        }

        var trans = new lj(transparencyTable);
        ((BlockSerializerBase)trans).d(writeStrat);
    }

}
