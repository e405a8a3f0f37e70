internal sealed class BitStreamReader
{
    public BitStreamReader(System.IO.Stream stream)
    {
        // Reads from the current position to the end. Length requires a seekable stream.
        int count = (int)(stream.Length - stream.Position);
        byte[] bytes = new byte[count];
        this.contentStream = new BitReader(bytes);
        int offset = 0;
        // Read may return fewer bytes than asked, so this loops. An early end of stream leaves the
        // remaining bytes zero.
        while (offset < count)
        {
            int read = stream.Read(bytes, offset, count - offset);
            if (read <= 0)
            {
                break;
            }
            offset += read;
        }
    }

    public BitStreamReader(byte[] bytes)
    {
        this.contentStream = new BitReader(bytes);
    }

    public int ReadByte()
    {
        return this.contentStream.PeekInt32();
    }

    public void Initialize()
    {
        // Must run before any ReadChar, which starts from this tree. After the tree is built, the
        // content is aligned to the next whole byte.
        this.rootNode = ConditionNode.Build(this.contentStream);
        this.contentStream.AlignToByte();
    }

    /// <summary>
    /// Reads characters up to the terminator into the buffer at the given index
    /// </summary>
    /// <param name="receivingBuffer"></param>
    /// <param name="index"></param>
    /// <returns>The number of characters read.</returns>
    public int ReadChars(char[][] receivingBuffer, int index)
    {
        // A decoded character 1 ends the sequence and is not stored, and at most 65536 characters
        // fit. A buffer that is long enough is reused and left unchanged past the returned length,
        // so callers must use that length. An empty sequence returns 0.
        char[] buf = receivingBuffer[index];
        int length = 0;
        while (true)
        {
            char c = this.ReadChar();
            if (c == 1)
            {
                break;
            }
            if (length >= this.localCharBuffer.Length)
            {
                throw new System.IO.InvalidDataException("Character sequence exceeds the maximum length.");
            }
            this.localCharBuffer[length] = c;
            length++;
        }
        if ((buf == null) || (buf.Length < length))
        {
            // Allocate a new buffer, at least as big as needed
            buf = new char[length];
            receivingBuffer[index] = buf;
        }
        for (int i = 0; i < length; i++)
        {
            buf[i] = this.localCharBuffer[i];
        }
        return length;
    }

    /// <summary>
    /// Reads a single character from content stream
    /// </summary>
    /// <returns></returns>
    public char ReadChar()
    {
        // Internal nodes have a negative Value and leaves a non-negative one. A 1 bit goes right
        // and a 0 bit goes left.
        ConditionNode n = this.rootNode;
        while (n.Value < 0)
        {
            // It's not a leaf - find out which child to descend to
            if (this.contentStream.ReadBit())
            {
                n = n.Right;
            } else
            {
                n = n.Left;
            }
        }
        // Return the character, which is the non-negative value of n.Value
        return (char)n.Value;
    }

    public int ReadBits()
    {
        return this.contentStream.ReadInt32();
    }

    public char ReadUInt16()
    {
        char b0 = this.ReadChar();
        char b1 = this.ReadChar();
        // The first decoded character is the low byte, so 0x34 then 0x12 gives 0x1234.
        return (char)(b0 | b1 << 8);
    }

    public void WriteBits(int count)
    {
        this.contentStream.SeekToByte(count);
    }
    private readonly BitReader contentStream;
    private ConditionNode rootNode;
    private readonly char[] localCharBuffer = new char[65536];
}
