/// <summary>
/// Wraps a byte array as a read-only, seekable stream with a long Position cursor. Read and
/// ReadByte copy from Position and advance it, while TryGetName and GetPosition read at Position
/// without moving it. Each read is first checked by ticclXsXYKOseY4 or CountRemaining. Seek accepts
/// only targets from 0 to Length, but the Position setter stores any value.
/// </summary>
internal class ByteArrayStream3 : ReadOnlyStream
{
    private byte[] buffer;

    private long position;

    public override long Position
    {
        get
        {
            return this.position;
        }
        set
        {
            this.position = value;
        }
    }

    public override long Length
    {
        get
        {
            // A null buffer can come only from the protected SetBuffer, because the constructor
            // rejects null; in that case the length is 0.
            return (GetBuffer2() == null) ? 0 : GetBuffer2().Length;
        }
    }

    public ByteArrayStream3(byte[] buffer)
    {
        if (buffer == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312943690));
        }
        this.SetBuffer(buffer);
    }

    protected byte[] GetBuffer2()
    {
        return this.buffer;
    }

    protected void SetBuffer(byte[] value)
    {
        this.buffer = value;
        // Replacing the buffer rewinds to 0, so an offset into the old array never carries over to
        // the new one.
        this.Position = 0L;
    }

    public override bool CanSeek
    {
        get
        {
            return true;
        }
    }

    public override bool TryGetName(int length, out string name)
    {
        name = null;
        bool available = ticclXsXYKOseY4(length);
        if (available)
        {
            char[] array = new char[length];
            for (int i = 0; i < length; i++)
            {
                // Each byte becomes one char, so 0x41 becomes 'A'; Position is left unchanged, so
                // the same name can be read again.
                array[i] = (char)GetBuffer2()[this.Position + i];
            }
            name = new string(array);
        }
        return available;
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        // When CountRemaining gives 0 or less, nothing is copied and Position stays where it is.
        int num = CountRemaining(count);
        if (num > 0)
        {
            System.Array.Copy(GetBuffer2(), this.Position, buffer, offset, num);
            this.Position += num;
        }
        return num;
    }

    public override int ReadByte()
    {
        if (!ticclXsXYKOseY4(1))
        {
            return -1;
        }
        byte[] array = GetBuffer2();
        // The old Position is saved first so the byte returned is the one before the advance.
        long position = this.Position;
        this.Position = position + 1;
        return array[position];
    }

    public override int GetPosition()
    {
        if (!ticclXsXYKOseY4(1))
        {
            return -1;
        }
        return GetBuffer2()[this.Position];
    }

    public override long Seek(long offset, System.IO.SeekOrigin origin)
    {
        long length = this.Length;
        long num = 0L;
        switch (origin)
        {
            case System.IO.SeekOrigin.Begin:
                num = offset;
                break;
            case System.IO.SeekOrigin.Current:
                num = this.Position + offset;
                break;
            case System.IO.SeekOrigin.End:
                num = length + offset;
                break;
            default:
                throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312943681));
        }
        // Example: with Length 10, End and offset -3 gives 7, while offset 1 gives 11 and throws.
        // A target equal to Length is allowed and leaves nothing to read.
        if (num < 0 || num > length)
        {
            throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312943700));
        }
        this.Position = num;
        return num;
    }
}
