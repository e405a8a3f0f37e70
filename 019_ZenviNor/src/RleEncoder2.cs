/*
 * Run-length encodes bytes row by row, rowLength bytes per row, into PackBits-style packets. A
 * literal packet is a header of 0 to 127 followed by that many plus one bytes; a run packet is the
 * negation of its count minus one, followed by one repeated byte. Encoded bytes collect in
 * packetBuffer and go to dataWriter whenever it fills or after every rowsPerPacket rows. Each
 * finished row's encoded size is appended big-endian, as 4 or 2 bytes, to lengthBuffer, which goes
 * to lengthWriter when full or after the last row. Run state, row position and the pending segment
 * persist between Encode calls.
 */
using System;

using ZenviNor;
using ZenviNor.CadExceptions;

internal sealed class RleEncoder2
{
    private readonly byte[] packetBuffer;
    private readonly byte[] lengthBuffer;
    private readonly int lengthBufferSize;
    private readonly int rowsPerPacket;
    private readonly IByteWriter lengthWriter;
    private readonly IByteWriter dataWriter;
    private readonly int rowLength;
    private int packetPosition;
    private byte previousByte;
    /// <summary>
    /// Counts consecutive bytes equal to their predecessor, so 2 means three equal bytes in a row.
    /// </summary>
    private int repeatCount;
    private bool hasPreviousByte;
    private bool segmentStarted;
    /// <summary>
    /// 0 after a reset, Raw while differing bytes are being collected, and Run once three equal
    /// bytes have been seen.
    /// </summary>
    private RleState state;
    private int rowPosition;
    private int rowCounter;
    /// <summary>
    /// Index in the current data array where the bytes not yet encoded begin.
    /// </summary>
    private int segmentStart;
    private int encodedRowLength;
    private int lengthPosition;
    private int remainingRows;
    private readonly int lengthSize;
    private readonly bool useInt32Lengths;
    /// <summary>
    /// Position in packetBuffer of the most recent packet header, or -1 when no packet may be
    /// extended. It is cleared at every row end and every flush.
    /// </summary>
    private int lastHeaderIndex;

    public IByteWriter GetSecondaryWriter()
    {
        return this.dataWriter;
    }

    public IByteWriter GetPrimaryWriter()
    {
        return this.lengthWriter;
    }

    /// <summary>
    /// Example: Multiply(3, 4) returns 3 * 2 * 4 = 24.
    /// </summary>
    public static int Multiply(int value, int factor)
    {
        return value * 2 * factor;
    }

