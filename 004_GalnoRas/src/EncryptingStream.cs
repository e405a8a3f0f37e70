/*
 * Encrypts every written byte with a cipher that is initialized once from the given key slice,
 * then forwards the result to the wrapped stream. WriteByte reuses a single one-byte array that
 * the instance keeps between calls.
 */
using System;
using System.IO;

/// <summary>
/// Stream that encrypts written data before passing it to the inner stream.
/// </summary>
internal sealed class EncryptingStream : NonDisposingStream
{
    private readonly CipherState cipher;
    private readonly byte[] singleByte;

    public EncryptingStream(Stream stream, byte[] key, int offset, int length) : base(stream)
    {
        singleByte = new byte[1];
        cipher = new CipherState();
        cipher.Initialize(key, offset, length);
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        // One buffer is allocated per call and reused for each chunk. For example, a count of
        // 10000 gives a 4192-byte buffer and chunks of 4192, 4192 and 1616 bytes.
        var output = new byte[Math.Min(count, 4192)];
        while (count > 0)
        {
            var chunk = Math.Min(count, output.Length);
            cipher.ProcessBytes(buffer, offset, chunk, output, 0);
            GetInnerStream().Write(output, 0, chunk);
            count -= chunk;
            offset += chunk;
        }
    }

    public override void WriteByte(byte value)
    {
        singleByte[0] = value;
        Write(singleByte, 0, 1);
    }
}
