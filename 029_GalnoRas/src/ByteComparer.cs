/// <summary>
/// Copies the first half of a buffer state's body bytes, plus one byte, into an int array sized to
/// the whole body. Each copied byte is checked against the secondary table, and shared runtime
/// flags are updated along the way. SetSource can swap the buffer state between calls.
/// </summary>
internal sealed class ByteComparer
{
    private ByteBufferState source;

    internal ByteComparer(ByteBufferState stream)
    {
        source = stream;
    }

    internal int[] CompareBytes(uint preParsedHeaderLength, uint length)
    {
        int[] result = new int[source.GetBodyStream().Length];

        // Length of byte array.
        result[0] = (int)(preParsedHeaderLength + length);

        if (source.GetBodyStream().Length > 0L && source.GetBodyStream().CanRead)
        {
            // For a 10-byte body, end is 6, so indices 0 through 5 are copied and the rest of the
            // array stays zero.
            int end = (int)source.GetBodyStream().Length / 2 + 1;
            byte[] temp = source.GetBodyStream().ToArray();

            // Assign values up to half of the array length.
            for (int i = 0; i < end; i++)
            {
                // A mismatch only sets the runtime counter, and copying carries on to end.
                if (temp[i] != (byte)source.GetSecondaryTable().GetData()[i])
                    RuntimeState.SetThreadCounter(150);

                result[i] = temp[i];
            }

            RuntimeState.SetIsInitialized(false);
        }

        return result;
    }

    internal ByteBufferState GetSource()
    {
        return source;
    }

    internal void SetSource(ByteBufferState stream)
    {
        source = stream;
    }
}
