using System.IO;

/// <summary>
/// This class is used for compressing zero- and run-length-encoded stream
/// </summary>
internal sealed class CompressionHelper
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CompressionHelper"/> class.
    /// </summary>
    internal CompressionHelper()
    {
        this.state = DecoderState.FirstByte;
    }

    /// <summary>
    /// Compress a byte array with a zero-, and run-length compressor
    /// </summary>
    /// <param name="buf">Byte array to be compressed</param>
    /// <returns>Compressed byte array</returns>
    internal static byte[] Encode(byte[] buf)
    {
        int[] occPerByte = new int[256];
        for (int i = 0; i < buf.Length; i++)
            occPerByte[buf[i]]++;
        // The least frequent byte value becomes the escape marker, so escaping literal copies of
        // it costs as few extra bytes as possible. For empty input this is 0.
        byte escapeByte = (byte)IndexOfMinimum(occPerByte);

        using (MemoryStream bout = new MemoryStream())
        {
            // The escape byte is written first. The decoder's FirstByte state reads it before any
            // data.
            bout.WriteByte(escapeByte);

            int j = 0;
            while (j < buf.Length)
            {
                int count = 1;
                // Runs are capped at 255 so the count fits in one byte. Longer runs are split into
                // several runs.
                while ((j + count < buf.Length) && (buf[j + count] == buf[j]) && (count < 255))
                    count++;

                // A run of 4 or more becomes escape, count, value. For example, ten 0x41 bytes
                // become 3 bytes. Shorter runs would not shrink, so they are written as literals
                // one byte at a time.
                if (count > 3)
                {
                    bout.WriteByte(escapeByte);
                    bout.WriteByte((byte)count);
                    bout.WriteByte(buf[j]);
                }
                else
                {
                    count = 1;
                    bout.WriteByte(buf[j]);
                    // A literal escape byte is followed by 0. Run counts are always above 3, so a
                    // 0 after the escape can only mean a literal.
                    if (buf[j] == escapeByte)
                        bout.WriteByte((byte)0);
                }

                j += count;
            }
            return bout.ToArray();
        }
    }

    /// <summary>
    /// Expand a zero- and run-length-encoded byte array.
    /// </summary>
    /// <param name="buffer">Byte array to be expanded</param>
    /// <returns>Expanded byte array</returns>
    internal static byte[] Decode(byte[] buffer)
    {
        using (MemoryStream bout = new MemoryStream())
        {
            // Each call uses a fresh decoder, so state never carries over between buffers.
            CompressionHelper zeroDecoder = new CompressionHelper();

            for (int i = 0; i < buffer.Length; i++)
            {
                byte[] ba = zeroDecoder.DecodeByte(buffer[i]);
                if (ba.Length != 0)
                    bout.Write(ba, 0, ba.Length);
            }
            return bout.ToArray();
        }
    }

    private enum DecoderState
    {
        FirstByte,
        CopySingle,
        EscapeRead,
        CountRead
    }

    /// <summary>
    /// The state
    /// </summary>
    // FirstByte -> CopySingle -> EscapeRead -> CountRead -> CopySingle -> ...
    private DecoderState state;
    /// <summary>
    /// The currently escaped byte
    /// </summary>
    byte escapedByte;
    /// <summary>
    /// The count
    /// </summary>
    int runLength;

    /// <summary>
    /// Decodes the next byte of the compressed stream.
    /// </summary>
    private byte[] DecodeByte(byte chr)
    {
        // Every call moves the state machine forward by one input byte. An empty array means
        // nothing is emitted for that byte yet.
        switch (this.state)
        {
            case DecoderState.FirstByte:
                escapedByte = chr;
                this.state = DecoderState.CopySingle;
                return ArrayComparer.auwx;

            case DecoderState.CopySingle:
                if (chr == escapedByte)
                {
                    this.state = DecoderState.EscapeRead;
                    return ArrayComparer.auwx;
                }
                else
                {
                    return Repeat(chr, 1);
                }

            case DecoderState.EscapeRead:
                // A nonzero byte after the escape is a run count, and the next byte is the value
                // to repeat.
                if (chr != 0)
                {
                    runLength = chr;
                    this.state = DecoderState.CountRead;
                    return ArrayComparer.auwx;
                }
                else
                {
                    this.state = DecoderState.CopySingle;
                    return Repeat(escapedByte, 1);
                }

            case DecoderState.CountRead:
                this.state = DecoderState.CopySingle;
                return Repeat(chr, runLength);
        }

        // Reached only for states outside the enum.
        return ArrayComparer.auwx;
    }

    /// <summary>
    /// Repeat <paramref name="chr" /> <paramref name="t" /> times within a byte array.
    /// </summary>
    private static byte[] Repeat(byte chr, int t)
    {
        byte[] outBytes = new byte[t];
        for (int i = 0; i < t; i++)
            outBytes[i] = chr;
        return outBytes;
    }

    /// <summary>
    /// Search for the index of the smallest number within an int array.
    /// </summary>
    private static int IndexOfMinimum(int[] arr)
    {
        int indexOfMinimum = 0;
        // The array must not be empty.
        int min = arr[0];
        for (int i = 1; i < arr.Length; i++)
            if (min == 0)
                return indexOfMinimum;
            else if (arr[i] < min)
            {
                indexOfMinimum = i;
                min = arr[i];
            }
        return indexOfMinimum;
    }
}
