/*
 * Decodes run-length data read from a StreamContainer through a fixed buffer. A header byte above
 * 127 repeats the next byte 257 minus header times; any other header is followed by header plus
 * one literal bytes. Read can stop in the middle of a run or a literal. The remainder is kept in
 * pending state and written first by the next Read through FlushPending. FillBuffer refills the
 * buffer from the source at this decoder's own stream offset.
 */
using System;

using SelneNo;
using SelneNo.CoreExceptions.Compressors;

internal sealed class RleDecompressor : DisposableObject
{
    private readonly StreamContainer source;
    private readonly byte[] buffer;
    /// <summary>
    /// Counts source bytes not yet consumed, including the current buffer's contents. FillBuffer
    /// subtracts the old bufferLength before reading more.
    /// </summary>
    private long remainingLength;
    private int bufferLength;
    private int bufferPosition;
    private RleState state;
    private byte[] pendingLiteral;
    private int pendingLiteralPosition;
    private byte pendingRunValue;
    private int pendingRunCount;
    private long streamPosition;

    public StreamContainer GetSource()
    {
        return source;
    }

    /// <summary>
    /// index is the write position and count is an exclusive end position, not a length; the new
    /// index is returned. count is first capped at output.Length. With output null, decoded bytes
    /// are skipped: index advances but nothing is written.
    /// </summary>
    public int Read(byte[] output, int index, int count)
    {
        if (output != null)
        {
            count = Math.Min(count, output.Length);
        }
        FlushPending(output, ref index, count);
        // Skipped while an earlier run or literal is still pending, so a new header is read only
        // after the previous one is fully delivered.
        if (state == RleState.Ready)
        {
            while (index < count && bufferLength > 0)
            {
                if (bufferPosition == bufferLength)
                {
                    FillBuffer();
                }
                int header = buffer[bufferPosition++];
                if (header > 127)
                {
                    // Example: header 254 gives 3 copies and header 129 gives 128.
                    int runLength = 257 - header;
                    if (bufferPosition == bufferLength)
                    {
                        FillBuffer();
                    }
                    byte val = buffer[bufferPosition++];
                    int num3 = Math.Min(runLength, count - index);
                    if (output != null)
                    {
                        for (int i = 0; i < num3; i++)
                        {
                            output[index++] = val;
                        }
                    }
                    else
                    {
                        index = index + num3;
                    }
                    runLength -= num3;
                    if (runLength <= 0)
                    {
                        continue;
                    }
                    // The output is full with copies left over, so they are saved for FlushPending
                    // and decoding stops.
                    pendingRunValue = val;
                    pendingRunCount = runLength;
                    state = RleState.PendingRun;
                    break;
                }
                // Example: header 2 means 3 literal bytes follow.
                int num4 = header + 1;
                int num5 = 0;
                while (num4 > 0)
                {
                    if (bufferPosition == bufferLength)
                    {
                        FillBuffer();
                    }
                    // Copies as many bytes as both the buffered input and the remaining output
                    // space allow, refilling the buffer as needed.
                    int num6 = Math.Min(bufferLength - bufferPosition, num4);
                    num6 = Math.Min(num6, count - index);
                    if (output != null)
                    {
                        for (int n = 0; n < num6; n++)
                        {
                            output[index++] = buffer[bufferPosition++];
                        }
                    }
                    else
                    {
                        index = index + num6;
                        bufferPosition += num6;
                    }
                    num4 -= num6;
                    // The output filled in the middle of a literal, so the rest of the literal is
                    // copied from the buffer into pendingLiteral. num5 counts the bytes stored so
                    // far across refills. The outer loop then ends because index equals count.
                    if (num4 > 0 && count == index)
                    {
                        if (num5 == 0)
                        {
                            pendingLiteral = new byte[num4];
                            pendingLiteralPosition = 0;
                            state = RleState.PendingLiteral;
                        }
                        num6 = Math.Min(bufferLength - bufferPosition, num4);
                        int num8;
                        for (num8 = num5; num8 < num6 + num5; num8++)
                        {
                            pendingLiteral[num8] = buffer[bufferPosition++];
                        }
                        num4 -= num6;
                        num5 = num8;
                    }
                }
            }
        }
        return index;
    }

    /// <summary>
    /// Only rewinds within the current buffer. Pending state, remainingLength and streamPosition
    /// are unchanged.
    /// </summary>
    public void Reset()
    {
        bufferPosition = 0;
    }

    protected override void ReleaseManagedResources()
    {
        // Hands the source back to ImageStreamCache instead of disposing it here.
        ImageStreamCache.GetInstance().ReleaseContainer(source);
        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Writes as much of the saved literal or run as fits before any new input is decoded, and
    /// returns to Ready once it is used up.
    /// </summary>
    private void FlushPending(byte[] output, ref int index, int count)
    {
        if (state == RleState.PendingLiteral)
        {
            int num = Math.Min(count - index, pendingLiteral.Length - pendingLiteralPosition);
            if (output != null)
            {
                for (int i = 0; i < num; i++)
                {
                    output[index++] = pendingLiteral[pendingLiteralPosition++];
                }
            }
            else
            {
                index = index + num;
                pendingLiteralPosition += num;
            }
            if (pendingLiteral.Length - pendingLiteralPosition == 0)
            {
                state = RleState.Ready;
                pendingLiteral = null;
            }
            return;
        }
        if (state == RleState.PendingRun)
        {
            int num2 = Math.Min(count - index, pendingRunCount);
            if (output != null)
            {
                for (int j = 0; j < num2; j++)
                {
                    output[index++] = pendingRunValue;
                }
            }
            else
            {
                index = index + num2;
            }
            pendingRunCount -= num2;
            if (pendingRunCount == 0)
            {
                state = RleState.Ready;
            }
        }
    }

    /// <summary>
    /// Seeks the source to streamPosition before each read, so decoding continues from this
    /// decoder's own offset. Throws RleCompressorException when no input remains or when the read
    /// returns fewer bytes than requested.
    /// </summary>
    private void FillBuffer()
    {
        remainingLength -= bufferLength;
        long length = Math.Min(remainingLength, buffer.Length);
        if (length <= 0L)
        {
            throw new RleCompressorException(StringTable.GetString(1522894277));
        }
        bufferPosition = 0;
        source.Position = streamPosition;
        bufferLength = source.Read(buffer, 0, (int)length);
        streamPosition += bufferLength;
        if (bufferLength != length)
        {
            throw new RleCompressorException(StringTable.GetString(1522894221));
        }
    }
}
