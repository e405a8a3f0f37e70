/*
 * Writes palette-indexed pixel rows into a bitmap stream, packing several pixels per byte below 8
 * bits per pixel. A rectangle need not start or end on a byte boundary. A partly filled edge byte
 * is held in pendingByte and merged with the next rectangle's leading bits before it is written,
 * so adjacent rectangles must arrive in order. Subclasses pack pixels in PackRow, and WriteRows
 * places each row at its stream position.
 */
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.Multithreading;

internal abstract class PackedPaletteCodec : BitmapRowWriter
{
    private readonly int[] bitMasks;
    private byte pendingByte;
    private byte[] compressedRawData;

    protected PackedPaletteCodec(BitmapFile bitmap, StreamContainer stream, IColorPalette palette)
        : base(bitmap, stream, palette)
    {
        ushort bitsPerPixel = bitmap.GetBitsPerPixel();
        if (bitsPerPixel < 8)
        {
            // Masks run from the high bits down: at 2 bits per pixel there are 4 masks, 0xC0,
            // 0x30, 0x0C and 0x03. Depths of 8 or more leave bitMasks null.
            int pixelsPerByte = 8 / bitsPerPixel;
            int mask = (1 << bitsPerPixel) - 1;
            this.bitMasks = new int[pixelsPerByte];
            for (int i = 0; i < pixelsPerByte; i++)
            {
                int shift = bitsPerPixel * (pixelsPerByte - i - 1);
                this.bitMasks[i] = mask << shift;
            }
        }
    }

    public byte[] CompressedRawData
    {
        get
        {
            return this.compressedRawData;
        }

        set
        {
            this.compressedRawData = value;
        }
    }

    public bool CanWriteRawData
    {
        get
        {
            return !Dxt1Helpers.IsDxt1Compression(this.GetBitmap().GetCompression());
        }
    }

    public void WriteRow(Rectangle rectangle, int[] pixels)
    {
        if (this.GetBitmap().HasValidCompression())
        {
            this.WriteCompressed(pixels, rectangle);
            return;
        }

        PixelHeader header = this.GetPixelHeader(rectangle);
        byte[] buffer = new byte[header.RowByteCount * rectangle.Height];
        // The byte held back from the previous rectangle becomes the first byte of this buffer, so
        // the new rectangle's first byte starts from the bits already pending.
        if (header.LeadingBits != 0)
        {
            buffer[0] = this.pendingByte;
        }

        this.PackRow(buffer, pixels, rectangle, header);
        if (this.GetBitmap().IsRunLengthEncoded())
        {
            buffer = this.CompressedRawData;
        }

        // A partly filled last byte is left out of this write and kept in pendingByte, where the
        // next rectangle completes it.
        if (!header.EndsOnByteBoundary)
        {
            header.RowByteCount--;
            this.pendingByte = buffer[buffer.Length - 1];
        }

        if (this.GetBitmap().IsRunLengthEncoded())
        {
            this.GetStream().Write(buffer);
            return;
        }

        this.WriteRows(buffer, header.RowByteCount, header.SourceStride, header.StartPosition, header.RowStep, rectangle.Height);
    }

    public void WritePackedRow(Rectangle rectangle, byte[] data, int offset)
    {
        PixelHeader header = this.GetPixelHeader(rectangle);
        // At the bitmap's right edge the partial byte is flushed at once, because no later
        // rectangle would complete it.
        bool isLastColumn = rectangle.Right == this.GetBitmap().GetWidth();
        bool leadingWritten = false;

        if (header.LeadingBits != 0)
        {
            int bitsPerPixel = this.GetBitmap().GetBitsPerPixel();
            int bitCount = rectangle.Width * bitsPerPixel;
            // LeadingBits counts the bits already taken in the first byte. At 4 bits per pixel
            // with 4 leading bits, merging starts at mask 1, the low nibble.
            int maskIndex = header.LeadingBits / bitsPerPixel;
            this.MergeBits(bitsPerPixel, maskIndex, bitCount, data, offset, isLastColumn);
            leadingWritten = true;
        }

        if (!header.EndsOnByteBoundary)
        {
            header.RowByteCount--;
            int bitsPerPixel = this.GetBitmap().GetBitsPerPixel();
            int firstByte = rectangle.Left * bitsPerPixel / 8;
            int endBit = rectangle.Right * bitsPerPixel;
            int lastIndex = (endBit - 1) / 8 - firstByte + offset;
            // The trailing merge is skipped when the leading merge has already handled the same
            // byte, which happens when the rectangle starts and ends inside one byte.
            if (!leadingWritten || lastIndex != offset)
            {
                int trailingBits = endBit % 8;
                // When the whole rectangle fits in the last byte, skippedBits counts the bits
                // before it; otherwise it clamps to 0. At 4 bits per pixel, columns 0 to 3 give
                // endBit 12, trailingBits 4 and no skip, so the high nibble at offset + 1 is
                // merged.
                int skippedBits = trailingBits - rectangle.Width * bitsPerPixel;
                if (skippedBits < 0)
                {
                    skippedBits = 0;
                }

                int bitCount = trailingBits - skippedBits;
                int maskIndex = skippedBits / bitsPerPixel;
                this.MergeBits(bitsPerPixel, maskIndex, bitCount, data, lastIndex, isLastColumn);
            }
        }

        this.WriteRows(data, header.RowByteCount, header.SourceStride, header.StartPosition, header.RowStep, rectangle.Height);
    }

    protected abstract void PackRow(byte[] buffer, int[] pixels, Rectangle rectangle, PixelHeader header);

    private void WriteCompressed(int[] pixels, Rectangle rectangle)
    {
        byte[] buffer = new byte[Dxt1Helpers.ComputeBufferSize(rectangle.Width, rectangle.Height)];
        Dxt1Helpers.DecompressDxt1(this.GetBitmap().GetCompression(), pixels, buffer, rectangle);
        this.GetStream().Write(buffer);
    }

    private void WriteRows(byte[] data, int rowLength, int stride, long position, long step, int height)
    {
        IInterruptMonitor monitor = InterruptMonitor.ThreadLocalInstance;
        int count = rowLength;
        // Data whose length is not rowLength times height is taken as stride-padded, so each row
        // writes stride bytes. Each write goes to position, which advances by step.
        if (data.Length != rowLength * height)
        {
            count = stride;
        }

        int sourceOffset = 0;
        for (int row = 0; row < height; row++)
        {
            if (monitor != null && monitor.IsInterrupted)
            {
                throw new OperationInterruptedException(StringDecoder.DecodeString(312610945));
            }

            this.GetStream().Position = position;
            this.GetStream().Write(data, sourceOffset, count);
            sourceOffset += count;
            position += step;
        }
    }

    private void MergeBits(int bitsPerPixel, int maskIndex, int bitCount, byte[] data, int index, bool flush)
    {
        // ORs the pixel fields of data[index] into pendingByte, one mask per pixel. The byte is
        // stored back once the last mask is reached or flush is set. For 1 bit per pixel,
        // maskIndex 5 and bitCount 3 use masks 0x04, 0x02 and 0x01, reach the end and store the
        // byte.
        for (; maskIndex < this.bitMasks.Length && bitCount > 0; maskIndex++, bitCount -= bitsPerPixel)
        {
            this.pendingByte |= (byte)(data[index] & this.bitMasks[maskIndex]);
        }

        if (maskIndex == this.bitMasks.Length || flush)
        {
            data[index] = this.pendingByte;
            this.pendingByte = 0;
        }
    }
}
