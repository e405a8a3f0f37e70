/*
 * Stream wrapper that passes every written byte through one cipher, keyed in the constructor,
 * before writing it to the inner stream.
 */
using System;
using System.IO;

internal sealed class EncryptingStream : CancellableStream {
    private readonly Rc4Cipher cipher;
    private readonly byte[] singleByte;

    public EncryptingStream(Stream stream, byte[] key, int offset, int count) : base(stream) {
        singleByte = new byte[1];
        cipher = new Rc4Cipher();
        cipher.KeySetup(key, offset, count);
    }

    public override void Write(byte[] buffer, int offset, int count) {
        // The buffer is capped at 4192 bytes. For example, writing 10000 bytes produces chunks of
        // 4192, 4192 and 1616 bytes, while a count of 0 writes nothing.
        byte[] output = new byte[Math.Min(count, 4192)];
        while (count > 0) {
            int chunk = Math.Min(count, output.Length);
            cipher.Transform(buffer, offset, chunk, output, 0);
            InnerStream.Write(output, 0, chunk);
            count -= chunk;
            offset += chunk;
        }
    }

    /// <summary>
    /// Reuses one single-byte array and routes the byte through Write, so it goes through the same
    /// cipher path.
    /// </summary>
    public override void WriteByte(byte value) {
        singleByte[0] = value;
        Write(singleByte, 0, 1);
    }
};
