/// <summary>
/// Wraps another stream in one direction only: reads decrypt what the base stream returns, and
/// writes encrypt before forwarding. The mode fixed at construction decides which side works and
/// the other throws, as do seeking, length and position.
/// </summary>
internal sealed class TransformStream : System.IO.Stream
{
    private StreamCipher2 _ct;
    private System.IO.Stream _baseStream;
    private StreamMode _mode;

    public TransformStream(System.IO.Stream stream, StreamCipher2 ct, StreamMode mode)
    {
        _ct = ct;
        _baseStream = stream;
        _mode = mode;
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        if (_mode == StreamMode.Write)
            throw new System.NotImplementedException();

        // Only the count1 bytes actually read are decrypted and copied, so a short read or end of
        // stream (0) keeps its size.
        byte[] tmp = new byte[count];
        int count1 = _baseStream.Read(tmp, 0, count);
        byte[] dec = _ct.Decrypt(tmp, count1);

        for (int i = 0; i < count1; i++)
            buffer[offset + i] = dec[i];

        return count1;
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        if (_mode == StreamMode.Read)
            throw new System.NotImplementedException();

        if (count == 0)
            return;

        byte[] tmp;
        // A nonzero offset needs a copy of the slice because Encrypt takes an array and a length
        // from its start; at offset 0 the caller's buffer is passed directly.
        if (offset != 0)
        {
            tmp = new byte[count];
            for (int i = 0; i < count; i++)
                tmp[i] = buffer[offset + i];
        }
        else
            tmp = buffer;

        byte[] enc = _ct.Encrypt(tmp, count);
        // The whole encrypted result is written, which may differ in length from count.
        _baseStream.Write(enc, 0, enc.Length);
    }

    public override bool CanRead
    {
        get { return _mode == StreamMode.Read; }
    }

    public override bool CanSeek
    {
        get { return false; }
    }

    public override bool CanWrite
    {
        get { return _mode == StreamMode.Write; }
    }

    public override void Flush()
    {
    }

    public override long Length
    {
        get { throw new System.NotImplementedException(); }
    }

    public override long Position
    {
        get
        {
            throw new System.NotImplementedException();
        }
        set
        {
            throw new System.NotImplementedException();
        }
    }

    public override long Seek(long offset, System.IO.SeekOrigin origin)
    {
        throw new System.NotImplementedException();
    }

    public override void SetLength(long value)
    {
        throw new System.NotImplementedException();
    }
}
