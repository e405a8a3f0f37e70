/// <summary>
/// Compresses fixed-length rows of bytes into groups, each a header byte followed by data. A header
/// of 0 to 127 introduces that many plus one literal bytes, and a header of -(n - 1) followed by
/// one byte stands for n repeats, n up to 128. Encode accepts bytes in slices of any size, tracks
/// the position within the current row and cuts each row into literal and run segments.
/// EncodeLiteral and EncodeRun append those segments to dataBuffer, merging into the previous group
/// where they can. At each row end the row's encoded size goes into lengthBuffer, and each buffer
/// is written to its own sink.
/// </summary>
internal sealed class LzssEncoder
{
    /// <summary>
    /// Encoded groups waiting for dataSink; dataPosition is its fill level.
    /// </summary>
    private readonly byte[] dataBuffer;
    private readonly byte[] lengthBuffer;
    private readonly int lengthBufferCapacity;
    /// <summary>
    /// Completed rows between data flushes; flushRowCounter counts up to it.
    /// </summary>
    private readonly int rowsPerFlush;
    private readonly IOutputSink lengthSink;
    private readonly IOutputSink dataSink;
    private readonly int rowLength;
    private readonly int lengthSize;
    private readonly bool useInt32Lengths;

    private int dataPosition;
    /// <summary>
    /// Last byte read in the current row. It is kept across Encode calls until the row ends, and
    /// repeatCount says how often it has just repeated.
    /// </summary>
    private byte previousByte;
    private int repeatCount;
    private bool hasPreviousByte;
    private bool segmentOpen;
    /// <summary>
    /// Kind of the open segment: None, Literal or Run.
    /// </summary>
    private StreamState state;
    private int rowPosition;
    private int flushRowCounter;
    /// <summary>
    /// Index in the current source array where the segment not yet encoded begins.
    /// </summary>
    private int segmentStart;
    /// <summary>
    /// Encoded bytes produced so far for the current row.
    /// </summary>
    private int rowEncodedLength;
    private int lengthPosition;
    private int remainingRows;
    /// <summary>
    /// Index in dataBuffer of the latest group header, or -1 when there is none to extend, as after
    /// a flush or at a row start.
    /// </summary>
    private int lastHeaderIndex = -1;

    public LzssEncoder(long bufferSize,
                       int rowLength,
                       int rowsPerFlush,
                       int rowCount,
                       IOutputSink dataSink,
                       IOutputSink lengthSink,
                       bool useInt32Lengths)
    {
        if (bufferSize <= 0L)
        {
            throw new System.ArgumentOutOfRangeException(ResourceCache.Lookup(596714816),
                                                         ResourceCache.Lookup(596714679));
        }

        if (rowLength <= 0)
        {
            throw new System.ArgumentOutOfRangeException(ResourceCache.Lookup(596714736),
                                                         ResourceCache.Lookup(596714727));
        }

        if (dataSink == null)
        {
            throw new System.ArgumentNullException(ResourceCache.Lookup(596714534));
        }

        if (lengthSink == null)
        {
            throw new System.ArgumentNullException(ResourceCache.Lookup(596714541));
        }

        this.useInt32Lengths = useInt32Lengths;
        if (useInt32Lengths)
        {
            this.lengthSize = 4;
        }
        else
        {
            this.lengthSize = 2;
        }

        this.rowsPerFlush = rowsPerFlush;
        this.dataSink = dataSink;
        this.lengthSink = lengthSink;
        this.rowLength = rowLength;
        this.remainingRows = rowCount;
        dataBuffer = Allocator.Get(AllocationPolicy.Standard).Allocate<byte>(bufferSize);
        // dataBuffer must hold at least min(129, rowLength + 1) bytes.
        int minimumSize = System.Math.Min(129,
                                          rowLength + 1);
        // A chunk of up to 128 literal bytes, never more than one row, plus its header must fit
        // after a flush, or EncodeLiteral could not place it.
        if (dataBuffer.Length < minimumSize)
        {
            throw new DecodeException3(ResourceCache.Lookup(596714512));
        }

        // One length slot per row; the capacity is rounded down to an even byte count.
        lengthBuffer = Allocator.Get(AllocationPolicy.Standard).Allocate<byte>(rowCount * this.lengthSize);
        this.lengthBufferCapacity = lengthBuffer.Length / 2 * 2;
        if (this.lengthBufferCapacity == 0)
        {
            throw new DecodeException3(ResourceCache.Lookup(596715443));
        }
    }

    /// <summary>
    /// Returns dataSink, which receives the encoded groups.
    /// </summary>
    public IOutputSink GetWindowSink()
    {
        return this.dataSink;
    }

    /// <summary>
    /// Returns lengthSink, which receives the row sizes.
    /// </summary>
    public IOutputSink GetOutputSink()
    {
        return this.lengthSink;
    }

    public static int ComputeBufferSize(int rowLength,
                                        int rowCount)
    {
        // Twice the raw size, e.g. rows of 100 bytes times 10 rows give 2000.
        return rowLength * 2 * rowCount;
    }

