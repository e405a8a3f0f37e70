/*
 * Decodes PNG scanlines into 32-bit or 64-bit ARGB pixel arrays. DecodeRegion handles interlaced
 * images: it reads the seven passes in turn from one stream over all segments. For each pass row
 * inside the requested area, it places the pass pixels in their final columns using the pass's
 * column step. RenderRows handles plain row streams and writes rows back to back. Both paths end
 * in UnpackRow, which validates the buffers and dispatches on colour type. The 32-bit output packs
 * 8-bit channels as A, R, G, B from the top byte down; the 64-bit output packs 16-bit channels in
 * the same order.
 */
namespace SelneNo
{
    using System.Linq;
    using System.IO;
    using System.Collections.Generic;
    using System;
    using ColorType = SelneNo.FileFormats.Png.PngColorType;

    internal sealed class PixelRowDecoder
    {
        public PixelRowDecoder()
        {
        }

        /// <summary>
        /// Typed entry points that forward to the RawDataBuffer overload, which then works out
        /// which of the two buffer kinds it was given.
        /// </summary>
        public static void DecodeRegion(List<StreamSegmentReader> segments, PngImageData header, RasterBuffer2<int> buffer, Rectangle area)
        {
            DecodeRegion(segments, header, (RawDataBuffer)buffer, area);
        }

        public static void DecodeRegion(List<StreamSegmentReader> segments, PngImageData header, RasterBuffer2<long> buffer, Rectangle area)
        {
            DecodeRegion(segments, header, (RawDataBuffer)buffer, area);
        }

