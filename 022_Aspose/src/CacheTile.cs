/*
 * Compresses lines of bytes into PackBits-style run-length packets and records each line's
 * compressed size. EncodeRange scans the input and tracks literal and repeat runs in fields that
 * persist between calls. It hands finished runs to WriteLiteral and WriteRepeat, which append
 * packets to dataBuffer and may grow the previous packet in place through lastHeaderPosition.
 * dataBuffer goes to dataSink when it is full or after a set number of finished lines. Each line's
 * size is stored in rowTable, which goes to rowTableSink when it is full or after the last row.
 */
using System;
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.CoreExceptions.Compressors;
using Aspose.PSD.Multithreading;

internal sealed class CacheTile
{
    /// <summary>
    /// Compressed packets waiting for dataSink; dataPosition is the number of bytes filled.
    /// </summary>
    private readonly ChunkedByteArray dataBuffer;
    /// <summary>
    /// Big-endian compressed sizes of finished lines, rowEntrySize bytes each, filled up to
    /// rowTablePosition.
    /// </summary>
    private readonly ChunkedByteArray rowTable;
    private readonly long rowTableFlushSize;
    /// <summary>
    /// Number of finished lines after which dataBuffer is handed to dataSink; it is set from the
    /// bytesPerRow argument.
    /// </summary>
    private readonly int linesPerFlush;
    private readonly IOffsetWriter rowTableSink;
    private readonly IOffsetWriter dataSink;
    /// <summary>
    /// Input bytes per line, set from maxLines; a line is always cut at this length, so no packet
    /// spans two lines.
    /// </summary>
    private readonly int lineLength;
    private long dataPosition = 0;
    private byte previousByte = 0;
    /// <summary>
    /// Number of bytes in a row after previousByte that equal it, so 2 means three equal bytes in a
    /// row.
    /// </summary>
    private int repeatCount = 0;
    private bool hasPreviousByte = false;
    private bool isSegmentStarted = false;
    /// <summary>
    /// Kind of the pending segment that starts at segmentStart.
    /// </summary>
    private RunState state = RunState.None;
    private long linePosition = 0;
    private int linesSinceFlush = 0;
    private long segmentStart = 0;
    /// <summary>
    /// Compressed bytes emitted so far for the current line; this is the value stored in rowTable
    /// when the line ends.
    /// </summary>
    private long lineCompressedSize = 0;
    /// <summary>
    /// Index in dataBuffer of the header of the last packet written, or -1 when no packet can be
    /// grown (after a flush or at the start of a line).
    /// </summary>
    private long lastHeaderPosition = -1;
    private int rowTablePosition;
    private int rowsLeft;
    private readonly int rowEntrySize;
    private readonly bool hasAlpha;

    /// <summary>
    /// maxLines is the line length in bytes, bytesPerRow the number of lines between data flushes,
    /// and rows the total number of lines.
    /// </summary>
    public CacheTile(long memoryThreshold, int maxLines, int bytesPerRow, int rows, IOffsetWriter compressedDataOutput, IOffsetWriter headersOutput, bool isWithAlpha)
    {
        if (memoryThreshold <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(memoryThreshold), "This value should be positive");
        }