    public void Encode(byte[] source,
                       int start,
                       int end)
    {
        if (source == null)
        {
            throw new System.ArgumentNullException(ResourceCache.Lookup(596715487));
        }

        if (end - start <= 0)
        {
            throw new System.ArgumentOutOfRangeException(ResourceCache.Lookup(596715458),
                                                         ResourceCache.Lookup(596715465));
        }

        if (start >= source.Length || start < 0)
        {
            throw new System.ArgumentOutOfRangeException(ResourceCache.Lookup(596715351),
                                                         ResourceCache.Lookup(596715354));
        }

        if (end > source.Length)
        {
            throw new System.ArgumentOutOfRangeException(ResourceCache.Lookup(596715173),
                                                         ResourceCache.Lookup(596715176));
        }

        // Cancellation is checked once per pass of the loop, and each pass covers at most the rest
        // of the current row.
        CancellationMonitor monitor = CancellationContext.GetCurrent();
        // Counts bytes of this call that are not yet encoded, so that at the end of input an open
        // segment is encoded even mid-row.
        int pending = end - start;
        while (end - start > 0)
        {
            if (monitor != null && monitor.IsCancellationRequested())
            {
                throw new CodecException(ResourceCache.Lookup(596715063));
            }

            if (!this.segmentOpen)
            {
                this.segmentStart = start;
                this.segmentOpen = true;
            }

            // The first byte of a row seeds previousByte. It counts towards rowPosition and
            // belongs to the segment opened above.
            if (!this.hasPreviousByte)
            {
                this.previousByte = source[start++];
                this.hasPreviousByte = true;
                this.rowPosition++;
            }

            // Stops at the row end, so a segment never spans two rows.
            int count = System.Math.Min(end - start,
                                        this.rowLength - this.rowPosition);
            for (int i = 0;
                 i < count;
                 i++)
            {
                byte value = source[start++];
                if (this.previousByte == value)
                {
                    this.repeatCount++;
                    if (this.repeatCount >= 2)
                    {
                        if (this.state == StreamState.Literal)
                        {
                            // Three equal bytes start a run. The literal ends at start - 3, so the
                            // first of the three stays in it and the run begins at start - 2; for
                            // a row A B C C C D the literal is A B C.
                            int literalBytes = EncodeLiteral(source,
                                                             this.segmentStart,
                                                             start - 3);
                            this.rowEncodedLength += literalBytes;
                            // Drops by the literal's length, start - 2 - segmentStart bytes.
                            pending -= start - this.segmentStart - 2;
                            this.segmentStart = start - 2;
                        }

                        this.state = StreamState.Run;
                    }
                }
                else
                {
                    this.repeatCount = 0;
                    if (this.state == StreamState.Run)
                    {
                        // The run covers segmentStart through start - 2, and the differing byte
                        // opens the next segment; in A B C C C D, D ends a run of 2 C bytes.
                        int runBytes = this.EncodeRun(source[start - 2],
                                                      start - this.segmentStart - 1);
                        this.rowEncodedLength += runBytes;
                        pending -= start - this.segmentStart - 1;
                        this.segmentStart = start - 1;
                        this.state = StreamState.None;
                    }
                    else
                    {
                        this.state = StreamState.Literal;
                    }
                }

                this.previousByte = value;
            }

            this.rowPosition += count;
            // Encodes the open segment at the row end, or when this call's input runs out with
            // bytes still unencoded; in the example D goes out as a one-byte literal, for 8 bytes
            // in all.
            if (this.rowPosition == this.rowLength || start == end && pending > 0)
            {
                int encodedBytes;
                if (this.state == StreamState.None || this.state == StreamState.Literal)
                {
                    encodedBytes = EncodeLiteral(source,
                                                 this.segmentStart,
                                                 start - 1);
                }
                else
                {
                    encodedBytes = this.EncodeRun(source[start - 1],
                                                  start - this.segmentStart);
                }

                this.state = StreamState.None;
                pending -= start - this.segmentStart;
                this.rowEncodedLength += encodedBytes;
                this.segmentOpen = false;

                // Only a finished row clears the byte history and lastHeaderIndex, so groups never
                // merge across rows, and records the row's encoded size.
                if (this.rowPosition == this.rowLength)
                {
                    this.repeatCount = 0;
                    this.lastHeaderIndex = -1;
                    this.hasPreviousByte = false;
                    this.rowPosition = 0;

                    // The row size is stored at lengthPosition in 4 or 2 bytes, as chosen in the
                    // constructor.
                    if (this.useInt32Lengths)
                    {
                        ByteConverter.Write(this.rowEncodedLength,
                                            (System.Collections.Generic.IList<byte>)lengthBuffer,
                                            this.lengthPosition);
                    }
                    else
                    {
                        ByteConverter.Write((short)this.rowEncodedLength,
                                            lengthBuffer,
                                            this.lengthPosition);
                    }

                    this.lengthPosition += this.lengthSize;
                    this.remainingRows--;
                    this.rowEncodedLength = 0;

                    // lengthBuffer goes out when it is full or after the last row; lengthPosition
                    // counts its filled bytes.
                    if (this.lengthPosition == this.lengthBufferCapacity || this.remainingRows == 0)
                    {
                        this.lengthSink.Write(lengthBuffer,
                                              this.lengthPosition);
                        this.lengthPosition = 0;
                    }

                    this.flushRowCounter++;
                    // dataBuffer is flushed every rowsPerFlush rows and after the last row, and
                    // otherwise only when it fills during coding.
                    if (this.flushRowCounter == this.rowsPerFlush || this.remainingRows == 0)
                    {
                        this.flushRowCounter = 0;
                        this.dataSink.Write(dataBuffer,
                                            this.dataPosition);
                        this.dataPosition = 0;
                    }
                }
            }
        }
    }

