/*
 * Computes a keyed hash by wrapping a hash engine in the classic inner and outer pad scheme. Write
 * must be called first: it derives both pads from the key and feeds the inner pad into the engine.
 * WriteByte and WriteBytes then stream the message in. WriteBytesAt finishes the inner hash and
 * hashes the outer pad followed by that result into the caller's buffer. The engine is then primed
 * with the inner pad again, so the same key can sign the next message.
 */
using System;

internal sealed class HmacDigest : IByteSink
{
    private readonly IByteStream digest;
    private readonly int digestSize;
    private readonly int blockLength;
    private readonly byte[] inputPad;
    private readonly byte[] outputPad;

    public HmacDigest(IByteStream digest)
    {
        this.digest = digest;
        digestSize = digest.GetPosition();
        blockLength = digest.GetLength();
        inputPad = new byte[blockLength];
        outputPad = new byte[blockLength];
    }

    public string Text
    {
        get { return digest.ReadString() + "/HMAC"; }
    }

    public IByteStream GetHashEngine()
    {
        return digest;
    }

    public void Write(ICipherParameters parameters)
    {
        digest.Flush();
        byte[] key = ((KeyParameter)parameters).GetKeyCopy();
        int keyLength = key.Length;
        // A key longer than one block is hashed down first, and only digestSize bytes of it are
        // used. Example: with a 64-byte block, a 100-byte key becomes digestSize bytes, and the
        // rest of the pad is zeroed.
        if (keyLength > blockLength)
        {
            digest.WriteBytes(key, 0, key.Length);
            digest.ReadBytes(inputPad, 0);
            keyLength = digestSize;
        }
        else
        {
            Array.Copy(key, 0, inputPad, 0, keyLength);
        }
        Array.Clear(inputPad, keyLength, blockLength - keyLength);
        // The outer pad is copied from the zero-padded key before either XOR. This way both pads
        // start from identical key bytes and differ only by their masks.
        Array.Copy(inputPad, 0, outputPad, 0, blockLength);
        XorPad(inputPad, 0x36);
        XorPad(outputPad, 0x5C);
        digest.WriteBytes(inputPad, 0, inputPad.Length);
    }

    public int Position()
    {
        return digestSize;
    }

    public void WriteByte(byte input)
    {
        digest.WriteByte(input);
    }

    public void WriteBytes(byte[] input, int offset, int length)
    {
        digest.WriteBytes(input, offset, length);
    }

    /// <summary>
    /// Takes the inner hash and then hashes the outer pad followed by that inner hash. The return
    /// value is the length the engine reports for the final hash.
    /// </summary>
    public int WriteBytesAt(byte[] output, int offset)
    {
        byte[] innerHash = new byte[digestSize];
        digest.ReadBytes(innerHash, 0);
        digest.WriteBytes(outputPad, 0, outputPad.Length);
        digest.WriteBytes(innerHash, 0, innerHash.Length);
        int length = digest.ReadBytes(output, offset);
        // Writes the inner pad again so the engine is ready for another message under the same
        // key.
        digest.WriteBytes(inputPad, 0, inputPad.Length);
        return length;
    }

    /// <summary>
    /// Restarts the current message without rekeying, keeping the existing pads.
    /// </summary>
    public void Flush()
    {
        digest.Flush();
        digest.WriteBytes(inputPad, 0, inputPad.Length);
    }

    private static void XorPad(byte[] pad, byte mask)
    {
        for (int i = 0; i < pad.Length; i++)
        {
            pad[i] ^= mask;
        }
    }
}