        if (maxLines <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(maxLines), "This value should be positive");
        }

        if (compressedDataOutput == null)
        {
            throw new ArgumentNullException(nameof(compressedDataOutput));
        }

        if (headersOutput == null)
        {
            throw new ArgumentNullException(nameof(headersOutput));
        }

        hasAlpha = isWithAlpha;
        // Row table entries are 4-byte ints when isWithAlpha is set and 2-byte shorts otherwise.
        rowEntrySize = (isWithAlpha) ? 4 : 2;

        this.linesPerFlush = bytesPerRow;
        this.dataSink = compressedDataOutput;
        this.rowTableSink = headersOutput;
        this.lineLength = maxLines;
        this.rowsLeft = rows;

        this.dataBuffer = BufferFactory.GetFactory(SizeMatchMode.Standard).Allocate(memoryThreshold);
        // The data buffer must hold at least one line plus a header byte, capped at 129. For
        // example, maxLines 10 needs 11 bytes and maxLines 500 needs 129.
        int requiredBufferLength = Math.Min(0b1000_0001, maxLines + 0b0001);
        // Both writers depend on this room: WriteRepeat needs space for a 2-byte pair, and
        // WriteLiteral may move an open literal packet to the buffer start, header plus at most
        // one line of data.
        if (this.dataBuffer.GetLength() < requiredBufferLength)
        {
            throw new RleCompressorException("Resulting stream capacity is too low");
        }

        this.rowTable = BufferFactory.GetFactory(SizeMatchMode.Standard).Allocate(rows * this.rowEntrySize);
        // Rounded down to an even length; a row table of 0 or 1 bytes is rejected.
        this.rowTableFlushSize = (this.rowTable.GetLength() / 2) * 2;
        if (this.rowTableFlushSize == 0)
        {
            throw new RleCompressorException("Headers Output Stream capacity is too low");
        }
    }

    public IOffsetWriter GetDataSink()
    {
        return this.dataSink;
    }

    public IOffsetWriter GetRowTableSink()
    {
        return this.rowTableSink;
    }

    /// <summary>
    /// Returns width * 2 * bpp; for example width 100 and bpp 3 give 600.
    /// </summary>
    public static int ComputeRowBytes(int width, int bpp)
    {
        int i = width * 2;
        return i * bpp;
    }

    /// <summary>
    /// Compresses a specified block to RLE.
    /// </summary>
    /// <param name="block">A block to compress.</param>
    /// <param name="offset">An offset from the start.</param>
    /// <param name="count">A count of bytes to compress.</param>
    public void EncodeRange(ChunkedByteArray block, long offset, long count)
    {
        if (block == null)
        {
            throw new ArgumentNullException(nameof(block));
        }

        // count is the exclusive end index in block, not a length; for example offset 10 and count
        // 30 encode bytes 10 through 29.
        if (count - offset <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(count), "Count parameter should be greater than offset parameter");
        }

        if (offset >= block.GetLength() || offset < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(offset), "Offset parameter should be not negative and < block.Length");
        }

        if (count > block.GetLength())
        {
            throw new ArgumentOutOfRangeException(nameof(count), "Count parameter should be less than block.length property");
        }

        InterruptMonitor interruptMonitor = InterruptMonitor.ThreadLocalInstance;
        // Number of range bytes not yet emitted in a packet; it keeps the end-of-range flush from
        // running again once everything has been written.
        long bytesLeft = count - offset;

        while (count - offset > 0)
        {
            if (interruptMonitor != null && interruptMonitor.IsInterrupted)
            {
                throw new OperationInterruptedException("Compression is interrupted");
            }

            if (!this.isSegmentStarted)
            {
                // segmentStart is the block index where the pending run begins; it is cleared
                // whenever the pending run is flushed at a line end or at the end of the range.
                this.segmentStart = offset;
                this.isSegmentStarted = true;
            }

            // The first byte of each line only seeds previousByte; it stays in the pending segment
            // and counts toward linePosition.
            if (!this.hasPreviousByte)
            {
                this.previousByte = block[offset++];
                this.hasPreviousByte = true;
                this.linePosition++;
            }

            // Stops the scan at the line end, even when the range goes on.
            long length = Math.Min(count - offset, this.lineLength - this.linePosition);

            for (int loop = 0; loop < length; loop++)
            {
                byte array = block[offset++];
                if (this.previousByte == array)
                {
                    this.repeatCount++;
                    // On the third equal byte in a row, a pending literal is closed through offset
                    // - 3 and the repeat segment starts at offset - 2. For input A B C C C this
                    // emits a literal A B C and then, at the line end, a repeat of C covering the
                    // last two bytes.
                    if (this.repeatCount >= 2)
                    {
                        if (this.state == RunState.Literal)
                        {
                            var bytes = WriteLiteral(block, this.segmentStart, offset - 3);
                            this.lineCompressedSize += bytes;
                            bytesLeft -= (offset - this.segmentStart - 2);
                            this.segmentStart = offset - 2;
                        }

                        this.state = RunState.Repeat;
                    }
                }
                else
                {
                    // A differing byte ends a repeat: the run covers segmentStart through offset -
                    // 2, and the current byte at offset - 1 opens the next segment.
                    this.repeatCount = 0;
                    if (this.state == RunState.Repeat)
                    {
                        var bytes = this.WriteRepeat(block[offset - 2], offset - this.segmentStart - 1);
                        this.lineCompressedSize += bytes;
                        bytesLeft -= (offset - this.segmentStart - 1);
                        this.segmentStart = offset - 1;
                        this.state = RunState.None;
                    }
                    else
                    {
                        this.state = RunState.Literal;
                    }
                }

                this.previousByte = array;
            }

            this.linePosition += length;

            // Flushes the pending segment when the line is full, or when the range ends with bytes
            // still unemitted; in the second case the line stays open and the next call continues
            // it.
            if (this.linePosition == this.lineLength || (offset == count && bytesLeft > 0))
            {
                long bytes;
                if (this.state == RunState.None || this.state == RunState.Literal)
                {
                    bytes = WriteLiteral(block, this.segmentStart, offset - 1);
                }
                else
                {
                    bytes = this.WriteRepeat(block[offset - 1], (offset - this.segmentStart));
                }

                this.state = RunState.None;

                bytesLeft -= (offset - this.segmentStart);
                this.lineCompressedSize += bytes;
                this.isSegmentStarted = false;

                if (this.linePosition == this.lineLength)
                {
                    this.repeatCount = 0;
                    // Resetting lastHeaderPosition keeps the next line's packets from being merged
                    // into this line's last packet.
                    this.lastHeaderPosition = -1;
                    this.hasPreviousByte = false;
                    this.linePosition = 0;
                    // The entry is the line's compressed byte count, written big-endian as an int
                    // when hasAlpha is set and as a short otherwise.
                    if (this.hasAlpha)
                    {
                        ChunkedByteArray.EnsureIntRange(this.lineCompressedSize);
                        BigEndianConverter.WriteBytes((int)this.lineCompressedSize, this.rowTable, this.rowTablePosition);
                    }
                    else
                    {
                        BigEndianConverter.WriteBytes((short)this.lineCompressedSize, this.rowTable, (long)this.rowTablePosition);
                    }

                    this.rowTablePosition += this.rowEntrySize;
                    this.rowsLeft--;
                    this.lineCompressedSize = 0;

                    // The row table is handed over once it holds rowTableFlushSize bytes, or after
                    // the last row.
                    if ((this.rowTablePosition == this.rowTableFlushSize) || (this.rowsLeft == 0))
                    {
                        this.rowTableSink.WriteAt(this.rowTable, this.rowTablePosition);
                        this.rowTablePosition = 0;
                    }

                    this.linesSinceFlush++;
                    // Besides this periodic flush, both packet writers flush dataBuffer whenever
                    // it lacks room.
                    if (this.linesSinceFlush == this.linesPerFlush)
                    {
                        this.linesSinceFlush = 0;
                        this.dataSink.WriteAt(this.dataBuffer, this.dataPosition);
                        this.dataPosition = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Writes the specified byte repeatedly.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="count">The count.</param>
    private int WriteRepeat(byte value, long count)
    {
        ChunkedByteArray.EnsureIntRange(count);
        int i = (int)count;
        // Grows the previous packet in place when it is a repeat of the same value shorter than
        // 128 bytes. A repeat header b encodes a run of 1 - b, so ~b is the run length minus 2,
        // and the cap of 126 means 128 bytes. Literal headers 0 to 127 give ~b of 128 or more and
        // are never merged. For example, a 100-byte run of 7 followed by 50 more raises the header
        // to 128 and leaves 22 bytes for a new pair.
        if (this.lastHeaderPosition >= 0)
        {
            if (this.dataBuffer[this.lastHeaderPosition + 1] == value)
            {
                var count2 = unchecked((byte)~this.dataBuffer[this.lastHeaderPosition]);
                if (count2 < 126)
                {
                    var temp = Math.Min(count2 + i, 126);
                    i -= temp - count2;
                    this.dataBuffer[this.lastHeaderPosition] = unchecked((byte)~temp);
                }
            }
        }

        // Each header and value pair covers up to 128 bytes; for example 300 bytes need 3 pairs,
        // for 128, 128 and 44 bytes.
        var pairs = (i + 127) / 128;
        var total = pairs * 2;

        var outputWritten = 0;

        var bytesFree = this.dataBuffer.GetLength() - this.dataPosition;
        ChunkedByteArray.EnsureIntRange(bytesFree);
        // Only whole pairs that fit are written; when the number of free bytes is odd, the last
        // byte stays unused before the flush.
        var bytesToWrite = Math.Min((int)bytesFree, total);

        while (i > 0)
        {
            var pairsToWrite = bytesToWrite / 2;
            for (var cnt = 0; cnt < pairsToWrite; cnt++)
            {
                // write 128 byte pairs.
                var v = Math.Min(128, i);
                this.lastHeaderPosition = this.dataPosition;
                this.dataBuffer[this.dataPosition++] = unchecked((byte)(-(v - 1)));
                this.dataBuffer[this.dataPosition++] = value;
                i -= v;
            }

            var wrote = pairsToWrite * 2;
            outputWritten += wrote;

            if (i > 0)
            {
                // The buffer is full, so it is handed to dataSink and the next pass starts at
                // index 0, where no earlier packet is left to grow.
                total -= wrote;
                this.dataSink.WriteAt(this.dataBuffer, this.dataPosition);
                this.dataPosition = 0;
                this.lastHeaderPosition = -1;

                bytesFree = this.dataBuffer.GetLength();
                ChunkedByteArray.EnsureIntRange(bytesFree);
                bytesToWrite = Math.Min((int)bytesFree, total);
            }
        }

        // Bytes absorbed by growing the previous header are not counted, since they add no output
        // bytes.
        return outputWritten;
    }

    /// <summary>
    /// Emits block[offset] through block[offset2], both inclusive, as literal packets and returns
    /// the compressed bytes added, headers included.
    /// </summary>
    private long WriteLiteral(ChunkedByteArray block, long offset, long offset2)
    {
        var originalCount = offset2 - offset + 1;
        ChunkedByteArray.EnsureIntRange(originalCount);

        var outputWritten = 0L;

        // top up the buffer
        if (this.lastHeaderPosition >= 0 && this.dataBuffer[this.lastHeaderPosition] < 127)
        {
            // Header values below 127 mark a literal packet with room left; it is extended by
            // copying bytes after its data and rewriting the header. For example, header 10 with
            // 200 new bytes copies 117, sets the header to 127 and leaves 83 for new packets.
            var oldValue = this.dataBuffer[this.lastHeaderPosition];
            var bytesFree = this.dataBuffer.GetLength() - this.dataPosition;
            var newValue = unchecked((byte)Math.Min(oldValue + originalCount, 127));
            var toCopy = newValue - oldValue;
            // When there is no room, everything before the open packet goes to dataSink, and the
            // packet (its header plus oldValue + 1 data bytes) moves to the buffer start so its
            // header can still be rewritten.
            if (bytesFree < toCopy)
            {
                this.dataSink.WriteAt(this.dataBuffer, this.lastHeaderPosition);
                for (var n = 0; n <= (oldValue + 1); n++)
                {
                    this.dataBuffer[n] = this.dataBuffer[this.lastHeaderPosition + n];
                }

                this.dataPosition = (oldValue + 2);
                this.lastHeaderPosition = 0;
            }

            ChunkedByteArray.Copy(block, offset, this.dataBuffer, this.dataPosition, toCopy);
            this.dataPosition += toCopy;
            offset += toCopy;
            outputWritten += toCopy;
            this.dataBuffer[this.lastHeaderPosition] = newValue;
            originalCount = offset2 - offset + 1;
        }

        while (originalCount > 0)
        {
            // Each new packet holds at most 128 bytes, and its header is the count minus 1.
            var buffer = Math.Min(128, originalCount);

            // If header and chunk do not fit, the buffer is flushed and the same chunk is tried
            // again; the constructor's minimum length makes it fit in an empty buffer.
            if (buffer + 1 <= this.dataBuffer.GetLength() - this.dataPosition)
            {
                this.lastHeaderPosition = this.dataPosition;
                this.dataBuffer[this.dataPosition++] = unchecked((byte)(buffer - 1));
                ChunkedByteArray.Copy(block, offset, this.dataBuffer, this.dataPosition, buffer);
                this.dataPosition += buffer;
                offset += buffer;
                originalCount -= buffer;
                outputWritten += buffer + 1;
            }
            else
            {
                // flush the buffer
                this.dataSink.WriteAt(this.dataBuffer, this.dataPosition);
                this.dataPosition = 0;
                this.lastHeaderPosition = -1;
            }
        }

        return outputWritten;
    }

}
