/*
 * Decodes Adam7-interlaced image data from a chunk list into a rectangular region of a byte pixel
 * buffer, converting the pixel format when the target differs. For each of the seven passes it
 * builds a non-interlaced header sized to that pass and reads the pass rows from one shared
 * stream, so the passes must be read in order. It skips rows outside the region and scatters each
 * pass's pixels bit by bit into a row buffer, spaced by the pass column step. When the buffer
 * exposes no array, each row is loaded and saved through the buffer's handlers.
 */
using System;
using System.IO;
using System.Collections.Generic;

internal sealed class TileWriter {
    public TileWriter() {
    }

    public static void WriteTiles(List<ImageChunk> chunks, Archive header, PixelBuffer3<byte> buffer, ImageRegion region, CallContext targetContext, DecodeOptions options) {
        // Only interlace method 1 is accepted; any other value throws.
        if (header.GetInterlaceMethod() != 1)
            throw new InvalidOperationException();
        long available = buffer.Count;
        PixelFormat2 targetFormat = targetContext?.GetPixelFormat();
        // The target format's bit count is used when a target context is given; otherwise the
        // header's bit count is used.
        int bitsPerPixel = targetFormat?.GetBitsPerPixel() ?? header.GetBitsPerPixel();
        int rowBytes = Buffer2.ToByteCount(bitsPerPixel * region.GetWidth());
        // The buffer must be non-empty and hold at least one row of rowBytes for every row of the
        // region.
        if (available == 0 || available < (long)rowBytes * (long)region.GetHeight())
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405872213), $"{ResourceStrings.GetString(-1405872733)}{region}{ResourceStrings.GetString(-1405736708)}");

        // If the buffer exposes its own array, pixels are written straight into it; otherwise a
        // one-row scratch array is used.
        byte[] rowBuffer = buffer.GetBuffer() ?? new byte[rowBytes];
        Buffer2 bits = new Buffer2(rowBuffer);
        BitPackedCodecBase converter = null;
        byte[] convertedRow = null;

        PixelFormat2 sourceFormat = header.GetPixelFormat();
        if (targetContext != null) {
            // A converter is built only when the color model or bit count differs; its output row
            // is sized for the full image width.
            if (sourceFormat.GetColorModel() != targetFormat.GetColorModel() || sourceFormat.GetBitsPerPixel() != targetFormat.GetBitsPerPixel()) {
                uint width = header.GetWidth();
                const int rowCount = 1;
                CallContext sourceContext = new CallContext();
                sourceContext.Add(header.GetPixelFormat());
                sourceContext.Add(header.GetPalette());

                converter = ColorConverterRegistry.Convert((int)width, rowCount, sourceContext, region, targetContext, options);
                convertedRow = new byte[Buffer2.ToByteCount(header.GetWidth() * bitsPerPixel)];
            }
        }

        using (Stream data = ImageDataStreamOpener.Open(chunks)) {
            for (int pass = 0; pass < 7; pass++) {
                int passRows = Adam7.RowCount((int)header.GetHeight(), pass);
                int passColumns = Adam7.ColumnCount((int)header.GetWidth(), pass);
                // Passes with no rows or no columns are skipped, which happens for very small
                // images.
                if (passRows * passColumns == 0)
                    continue;

                int row = Adam7.YStart[pass];
                int rowStep = Adam7.XStep[pass];
                int columnStart = Adam7.XStart[pass];
                int columnStep = Adam7.YStep[pass];

                // The clone carries the pass size and interlace method 0, so ProfileSequence reads
                // the pass as a plain image.
                Archive passHeader = (Archive)header.Clone();
                passHeader.SetHeight((uint)passRows);
                passHeader.SetWidth((uint)passColumns);
                passHeader.SetInterlaceMethod((byte)0);
                ProfileSequence rows = new ProfileSequence(passHeader, data, false);

                // The converter is reconfigured for each pass's column count and layout, because
                // pass widths differ.
                if (converter != null) {
                    converter.SampleCount = passColumns;
                    converter.SourceLayout = passHeader.GetRegion();
                    converter.Depth = Buffer2.ToByteCount(passHeader.GetRegion().GetWidth() * bitsPerPixel);
                }

                // In direct mode, bit positions include the row's offset inside the whole buffer.
                bool direct = (buffer.GetBuffer() == rowBuffer);
                foreach (Record record in rows.EnumerateFrom(passHeader.GetRegion(), false)) {
                    // The image row is taken before advancing, so the first record of a pass maps
                    // to its start row.
                    int y = row;
                    row += rowStep;

                    if (y < region.GetTop() || y >= region.GetBottom())
                        continue;

                    // Yields the first source column, the first target column and the pixel count
                    // of this pass inside the region.
                    PngPixelDecoder.ComputePassLayout(region, passColumns, columnStart, columnStep, out int sourceStart, out int targetStart, out int count);
                    if (count <= 0)
                        continue;

                    converter?.DecodeBytes(record.GetRegion(), record.GetData(), 0, convertedRow, 0);

                    int offset = (y - region.GetTop()) * rowBytes;

                    // After the first pass, the stored row is loaded first so pixels written by
                    // earlier passes are kept.
                    if (pass > 0 && !direct)
                        buffer.GetLoadHandler().Invoke(offset, rowBuffer, 0, rowBuffer.Length);

                    bits.SetData(convertedRow ?? record.GetData());

                    bits.Position = (long)(sourceStart * bitsPerPixel);

                    long targetBits = (long)targetStart * (long)bitsPerPixel;
                    // Start is measured from the whole buffer in direct mode and from the row
                    // scratch array otherwise.
                    long start = direct ? offset * 8L + targetBits : targetBits;
                    long end = start + rowBytes * 8L - targetBits;
                    // Each step copies one pixel and skips columnStep pixels; for example, 8 bits
                    // per pixel with step 8 advances 64 bits.
                    for (long position = start; position < end; position += (long)columnStep * bitsPerPixel) {
                        bits.WriteBits(rowBuffer, position, bitsPerPixel);
                    }

                    // The updated scratch row is written back at the same offset it was loaded
                    // from.
                    if (!direct)
                        buffer.GetSaveHandler().Invoke(offset, rowBuffer, 0, rowBuffer.Length);
                }
            }
        }
    }
}
