/// <summary>
/// Writes pixel rows of a BMP image to its stream. It handles formats below eight bits per pixel,
/// where an area may start or end partway through a byte. The partly filled byte carries over
/// between calls in pendingByte: WriteRows seeds the first output byte with it and holds back a
/// trailing partial byte, while WritePartialRow merges head and tail bytes through MergeBits.
/// Compressed headers take the DXT path. RLE headers write the array from GetBuffer. All other data
/// is written row by row at computed stream positions.
/// </summary>
internal abstract class PackedPixelLoader : RasterDataReader
{

    /// <summary>
    /// One mask per pixel slot in a byte, from the most significant slot down. It is built only
    /// below 8 bits per pixel and is null otherwise. Example: 2 bits per pixel gives 0xC0, 0x30,
    /// 0x0C and 0x03.
    /// </summary>
    private readonly int[] pixelMasks;

    /// <summary>
    /// Byte only partly filled by the previous write, carried into the next write.
    /// </summary>
    private byte pendingByte;

    private byte[] buffer;

    protected abstract void FillRow(byte[] rowData, int[] pixels, SelneNo.Rectangle area, RasterDataReader.RowLayout layout);

    protected PackedPixelLoader(BmpImageHeader header, SelneNo.StreamContainer stream, SelneNo.IColorPalette palette) : base(header, stream, palette)
    {
        ushort bitsPerPixel = header.GetBitsPerPixel();
        if (bitsPerPixel < 8)
        {
            int pixelsPerByte = 8 / bitsPerPixel;
            int mask = (1 << bitsPerPixel) - 1;
            pixelMasks = new int[pixelsPerByte];
            for (int i = 0; i < pixelsPerByte; i++)
            {
                int shift = bitsPerPixel * (pixelsPerByte - i - 1);
                pixelMasks[i] = mask << shift;
            }
        }
    }

    public byte[] GetBuffer()
    {
        return buffer;
    }

    public void SetBuffer(byte[] value)
    {
        buffer = value;
    }

    public bool IsUnlimited()
    {
        return !BitmapDxtCodec.IsDxt1(GetHeader().GetCompression());
    }

    public void WriteRows(SelneNo.Rectangle area, int[] pixels)
    {
        if (GetHeader().IsCompressed())
        {
            WriteDxtRows(pixels, area);
            return;
        }

        RasterDataReader.RowLayout layout = CalculateRowLayout(area);
        byte[] data = new byte[layout.adap * area.Height];
        if (layout.bitShift != 0)
        {
            // The area starts partway through a byte, so the first byte begins with the bits kept
            // from the previous write, and FillRow adds to them.
            data[0] = pendingByte;
        }

        FillRow(data, pixels, area, layout);
        if (GetHeader().IsRle())
        {
            // For RLE, the bytes written are those held by GetBuffer after FillRow, not the array
            // allocated above.
            data = GetBuffer();
        }

        if (!layout.adar)
        {
            // When layout.adar is false, one fewer byte is written per row and the last byte is
            // kept in pendingByte for the next call.
            layout.adap--;
            pendingByte = data[data.Length - 1];
        }

        if (GetHeader().IsRle())
        {
            GetStream().Write(data);
            return;
        }

        WriteRowsToStream(data, layout.adap, layout.adas, layout.adan, layout.adao, area.Height);
    }