    public void Encode(byte[] data, int offset, int end)
    {
        if (data == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923699859));
        }

        // end is exclusive: the bytes from offset through end - 1 are encoded, and an empty or
        // inverted range throws.
        if (end - offset <= 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923699854), ResourceStrings2.GetString(-923317552));
        }

        if (offset >= data.Length || offset < 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923699897), ResourceStrings2.GetString(-923317693));
        }

        if (end > data.Length)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923699892), ResourceStrings2.GetString(-923317711));
        }

        IToggleable interruptMonitor = AmbientContextHolder.GetCurrent();
        int remaining = end - offset;
        while (end - offset > 0)
        {
            // Checked on each pass of the outer loop; once it reports true, encoding stops with
            // OperationInterruptedException.
            if (interruptMonitor != null && interruptMonitor.__naded73396b90adad5f79411c())
            {
                throw new OperationInterruptedException(ResourceStrings2.GetString(-923699887));
            }
            else
            {
                if (!this.segmentStarted)
                {
                    this.segmentStart = offset;
                    this.segmentStarted = true;
                }
            }

            // The first byte of each row only seeds previousByte; comparisons start at the second
            // byte.
            if (!this.hasPreviousByte)
            {
                this.previousByte = data[offset++];
                this.hasPreviousByte = true;
                this.rowPosition++;
            }

            // Limited to the end of the current row, so a row boundary is always handled below
            // before any byte of the next row is read.
            int count = Math.Min(end - offset, this.rowLength - this.rowPosition);

            for (int i = 0; i < count; i++)
            {
                byte current = data[offset++];
                if (this.previousByte == current)
                {
                    this.repeatCount++;
                    // Trace for A B C C C D: the third C makes repeatCount 2, so A B C, up to
                    // offset - 3, is written as a literal and the run starts at the second C. D
                    // then ends the run, and two Cs are written as a run.
                    if (this.repeatCount >= 2)
                    {
                        // have a run
                        if (this.state == RleState.Raw)
                        {
                            int written = this.WriteLiteral(data, this.segmentStart, offset - 3);
                            this.encodedRowLength += written;
                            // remaining tracks the bytes of this call not yet encoded; it decides
                            // whether reaching the end of data must flush a partial row.
                            remaining -= offset - this.segmentStart - 2;
                            this.segmentStart = offset - 2;
                        }
                        this.state = RleState.Run;
                    }
                }
                else
                {
                    this.repeatCount = 0;
                    if (this.state == RleState.Run)
                    {
                        // The run covers segmentStart through offset - 2, the byte before the
                        // differing one just read.
                        int written = this.WriteRun(data[offset - 2], offset - this.segmentStart - 1);
                        this.encodedRowLength += written;
                        remaining -= offset - this.segmentStart - 1;
                        this.segmentStart = offset - 1;
                        this.state = 0;
                    }
                    else
                    {
                        this.state = RleState.Raw;
                    }
                }

                this.previousByte = current;
            }

            this.rowPosition += count;
            // We have a full packet:
            if (this.rowPosition == this.rowLength || (offset == end && remaining > 0))
            {
                int written;
                if (this.state == 0 || this.state == RleState.Raw)
                {
                    written = this.WriteLiteral(data, this.segmentStart, offset - 1);
                }
                else
                {
                    written = this.WriteRun(data[offset - 1], offset - this.segmentStart);
                }
                this.state = 0;
                remaining -= offset - this.segmentStart;
                this.encodedRowLength += written;
                this.segmentStarted = false;

                if (this.rowPosition == this.rowLength)
                {
                    this.repeatCount = 0;
                    // Clearing the header index stops the next row's packets from being merged
                    // into this row's, so each row's encoded length counts only its own bytes.
                    this.lastHeaderIndex = -1;
                    this.hasPreviousByte = false;
                    this.rowPosition = 0;

                    if (this.useInt32Lengths)
                    {
                        BigEndianConverter.WriteInt32BigEndian(this.encodedRowLength, this.lengthBuffer, this.lengthPosition);
                    }
                    else
                    {
                        BigEndianConverter.WriteInt16BigEndian((short)this.encodedRowLength, this.lengthBuffer, this.lengthPosition);
                    }
                    this.lengthPosition += this.lengthSize;
                    this.remainingRows--;
                    this.encodedRowLength = 0;

                    if (this.lengthPosition == this.lengthBufferSize || this.remainingRows == 0)
                    {
                        // Write data to the stream first
                        this.lengthWriter.__nc5aafe32e78245ac1f569a17(this.lengthBuffer, this.lengthPosition);
                        this.lengthPosition = 0;
                    }

                    this.rowCounter++;
                    // After rowsPerPacket rows the packet buffer is flushed even if it is not
                    // full.
                    if (this.rowCounter == this.rowsPerPacket)
                    {
                        this.rowCounter = 0;
                        this.dataWriter.__nc5aafe32e78245ac1f569a17(this.packetBuffer, this.packetPosition);
                        this.packetPosition = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the number of header and value bytes added. If the previous packet is a run of the
    /// same value, it is extended first, up to 128 repeats in all.
    /// </summary>
    private int WriteRun(byte value, int count)
    {
        if (this.lastHeaderIndex >= 0 && this.packetBuffer[this.lastHeaderIndex + 1] == value)
        {
            byte previousCount = (byte)~this.packetBuffer[this.lastHeaderIndex];
            if (previousCount < 0x7E)
            {
                byte newCount = (byte)Math.Min(previousCount + count, 0x7E);
                count -= newCount - previousCount;
                this.packetBuffer[this.lastHeaderIndex] = (byte)~newCount;
            }
        }

        // Each packet is a header plus one value byte and holds at most 128 repeats. A count of
        // 300 therefore needs 3 packets (6 bytes), split 128, 128 and 44.
        int required = ((count + ((0x80) - 1)) / (0x80)) * 2;

        int written = 0;
        // Each pass writes only as many pairs as fit in what is left of packetBuffer; the rest
        // follows a flush.
        int available = Math.Min(this.packetBuffer.Length - this.packetPosition, required);

        int i;
        while (count > 0)
        {
            int pairs = available / 2;

            int chunk;
            for (i = 0; i < pairs; i++)
            {
                chunk = Math.Min((0x80), count);
                this.lastHeaderIndex = this.packetPosition;
                this.packetBuffer[this.packetPosition++] = (byte)(-(chunk - 1));
                this.packetBuffer[this.packetPosition++] = value;
                count -= chunk;
            }

            int pairBytes = pairs * 2;
            written += pairBytes;
            // Remaining count means the buffer is full. It is flushed and lastHeaderIndex is
            // cleared, so later packets cannot extend ones already sent.
            if (count > 0)
            {
                required -= pairBytes;
                this.dataWriter.__nc5aafe32e78245ac1f569a17(this.packetBuffer, this.packetPosition);
                this.packetPosition = 0;
                this.lastHeaderIndex = -1;

                available = Math.Min(this.packetBuffer.Length, required);
            }
        }
        // Counts only the bytes added to packetBuffer; repeats folded into the previous packet add
        // none.
        return written;
    }

    private int WriteLiteral(byte[] data, int start, int end)
    {
        int length, chunk;
        int written = 0;
        // end is inclusive here, unlike in Encode.
        length = end - start + 1;

        // A header below 0x7F is treated as an open literal packet: header h covers h + 1 bytes,
        // so up to 0x7F - h more bytes can be appended. Example: header 5 plus 4 new bytes becomes
        // header 9, covering 10 bytes.
        if (this.lastHeaderIndex >= 0 && this.packetBuffer[this.lastHeaderIndex] < 0x7f)
        {
            byte previousCount = this.packetBuffer[this.lastHeaderIndex];
            int free = this.packetBuffer.Length - this.packetPosition;
            byte newCount = (byte)Math.Min(previousCount + length, 0x7f);
            int added = newCount - previousCount;
            // now see is there any place in packet?
            if (free < added)
            {
                this.dataWriter.__nc5aafe32e78245ac1f569a17(this.packetBuffer, this.lastHeaderIndex);
                for (int i = 0; i <= previousCount + 1; i++)
                {
                    this.packetBuffer[i] = this.packetBuffer[this.lastHeaderIndex + i];
                }
                this.packetPosition = previousCount + 2;
                this.lastHeaderIndex = 0;
            }

            for (int i = 0; i < added; i++)
            {
                this.packetBuffer[this.packetPosition++] = data[start++];
            }

            written += added;
            this.packetBuffer[this.lastHeaderIndex] = newCount;
            length = end - start + 1;
        }

        while (length > 0)
        {
            // New packets take up to 128 bytes, with header chunk - 1. A chunk that cannot fit
            // with its header forces a flush and a retry with the same chunk.
            chunk = Math.Min(0x80, length);
            if ((chunk + 1) > this.packetBuffer.Length - this.packetPosition)
            {
                this.dataWriter.__nc5aafe32e78245ac1f569a17(this.packetBuffer, this.packetPosition);
                this.packetPosition = 0;
                this.lastHeaderIndex = -1;
                continue;
            }
            this.lastHeaderIndex = this.packetPosition;
            this.packetBuffer[this.packetPosition++] = (byte)(chunk - 1);
            for (int i = 0; i < chunk; i++)
            {
                this.packetBuffer[this.packetPosition++] = data[start++];
            }

            length -= chunk;
            written += chunk + 1;
        }
        // Example: 200 bytes following header 100 add 27 bytes to that packet, then packets of 128
        // and 45 bytes, so written is 27 + 129 + 46 = 202.
        return written;
    }
}
