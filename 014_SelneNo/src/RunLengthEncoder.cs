/// <summary>
/// Run-length encodes an entire source stream into innerStream. Literal groups are written as a
/// count byte n-1 followed by n bytes, and repeated groups as 257-n followed by the byte, each
/// covering at most 128 bytes. A final 128 ends the data. Source bytes are read in 32768-byte
/// chunks, and the state machine keeps previous, last and the pending literal bytes across chunks,
/// so runs can span chunk boundaries.
/// </summary>
internal sealed class RunLengthEncoder : WriteOnlyStream
{
    private enum RunState
    {
        Empty = 0,
        Single = 1,
        Literal = 2,
        Repeat = 3
    }

    public override void CopyFrom(System.IO.Stream source)
    {
        // Holds pending literal bytes; 128 slots is the most one literal header can describe.
        byte[] literal = new byte[128];
        int count = 0;
        int current = 0;
        int previous = 0;
        int last = 0;
        RunState state = RunState.Empty;
        byte[] buffer = new byte[32768];
        int read;
        while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
        {
            for (int i = 0; i < read; i++)
            {
                // The first byte only sets last. From then on, previous takes the old last and
                // current the new byte, so each step compares a byte with the one before it.
                if (state != RunState.Empty)
                {
                    previous = last;
                    current = buffer[i];
                    last = current;
                }
                else
                {
                    last = buffer[i];
                }
                switch (state)
                {
                    case RunState.Empty:
                        state = RunState.Single;
                        count = 0;
                        break;
                    // One byte, previous, is pending: an equal byte starts a run of 2, a different
                    // one moves previous into the literal buffer.
                    case RunState.Single:
                        if (current == previous)
                        {
                            state = RunState.Repeat;
                            count = 2;
                        }
                        else
                        {
                            state = RunState.Literal;
                            literal[0] = (byte)previous;
                            count = 1;
                        }
                        break;
                    // An equal pair ends the literal without its pending byte, which becomes the
                    // first of a run; A B C C writes literal A B, then counts C C.
                    case RunState.Literal:
                        if (current == previous)
                        {
                            WriteLiteral(literal, count);
                            state = RunState.Repeat;
                            count = 2;
                        }
                        else
                        {
                            literal[count] = (byte)previous;
                            count++;
                            // At 128 bytes the literal is flushed, and current stays pending as
                            // the single byte for the next comparison.
                            if (count == 128)
                            {
                                WriteLiteral(literal, count);
                                state = RunState.Single;
                                count = 0;
                            }
                        }
                        break;
                    case RunState.Repeat:
                        // A different byte ends the run; the new byte stays pending, as in Single.
                        if (current != previous)
                        {
                            WriteRun(previous, count);
                            state = RunState.Single;
                            count = 0;
                        }
                        else
                        {
                            count++;
                            // A 128-byte run writes 129 and the value, then returns to Empty, so
                            // the next byte starts fresh instead of being compared with this run.
                            if (count == 128)
                            {
                                WriteRun(current, count);
                                state = RunState.Empty;
                            }
                        }
                        break;
                    default:
                        throw new System.InvalidOperationException(StringDecoder.DecodeString(312836021));
                }
            }
        }
        // Flushes the still-pending byte. Input A A A B ends here in Single and the output is 254
        // 'A' 0 'B' 128.
        switch (state)
        {
            case RunState.Single:
            case RunState.Literal:
                literal[count] = (byte)last;
                count++;
                WriteLiteral(literal, count);
                break;
            case RunState.Repeat:
                WriteRun(current, count);
                break;
            case RunState.Empty:
                break;
            default:
                throw new System.InvalidOperationException(StringDecoder.DecodeString(312836021));
        }
        // The end marker is written even for empty input, which produces just this one byte.
        innerStream.WriteByte((byte)128);
    }
    private void WriteLiteral(byte[] bytes, int count)
    {
        // Counts 1 to 128 become 0 to 127, keeping literal headers below the 128 marker.
        innerStream.WriteByte((byte)(count - 1));
        innerStream.Write(bytes, 0, count);
    }
    private void WriteRun(int value, int count)
    {
        // Counts 2 to 128 become 255 to 129, keeping repeat headers above 128; a run of 3 writes
        // 254.
        innerStream.WriteByte((byte)(257 - count));
        innerStream.WriteByte((byte)value);
    }
}
