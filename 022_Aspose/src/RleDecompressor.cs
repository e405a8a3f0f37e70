/*
 * Decodes PackBits-style run-length image data into a raw byte buffer, one row at a time, after
 * skipping a leading table of per-row entries. ApplyCompression sizes the output from the extents
 * and depth, reads past the table, then calls UnpackRle for each row on a stream positioned after
 * it; 16-bit data is expanded at the end.
 */
using System;
using Aspose.PSD.FileFormats.Psd;

internal sealed class RleDecompressor : CompressionPolicyBase
{
    private int xExtent;
    private int yExtent;
    private int depth;
    private int compareCode;

    internal RleDecompressor(int xExtent, int yExtent, int depth, int compareCode)
    {
        this.xExtent = xExtent;
        this.yExtent = yExtent;
        this.depth = depth;
        this.compareCode = compareCode;
    }

    internal override CompressionMethod GetCompressionMethod() {
        return CompressionMethod.RLE;
    }

    internal static void UnpackRle(System.IO.Stream stream, byte[] buf, int offset, int length) {
        int count;
        int bytes = 0;
        sbyte strByte;
        bool shouldIncrement;
        int bufferLength = buf.Length;

        // Each header byte is read as signed: 0 to 127 copies the next n+1 bytes, -1 to -127
        // repeats the next byte 1-n times, and -128 is a no-op; for example 0x02 copies 3 bytes
        // and 0xFE (-2) repeats one byte 3 times.
        while (bytes < length) {
            shouldIncrement = false;
            strByte = (sbyte)stream.ReadByte();
            count = strByte;

            if (count >= 0) {
                ++count;
                // Writes stop at the end of buf, but a run is not cut at length, so only the outer
                // loop test ends the row.
                for (; count != 0 && offset + bytes < bufferLength; --count) {
                    strByte = (sbyte)stream.ReadByte();
                    buf[offset + bytes] = (byte)strByte;
                    ++bytes;
                    shouldIncrement = true;
                }
            }
            else if (count != -128) {
                count *= (-1);
                ++count;

                strByte = (sbyte)stream.ReadByte();

                for (; count != 0 && offset + bytes < bufferLength; --count) {
                    buf[offset + bytes] = (byte)strByte;
                    ++bytes;
                    shouldIncrement = true;
                }
            }

            // Without this, a -128 header or a full buffer would leave bytes unchanged and the
            // loop would never end.
            if (!shouldIncrement) {
                // Workaround if it has error in the data sequence.
                // Just move coursor to next byte and try again.
                ++bytes;
            }
        }

        return;
    }

    internal override ChunkedByteArray ApplyCompression(ChunkedByteArray stream) {
        long offset;

        int x, y;
        BigEndianReader4 reader = new BigEndianReader4(stream.ToArray());
        byte[] buffer;
        int[] offsets;
        // rowSize is the byte count for one row at this depth, and the output holds yExtent such
        // rows.
        int rowSize = BitDepthHelpers.ScaleByDepth(depth, xExtent);

        buffer = new byte[yExtent * rowSize];
        offsets = new int[yExtent];

        offset = 0;

        if (reader.Length > 0) {
            for (x = 0; x < offsets.Length; x++) {
                // compareCode 2 means 4-byte table entries, any other value 2-byte entries; with
                // 100 rows the table takes 400 or 200 bytes.
                if (compareCode == 2) {
                    offsets[x] = reader.ReadSLong(offset);
                    offset += 4;
                }
                else {
                    offsets[x] = reader.ReadSShort(offset);
                    offset += 2;
                }
            }
        }

        // What is left after the table is the compressed data, and a table longer than the input
        // throws BadImageFormatException.
        long length = stream.GetLength() - (int)offset;

        if (length < 0) {
            throw new BadImageFormatException("Inner stream length bad source stream.");
        }

        System.IO.MemoryStream inner = new System.IO.MemoryStream(stream.ToArray(), (int)offset, (int)length);

        try {

            int rowCount = BitDepthHelpers.BitDepthIndex(depth);

            // The loop runs yExtent times rowCount, and each pass starts at y times xExtent times
            // rowCount and unpacks rowSize bytes.
            for (y = 0; y < yExtent * rowCount; y++) {
                int pointer = y * xExtent * rowCount;

                UnpackRle(inner, buffer, pointer, rowSize);
            }

            if (depth == 16) {
                BitDepthHelpers.ExpandBytes(buffer);
            }
        }
        finally {
            // The inner stream is disposed even when decoding throws.
            inner.Dispose();
        }

        return new ChunkedByteArray(buffer);
    }
}