    private int EncodeRun(byte value,
                          int count)
    {
        // When the byte after the last header equals value, that header is rewritten to absorb
        // part of count, up to 128 repeats in all, before any new pairs are written.
        if (this.lastHeaderIndex >= 0 && dataBuffer[this.lastHeaderIndex + 1] == value)
        {
            // For a run header, ~header is the run length minus 2, e.g. a run of 3 sevens (0xFE)
            // gives 1. Adding 5 more sevens makes 6, stored as 0xF9, a run of 8. Literal headers
            // invert to 128 or more and fail the test.
            byte stored = (byte)~dataBuffer[this.lastHeaderIndex];
            if (stored < 126)
            {
                int extended = System.Math.Min(stored + count,
                                               126);
                count -= extended - stored;
                dataBuffer[this.lastHeaderIndex] = (byte)~extended;
            }
        }

        // Two bytes per group of up to 128 repeats, e.g. 300 repeats need 3 pairs, 6 bytes,
        // holding 128, 128 and 44.
        int needed = (count + 127) / 128 * 2;
        int written = 0;
        int available = System.Math.Min(dataBuffer.Length - this.dataPosition,
                                        needed);
        while (count > 0)
        {
            int pairs = available / 2;
            for (int i = 0;
                 i < pairs;
                 i++)
            {
                int length = System.Math.Min(128,
                                             count);
                this.lastHeaderIndex = this.dataPosition;
                dataBuffer[this.dataPosition++] = (byte)(-(length - 1));
                dataBuffer[this.dataPosition++] = value;
                count -= length;
            }

            int produced = pairs * 2;
            written += produced;
            // When the buffer fills mid-run it is flushed and filling restarts at its beginning.
            // lastHeaderIndex is cleared because the flushed header can no longer be changed.
            if (count > 0)
            {
                needed -= produced;
                this.dataSink.Write(dataBuffer,
                                    this.dataPosition);
                this.dataPosition = 0;
                this.lastHeaderIndex = -1;
                available = System.Math.Min(dataBuffer.Length,
                                            needed);
            }
        }

        // Counts only new bytes; repeats merged into an old header add nothing.
        return written;
    }

    private int EncodeLiteral(byte[] source,
                              int start,
                              int end)
    {
        int written = 0;
        // The range source[start..end] is inclusive at both ends.
        int remaining = end - start + 1;
        // A header below 127 is a literal group that can still grow, e.g. header 4 (5 bytes) plus
        // 3 new bytes becomes header 7 with no new header written.
        if (this.lastHeaderIndex >= 0 && dataBuffer[this.lastHeaderIndex] < 127)
        {
            byte previousHeader = dataBuffer[this.lastHeaderIndex];
            int free = dataBuffer.Length - this.dataPosition;
            byte newHeader = (byte)System.Math.Min(previousHeader + remaining,
                                                   127);
            int appended = newHeader - previousHeader;
            // Without room, everything before the open group is flushed. The group, its header and
            // previousHeader + 1 bytes, then moves to the buffer start so its header can still
            // grow.
            if (free < appended)
            {
                this.dataSink.Write(dataBuffer,
                                    this.lastHeaderIndex);
                for (int i = 0;
                     i <= previousHeader + 1;
                     i++)
                {
                    dataBuffer[i] = dataBuffer[this.lastHeaderIndex + i];
                }

                this.dataPosition = previousHeader + 2;
                this.lastHeaderIndex = 0;
            }

            for (int i = 0;
                 i < appended;
                 i++)
            {
                dataBuffer[this.dataPosition++] = source[start++];
            }

            written += appended;
            dataBuffer[this.lastHeaderIndex] = newHeader;
            remaining = end - start + 1;
        }

        // Remaining bytes go out in chunks of up to 128, each behind a new header; if a chunk and
        // its header don't fit, the buffer is flushed first.
        while (remaining > 0)
        {
            int chunk = System.Math.Min(128,
                                        remaining);
            if (chunk + 1 <= dataBuffer.Length - this.dataPosition)
            {
                this.lastHeaderIndex = this.dataPosition;
                dataBuffer[this.dataPosition++] = (byte)(chunk - 1);
                for (int i = 0;
                     i < chunk;
                     i++)
                {
                    dataBuffer[this.dataPosition++] = source[start++];
                }

                remaining -= chunk;
                written += chunk + 1;
            }
            else
            {
                this.dataSink.Write(dataBuffer,
                                    this.dataPosition);
                this.dataPosition = 0;
                this.lastHeaderIndex = -1;
            }
        }

        return written;
    }
}
