internal sealed partial class RunLengthEncodingStream : aek
{
    internal RunLengthEncodingStream(System.IO.Stream stream) : base(stream)
    {
    }
    /// <summary>
    /// Encodes the bytes from offset to offset plus count as runs and literals. The array overload
    /// of lvm receives literal bytes, and the int overload receives a repeated value and its count.
    /// For A A A B C this emits a run of A with count 3, then the literal B C, then the closing
    /// 128.
    /// </summary>
    public override void Write(byte[] buffer, int offset, int count)
    {
        int length;
        RunLengthEncodingStream.RunLengthState state;
        int current;
        int previous;
        // A literal never holds more than 128 bytes, because it is flushed as soon as it reaches
        // that size.
        byte[] literal = new byte[128];
        length = 0;
        current = 0;
        previous = 0;
        state = RunLengthEncodingStream.RunLengthState.Initial;
        for (int i = 0; i < count; i++)
        {
            int index = offset + i;
            current = buffer[index];
            // The previous byte is read only inside a sequence. Right after Initial, the current
            // byte is simply held as pending.
            if (state != RunLengthEncodingStream.RunLengthState.Initial)
            {
                previous = buffer[index - 1];
            }
            switch (state)
            {
                // Makes this byte the pending one without comparing it to anything.
                case RunLengthEncodingStream.RunLengthState.Initial:
                    state = RunLengthEncodingStream.RunLengthState.Single;
                    length = 0;
                    break;
                    
                // Two equal bytes start a run of 2. Otherwise the pending byte opens a literal,
                // and the current byte becomes pending.
                case RunLengthEncodingStream.RunLengthState.Single:
                    if (current == previous)
                    {
                        state = RunLengthEncodingStream.RunLengthState.Run;
                        length = 2;
                    }
                    else
                    {
                        state = RunLengthEncodingStream.RunLengthState.Literal;
                        literal[0] = (byte)previous;
                        length = 1;
                    }
                    break;
                    
                // The previous byte is appended, not the current one, because the current byte may
                // still start a run.
                case RunLengthEncodingStream.RunLengthState.Literal:
                    if (current == previous)
                    {
                        // Flushes the literal without the previous byte, which becomes the first
                        // of the new run of 2.
                        lvm(literal, length);
                        state = RunLengthEncodingStream.RunLengthState.Run;
                        length = 2;
                    }
                    else
                    {
                        literal[length] = (byte)previous;
                        length++;
                        // At 128 bytes the literal is flushed, and the current byte becomes
                        // pending in the Single state.
                        if (length == 128)
                        {
                            lvm(literal, length);
                            state = RunLengthEncodingStream.RunLengthState.Single;
                            length = 0;
                        }
                    }
                    break;
                    
                case RunLengthEncodingStream.RunLengthState.Run:
                    if (current != previous)
                    {
                        // Emits the finished run; the differing current byte becomes the new
                        // pending byte.
                        lvm(previous, length);
                        state = RunLengthEncodingStream.RunLengthState.Single;
                        length = 0;
                    }
                    else
                    {
                        length++;
                        if (length == 128)
                        {
                            // After a full run of 128, Initial makes the next byte start fresh
                            // instead of extending this run.
                            lvm(current, length);
                            state = RunLengthEncodingStream.RunLengthState.Initial;
                        }
                    }
                    break;
                    
                default:
                    throw new System.InvalidOperationException(StringTable.szd(1625689788));
            }
        }
        // Flushes what the loop left pending. The Initial state here means either count was 0 or
        // the input ended exactly on a full run.
        switch (state)
        {
            case RunLengthEncodingStream.RunLengthState.Initial:
                break;

            case RunLengthEncodingStream.RunLengthState.Single:
            case RunLengthEncodingStream.RunLengthState.Literal:
                // The literal holds at most 127 bytes when the loop ends, so adding the final byte
                // stays inside the buffer.
                literal[length] = (byte)current;
                length++;
                this.lvm(literal, length);
                break;
                
            case RunLengthEncodingStream.RunLengthState.Run:
                lvm(current, length);
                break;
                
            default:
                throw new System.InvalidOperationException(StringTable.szd(1625689788));
        }
        // Every call ends by writing a single 128 byte, even when count is 0.
        iqd.WriteByte(128);
    }
}
