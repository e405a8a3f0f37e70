/// <summary>
/// This decorator stream decrypts the bytes read from a wrapped stream and encrypts the bytes written to it.
/// </summary>
internal sealed class TransformStream : System.IO.Stream
{
    private PasswordCipher cryptoTransform;
    /// <summary>
    /// This wrapper has no Dispose override, so the owner of innerStream must dispose it.
    /// </summary>
    private System.IO.Stream innerStream;
    private StreamAccess access;

    public TransformStream(System.IO.Stream innerStream, PasswordCipher cryptoTransform, StreamAccess access)
    {
        this.cryptoTransform = cryptoTransform;
        this.innerStream = innerStream;
        this.access = access;
    }

    /// <summary>
    /// Reads a block of bytes from the underlying stream and then decodes the bytes read, storing the resultant bytes into the given buffer at the same offset.
    /// </summary>
    public override int Read(byte[] buffer, int offset, int count)
    {
        if (this.access == StreamAccess.Write)
        {
            // Reading works only when access is not Write.
            throw new System.NotImplementedException();
        }

        // A temporary buffer of count bytes is allocated on every call. The caller's buffer only
        // needs room for offset plus bytesRead.
        byte[] readBuffer = new byte[count];
        int bytesRead = this.innerStream.Read(readBuffer, 0, count);

        // Only bytesRead bytes are decrypted, so a short read passes through as a short read, and
        // 0 still signals the end.
        byte[] decodedBytes = this.cryptoTransform.Decrypt(readBuffer, bytesRead);

        for (int i = 0; i < bytesRead; i++)
        {
            buffer[offset + i] = decodedBytes[i];
        }

        return bytesRead;
    }

    /// <summary>
    /// Encodes a block of bytes and then writes them to the given underlying stream.
    /// </summary>
    public override void Write(byte[] buffer, int offset, int count)
    {
        if (this.access == StreamAccess.Read)
        {
            throw new System.NotImplementedException();
        }

        // Zero-length writes return before touching the cipher or the inner stream.
        if (count == 0)
        {
            return;
        }

        byte[] temporaryBuffer;
        // With offset 0 the caller's array goes straight to Encrypt, together with count.
        // Otherwise the slice is copied first.
        if (offset != 0)
        {
            temporaryBuffer = new byte[count];
            for (int i = 0; i < count; i++)
            {
                temporaryBuffer[i] = buffer[offset + i];
            }
        }
        else
        {
            temporaryBuffer = buffer;
        }

        byte[] encodedBytes = this.cryptoTransform.Encrypt(temporaryBuffer, count);

        // The whole encrypted result is written, and its length may differ from count.
        this.innerStream.Write(encodedBytes, 0, encodedBytes.Length);
    }

    public override bool CanRead => this.access == StreamAccess.Read;
    /// <summary>
    /// There is no seeking. Length, Position, Seek and SetLength all throw.
    /// </summary>
    public override bool CanSeek => false;
    public override bool CanWrite => this.access == StreamAccess.Write;

    /// <summary>
    /// Flush does not reach the inner stream. Flush that stream directly when needed.
    /// </summary>
    public override void Flush()
    {
    }

    public override long Length => throw new System.NotImplementedException();
    public override long Position
    {
        get => throw new System.NotImplementedException();
        set => throw new System.NotImplementedException();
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
