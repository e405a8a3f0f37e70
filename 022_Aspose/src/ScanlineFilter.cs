internal sealed partial class ScanlineFilter
{
    /// <summary>
    /// Holds width + 1, the stride of one stored row: a leading method byte followed by width data
    /// bytes.
    /// </summary>
    private readonly int _bpp;
    private readonly int _rowSize;
    /// <summary>
    /// Byte distance used by Raw: whole bytes per sample (at least 1 when bitsPerPixel is below 8)
    /// times the third constructor argument. Example: 16 bits and 3 gives 2 * 3 = 6.
    /// </summary>
    private readonly int _bpr;
    /// <summary>
    /// Carry bytes left over from the latest UnfilterImage call, read back by callers through
    /// GetBuffer.
    /// </summary>
    private byte[] _decodedRowsBuffer;
    public ScanlineFilter(int width, int bitsPerPixel, int bpp)
    {
        _bpr = (bitsPerPixel >= 8 ? bitsPerPixel >> 3 : 1) * bpp;
        _rowSize = width;
        _bpp = width + 1;
    }
    public byte[] GetBuffer() { return _decodedRowsBuffer;}
    private void SetBuffer(byte[] value) { _decodedRowsBuffer = value;}
    public void ApplyRowFilter(byte[] row, int firstRowOffset)
    {
        // Takes the method byte at index _bpp and passes _bpp as both the row offset and the
        // stride to the decoder. Method 0 leaves the data untouched, and any value above 4 throws.
        var method = row[_bpp];
        if (method == 0)
        {
            return;
        }

        switch (method)
        {
            case 0x01:
                Raw(row, _bpp, _bpp);
                return;
            case 0x02:
                Sub(row, firstRowOffset, _bpp, _bpp);
                return;
            case 0x03:
                Up(row, firstRowOffset, _bpp, _bpp);
                return;
            case 0x04:
                Average(row, firstRowOffset, _bpp, _bpp);
                return;
            default:
                throw new System.ArgumentException();
        }
    }

    public byte[] UnfilterImage(byte[] rows, 
        int offsetOfInterestedRows, int offsetInArrayOfPreloadedRow)
    {
        var rowOffsetInBuffer = _bpp;
        var interestedWidth = _rowSize; //column size in result buffer
        // Integer division drops a trailing partial row. Example: width 4 (stride 5), 23 bytes and
        // a preload offset of 3 give 20 / 5 = 4 rows.
        var numberOfRows = (rows.Length - offsetInArrayOfPreloadedRow) / _bpp;
        // Only rows from offsetOfInterestedRows on are returned; continuing the example, offset 1
        // gives 4 * 3 = 12 bytes.
        var bufferSize = interestedWidth * (numberOfRows - offsetOfInterestedRows);
        var result = new byte[bufferSize];
        int offset = offsetInArrayOfPreloadedRow;
        int resultBufferPosition = 0;
        var interruptMonitor = Aspose.PSD.Multithreading.InterruptMonitor.ThreadLocalInstance;
        for (int i = 0; i < numberOfRows; i++, offset += rowOffsetInBuffer)
        {
            // The interrupt check runs once per row, so a long image can be stopped between rows.
            if (interruptMonitor != null && interruptMonitor.IsInterrupted)
            {
                throw new Aspose.PSD.CoreExceptions.OperationInterruptedException(StringTable.DecodeString(2109497000));
            }

            // Rows are decoded in place and in order, so the decoders that read the previous row
            // see it already decoded.
            var method = rows[offset];
            switch (method)
            {
                case 0:
                    break;
                case 0x01:
                    Raw(rows, offset, rowOffsetInBuffer);
                    break;
                case 0x02:
                    Sub(rows, i, offset, rowOffsetInBuffer);
                    break;
                case 0x03:
                    Up(rows, i, offset, rowOffsetInBuffer);
                    break;
                case 0x04:
                    Average(rows, i, offset, rowOffsetInBuffer);
                    break;
                case 0xff:
                    //skip the row
                    continue;
                default:
                    throw new System.ArgumentException();
            }
            if (i >= offsetOfInterestedRows)
            {
                //copy decoded pixels into result buffer
                System.Array.Copy(rows, offset + 1, result, resultBufferPosition, interestedWidth);
                resultBufferPosition += interestedWidth;
            }
        }

        // After the loop, offset is one stride past the last row, so this points at the last row's
        // data bytes. In the example, 23 + 1 - 5 = 19, and the carry holds bytes 19 to 22.
        var dataSize = offset + 1 - rowOffsetInBuffer;
        // Bytes from that point on are kept as the carry buffer, which GetBuffer returns to the
        // caller. When no whole row was read, dataSize is negative and the carry starts with a
        // zero previous row ahead of the unread bytes.
        SetBuffer(new byte[rows.Length - dataSize]);

        // For a negative dataSize, the first -dataSize carry bytes stay zero and the copy starts
        // reading at index 0.
        int carryStart = System.Math.Max(0, -dataSize);
        System.Array.Copy(rows, dataSize + carryStart, GetBuffer(), carryStart, GetBuffer().Length - carryStart);

        return result;
    }
    
    private unsafe void Raw(byte[] dataBytes, int offset, int rowOffsetInBuffer)
    {
        // Pinning lets pointer arithmetic run without bounds checks; offset plus the stride must
        // lie inside dataBytes.
        fixed (byte* localRows = dataBytes)
        {
            // Each byte from index _bpr of the data onward gets the byte _bpr positions earlier in
            // the same row added to it, wrapping at 256. Working left to right means each addition
            // uses a byte that is already reconstructed. Example: with _bpr 3, 10 20 30 5 5 5
            // becomes 10 20 30 15 25 35.
            var outRows = localRows + offset + 1 + _bpr;
            var pCurrentRow = localRows + offset + 1;

            for (var i = 1 + _bpr; i < rowOffsetInBuffer; ++i)
            {
                *outRows = (byte)((*outRows) + (*pCurrentRow));
                outRows++;
                pCurrentRow++;
            }
        }
    }

    private unsafe void Sub(byte[] dataBytes, int rowNumber, int offset, int rowOffsetInBuffer)
    {
        // Row 0 has no earlier row in the array to add, so it stays as stored.
        if (rowNumber == 0)
        {
            return;
        }

        fixed (byte* localRows = dataBytes)
        {
            var currRow = localRows + offset + 1;
            // One stride back lands on the previous row's first data byte, so the bytes are added
            // position by position, wrapping at 256.
            var prevRow = localRows + offset + 1 - rowOffsetInBuffer;

            for (var i = 1; i < rowOffsetInBuffer; ++i)
            {
                *currRow = (byte)((*currRow) + (*prevRow));
                currRow++;
                prevRow++;
            }
        }
    }
}
