/*
 * Computes a keyed MAC with the HMAC construction over a Digest. SetKey prepares the pads and
 * saves a snapshot of the hash state after each pad, Update feeds message bytes, and Finish
 * produces the tag. SetKey must run before Update or Finish, which rely on its snapshots. Finish
 * restores the inner snapshot, so further messages can use the same key without another SetKey.
 */
using System;

internal sealed class HmacComputer
{
    private readonly int digestSize;
    private readonly int blockLength;
    private Digest innerState;
    private Digest outerState;
    private readonly Digest digest = new Digest();
    private readonly byte[] inputPad;
    /// <summary>
    /// Its first blockLength bytes hold the outer-padded key; during Finish, the inner hash is
    /// placed just after them.
    /// </summary>
    private readonly byte[] outputBuffer;

    public HmacComputer()
    {
        digestSize = digest.GetDigestSize();
        blockLength = digest.GetByteLength();
        inputPad = new byte[blockLength];
        outputBuffer = new byte[blockLength + digestSize];
    }

    public void SetKey(byte[] key)
    {
        digest.Reset();
        int keyLength = key.Length;
        // A key longer than one block is hashed, and its digest is used in its place.
        if (keyLength > blockLength)
        {
            digest.BlockUpdate(key, 0, keyLength);
            digest.DoFinal(inputPad, 0);
            keyLength = digestSize;
        }
        else
        {
            Array.Copy((Array)key, 0, (Array)inputPad, 0, keyLength);
        }

        Array.Clear((Array)inputPad, keyLength, blockLength - keyLength);
        Array.Copy((Array)inputPad, 0, (Array)outputBuffer, 0, blockLength);
        // 54 and 92 are the inner and outer HMAC pad bytes. Each pad copy is XORed over the full
        // block, including the zero-filled part.
        XorPad(inputPad, blockLength, (byte)54);
        XorPad(outputBuffer, blockLength, (byte)92);
        outerState = digest.Copy();
        outerState.BlockUpdate(outputBuffer, 0, blockLength);
        digest.BlockUpdate(inputPad, 0, inputPad.Length);
        innerState = digest.Copy();
    }

    public int GetDigestLength()
    {
        return digestSize;
    }

    public void Update(byte[] input, int offset, int length)
    {
        digest.BlockUpdate(input, offset, length);
    }

    public int Finish(byte[] output, int offset)
    {
        // Finishes the inner hash, then hashes it from the outer snapshot to get the tag. Returns
        // the byte count that DoFinal reports.
        digest.DoFinal(outputBuffer, blockLength);
        digest.Reset(outerState);
        digest.BlockUpdate(outputBuffer, blockLength, digest.GetDigestSize());
        int written = digest.DoFinal(output, offset);
        Array.Clear((Array)outputBuffer, blockLength, digestSize);
        digest.Reset(innerState);
        return written;
    }

    private static void XorPad(byte[] pad, int length, byte value)
    {
        for (int i = 0; i < length; ++i)
        {
            pad[i] ^= value;
        }
    }
}
