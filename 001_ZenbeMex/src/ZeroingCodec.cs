/// <summary>
/// A buffer channel whose Read pads the output with zero bytes and whose ReadAll counts trailing
/// zero bytes. Bind ignores its random source.
/// </summary>
internal sealed class ZeroingCodec : IBufferChannel
{
    public string GetStatus()
    {
        return StringTable.Get(1246152141);
    }

    public void Bind(RandomSource random)
    {
    }

    /// <summary>
    /// Fills the rest of the buffer with zero bytes.
    /// </summary>
    /// <param name="output">Written data.</param>
    /// <param name="startIndex">Starts at this index.</param>
    /// <returns>Number of bytes written.</returns>
    public int Read(byte[] output, int startIndex)
    {
        // The count is measured before filling. When startIndex is at or past the end, nothing is
        // written and the returned count is zero or negative.
        int count = output.Length - startIndex;
        
        while (startIndex < output.Length)
        {
            output[startIndex++] = 0;
        }
        
        return count;
    }

    /// <summary>
    /// Counts the trailing zero bytes.
    /// </summary>
    /// <param name="data">Bytes to measure.</param>
    /// <returns>Number of trailing zero bytes.</returns>
    public int ReadAll(byte[] data)
    {
        int length = 0;
        int bitsValue = -1;
        int index = data.Length;

        while ((index = index - 1) >= 0)
        {
            // (b - 1) >> 31 is -1 only for a zero byte; bytes 1 to 255 give 0. ANDing keeps the
            // mask at -1 only while every byte seen from the end is zero, and subtracting the mask
            // adds one per such byte. For {5, 0, 0} the result is 2. Every byte is visited, with
            // no early exit.
            int value = (data[index] - 1) >> 31;
            bitsValue &= value;
            length -= bitsValue;
        }
        return length;
    }
}