        public static void DecodeRegion(List<StreamSegmentReader> segments, PngImageData header, RawDataBuffer buffer, Rectangle area)
        {
            int pass;
            // Only headers whose progressive value is 1 are accepted; any other value throws
            // InvalidOperationException.
            if (header.GetProgressive() != 1)
            {
                throw new InvalidOperationException();
            }

            RasterBuffer2<int> intBuffer = buffer as RasterBuffer2<int>;
            RasterBuffer2<long> longBuffer = buffer as RasterBuffer2<long>;
            // The element count comes from whichever typed buffer the argument is. Any other
            // RawDataBuffer gives 0, which fails the check below with ArgumentException.
            long length = (intBuffer?.GetLongCount() ?? longBuffer?.GetLongCount()) ?? 0L;
            // The buffer must hold the whole area, so a 10×4 area needs at least 40 elements. A
            // smaller nonzero buffer gives ArgumentOutOfRangeException. The long casts keep Width
            // × Height from overflowing int.
            if (length == 0L || length < (long)area.Width * (long)area.Height)
            {
                throw length == 0L
                    ? new ArgumentException(
                        @"Invalid buffer size. Buffer should be bigger than 0.", 
                        @"imageData")
                    : new ArgumentOutOfRangeException(@"imageData", string.Format(@"Invalid buffer size. Buffer should not be smaller than requested area '{0}'.", area));
            }

            // Since length is nonzero, exactly one of the two casts succeeded, so one of these
            // branches always has a buffer.
            Array pixels;
            if (intBuffer != null)
            {
                pixels = intBuffer.GetArray();
            }
            else
            {
                pixels = longBuffer.GetArray();
            }

            // When GetArray returns a backing array, pixels are written straight into it, indexed
            // over the whole area. Otherwise a one-row scratch array of the buffer's element type
            // is used, and each span is copied through the buffer's delegates.
            bool isDirect = pixels != null;
            if (!isDirect)
            {
                pixels = Array.CreateInstance(buffer.GetElementType2(), area.Width);
            }

            // Bytes per pixel, used to turn a pass column into a byte offset within a decoded row.
            int bytesPerPixel = LineSizeCalculator.BitsToBytes(header.GetBitsPerPixel());
            // One stream over all segments is handed to each pass's reader in turn, so the passes
            // must be read in order from 0 to 6.
            using (System.IO.Stream stream = StreamFactory2.dabj(segments))
            {
                for (pass = 0; pass < 7; pass++)
                {
                    int passHeight = Interlace2.GetPassHeight((int)header.GetHeight(), pass);
                    int passWidth = Interlace2.GetPassWidth((int)header.GetWidth(), pass);
                    // A pass with zero width or height has no rows, and no reader is created for
                    // it.
                    if (passHeight * passWidth != 0)
                    {
                        int offsetY = Interlace2.PassOffsetY[pass];
                        int stepY = Interlace2.PassStepY[pass];
                        int offsetX = Interlace2.PassOffsetX[pass];
                        int stepX = Interlace2.PassStepX[pass];
                        // Each pass is described to RowStreamReader as a non-interlaced image of
                        // the pass's own size. A clone is used so the caller's header keeps its
                        // real size and progressive value.
                        PngImageData passData = (PngImageData)header.Clone();
                        passData.SetHeight((uint)passHeight);
                        passData.SetWidth((uint)passWidth);
                        passData.SetProgressive(0);
                        RowStreamReader reader = new RowStreamReader(passData, stream, false);
                        bool belowEightBits = PngSampleReader.IsBelowEightBits(header);
                        // Pass row k maps to image row offsetY + k × stepY. nextY advances for
                        // every row, including rows outside the area, so this mapping stays
                        // correct.
                        int nextY = offsetY;
                        foreach (BoundedBuffer row in reader.GetRows(passData.GetBounds(), belowEightBits))
                        {
                            int y = nextY;
                            nextY += stepY;
                            if (y >= area.Y && y < area.Bottom)
                            {
                                int destinationX;
                                int firstColumn;
                                int span;
                                // ComputeTileBounds gives the first pass column at or after
                                // area.X, where that column lands in the area row, and how many
                                // area columns the row reaches; its return value is not used.
                                ComputeTileBounds(area, passWidth, offsetX, stepX, out firstColumn, out destinationX, out span);
                                if (span > 0)
                                {
                                    int bufferIndex = ((y - area.Y) * area.Width) + destinationX;
                                    int arrayIndex = isDirect ? bufferIndex : destinationX;
                                    // In the scratch case, later passes first load the row span
                                    // from the buffer. This keeps pixels placed by earlier passes
                                    // in the columns between this pass's steps when the span is
                                    // written back. Pass 0 has nothing earlier to keep.
                                    if (pass > 0 && !isDirect)
                                    {
                                        buffer.CreateReader()(bufferIndex, pixels, arrayIndex, span);
                                    }

                                    // Source bytes start at the first pass column used. With 3
                                    // bytes per pixel and firstColumn 2, reading starts at byte 6
                                    // of the row.
                                    int dataOffset = firstColumn * bytesPerPixel;
                                    int[] intPixels = pixels as int[];
                                    if (intPixels != null)
                                    {
                                        UnpackRow(passData, row.GetData(), dataOffset, intPixels, arrayIndex, span, stepX);
                                    }
                                    else
                                    {
                                        long[] longPixels = pixels as long[];
                                        if (longPixels != null)
                                        {
                                            UnpackRow(passData, row.GetData(), dataOffset, longPixels, arrayIndex, span, stepX);
                                        }
                                    }

                                    // The scratch row is written back to the buffer; a direct
                                    // array already holds the result.
                                    if (!isDirect)
                                    {
                                        buffer.CreateWriter()(bufferIndex, pixels, arrayIndex, span);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the first pass column inside the area and its place in the area row. With area.X
        /// 5, offset 1 and step 2, firstColumn is (5 − 1 + 1) / 2 = 2, which is image column 5, so
        /// destinationX is 0. With area.X 0, offset 4 and step 8, firstColumn is 0 and destinationX
        /// is 4. span is the area columns from destinationX to the smaller of area.Width and
        /// passWidth × step.
        /// </summary>
        public static Rectangle ComputeTileBounds(Rectangle area, int passWidth, int offset, int step, out int firstColumn, out int destinationX, out int span)
        {
            firstColumn = Math.Max(0, (area.X - offset + step - 1) / step);
            destinationX = Math.Max(0, offset + (firstColumn * step) - area.X);
            span = Math.Min(area.Width, passWidth * step) - destinationX;
            return area;
        }

        /// <summary>
        /// Dispatches on the array's element type; arrays other than int[] or long[] throw
        /// InvalidOperationException.
        /// </summary>
        public static void RenderRows(RowStreamReader reader, Array destination, Rectangle area)
        {
            int[] intPixels = destination as int[];
            if (intPixels != null)
            {
                RenderRows(reader, intPixels, area);
                return;
            }

            long[] longPixels = destination as long[];
            if (longPixels != null)
            {
                RenderRows(reader, longPixels, area);
                return;
            }

            throw new InvalidOperationException();
        }

                /// <summary>
                /// Rows returned for the area are stored back to back, with row i starting at i ×
                /// the row's width and one element per pixel (step 1). The sub-eight-bit flag is
                /// taken from the reader's source header.
                /// </summary>
                public static void RenderRows(RowStreamReader reader, int[] destination, Rectangle area)
        {
            int rowIndex;
            bool belowEightBits = PngSampleReader.IsBelowEightBits(reader.GetSource());
            rowIndex = 0;
            foreach (BoundedBuffer row in reader.GetRows(area, belowEightBits))
            {
                int destinationIndex;
                Rectangle bounds = row.GetBounds();
                destinationIndex = rowIndex++ * bounds.Width;
                UnpackRow(reader.GetSource(), row.GetData(), 0, destination, destinationIndex, row.GetBounds().Width, 1);
            }
        }

        /// <summary>
        /// Same as the int[] overload but writes 64-bit pixels.
        /// </summary>
        public static void RenderRows(RowStreamReader reader, long[] destination, Rectangle area)
        {
            int rowIndex;
            bool belowEightBits = PngSampleReader.IsBelowEightBits(reader.GetSource());
            rowIndex = 0;
            foreach (BoundedBuffer row in reader.GetRows(area, belowEightBits))
            {
                int destinationIndex;
                Rectangle bounds = row.GetBounds();
                destinationIndex = rowIndex++ * bounds.Width;
                UnpackRow(reader.GetSource(), row.GetData(), 0, destination, destinationIndex, bounds.Width, 1);
            }
        }

        /// <summary>
        /// Checks the source and destination sizes, then dispatches on the header's colour type.
        /// Indexed colour reads one byte per index and maps it through the header's expanded
        /// palette. The other types pass the bit depth on. An unknown colour type throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static void UnpackRow(PngImageData header, byte[] data, int dataOffset, int[] destination, int destinationIndex, int count, int step)
        {
            ValidateBuffers(header.GetBitsPerPixel(), data, dataOffset, destination, destinationIndex, count, step);
            switch (header.GetColorType())
            {
                case ColorType.IndexedColor:
                    UnpackIndexed(data, dataOffset, destination, destinationIndex, count, header.GetExpandedPalette(), step);
                    break;
                case ColorType.Grayscale:
                    UnpackGrayscale((int)header.GetBitDepth(), data, dataOffset, destination, destinationIndex, count, step);
                    break;
                case ColorType.GrayscaleWithAlpha:
                    UnpackGrayscaleWithAlpha((int)header.GetBitDepth(), data, dataOffset, destination, destinationIndex, count, step);
                    break;
                case ColorType.Truecolor:
                    UnpackTruecolor((int)header.GetBitDepth(), data, dataOffset, destination, destinationIndex, count, step);
                    break;
                case ColorType.TruecolorWithAlpha:
                    UnpackTruecolorWithAlpha((int)header.GetBitDepth(), data, dataOffset, destination, destinationIndex, count, step);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(
                        @"imageArgb",
                        @"Internal error.");
            }
        }

        /// <summary>
        /// The 64-bit counterpart of the overload above, with the same validation and dispatch.
        /// </summary>
        public static void UnpackRow(PngImageData header, byte[] data, int dataOffset, long[] destination, int destinationIndex, int count, int step)
        {
            ValidateBuffers(header.GetBitsPerPixel(), data, dataOffset, destination, destinationIndex, count, step);
            switch (header.GetColorType())
            {
                case ColorType.IndexedColor:
                    UnpackIndexed(data, dataOffset, destination, destinationIndex, count, header.GetExpandedPalette(), step);
                    break;
                case ColorType.Grayscale:
                    UnpackGrayscale((int)header.GetBitDepth(), data, dataOffset, destination, destinationIndex, count, step);
                    break;
                case ColorType.GrayscaleWithAlpha:
                    UnpackGrayscaleWithAlpha((int)header.GetBitDepth(), data, dataOffset, destination, destinationIndex, count, step);
                    break;
                case ColorType.Truecolor:
                    UnpackTruecolor((int)header.GetBitDepth(), data, dataOffset, destination, destinationIndex, count, step);
                    break;
                case ColorType.TruecolorWithAlpha:
                    UnpackTruecolorWithAlpha((int)header.GetBitDepth(), data, dataOffset, destination, destinationIndex, count, step);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(
                        @"imageArgb",
                        @"Internal error.");
            }
        }

        /// <summary>
        /// Writes opaque 32-bit pixels as 0xFFRRGGBB. At depth 16, each 6-byte pixel is reduced to
        /// 8 bits per channel with rounding; otherwise the first three bytes of each pixel are
        /// used. The destination advances by step and the source by one pixel, so count is measured
        /// in destination elements: count 8 with step 2 writes 4 pixels, at offsets 0, 2, 4 and 6.
        /// </summary>
        private static void UnpackTruecolor(int bitDepth, byte[] data, int dataOffset, int[] destination, int destinationIndex, int count, int step)
        {
            int wideSource;
            int narrowSource;
            int wideTarget;
            int narrowTarget;
            int pixelSize = 3 * GetBytesPerSample(bitDepth);
            if (bitDepth == 16)
            {
                wideSource = dataOffset;
                wideTarget = destinationIndex;
                while (wideTarget < destinationIndex + count)
                {
                    byte red = ScaleWordToByte(data, wideSource);
                    byte green = ScaleWordToByte(data, wideSource + 2);
                    byte blue = ScaleWordToByte(data, wideSource + 4);
                    // unchecked lets the 0xFF000000 alpha become a negative int without an
                    // overflow error.
                    destination[wideTarget] = unchecked(
                        (int)0xff000000u | (red << 16) | (green << 8)
                        | blue);
                    wideTarget += step;
                    wideSource += pixelSize;
                }
                return;
            }

            narrowSource = dataOffset;
            narrowTarget = destinationIndex;
            while (narrowTarget < destinationIndex + count)
            {
                byte red = data[narrowSource];
                byte green = data[narrowSource + 1];
                byte blue = data[narrowSource + 2];
                destination[narrowTarget] = unchecked(
                    (int)0xff000000u | (red << 16) | (green << 8)
                    | blue);
                narrowTarget += step;
                narrowSource += pixelSize;
            }
        }

        /// <summary>
        /// Writes opaque 64-bit pixels with alpha 0xFFFF and 16-bit channels at bits 32, 16 and 0.
        /// 16-bit samples are used as read, and 8-bit samples are widened by ExpandToWord, so 0x80
        /// becomes 0x8080.
        /// </summary>
        private static void UnpackTruecolor(int bitDepth, byte[] data, int dataOffset, long[] destination, int destinationIndex, int count, int step)
        {
            int wideSource;
            int narrowSource;
            int wideTarget;
            int narrowTarget;
            int pixelSize = 3 * GetBytesPerSample(bitDepth);
            if (bitDepth == 16)
            {
                wideSource = dataOffset;
                wideTarget = destinationIndex;
                while (wideTarget < destinationIndex + count)
                {
                    long red = ReadWord(data, wideSource);
                    long green = ReadWord(data, wideSource + 2);
                    long blue = ReadWord(data, wideSource + 4);
                    destination[wideTarget] = unchecked(
                        (long)0xffff000000000000 | (red << 32)
                        | (green << 16) | blue);
                    wideTarget += step;
                    wideSource += pixelSize;
                }
                return;
            }

            narrowSource = dataOffset;
            narrowTarget = destinationIndex;
            while (narrowTarget < destinationIndex + count)
            {
                long red = ExpandToWord(data, narrowSource);
                long green = ExpandToWord(data, narrowSource + 1);
                long blue = ExpandToWord(data, narrowSource + 2);
                destination[narrowTarget] = unchecked(
                    (long)0xffff000000000000 | (red << 32)
                    | (green << 16) | blue);
                narrowTarget += step;
                narrowSource += pixelSize;
            }
        }

        /// <summary>
        /// Like UnpackTruecolor but with a fourth sample that becomes alpha in the top byte. A
        /// pixel spans four samples, which is 8 bytes at depth 16 and 4 bytes otherwise.
        /// </summary>
        private static void UnpackTruecolorWithAlpha(int bitDepth, byte[] data, int dataOffset, int[] destination, int destinationIndex, int count, int step)
        {
            int wideSource;
            int narrowSource;
            int wideTarget;
            int narrowTarget;
            int pixelSize = 4 * GetBytesPerSample(bitDepth);
            if (bitDepth == 16)
            {
                wideSource = dataOffset;
                wideTarget = destinationIndex;
                while (wideTarget < destinationIndex + count)
                {
                    byte red = ScaleWordToByte(data, wideSource);
                    byte green = ScaleWordToByte(data, wideSource + 2);
                    byte blue = ScaleWordToByte(data, wideSource + 4);
                    byte alpha = ScaleWordToByte(data, wideSource + 6);
                    destination[wideTarget] = ((int)(alpha << 24) | (red << 16) | (green << 8))
                           | blue;
                    wideTarget += step;
                    wideSource += pixelSize;
                }
                return;
            }

            narrowSource = dataOffset;
            narrowTarget = destinationIndex;
            while (narrowTarget < destinationIndex + count)
            {
                byte red = data[narrowSource];
                byte green = data[narrowSource + 1];
                byte blue = data[narrowSource + 2];
                byte alpha = data[narrowSource + 3];
                destination[narrowTarget] = ((int)(alpha << 24) | (red << 16) | (green << 8))
                         | blue;
                narrowTarget += step;
                narrowSource += pixelSize;
            }
        }

        /// <summary>
        /// 64-bit form with alpha in bits 48-63. For 8-bit input, a pixel of 0x10 0x20 0x30 0xFF
        /// gives 0xFFFF101020203030.
        /// </summary>
        private static void UnpackTruecolorWithAlpha(int bitDepth, byte[] data, int dataOffset, long[] destination, int destinationIndex, int count, int step)
        {
            int wideSource;
            int narrowSource;
            int wideTarget;
            int narrowTarget;
            int pixelSize = 4 * GetBytesPerSample(bitDepth);
            if (bitDepth == 16)
            {
                wideSource = dataOffset;
                wideTarget = destinationIndex;
                while (wideTarget < destinationIndex + count)
                {
                    long red = ReadWord(data, wideSource);
                    long green = ReadWord(data, wideSource + 2);
                    long blue = ReadWord(data, wideSource + 4);
                    long alpha = ReadWord(data, wideSource + 6);
                    destination[wideTarget] = ((alpha << 48) | (red << 32) | (green << 16))
                           | blue;
                    wideTarget += step;
                    wideSource += pixelSize;
                }
                return;
            }

            narrowSource = dataOffset;
            narrowTarget = destinationIndex;
            while (narrowTarget < destinationIndex + count)
            {
                long red = ExpandToWord(data, narrowSource);
                long green = ExpandToWord(data, narrowSource + 1);
                long blue = ExpandToWord(data, narrowSource + 2);
                long alpha = ExpandToWord(data, narrowSource + 3);
                destination[narrowTarget] = ((alpha << 48) | (red << 32) | (green << 16))
                         | blue;
                narrowTarget += step;
                narrowSource += pixelSize;
            }
        }

        /// <summary>
        /// Each pixel is a gray sample followed by an alpha sample, and gray is copied into R, G
        /// and B. Gray 0x40 with alpha 0x80 gives 0x80404040.
        /// </summary>
        private static void UnpackGrayscaleWithAlpha(int bitDepth, byte[] data, int dataOffset, int[] destination, int destinationIndex, int count, int step)
        {
            int wideSource;
            int wideTarget;
            int narrowSource;
            int narrowTarget;
            byte wideGray;
            byte gray;
            int pixelSize = 2 * GetBytesPerSample(bitDepth);
            if (bitDepth == 16)
            {
                wideSource = dataOffset;
                wideTarget = destinationIndex;
                while (wideTarget < destinationIndex + count)
                {
                    wideGray = ScaleWordToByte(data, wideSource);
                    byte alpha = ScaleWordToByte(data, wideSource + 2);
                    destination[wideTarget] = unchecked(
                        (int)(alpha << 24) | (wideGray << 16) | (wideGray << 8)
                        | wideGray);
                    wideTarget += step;
                    wideSource += pixelSize;
                }
                return;
            }

            narrowSource = dataOffset;
            narrowTarget = destinationIndex;
            while (narrowTarget < destinationIndex + count)
            {
                gray = data[narrowSource];
                destination[narrowTarget] = unchecked(
                    (int)(data[narrowSource + 1] << 24) | (gray << 16)
                    | (gray << 8) | gray);
                narrowTarget += step;
                narrowSource += pixelSize;
            }
        }

        /// <summary>
        /// 64-bit form. At depth 8, gray 0x40 with alpha 0x80 widens to 0x4040 and 0x8080, giving
        /// 0x8080404040404040.
        /// </summary>
        private static void UnpackGrayscaleWithAlpha(int bitDepth, byte[] data, int dataOffset, long[] destination, int destinationIndex, int count, int step)
        {
            int wideSource;
            int wideTarget;
            int narrowSource;
            int narrowTarget;
            long wideGray;
            long gray;
            int pixelSize = 2 * GetBytesPerSample(bitDepth);
            if (bitDepth == 16)
            {
                wideSource = dataOffset;
                wideTarget = destinationIndex;
                while (wideTarget < destinationIndex + count)
                {
                    wideGray = ReadWord(data, wideSource);
                    long alpha = ReadWord(data, wideSource + 2);
                    destination[wideTarget] = unchecked(
                        (long)(alpha << 48) | (wideGray << 32) | (wideGray << 16)
                        | wideGray);
                    wideTarget += step;
                    wideSource += pixelSize;
                }
                return;
            }

            narrowSource = dataOffset;
            narrowTarget = destinationIndex;
            while (narrowTarget < destinationIndex + count)
            {
                gray = ExpandToWord(data, narrowSource);
                long alpha = ExpandToWord(data, narrowSource + 1);
                destination[narrowTarget] = unchecked(
                    (long)(alpha << 48) | (gray << 32) | (gray << 16)
                    | gray);
                narrowTarget += step;
                narrowSource += pixelSize;
            }
        }

        /// <summary>
        /// Opaque gray written into R, G and B. A sample takes 2 bytes at depth 16 and one byte
        /// otherwise. At depths below 8, that byte is used without scaling.
        /// </summary>
        private static void UnpackGrayscale(int bitDepth, byte[] data, int dataOffset, int[] destination, int destinationIndex, int count, int step)
        {
            int wideTarget;
            int narrowTarget;
            int wideSource;
            byte wideGray;
            int narrowSource;
            byte gray;
            int pixelSize = GetBytesPerSample(bitDepth);
            if (bitDepth == 16)
            {
                wideSource = dataOffset;
                wideTarget = destinationIndex;
                while (wideTarget < destinationIndex + count)
                {
                    wideGray = ScaleWordToByte(data, wideSource);
                    destination[wideTarget] = unchecked(
                        (int)0xff000000u | (wideGray << 16) | (wideGray << 8)
                        | wideGray);
                    wideTarget += step;
                    wideSource += pixelSize;
                }
                return;
            }

            narrowSource = dataOffset;
            narrowTarget = destinationIndex;
            while (narrowTarget < destinationIndex + count)
            {
                gray = data[narrowSource];
                destination[narrowTarget] = unchecked(
                    (int)0xff000000u | (gray << 16) | (gray << 8)
                    | gray);
                narrowTarget += step;
                narrowSource += pixelSize;
            }
        }

        /// <summary>
        /// 64-bit opaque gray with alpha 0xFFFF; 8-bit samples are widened by ExpandToWord, so 0x40
        /// gives 0xFFFF404040404040.
        /// </summary>
        private static void UnpackGrayscale(int bitDepth, byte[] data, int dataOffset, long[] destination, int destinationIndex, int count, int step)
        {
            int wideTarget;
            int narrowTarget;
            int wideSource;
            long wideGray;
            int narrowSource;
            long gray;
            int pixelSize = GetBytesPerSample(bitDepth);
            if (bitDepth == 16)
            {
                wideSource = dataOffset;
                wideTarget = destinationIndex;
                while (wideTarget < destinationIndex + count)
                {
                    wideGray = ReadWord(data, wideSource);
                    destination[wideTarget] = unchecked(
                        (long)0xffff000000000000 | (wideGray << 32)
                        | (wideGray << 16) | wideGray);
                    wideTarget += step;
                    wideSource += pixelSize;
                }
                return;
            }

            narrowSource = dataOffset;
            narrowTarget = destinationIndex;
            while (narrowTarget < destinationIndex + count)
            {
                gray = ExpandToWord(data, narrowSource);
                destination[narrowTarget] = unchecked(
                    (long)0xffff000000000000 | (gray << 32)
                    | (gray << 16) | gray);
                narrowTarget += step;
                narrowSource += pixelSize;
            }
        }

        /// <summary>
        /// Each source byte is a palette index and is mapped to a 32-bit ARGB colour. The source
        /// advances one byte per written pixel, whatever the step.
        /// </summary>
        private static void UnpackIndexed(byte[] data, int dataOffset, int[] destination, int destinationIndex, int count, SelneNo.IColorPalette palette, int step)
        {
            int source = dataOffset;
            int target = destinationIndex;
            while (target < destinationIndex + count)
            {
                byte colorIndex = data[source];
                destination[target] = palette.GetArgb32Color(colorIndex);
                target += step;
                source++;
            }
        }

        /// <summary>
        /// The palette's 32-bit colour is widened to 64 bits with ColorUtils.ArgbToWide.
        /// </summary>
        private static void UnpackIndexed(byte[] data, int dataOffset, long[] destination, int destinationIndex, int count, SelneNo.IColorPalette palette, int step)
        {
            int source = dataOffset;
            int target = destinationIndex;
            while (target < destinationIndex + count)
            {
                byte colorIndex = data[source];
                destination[target] = ColorUtils.ArgbToWide(palette.GetArgb32Color(colorIndex));
                target += step;
                source++;
            }
        }

        /// <summary>
        /// Rounds bits up to whole bytes: 16 gives 2, and 8, 4, 2 or 1 give 1.
        /// </summary>
        private static int GetBytesPerSample(int bitDepth)
        {
            return (bitDepth + 7) / 8;
        }

        /// <summary>
        /// Multiplying by 257 repeats the byte in both halves, which maps 0..255 exactly onto
        /// 0..65535. For example, 0xFF becomes 0xFFFF and 0x12 becomes 0x1212.
        /// </summary>
        private static ushort ExpandToWord(byte[] data, int index)
        {
            return (ushort)(data[index] * 257);
        }

        /// <summary>
        /// Rounds v × 255 / 65535 to the nearest byte. For 0xFFFF: (65535 × 255 + 32895) &gt;&gt;
        /// 16 = 16744320 &gt;&gt; 16 = 255. For 0x8080: (8388480 + 32895) &gt;&gt; 16 = 128. 0
        /// stays 0.
        /// </summary>
        private static byte ScaleWordToByte(byte[] data, int index)
        {
            return (byte)((ReadWord(data, index) * 255 + 32895) >> 16);
        }

        /// <summary>
        /// Reads a big-endian 16-bit sample, the order PNG uses for multi-byte samples, so bytes
        /// 0x12 0x34 give 0x1234.
        /// </summary>
        private static ushort ReadWord(byte[] data, int index)
        {
            return unchecked(
                (ushort)((data[index] << 8) | data[index + 1]));
        }

        /// <summary>
        /// The check is sized for count / step pixels. For example, count 8 with step 2 needs
        /// source bytes for 4 pixels at the header's bits per pixel, and 4 destination slots from
        /// destinationIndex. A negative offset also throws ArgumentOutOfRangeException.
        /// </summary>
        private static void ValidateBuffers(int bitsPerPixel, byte[] data, int dataOffset, Array destination, int destinationIndex, int count, int step)
        {
            int pixelCount = count / step;
            int requiredBytes = PngSampleReader.ComputeRowBytesForDepth(bitsPerPixel, pixelCount);
            if (data.Length - dataOffset < requiredBytes || dataOffset < 0)
            {
                throw new ArgumentOutOfRangeException(
                    @"data",
                    @"For color type, bit depth and requested area the buffer should have at least ");
            }

            if (destination.Length - destinationIndex < pixelCount || destinationIndex < 0)
            {
                throw new ArgumentOutOfRangeException(
                    @"imageArgb",
                    @"For color type, bit depth and requested area the buffer should have at least ");
            }
        }
    }
}
