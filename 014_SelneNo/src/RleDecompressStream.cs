/*
 * Decodes a run-length encoded byte source in pieces: a header byte above 127 repeats the next
 * byte 257 - header times, and any other header copies the following header + 1 bytes literally.
 * ReadDecompressed fills output up to end, refilling a fixed buffer from the stream container
 * through FillBuffer; when a run or literal does not fit, the rest is kept in fields so the next
 * call resumes there. A null output advances the offset without copying, which lets callers skip
 * decoded bytes.
 */
using System;
using SelneNo.CoreExceptions.Compressors;

internal sealed class RleDecompressStream : SelneNo.DisposableObject
{
    #region Public Properties

    public SelneNo.StreamContainer StreamContainer
    {
        get
        {
            return this.streamContainer;
        }
    }
    #endregion
    #region Public Methods

    /// <summary>
    /// Returns the offset after the last byte produced, not a count; end is capped at the output
    /// length, and data left over from the previous call is served before any new header is read.
    /// </summary>
    public int ReadDecompressed(byte[] output, int offset, int end)
    {
        if (output != null)
        {
            end = Math.Min(end, output.Length);
        }

        this.FlushPending(output, ref offset, end);
        if (this.state == RunState.Normal)
        {
            while (offset < end && this.bufferLength > 0)
            {
                if (this.bufferPosition == this.bufferLength)
                {
                    this.FillBuffer();
                }

                var header = this.buffer[this.bufferPosition++];
                int copyCount, literalCount, runLength, index, savedCount;
                int written;
                if (header > 127)
                {
                    // Example: header 0xFE (254) gives a run of 3, and header 0x80 (128) a run of
                    // 129.
                    runLength = 257 - header;
                    if (this.bufferPosition == this.bufferLength)
                    {
                        this.FillBuffer();
                    }

                    var value = this.buffer[this.bufferPosition++];
                    written = Math.Min(runLength, end - offset);
                    if (output != null)
                    {
                        for (index = 0; index < written; index++)
                        {
                            output[offset++] = value;
                        }
                    }
                    else
                    {
                        offset += written;
                    }

                    runLength -= written;
                    if (runLength <= 0)
                    {
                        continue;
                    }

                    // The part of the run that did not fit is saved and the loop is left, since
                    // output is full.
                    this.repeatValue = value;
                    this.repeatCount = runLength;
                    this.state = RunState.Repeat;
                    break;
                }

                // Example: header 2 gives 3 literal bytes, and header 127 gives 128.
                literalCount = header + 1;
                savedCount = 0;
                while (literalCount > 0)
                {
                    if (this.bufferPosition == this.bufferLength)
                    {
                        this.FillBuffer();
                    }

                    copyCount = Math.Min(this.bufferLength - this.bufferPosition, literalCount);
                    copyCount = Math.Min(copyCount, end - offset);
                    if (output != null)
                    {
                        for (int i = 0; i < copyCount; i++)
                        {
                            output[offset++] = this.buffer[this.bufferPosition++];
                        }
                    }
                    else
                    {
                        offset += copyCount;
                        this.bufferPosition += copyCount;
                    }

                    literalCount -= copyCount;
                    // When output fills in mid-literal, the remaining bytes go to pendingLiteral,
                    // which is sized once for the whole remainder; later passes of the inner loop
                    // copy nothing to output and append after savedCount, so a remainder spanning
                    // several buffer refills is still saved in order.
                    if (literalCount > 0 && end == offset)
                    {
                        if (savedCount == 0)
                        {
                            this.pendingLiteral = new byte[literalCount];
                            this.pendingLiteralPosition = 0;
                            this.state = RunState.Literal;
                        }

                        copyCount = Math.Min(this.bufferLength - this.bufferPosition, literalCount);
                        for (written = savedCount; written < copyCount + savedCount; written++)
                        {
                            this.pendingLiteral[written] = this.buffer[this.bufferPosition++];
                        }

                        literalCount -= copyCount;
                        savedCount = written;
                    }
                }
            }
        }

        return offset;
    }

    /// <summary>
    /// Only the position within the current buffer is rewound; run state, pending bytes and the
    /// stream position are kept.
    /// </summary>
    public void Reset()
    {
        this.bufferPosition = 0;
    }

    protected override void ReleaseManagedResources()
    {
        ImageStreamCache.GetInstance().ReleaseContainer(this.streamContainer);
        base.ReleaseManagedResources();
    }
    #endregion

    #region Methods

    /// <summary>
    /// Serves saved bytes first and switches back to Normal only when the pending literal or repeat
    /// run is used up, so a small end can leave the state in place for another call.
    /// </summary>
    private void FlushPending(byte[] output, ref int offset, int end)
    {
        if (this.state == RunState.Literal)
        {
            var count = Math.Min(end - offset, this.pendingLiteral.Length - this.pendingLiteralPosition);
            if (output != null)
            {
                for (var index = 0; index < count; index++)
                {
                    output[offset++] = this.pendingLiteral[this.pendingLiteralPosition++];
                }
            }
            else
            {
                offset += count;
                this.pendingLiteralPosition += count;
            }

            if (this.pendingLiteral.Length - this.pendingLiteralPosition == 0)
            {
                this.state = RunState.Normal;
                this.pendingLiteral = null;
            }
        }
        else
        {
            if (this.state == RunState.Repeat)
            {
                var count = Math.Min(end - offset, this.repeatCount);
                if (output != null)
                {
                    for (var index = 0; index < count; index++)
                    {
                        output[offset++] = this.repeatValue;
                    }
                }
                else
                {
                    offset += count;
                }

                this.repeatCount -= count;
                if (this.repeatCount == 0)
                {
                    this.state = RunState.Normal;
                }
            }
        }
    }

    private void FillBuffer()
    {
        // remainingLength still counts the previous buffer, so that buffer's length is taken off
        // first. Example: 5000 left with 4096 in the last buffer leaves 904, and at most 904 are
        // read; nothing left, or a short read, throws RleCompressorException.
        this.remainingLength -= this.bufferLength;
        var toRead = Math.Min(this.remainingLength, this.buffer.Length);
        if (toRead <= 0)
        {
            throw new RleCompressorException(StringDecoder.DecodeString(312531098));
        }

        this.bufferPosition = 0;
        // The position is set from streamPosition before every read, so decoding continues from
        // its own place no matter where the container was moved in between.
        this.streamContainer.Position = this.streamPosition;
        this.bufferLength = this.streamContainer.Read(this.buffer, 0, (int)toRead);
        this.streamPosition += this.bufferLength;
        if (this.bufferLength != toRead)
        {
            throw new RleCompressorException(StringDecoder.DecodeString(312531026));
        }
    }
    #endregion

    #region Fields

    private readonly SelneNo.StreamContainer streamContainer;

    private readonly byte[] buffer;

    private long remainingLength;

    private int bufferLength;

    private int bufferPosition;

    private RunState state;

    private byte[] pendingLiteral;

    private int pendingLiteralPosition;

    private byte repeatValue;

    private int repeatCount;

    private long streamPosition;
    #endregion
}
