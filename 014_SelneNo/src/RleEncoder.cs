/*
 * Compresses a stream into the output stream cfrs with a byte-wise run-length scheme, reading the
 * input in 32 KB chunks. Encode drives a four-state machine whose state, counters and last two
 * bytes carry over across chunk boundaries. saveData writes literal runs and saveRepeated writes
 * repeat runs. The end marker 128 is written last, so empty input produces only that byte.
 */
using SelneNo;

internal sealed class RleEncoder : StreamEncoder
{
    internal RleEncoder(System.IO.Stream stream) : base(stream)
    {
    }

    /// <summary>
    /// Run-length encoding in the PackBits style. A literal run is written as a count-1 byte
    /// (0..127) followed by the bytes. A repeat run is written as 257-n and then the byte, for
    /// example 5 repeats give 252. 128 marks the end.
    /// </summary>
    public override void Encode(System.IO.Stream data)
    {
        EncoderState state;
        // Holds a pending literal run. Its size of 128 is the longest run one header byte can
        // describe.
        var buffer = new byte[128];
        int bufferCount = 0;
        int lastChar = 0;
        int c = 0;
        state = EncoderState.Start;
        var sourceBuffer = new byte[1024 * 32];
        int dataRead;
        int tmp = 0;
        while ((dataRead = data.Read(sourceBuffer, 0, sourceBuffer.Length)) > 0)
        {
            for (int i = 0; i < dataRead; i++)
            {
                // In Start, the byte is only stored in tmp, so the first byte of a run is compared
                // with nothing. The later states shift tmp into lastChar and compare it with the
                // new byte c.
                if (state != EncoderState.Start)
                {
                    lastChar = tmp;
                    c = sourceBuffer[i];
                    tmp = c;
                }
                else
                {
                    tmp = sourceBuffer[i];
                }
                switch (state)
                {
                    case EncoderState.Start:
                        state = EncoderState.Repeated;
                        bufferCount = 0;
                        break;
                    case EncoderState.Repeated:
                        if (c == lastChar)
                        {
                            // two equal bytes start a repeated run
                            state = EncoderState.Finishing;
                            // The count is 2 because both lastChar and c belong to the run.
                            bufferCount = 2;
                        }
                        else
                        {
                            // two different bytes start a literal run
                            state = EncoderState.Buffering;
                            buffer[0] = (byte)lastChar;
                            bufferCount = 1;
                        }
                        break;
                    case EncoderState.Buffering:
                        if (c == lastChar)
                        {
                            // The buffer holds the literal bytes before lastChar. lastChar is not
                            // added, because it opens the repeat together with c.
                            saveData(buffer, bufferCount);
                            state = EncoderState.Finishing;
                            bufferCount = 2;
                        }
                        else
                        {
                            buffer[bufferCount] = (byte)lastChar; bufferCount++;
                            if (bufferCount == 128)
                            {
                                // flush the buffer if it is full
                                saveData(buffer, bufferCount);
                                // Returning to Repeated makes the current byte the first byte of
                                // the next run.
                                state = EncoderState.Repeated;
                                bufferCount = 0;
                            }
                        }
                        break;
                    case EncoderState.Finishing:
                        if (c != lastChar)
                        {
                            // The run ends at lastChar, and the current byte becomes lastChar on
                            // the next step. For example, AAAB writes 254 and then A here, and the
                            // trailing B is written as a one-byte literal during the clean-up.
                            saveRepeated(lastChar, bufferCount);
                            state = EncoderState.Repeated;
                            bufferCount = 0;
                        }
                        else
                        {
                            bufferCount += 1;
                            // At 128 the run is written with header 129, and Start drops the
                            // comparison, so the next byte begins a fresh run. Repeat headers
                            // therefore range from 255 for 2 bytes down to 129 and never reach the
                            // end marker 128.
                            if (bufferCount == 128)
                            {
                                saveRepeated(c, bufferCount);
                                state = EncoderState.Start;
                            }
                        }
                        break;
                    default:
                        throw new System.InvalidOperationException(StringTable.GetString(1522555071));
                }
            }
        }
        // clean up
        switch (state)
        {
            case EncoderState.Repeated:
            case EncoderState.Buffering:
                // The last byte is still in tmp and not yet written. Repeated writes it as a
                // one-byte literal, and Buffering appends it to the pending run (at most 127 + 1
                // bytes). For example, input AB ends in Buffering holding A, so the output is 1,
                // A, B.
                buffer[bufferCount] = (byte)tmp;
                bufferCount += 1;
                saveData(buffer, bufferCount);
                break;
            case EncoderState.Finishing:
                // In Finishing, c equals lastChar, so c is the run byte.
                saveRepeated(c, bufferCount);
                break;
            case EncoderState.Start:
                break;
            default:
                throw new System.InvalidOperationException(StringTable.GetString(1522555071));
        }
        // EOD
        cfrs.WriteByte(128);
    }
    /// <summary>
    /// The header is count - 1, so literal headers fall in 0..127.
    /// </summary>
    private void saveData(byte[] target, int bufferCount)
    {
        cfrs.WriteByte((byte)(bufferCount - 1));
        cfrs.Write(target, 0, bufferCount);
    }
    /// <summary>
    /// The header is 257 - count, so 2 gives 255 and 128 gives 129.
    /// </summary>
    private void saveRepeated(int value, int bufferCount)
    {
        cfrs.WriteByte((byte)(257 - bufferCount));
        cfrs.WriteByte((byte)value);
    }

    private enum EncoderState
    {
        Start,
        Repeated,
        Buffering,
        Finishing
    }
}
