/// <summary>
/// Decodes PNG scanlines into packed pixel arrays. An int[] holds ARGB with 8 bits per channel, and
/// a long[] holds ARGB with 16 bits per channel. WriteInterlacedPasses walks the seven Adam7
/// passes, reads each pass's rows from the image data stream and clips them to the requested
/// region. It then scatters each row's pixels into the target, spaced by the pass's column step.
/// CopyPassRows writes a sequence of rows contiguously, one row per target line. Both paths end in
/// UnpackToInt32Row or UnpackToInt64Row, which check ranges and dispatch on the colour type to a
/// converter.
/// </summary>
internal sealed class PngPixelDecoder {
    public PngPixelDecoder() {
    }
    /// <summary>
    /// Both public overloads cast their typed buffer to the shared descriptor.
    /// WriteInterlacedPasses later recovers the element type with type tests.
    /// </summary>
    public static void WriteInt32Pixels(System.Collections.Generic.List<ImageChunk> chunks, Archive header, PixelBuffer3<int> buffer, ImageRegion region) {
        PngPixelDecoder.WriteInterlacedPasses(chunks, header, (BufferDescriptor2)buffer, region);
    }
    public static void WriteInt32Pixels(System.Collections.Generic.List<ImageChunk> chunks, Archive header, PixelBuffer3<long> buffer, ImageRegion region) {
        PngPixelDecoder.WriteInterlacedPasses(chunks, header, (BufferDescriptor2)buffer, region);
    }
    public static void WriteInterlacedPasses(System.Collections.Generic.List<ImageChunk> chunks, Archive header, BufferDescriptor2 buffer, ImageRegion region) {
        // Work proceeds only when header.kyd() returns 1. Any other value throws before the buffer
        // is examined.
        if (header.kyd() != 1) {
            throw new System.InvalidOperationException();
        }
        int pass;
        System.Array pixels;
        bool usesBufferDirectly;
        PixelBuffer3<int> intBuffer = (object)buffer as PixelBuffer3<int>;
        PixelBuffer3<long> longBuffer = (object)buffer as PixelBuffer3<long>;
        // The length comes from whichever typed buffer matched. It is 0 when neither did, and that
        // case is rejected just below.
        long length = intBuffer?.m() ?? longBuffer?.m() ?? 0L;
        System.IO.Stream dataStream;
        // The buffer must hold at least region.c() * region.t() elements. The product is taken in
        // long so large regions cannot overflow int. A zero length throws ArgumentException, and a
        // short buffer throws ArgumentOutOfRangeException that names the region.
        if (length == 0L || length < (long)region.c() * (long)region.t()) {
            System.ArgumentException error;
            if (length != 0L) {
                string paramName = ResourceStrings.GetString(-1405872738);
                System.Runtime.CompilerServices.DefaultInterpolatedStringHandler message = new System.Runtime.CompilerServices.DefaultInterpolatedStringHandler(23, 1);
                message.AppendLiteral(ResourceStrings.GetString(-1405872733));
                message.AppendFormatted<ImageRegion>(region);
                message.AppendLiteral(ResourceStrings.GetString(-1405736708));
                error = new System.ArgumentOutOfRangeException(paramName, message.ToStringAndClear());
            } else {
                error = new System.ArgumentException(ResourceStrings.GetString(-1405872700), ResourceStrings.GetString(-1405872653));
            }
            throw error;
        }
        if (intBuffer != null) {
            pixels = intBuffer.n();
        } else {
            pixels = longBuffer.n();
        }
        // When the buffer exposes a backing array, rows are decoded straight into it. Otherwise a
        // scratch array one region row wide (region.c() elements) is created, and rows move
        // between it and the buffer through the buffer's delegates.
        usesBufferDirectly = pixels != null;
        if (!usesBufferDirectly) {
            pixels = System.Array.CreateInstance(buffer.vViFd(), region.c());
        }
        int bytesPerPixel = Buffer2.d(header.d());
        dataStream = ImageDataStreamOpener.d(chunks);
        try {
            // For a small image some Adam7 passes have zero rows or zero columns, and those passes
            // are skipped entirely.
            for (pass = 0; pass < 7; pass++) {
                int rowCount = Adam7.RowCount((int)header.kxu(), pass), columnCount = Adam7.ColumnCount((int)header.kyg(), pass);
                if (rowCount * columnCount != 0) {
                    int rowStart = Adam7.YStart[pass], rowStep = Adam7.XStep[pass], columnStart = Adam7.XStart[pass], columnStep = Adam7.YStep[pass];
                    // Each pass is decoded with a header from header.kyc() that is given the
                    // pass's own row and column counts, so the row reader sees the pass as a small
                    // image.
                    Archive passHeader = (Archive)header.kyc();
                    passHeader.d((uint)rowCount);
                    passHeader.v((uint)columnCount);
                    passHeader.v((byte)0);
                    ProfileSequence rows = new ProfileSequence(passHeader, dataStream, false);
                    bool ignoreErrors = ChunkDecoder.d(header);
                    // A pass's rows lie at rowStart, rowStart + rowStep, and so on in image
                    // coordinates. Rows outside the region's vertical bounds are still read from
                    // the stream, because the sequence is consumed in order, but they are not
                    // written.
                    int nextRow = rowStart;
                    foreach (Record record in rows.EnumerateFrom(passHeader.kxz(), ignoreErrors)) {
                        int row = nextRow;
                        nextRow += rowStep;
                        if (row >= region.GetTop() && row < region.m()) {
                            PngPixelDecoder.ComputePassLayout(region, columnCount, columnStart, columnStep, out int firstColumn, out int targetOffset, out int span);
                            if (span > 0) {
                                // bufferIndex is the element for this row's left edge plus
                                // targetOffset in the whole region buffer. rowIndex is where the
                                // converter writes. It equals bufferIndex when writing in place,
                                // and it is just targetOffset inside the scratch row.
                                int bufferIndex = (row - region.GetTop()) * region.c() + targetOffset, rowIndex = usesBufferDirectly ? bufferIndex : targetOffset;
                                // From the second pass on, the scratch row is first filled from
                                // the buffer. The converters touch only every columnStep-th
                                // element, so the pixels that earlier passes placed between them
                                // must survive the write-back. Pass 0 has no earlier data, so this
                                // read is skipped.
                                if (pass > 0 && !usesBufferDirectly) {
                                    buffer.noj().Invoke(bufferIndex, pixels, rowIndex, span);
                                }
                                // firstColumn counts the pass columns to the left of the region,
                                // so their bytes are skipped in the decoded row.
                                int sourceOffset = firstColumn * bytesPerPixel;
                                if (pixels is int[] intPixels) {
                                    PngPixelDecoder.UnpackToInt32Row(passHeader, record.hvn(), sourceOffset, intPixels, rowIndex, span, columnStep);
                                } else if (pixels is long[] longPixels) {
                                    PngPixelDecoder.UnpackToInt64Row(passHeader, record.hvn(), sourceOffset, longPixels, rowIndex, span, columnStep);
                                }
                                if (!usesBufferDirectly) {
                                    // Writes the scratch row, including the pixels loaded from
                                    // earlier passes, back to the buffer.
                                    buffer.noi().Invoke(bufferIndex, pixels, rowIndex, span);
                                }
                            }
                        }
                    }
                }
            }
        } finally {
            // The stream opened over the chunks is disposed even when a pass throws.
            if (dataStream != null) {
                ((System.IDisposable)dataStream).Dispose();
            }
        }
    }
    public static ImageRegion ComputePassLayout(ImageRegion region, int columnCount, int columnStart, int columnStep, out int firstColumn, out int targetOffset, out int span) {
        // firstColumn is the first pass column at or right of the region's left edge, rounded up.
        // Example: left 5, columnStart 4, columnStep 8 gives (5 - 4 + 7) / 8 = 1, which is image
        // column 12.
        firstColumn = System.Math.Max(0, (region.GetLeft() - columnStart + columnStep - 1) / columnStep);
        // targetOffset is that column's position relative to the region. Continuing the example: 4
        // + 1 * 8 - 5 = 7. The Max keeps it at 0 when the pass starts inside the region.
        targetOffset = System.Math.Max(0, columnStart + firstColumn * columnStep - region.GetLeft());
        // span is the width in target elements, not a pixel count. Continuing the example with
        // region width 10 and 3 pass columns: min(10, 24) - 7 = 3, so the converter writes only
        // index 7. A span of 0 or less means no pass column falls in the region.
        span = System.Math.Min(region.c(), columnCount * columnStep) - targetOffset;
        return region;
    }
    /// <summary>
    /// Dispatches on the runtime element type. An array that is neither int[] nor long[] throws
    /// InvalidOperationException.
    /// </summary>
    public static void CopyPassRows(ProfileSequence rows, System.Array target, ImageRegion region) {
        if (target is int[] intTarget) {
            PngPixelDecoder.CopyInt32PassRows(rows, intTarget, region);
            return;
        }
        if (target is long[] longTarget) {
            PngPixelDecoder.CopyInt64PassRows(rows, longTarget, region);
            return;
        }
        throw new System.InvalidOperationException();
    }
    public static void CopyInt32PassRows(ProfileSequence rows, int[] target, ImageRegion region) {
        bool ignoreErrors = ChunkDecoder.d(rows.GetArchive());
        int rowIndex = 0;
        // Each record fills the next target line, starting at rowIndex times the record's width.
        // Pixels are written contiguously with step 1 from the record's first byte.
        foreach (Record record in rows.EnumerateFrom(region, ignoreErrors)) {
            ImageRegion recordRegion = record.d();
            int targetOffset = rowIndex++ * recordRegion.c();
            PngPixelDecoder.UnpackToInt32Row(rows.GetArchive(), record.hvn(), 0, target, targetOffset, record.d().c(), 1);
        }
    }
    public static void CopyInt64PassRows(ProfileSequence rows, long[] target, ImageRegion region) {
        bool ignoreErrors = ChunkDecoder.d(rows.GetArchive());
        int rowIndex = 0;
        // Same as the int version, but it stores the 16-bit-per-channel layout.
        foreach (Record record in rows.EnumerateFrom(region, ignoreErrors)) {
            ImageRegion recordRegion = record.d();
            int targetOffset = rowIndex++ * recordRegion.c();
            PngPixelDecoder.UnpackToInt64Row(rows.GetArchive(), record.hvn(), 0, target, targetOffset, recordRegion.c(), 1);
        }
    }
    public static void UnpackToInt32Row(Archive header, byte[] data, int sourceOffset, int[] target, int targetOffset, int span, int step) {
        // Both arrays are range-checked before dispatch, so the converters index without further
        // checks. Bit depth for the converters comes from header.kxr().
        PngPixelDecoder.ValidateRange(header.d(), data, sourceOffset, (System.Array)target, targetOffset, span, step);
        // Each PNG colour type has its own converter. Any other type throws
        // ArgumentOutOfRangeException.
        switch (header.kxs()) {
        case PngColorType.IndexedColor:
            PngPixelDecoder.ConvertIndexed(data, sourceOffset, target, targetOffset, span, header.kyi(), step);
            break;
        case PngColorType.Grayscale:
            PngPixelDecoder.ConvertGrayscale((int)header.kxr(), data, sourceOffset, target, targetOffset, span, step);
            break;
        case PngColorType.GrayscaleWithAlpha:
            PngPixelDecoder.ConvertGrayscaleWithAlpha((int)header.kxr(), data, sourceOffset, target, targetOffset, span, step);
            break;
        case PngColorType.Truecolor:
            PngPixelDecoder.ConvertTruecolor((int)header.kxr(), data, sourceOffset, target, targetOffset, span, step);
            break;
        case PngColorType.TruecolorWithAlpha:
            PngPixelDecoder.ConvertTruecolorWithAlpha((int)header.kxr(), data, sourceOffset, target, targetOffset, span, step);
            break;
        default:
            throw new System.ArgumentOutOfRangeException(ResourceStrings.GetString(-1405872890), ResourceStrings.GetString(-1405872883));
        }
    }
    public static void UnpackToInt64Row(Archive header, byte[] data, int sourceOffset, long[] target, int targetOffset, int span, int step) {
        PngPixelDecoder.ValidateRange(header.d(), data, sourceOffset, (System.Array)target, targetOffset, span, step);
        switch (header.kxs()) {
        case PngColorType.IndexedColor:
            PngPixelDecoder.ConvertIndexed(data, sourceOffset, target, targetOffset, span, header.kyi(), step);
            break;
        case PngColorType.Grayscale:
            PngPixelDecoder.ConvertGrayscale((int)header.kxr(), data, sourceOffset, target, targetOffset, span, step);
            break;
        case PngColorType.GrayscaleWithAlpha:
            PngPixelDecoder.ConvertGrayscaleWithAlpha((int)header.kxr(), data, sourceOffset, target, targetOffset, span, step);
            break;
        case PngColorType.Truecolor:
            PngPixelDecoder.ConvertTruecolor((int)header.kxr(), data, sourceOffset, target, targetOffset, span, step);
            break;
        case PngColorType.TruecolorWithAlpha:
            PngPixelDecoder.ConvertTruecolorWithAlpha((int)header.kxr(), data, sourceOffset, target, targetOffset, span, step);
            break;
        default:
            throw new System.ArgumentOutOfRangeException(ResourceStrings.GetString(-1405872849), ResourceStrings.GetString(-1405872883));
        }
    }
    /// <summary>
    /// Packs three-sample RGB pixels as 0xAARRGGBB with alpha forced to 0xFF; -16777216 is
    /// 0xFF000000. 16-bit samples are scaled to 8 bits by Read16As8, and other depths read one byte
    /// per sample.
    /// </summary>
    private static void ConvertTruecolor(int bitDepth, byte[] data, int sourceOffset, int[] target, int targetOffset, int span, int step) {
        int wideSource, narrowSource, wideTarget, narrowTarget;
        int pixelSize = 3 * PngPixelDecoder.BytesPerSample(bitDepth);
        if (bitDepth == 16) {
            wideSource = sourceOffset;
            wideTarget = targetOffset;
            // The loop is driven by the target index, and span counts target elements. With step s
            // it writes ceil(span / s) pixels. Example: span 10 and step 4 write target offsets 0,
            // 4 and 8 while reading three consecutive source pixels.
            while (wideTarget < targetOffset + span) {
                byte red = PngPixelDecoder.Read16As8(data, wideSource), green = PngPixelDecoder.Read16As8(data, wideSource + 2), blue = PngPixelDecoder.Read16As8(data, wideSource + 4);
                target[wideTarget] = -16777216 | (red << 16) | (green << 8) | blue;
                wideTarget += step;
                wideSource += pixelSize;
            }
        } else {
            narrowSource = sourceOffset;
            narrowTarget = targetOffset;
            while (narrowTarget < targetOffset + span) {
                byte red = data[narrowSource], green = data[narrowSource + 1], blue = data[narrowSource + 2];
                target[narrowTarget] = -16777216 | (red << 16) | (green << 8) | blue;
                narrowTarget += step;
                narrowSource += pixelSize;
            }
        }
    }
    /// <summary>
    /// Packs the 16-bit-per-channel layout 0xAAAARRRRGGGGBBBB with alpha forced to 0xFFFF;
    /// -281474976710656L is 0xFFFF000000000000. 8-bit samples are widened by Expand8To16.
    /// </summary>
    private static void ConvertTruecolor(int bitDepth, byte[] data, int sourceOffset, long[] target, int targetOffset, int span, int step) {
        int wideSource, narrowSource, wideTarget, narrowTarget;
        int pixelSize = 3 * PngPixelDecoder.BytesPerSample(bitDepth);
        if (bitDepth == 16) {
            wideSource = sourceOffset;
            wideTarget = targetOffset;
            while (wideTarget < targetOffset + span) {
                long red = PngPixelDecoder.ReadUInt16BigEndian(data, wideSource), green = PngPixelDecoder.ReadUInt16BigEndian(data, wideSource + 2), blue = PngPixelDecoder.ReadUInt16BigEndian(data, wideSource + 4);
                // The channels are longs, so the shift by 32 stays within 64 bits instead of
                // wrapping as an int shift would.
                target[wideTarget] = -281474976710656L | (red << 32) | (green << 16) | blue;
                wideTarget += step;
                wideSource += pixelSize;
            }
        } else {
            narrowSource = sourceOffset;
            narrowTarget = targetOffset;
            while (narrowTarget < targetOffset + span) {
                long red = PngPixelDecoder.Expand8To16(data, narrowSource), green = PngPixelDecoder.Expand8To16(data, narrowSource + 1), blue = PngPixelDecoder.Expand8To16(data, narrowSource + 2);
                target[narrowTarget] = -281474976710656L | (red << 32) | (green << 16) | blue;
                narrowTarget += step;
                narrowSource += pixelSize;
            }
        }
    }
    /// <summary>
    /// Same as the opaque RGB converter, except that alpha comes from the fourth sample of each
    /// pixel.
    /// </summary>
    private static void ConvertTruecolorWithAlpha(int bitDepth, byte[] data, int sourceOffset, int[] target, int targetOffset, int span, int step) {
        int wideSource, narrowSource, wideTarget, narrowTarget;
        int pixelSize = 4 * PngPixelDecoder.BytesPerSample(bitDepth);
        if (bitDepth == 16) {
            wideSource = sourceOffset;
            wideTarget = targetOffset;
            while (wideTarget < targetOffset + span) {
                byte red = PngPixelDecoder.Read16As8(data, wideSource), green = PngPixelDecoder.Read16As8(data, wideSource + 2), blue = PngPixelDecoder.Read16As8(data, wideSource + 4), alpha = PngPixelDecoder.Read16As8(data, wideSource + 6);
                // alpha << 24 can set the int's sign bit, which still yields the intended
                // 0xAARRGGBB bit pattern.
                target[wideTarget] = (alpha << 24) | (red << 16) | (green << 8) | blue;
                wideTarget += step;
                wideSource += pixelSize;
            }
        } else {
            narrowSource = sourceOffset;
            narrowTarget = targetOffset;
            while (narrowTarget < targetOffset + span) {
                byte red = data[narrowSource], green = data[narrowSource + 1], blue = data[narrowSource + 2], alpha = data[narrowSource + 3];
                target[narrowTarget] = (alpha << 24) | (red << 16) | (green << 8) | blue;
                narrowTarget += step;
                narrowSource += pixelSize;
            }
        }
    }
    /// <summary>
    /// The 16-bit-per-channel layout with the fourth sample as alpha in the top 16 bits.
    /// </summary>
    private static void ConvertTruecolorWithAlpha(int bitDepth, byte[] data, int sourceOffset, long[] target, int targetOffset, int span, int step) {
        int wideSource, narrowSource, wideTarget, narrowTarget;
        int pixelSize = 4 * PngPixelDecoder.BytesPerSample(bitDepth);
        if (bitDepth == 16) {
            wideSource = sourceOffset;
            wideTarget = targetOffset;
            while (wideTarget < targetOffset + span) {
                long red = PngPixelDecoder.ReadUInt16BigEndian(data, wideSource), green = PngPixelDecoder.ReadUInt16BigEndian(data, wideSource + 2), blue = PngPixelDecoder.ReadUInt16BigEndian(data, wideSource + 4), alpha = PngPixelDecoder.ReadUInt16BigEndian(data, wideSource + 6);
                target[wideTarget] = (alpha << 48) | (red << 32) | (green << 16) | blue;
                wideTarget += step;
                wideSource += pixelSize;
            }
        } else {
            narrowSource = sourceOffset;
            narrowTarget = targetOffset;
            while (narrowTarget < targetOffset + span) {
                long red = PngPixelDecoder.Expand8To16(data, narrowSource), green = PngPixelDecoder.Expand8To16(data, narrowSource + 1), blue = PngPixelDecoder.Expand8To16(data, narrowSource + 2), alpha = PngPixelDecoder.Expand8To16(data, narrowSource + 3);
                target[narrowTarget] = (alpha << 48) | (red << 32) | (green << 16) | blue;
                narrowTarget += step;
                narrowSource += pixelSize;
            }
        }
    }
    /// <summary>
    /// Each pixel is a gray sample followed by an alpha sample. The gray value is repeated in R, G
    /// and B.
    /// </summary>
    private static void ConvertGrayscaleWithAlpha(int bitDepth, byte[] data, int sourceOffset, int[] target, int targetOffset, int span, int step) {
        int wideSource, wideTarget, narrowSource, narrowTarget;
        int pixelSize = 2 * PngPixelDecoder.BytesPerSample(bitDepth);
        if (bitDepth == 16) {
            wideSource = sourceOffset;
            wideTarget = targetOffset;
            while (wideTarget < targetOffset + span) {
                byte gray = PngPixelDecoder.Read16As8(data, wideSource), alpha = PngPixelDecoder.Read16As8(data, wideSource + 2);
                // Example: gray 0x40 with alpha 0x80 packs to 0x80404040.
                target[wideTarget] = (alpha << 24) | (gray << 16) | (gray << 8) | gray;
                wideTarget += step;
                wideSource += pixelSize;
            }
        } else {
            narrowSource = sourceOffset;
            narrowTarget = targetOffset;
            while (narrowTarget < targetOffset + span) {
                byte gray = data[narrowSource], alpha = data[narrowSource + 1];
                target[narrowTarget] = (alpha << 24) | (gray << 16) | (gray << 8) | gray;
                narrowTarget += step;
                narrowSource += pixelSize;
            }
        }
    }
    /// <summary>
    /// The 16-bit-per-channel gray and alpha layout. Gray is repeated in the three lower 16-bit
    /// fields.
    /// </summary>
    private static void ConvertGrayscaleWithAlpha(int bitDepth, byte[] data, int sourceOffset, long[] target, int targetOffset, int span, int step) {
        int wideSource, wideTarget, narrowSource, narrowTarget;
        int pixelSize = 2 * PngPixelDecoder.BytesPerSample(bitDepth);
        if (bitDepth == 16) {
            wideSource = sourceOffset;
            wideTarget = targetOffset;
            while (wideTarget < targetOffset + span) {
                long gray = PngPixelDecoder.ReadUInt16BigEndian(data, wideSource), alpha = PngPixelDecoder.ReadUInt16BigEndian(data, wideSource + 2);
                target[wideTarget] = (alpha << 48) | (gray << 32) | (gray << 16) | gray;
                wideTarget += step;
                wideSource += pixelSize;
            }
        } else {
            narrowSource = sourceOffset;
            narrowTarget = targetOffset;
            while (narrowTarget < targetOffset + span) {
                long gray = PngPixelDecoder.Expand8To16(data, narrowSource), alpha = PngPixelDecoder.Expand8To16(data, narrowSource + 1);
                target[narrowTarget] = (alpha << 48) | (gray << 32) | (gray << 16) | gray;
                narrowTarget += step;
                narrowSource += pixelSize;
            }
        }
    }
    /// <summary>
    /// Opaque gray, repeated in R, G and B. For bit depths 1 to 8, BytesPerSample gives 1, so the
    /// source advances one whole byte per pixel.
    /// </summary>
    private static void ConvertGrayscale(int bitDepth, byte[] data, int sourceOffset, int[] target, int targetOffset, int span, int step) {
        int wideTarget, wideSource, narrowSource, narrowTarget;
        int pixelSize = PngPixelDecoder.BytesPerSample(bitDepth);
        if (bitDepth == 16) {
            wideSource = sourceOffset;
            wideTarget = targetOffset;
            while (wideTarget < targetOffset + span) {
                byte gray = PngPixelDecoder.Read16As8(data, wideSource);
                target[wideTarget] = -16777216 | (gray << 16) | (gray << 8) | gray;
                wideTarget += step;
                wideSource += pixelSize;
            }
        } else {
            narrowSource = sourceOffset;
            narrowTarget = targetOffset;
            while (narrowTarget < targetOffset + span) {
                byte gray = data[narrowSource];
                target[narrowTarget] = -16777216 | (gray << 16) | (gray << 8) | gray;
                narrowTarget += step;
                narrowSource += pixelSize;
            }
        }
    }
    /// <summary>
    /// The 16-bit-per-channel version of opaque gray, with alpha forced to 0xFFFF.
    /// </summary>
    private static void ConvertGrayscale(int bitDepth, byte[] data, int sourceOffset, long[] target, int targetOffset, int span, int step) {
        int wideTarget, wideSource, narrowSource, narrowTarget;
        int pixelSize = PngPixelDecoder.BytesPerSample(bitDepth);
        if (bitDepth == 16) {
            wideSource = sourceOffset;
            wideTarget = targetOffset;
            while (wideTarget < targetOffset + span) {
                long gray = PngPixelDecoder.ReadUInt16BigEndian(data, wideSource);
                target[wideTarget] = -281474976710656L | (gray << 32) | (gray << 16) | gray;
                wideTarget += step;
                wideSource += pixelSize;
            }
        } else {
            narrowSource = sourceOffset;
            narrowTarget = targetOffset;
            while (narrowTarget < targetOffset + span) {
                long gray = PngPixelDecoder.Expand8To16(data, narrowSource);
                target[narrowTarget] = -281474976710656L | (gray << 32) | (gray << 16) | gray;
                narrowTarget += step;
                narrowSource += pixelSize;
            }
        }
    }
    /// <summary>
    /// Each source byte is a palette index resolved through palette.w0iFv. The source advances one
    /// byte per written pixel regardless of step.
    /// </summary>
    private static void ConvertIndexed(byte[] data, int sourceOffset, int[] target, int targetOffset, int span, ColorPalette3 palette, int step) {
        int source = sourceOffset;
        int index = targetOffset;
        while (index < targetOffset + span) {
            byte entry = data[source];
            target[index] = palette.w0iFv(entry);
            index += step;
            source++;
        }
    }
    private static void ConvertIndexed(byte[] data, int sourceOffset, long[] target, int targetOffset, int span, ColorPalette3 palette, int step) {
        int source = sourceOffset;
        int index = targetOffset;
        while (index < targetOffset + span) {
            byte entry = data[source];
            // The palette result goes through ColorPacking.ExpandTo16 before being stored in the
            // long array.
            target[index] = ColorPacking.ExpandTo16(palette.w0iFv(entry));
            index += step;
            source++;
        }
    }
    private static int BytesPerSample(int bitDepth) {
        // Rounds bits up to whole bytes: depths 1 to 8 give 1, and 16 gives 2.
        return (bitDepth + 7) / 8;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    private static ushort Expand8To16(byte[] data, int offset) {
        // Multiplying by 257 puts the byte in both halves. 0xAB becomes 0xABAB, so 0 maps to 0 and
        // 255 maps to 65535.
        return (ushort)(data[offset] * 257);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    private static byte Read16As8(byte[] data, int offset) {
        // Scales 0..65535 down to 0..255 with rounding. Example: 65535 * 255 + 32895 = 16744320,
        // and >> 16 gives 255. 0x8080 gives 128, and 0 gives 0.
        return (byte)((PngPixelDecoder.ReadUInt16BigEndian(data, offset) * 255 + 32895) >> 16);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    private static ushort ReadUInt16BigEndian(byte[] data, int offset) {
        // The high byte comes first, as PNG stores 16-bit samples in big-endian order.
        return (ushort)((data[offset] << 8) | data[offset + 1]);
    }
    private static void ValidateRange(int bitDepth, byte[] data, int sourceOffset, System.Array target, int targetOffset, int span, int step) {
        // pixelCount is span / step with integer division. The source must hold
        // ChunkDecoder.d(bitDepth, pixelCount) bytes from sourceOffset, and the target must hold
        // pixelCount elements from targetOffset. A negative offset in either array also throws.
        int pixelCount = span / step, byteCount = ChunkDecoder.d(bitDepth, pixelCount);
        if (data.Length - sourceOffset < byteCount || sourceOffset < 0) {
            throw new System.ArgumentOutOfRangeException(ResourceStrings.GetString(-1405872846), ResourceStrings.GetString(-1405872839));
        }
        if (target.Length - targetOffset < pixelCount || targetOffset < 0) {
            throw new System.ArgumentOutOfRangeException(ResourceStrings.GetString(-1405872786), ResourceStrings.GetString(-1405872839));
        }
    }
}
