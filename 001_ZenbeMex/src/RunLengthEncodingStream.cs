/*
 * Run-length encodes each Write with a small state machine. Each step compares a byte with the one
 * before it and builds either a literal list or a repeat count, flushing either when the pattern
 * changes or when it reaches 128. For example, A A A B C is emitted as a repeat of A with length
 * 3, then the literal B C, then the closing 128.
 */
using System;

internal sealed partial class RunLengthEncodingStream : WriteOnlyStream
{
    internal RunLengthEncodingStream(System.IO.Stream stream) : base(stream)
    {
    }

    /// <summary>
    /// Every call encodes its own bytes from a fresh state, so a run never spans two calls. The
    /// byte 128 is appended after every call, even when count is 0.
    /// </summary>
    public override void Write(byte[] buffer, int offset, int count)
    {
        int length;
        RunState state;
        int current, previous;
        // Holds at most 128 bytes, because a literal is flushed as soon as its length reaches 128.
        byte[] literal = new byte[128];
        length = 0;
        current = 0;
        previous = 0;
        state = RunState.Start;
        for (int i = 0; i < count; i++)
        {
            int pos = offset + i;
            // In Start no bytes are read, so buffer[pos - 1] is never read at i = 0. A byte that
            // follows a flushed 128-byte repeat is simply taken as the next held byte.
            if (state != RunState.Start)
            {
                current = buffer[pos];
                previous = buffer[pos - 1];
            }

            switch (state)
            {
                case RunState.Start:
                    state = RunState.Pending;
                    length = 0;
                    break;
                case RunState.Pending:
                    if (current == previous)
                    {
                        state = RunState.Repeat;
                        length = 2;
                    }
                    else
                    {
                        state = RunState.Literal;
                        literal[0] = (byte) previous;
                        length = 1;
                    }

                    break;
                case RunState.Literal:
                    if (current == previous)
                    {
                        WriteRun(literal, length);
                        state = RunState.Repeat;
                        length = 2;
                    }
                    else
                    {
                        literal[length] = (byte) previous;
                        length++;
                        // At 128 the literal is flushed and the state drops to Pending. The loop
                        // therefore ends with at most 127 bytes, leaving room for the final
                        // append.
                        if (length == 128)
                        {
                            WriteRun(literal, length);
                            state = RunState.Pending;
                            length = 0;
                        }
                    }

                    break;
                case RunState.Repeat:
                    if (current != previous)
                    {
                        WriteRun(previous, length);
                        state = RunState.Pending;
                        length = 0;
                    }
                    else
                    {
                        length++;
                        // The count includes the current byte. After a flush at 128, the state
                        // Start lets the next byte open a fresh run without being compared to this
                        // one.
                        if (length == 128)
                        {
                            WriteRun(current, length);
                            state = RunState.Start;
                        }
                    }

                    break;
                default:
                    throw new InvalidOperationException(StringTable2.Lookup(-2076958343));
            }
        }

        // The loop only ever records the previous byte, so the last input byte is added here. With
        // count 0 the state is still Start, and nothing is written except the closing 128.
        switch (state)
        {
            case RunState.Pending:
            case RunState.Literal:
                literal[length] = buffer[offset + count - 1];
                length++;
                WriteRun(literal, length);
                break;
            case RunState.Repeat:
                WriteRun(current, length);
                break;
            case RunState.Start:
                break;
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076958343));
        }

        InnerStream().WriteByte(128);
    }
}
