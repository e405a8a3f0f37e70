/*
 * Encodes the bytes of each Write call into run-length packets on the inner stream. A literal
 * packet is a header byte of length minus 1 followed by those bytes; a run packet is a header byte
 * of 257 minus length followed by the repeated byte. A state machine compares each byte with the
 * one before it, caps every packet at 128 bytes, checks for cancellation on each byte, and appends
 * the 128 end marker after the final packet.
 */
using System;

internal sealed class RunLengthEncodingStream : CancellableStream
{
    /// <summary>
    /// Packet cap. A literal header stays within 0 to 127, and the longest run gets the header 257
    /// - 128 = 129.
    /// </summary>
    private const int MaxPacketLength = 128;

    /// <summary>
    /// Each call is a self-contained packet stream ending with the 128 marker. With count 0 the
    /// loop never runs and the final switch throws, because the state is still Start.
    /// </summary>
    public override void Write(byte[] buffer, int offset, int count)
    {
        // Allocated on every call, so no pending bytes or state carry over from one Write to the
        // next.
        byte[] literal = new byte[MaxPacketLength];
        int length = 0;
        int current = 0;
        int previous = 0;
        RleState state = RleState.Start;
        for (int n = 0; n < count; n++)
        {
            // Checked before each byte is handled, so cancellation can stop output partway through
            // a packet stream.
            this.GetCancellationToken().ThrowIfCancellationRequested();
            int index = offset + n;
            current = buffer[index];
            // The previous byte is skipped in Start state. At n = 0 this keeps the code from
            // reading the byte before offset, and after a full run it keeps the next byte from
            // being compared with that run.
            if (state != RleState.Start)
            {
                previous = buffer[index - 1];
            }
            switch (state)
            {
                // The current byte becomes the single pending byte, and no packet decision is made
                // yet.
                case RleState.Start:
                    state = RleState.Ready;
                    length = 0;
                    break;
                // Exactly one byte, the previous one, is pending here; the current byte decides
                // whether a run or a literal begins.
                case RleState.Ready:
                    if (current == previous)
                    {
                        state = RleState.Repeat;
                        length = 2;
                    }
                    else
                    {
                        state = RleState.Literal;
                        literal[0] = (byte)previous;
                        length = 1;
                    }
                    break;
                // The literal holds only bytes before the current one. On a match, the literal is
                // flushed without the previous byte, which then starts a run of 2 together with
                // the current byte.
                case RleState.Literal:
                    if (current == previous)
                    {
                        this.WriteLiteral(literal, length);
                        state = RleState.Repeat;
                        length = 2;
                    }
                    else
                    {
                        literal[length] = (byte)previous;
                        length++;
                        // A full literal is flushed at 128 bytes. The current byte stays pending
                        // and is compared with the next one in Ready state.
                        if (length == MaxPacketLength)
                        {
                            this.WriteLiteral(literal, length);
                            state = RleState.Ready;
                            length = 0;
                        }
                    }
                    break;
                case RleState.Repeat:
                    // A differing byte ends the run. That byte is not written yet and becomes the
                    // pending byte for Ready.
                    if (current != previous)
                    {
                        this.WriteRun(previous, length);
                        state = RleState.Ready;
                        length = 0;
                    }
                    else
                    {
                        length++;
                        if (length == MaxPacketLength)
                        {
                            // A run that reaches 128 is written at once, and the state returns to
                            // Start so the next byte begins a fresh packet.
                            this.WriteRun(current, length);
                            state = RleState.Start;
                        }
                    }
                    break;
                default:
                    throw new InvalidOperationException(ResourceStrings2.GetString(-922786769));
            }
        }

        // The last byte is still pending and is added to the final packet. For example, A A A B C
        // produces 254 A (a run of 3), then 1 B C (a literal of 2), then the 128 marker.
        switch (state)
        {
            case RleState.Ready:
            case RleState.Literal:
                literal[length] = (byte)current;
                length++;
                this.WriteLiteral(literal, length);
                break;
            case RleState.Repeat:
                this.WriteRun(current, length);
                break;
            // Start can only be reached here after a 128-byte run, which has already been written.
            case RleState.Start when count > 0:
                break;
            default:
                throw new InvalidOperationException(ResourceStrings2.GetString(-922786769));
        }
        // Closes the packet stream with the byte 128.
        this.InnerStream.WriteByte(128);
    }

    private void WriteLiteral(byte[] data, int length)
    {
        // Maps literal lengths 1 to 128 onto header bytes 0 to 127.
        this.InnerStream.WriteByte((byte)(length - 1));
        this.InnerStream.Write(data, 0, length);
    }

    private void WriteRun(int value, int length)
    {
        // Lengths 2 to 128 give header bytes 255 down to 129. For example, a run of 3 gives 254.
        this.InnerStream.WriteByte((byte)(257 - length));
        this.InnerStream.WriteByte((byte)value);
    }

    private enum RleState
    {
        Start,
        Ready,
        Literal,
        Repeat
    }
}
