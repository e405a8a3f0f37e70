using System;
using ZenviNor;
using ZenviNor.CadExceptions.Compressors;

/// <summary>
/// Performs RLE compression of a block of data row by row. The compressed
/// size of every row is stored as a two-byte value and passed to a separate sink.
/// </summary>
internal sealed class RleEncoder
{
    private readonly byte[] outputBuffer;
    private readonly byte[] sizeBuffer;
    private readonly int sizeBufferLimit;
    private readonly int rowsPerFlush;
    private readonly IBufferProcessor packetSink;
    private readonly IBufferProcessor bufferSink;
    private readonly int rowLength;
    private int outputPosition;
    private int runHeaderIndex;
    private byte previousByte;
    private int repeatCount;
    private bool hasPreviousByte;
    private bool hasRunStart;
    private RunState state;
    private int rowPosition;
    private int rowsSinceFlush;
    private int runStart;
    private int rowOutputCount;
    private int sizePosition;
    private int rowsRemaining;

    /// <summary>
    /// Creates the encoder.
    /// </summary>
    /// <param name="bufferSize">Size of the output buffer in bytes.</param>
    /// <param name="rowLength">Number of bytes in a row.</param>
    /// <param name="rowsPerFlush">Number of rows after which the output buffer is flushed.</param>
    /// <param name="rowCount">Rows count.</param>
    /// <param name="bufferSink">Compressed bytes processor handler.</param>
    /// <param name="packetSink">Row size processor handler.</param>
    public RleEncoder(long bufferSize, int rowLength, int rowsPerFlush, int rowCount, IBufferProcessor bufferSink, IBufferProcessor packetSink)
    {
        // -1 means no run header is open in the output buffer, so the next run cannot extend an
        // earlier one.
        runHeaderIndex = -1;

        if (rowLength <= 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923318247), ResourceStrings2.GetString(-923317778));
        }

        if (bufferSink == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923317841));
        }

        if (packetSink == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923317836));
        }

        this.rowsPerFlush = rowsPerFlush;
        this.bufferSink = bufferSink;
        this.packetSink = packetSink;
        this.rowLength = rowLength;
        rowsRemaining = rowCount;

        outputBuffer = ArrayAllocator.amub(bufferSize, false);
        // The output buffer must hold a full literal run of up to 128 bytes with its header, or a
        // whole row plus header when rows are shorter; a row of 10 bytes needs 11.
        var lengthNeeded = System.Math.Min(129, rowLength + 1);
        if (outputBuffer.Length < lengthNeeded)
        {
            throw new RleCompressorException(ResourceStrings2.GetString(-923317831));
        }

        // Each row's compressed size takes two bytes; a row count of 0 leaves no room and is
        // rejected.
        sizeBuffer = ArrayAllocator.amub(rowCount * 2, false);
        sizeBufferLimit = (sizeBuffer.Length / 2) * 2;
        if (sizeBufferLimit == 0)
        {
            throw new RleCompressorException(ResourceStrings2.GetString(-923317926));
        }
    }

    /// <summary>
    /// Gets the handler of the compressed bytes.
    /// </summary>
    public IBufferProcessor GetBufferSink()
    {
        return bufferSink;
    }

    /// <summary>
    /// Gets the handler of the row sizes.
    /// </summary>
    public IBufferProcessor GetPacketSink()
    {
        return packetSink;
    }

    /// <summary>
    /// Calculates the maximum compressed size in bytes for a buffer of size "width * height".
    /// </summary>
    /// <param name="width">Width.</param>
    /// <param name="height">Height.</param>
    /// <returns>Maximum compressed size.</returns>
    public static int ComputeSize(int width, int height)
    {
        // Worst case of two output bytes per input byte; 100 by 3 gives 600.
        return width * 2 * height;
    }

    /// <summary>
    /// Compress buffer using the rle compression.
    /// </summary>
    /// <param name="data">Input buffer.</param>
    /// <param name="start">Start index inside the buffer.</param>
    /// <param name="end">End index inside the buffer.</param>
    public void Encode(byte[] data, int start, int end)
    {
        if (data == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923317562));
        }

        if (end - start <= 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923317557), ResourceStrings2.GetString(-923317552));
        }

        if (start >= data.Length || start < 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923317634), ResourceStrings2.GetString(-923317693));
        }

        if (end > data.Length)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923317716), ResourceStrings2.GetString(-923317711));
        }

        // remaining counts input bytes not yet written to any run and is used to flush a final
        // partial row at the end of the input.
        int remaining = end - start; // yet to process data count

        while (end - start > 0)
        {
            if (hasRunStart == false)
            {
                runStart = start;
                hasRunStart = true;
            }

            // The first byte of a row is only remembered; comparisons start with the second.
            if (hasPreviousByte == false)
            {
                previousByte = data[start++];
                hasPreviousByte = true;
                rowPosition++;
            }

            int portion = System.Math.Min(end - start, rowLength - rowPosition);
            for (int index = 0; index < portion; index++)
            {
                byte current = data[start++];
                if (previousByte == current)
                {
                    repeatCount++;
                    // Three equal bytes in a row start a repeat run, so the literal run ends three
                    // bytes before start and the repeat takes the last three.
                    if (repeatCount >= 2)
                    {
                        if (state == RunState.Literal)
                        {
                            int written = EncodeLiteral(data, runStart, start - 3);
                            rowOutputCount += written;
                            remaining -= start - runStart - 2;
                            runStart = start - 2;
                        }

                        state = RunState.Repeat;
                    }
                }
                else
                {
                    repeatCount = 0;
                    if (state == RunState.Repeat)
                    {
                        // The run ends at the byte before the differing one, so the repeated value
                        // sits two bytes back.
                        int written = EncodeRepeat(data[start - 2], start - runStart - 1);
                        rowOutputCount += written;
                        remaining -= start - runStart - 1;
                        runStart = start - 1;
                        state = RunState.None;
                    }
                    else
                    {
                        state = RunState.Literal;
                    }
                }

                previousByte = current;
            }

            rowPosition += portion;

            // A run is closed at the end of each row, and at the end of this input even mid-row,
            // so no run crosses a call or a row; state carries over only through hasPreviousByte
            // and rowPosition.
            if (rowPosition == rowLength || start == end && remaining > 0)
            {
                int written;
                if (state == RunState.None || state == RunState.Literal)
                {
                    written = EncodeLiteral(data, runStart, start - 1);
                }
                else
                {
                    written = EncodeRepeat(data[start - 1], start - runStart);
                }

                state = RunState.None;
                remaining -= start - runStart;
                rowOutputCount += written;

                hasRunStart = false;

                if (rowPosition == rowLength)
                {
                    // Clearing runHeaderIndex stops the next row's first run from being merged
                    // into this row's last run, which keeps per-row sizes exact.
                    repeatCount = 0;
                    runHeaderIndex = -1;
                    hasPreviousByte = false;
                    rowPosition = 0;

                    // two-byte size of the compressed row
                    EndianBitConverter2.WriteInt16BigEndian((short)rowOutputCount, sizeBuffer, sizePosition);

                    // shifting output index
                    sizePosition += 2;
                    rowsRemaining--;

                    // resetting internal output byte count
                    rowOutputCount = 0;

                    // Sizes go out when the size buffer is full or the last expected row is done;
                    // rows beyond rowCount make rowsRemaining negative and are then only sent when
                    // the buffer fills.
                    if (sizePosition == sizeBufferLimit || rowsRemaining == 0)
                    {
                        // size buffer is full or rows are over, exporting a piece
                        packetSink.ProcessBuffer(sizeBuffer, sizePosition);

                        // re initializing output position index
                        sizePosition = 0;
                    }

                    rowsSinceFlush++;

                    // Compressed bytes are passed on every rowsPerFlush rows; a value of 0 or less
                    // means this path never flushes.
                    if (rowsSinceFlush == rowsPerFlush)
                    {
                        rowsSinceFlush = 0;
                        bufferSink.ProcessBuffer(outputBuffer, outputPosition);
                        outputPosition = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Appends a run of a repeated byte to the output buffer, extending the
    /// previous run of the same byte where possible.
    /// </summary>
    /// <param name="value">Repeated byte.</param>
    /// <param name="length">Run length.</param>
    /// <returns>Number of bytes written.</returns>
    private int EncodeRepeat(byte value, int length)
    {
        // A repeat header is stored as the complement of the count, so ~header gives the count
        // back; extending stops at 126, a run of 128.
        if (runHeaderIndex >= 0 && outputBuffer[runHeaderIndex + 1] == value)
        {
            // extending the last run of the same byte
            var existing = (byte)~outputBuffer[runHeaderIndex];
            if (existing < 126)
            {
                var extended = System.Math.Min(existing + length, 126);
                length -= extended - existing;
                outputBuffer[runHeaderIndex] = (byte)~extended;
            }
        }

        // amount of output bytes
        var amountOfOutput = (length + 127) / 128 * 2;
        // current amount of written bytes
        var amountOfExtracted = 0;

        // amount of usable bytes in the buffer
        var amountOfValuablePortion = System.Math.Min(outputBuffer.Length - outputPosition, amountOfOutput);

        while (length > 0)
        {
            // number of runs that fit into the usable bytes
            var amountOfValuableBytesInLoop = amountOfValuablePortion / 2;

            int rleRun;
            for (var i = 0; i < amountOfValuableBytesInLoop; i++)
            {
                // at most 128 bytes per run
                rleRun = System.Math.Min(128, length);

                runHeaderIndex = outputPosition;
                // run header stored negated
                outputBuffer[outputPosition++] = (byte)-(rleRun - 1);

                // repeated byte
                outputBuffer[outputPosition++] = value;

                length -= rleRun;
            }

            var export = amountOfValuableBytesInLoop * 2;
            amountOfExtracted += export;

            // buffer is full
            if (length > 0)
            {
                // When the buffer fills mid-run, what was written goes to the sink and the rest
                // starts in an empty buffer with no open header.
                amountOfOutput -= export;
                bufferSink.ProcessBuffer(outputBuffer, outputPosition);

                // cleaning out buffer
                outputPosition = 0;
                runHeaderIndex = -1;
                amountOfValuablePortion = System.Math.Min(outputBuffer.Length, amountOfOutput);
            }
        }

        return amountOfExtracted;
    }

    /// <summary>
    /// Appends the literal sequence to the output buffer. Consumes and flushes the contents until all data has been appended.
    /// </summary>
    /// <param name="data">Data.</param>
    /// <param name="from">First index of the sequence.</param>
    /// <param name="to">Last index of the sequence.</param>
    /// <returns>Number of bytes written.</returns>
    private int EncodeLiteral(byte[] data, int from, int to)
    {
        int length;
        int written = 0;
        length = to - from + 1;

        // A literal header holds length less one and stays below 127, so an open literal run can
        // grow in place up to 128 bytes.
        if (runHeaderIndex >= 0 && outputBuffer[runHeaderIndex] < 127)
        {
            var header = outputBuffer[runHeaderIndex];
            var free = outputBuffer.Length - outputPosition;

            // extending the previous literal run
            var extended = (byte)System.Math.Min(header + length, 127);
            int appended = extended - header;

            // is there enough room?
            if (free < appended)
            {
                // Output up to the open header is sent, then the header and its bytes move to the
                // start of the buffer so the run can keep growing.
                bufferSink.ProcessBuffer(outputBuffer, runHeaderIndex);

                int k = 0;
                while (k <= header + 1)
                {
                    outputBuffer[k] = outputBuffer[runHeaderIndex + k];
                    k++;
                }
                outputPosition = header + 2;
                runHeaderIndex = 0;
            }

            for (int i = 0; i < appended; i++)
            {
                outputBuffer[outputPosition++] = data[from++];
            }

            written += appended;

            // updated run header
            outputBuffer[runHeaderIndex] = extended;

            // recalculate the leftovers
            length = to - from + 1;
        }

        while (length > 0)
        {
            // new literal run
            int runLength = System.Math.Min(128, length);

            // the whole run fits in
            if (runLength + 1 <= outputBuffer.Length - outputPosition)
            {
                runHeaderIndex = outputPosition;

                // header of a new literal run
                outputBuffer[outputPosition++] = (byte)(runLength - 1);
                for (int i = 0; i < runLength; i++)
                {
                    outputBuffer[outputPosition++] = data[from++];
                }
                length -= runLength;

                written += runLength + 1;
            }
            else
            {
                bufferSink.ProcessBuffer(outputBuffer, outputPosition);
                outputPosition = 0;
                runHeaderIndex = -1;
            }
        }

        // total amount of written out bytes
        return written;
    }
}