    /// <summary>
    /// Writes bytes that are already packed. First it merges the partly filled head byte and tail
    /// byte with pendingByte, then it writes the rows.
    /// </summary>
    public void WritePartialRow(SelneNo.Rectangle area, byte[] data, int offset)
    {
        RasterDataReader.RowLayout layout = CalculateRowLayout(area);
        int tailBitsPerPixel, unusedBits, headBitsPerPixel;
        // Reaching the image's right edge makes MergeBits write the byte even if not every slot is
        // filled.
        bool isLastColumn = area.Right == GetHeader().GetWidth();
        bool headMerged = false;
        int endBit, lastByteIndex;
        if (layout.bitShift != 0)
        {
            headBitsPerPixel = GetHeader().GetBitsPerPixel();
            int headBits = area.Width * headBitsPerPixel;
            int headPixelIndex = layout.bitShift / headBitsPerPixel;
            MergeBits(headBitsPerPixel, headPixelIndex, headBits, data, offset, isLastColumn);
            headMerged = true;
        }

        if (!layout.adar)
        {
            layout.adap--;
            tailBitsPerPixel = GetHeader().GetBitsPerPixel();
            int startByte = area.Left * tailBitsPerPixel / 8;
            endBit = area.Right * tailBitsPerPixel;
            // Example: 4 bits per pixel, Left 3 and Right 8 give startByte 1, endBit 32 and
            // lastByteIndex 31 / 8 - 1 + offset = 2 + offset.
            lastByteIndex = (endBit - 1) / 8 - startByte + offset;
            // Skips the tail merge when the head merge already handled that same single byte.
            if (!headMerged || lastByteIndex != offset)
            {
                int tailBits = endBit % 8;
                // Bits of the last byte that lie before the area start, clamped at zero. Example:
                // 1 bit per pixel, Left 2 and Right 5 give tailBits 5, unusedBits 2, tailBitCount
                // 3 and tailPixelIndex 2.
                unusedBits = tailBits - area.Width * tailBitsPerPixel;
                if (unusedBits < 0)
                {
                    unusedBits = 0;
                }

                int tailBitCount = tailBits - unusedBits;
                int tailPixelIndex = unusedBits / tailBitsPerPixel;
                MergeBits(tailBitsPerPixel, tailPixelIndex, tailBitCount, data, lastByteIndex, isLastColumn);
            }
        }

        WriteRowsToStream(data, layout.adap, layout.adas, layout.adan, layout.adao, area.Height);
    }

    private void WriteDxtRows(int[] pixels, SelneNo.Rectangle area)
    {
        byte[] data = new byte[BitmapDxtCodec.GetDxtSize(area.Width, area.Height)];
        BitmapDxtCodec.DecodeDxt1(GetHeader().GetCompression(), pixels, data, area);
        GetStream().Write(data);
    }

    /// <summary>
    /// Writes each row at position and then steps by stride. If data is not exactly rowCount rows
    /// of rowLength bytes, every row uses fullRowLength instead. The thread's interrupt monitor is
    /// checked before each row.
    /// </summary>
    private void WriteRowsToStream(byte[] data, int rowLength, int fullRowLength, long position, long stride, int rowCount)
    {
        SelneNo.Multithreading.IInterruptMonitor monitor = SelneNo.Multithreading.InterruptMonitor.ThreadLocalInstance;
        int row = 0;
        int length = rowLength;
        if (data.Length != rowLength * rowCount)
        {
            length = fullRowLength;
        }

        int dataOffset = 0;
        for (; row < rowCount; row++)
        {
            if (monitor != null && monitor.IsInterrupted)
            {
                throw new SelneNo.CoreExceptions.OperationInterruptedException(StringTable.GetString(1523010674));
            }

            GetStream().Position = position;
            GetStream().Write(data, dataOffset, length);
            dataOffset += length;
            position += stride;
        }
    }

    /// <summary>
    /// ORs the masked slots from pixelIndex onward into pendingByte, bitsPerPixel bits at a time,
    /// until the slots or bitCount run out. When every slot is filled, or flush is set, the byte is
    /// stored in data[index] and pendingByte is cleared.
    /// </summary>
    private void MergeBits(int bitsPerPixel, int pixelIndex, int bitCount, byte[] data, int index, bool flush)
    {
        for (; pixelIndex < pixelMasks.Length && bitCount > 0; pixelIndex++, bitCount -= bitsPerPixel)
        {
            pendingByte |= (byte)(data[index] & pixelMasks[pixelIndex]);
        }

        if (pixelIndex == pixelMasks.Length | flush)
        {
            data[index] = pendingByte;
            pendingByte = 0;
        }
    }

}
