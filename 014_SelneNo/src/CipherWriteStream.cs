/*
 * Encrypts bytes on their way into an underlying stream: the constructor keys an Rc4Cipher once,
 * and each write is run through it in chunks before reaching cfrs.
 */
using System;
using System.IO;

internal sealed class CipherWriteStream : StreamEncoder
{
    private readonly Rc4Cipher cipher;
    private readonly byte[] singleByteBuffer;

    public CipherWriteStream(Stream s, byte[] key) : this(s, key, 0, key.Length)
    {
    }

    public CipherWriteStream(Stream s, byte[] key, int startIndex, int count) : base(s)
    {
        this.singleByteBuffer = new byte[1];
        this.cipher = new Rc4Cipher();
        this.cipher.SetKey(key, startIndex, count);
    }

    public override void Write(byte[] array, int offset, int count)
    {
        // The scratch buffer is capped at 4192 bytes, so a 10000-byte write goes out as 4192,
        // 4192, then 1616; a zero count allocates an empty buffer and writes nothing.
        byte[] numArray = new byte[Math.Min(count, 4192)];
        while (count > 0)
        {
            int min = Math.Min(count, numArray.Length);
            this.cipher.Process(array, offset, min, numArray, 0);
            this.cfrs.Write(numArray, 0, min);
            count = count - min;
            offset = offset + min;
        }
    }

    public override void WriteByte(byte value)
    {
        this.singleByteBuffer[0] = value;
        this.Write(this.singleByteBuffer, 0, 1);
    }
}
