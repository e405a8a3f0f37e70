/*
 * Computes an HMAC over a HashEngine with the standard inner and outer pad scheme: SetKey
 * precomputes the keyed inner and outer hash states, Update feeds message bytes into the running
 * inner hash, and ComputeHash finishes both hashes, then rewinds to the inner state so the next
 * message reuses the key. SetKey must run before Update or ComputeHash.
 */
using System;
using System.Security.Cryptography;
using ZenbeMex;
using ZenbeMex.Fonts;
using GalnoRas.Parser.Data;

internal sealed class HmacComputer
{
    private readonly HashEngine digest=new HashEngine();
    private readonly int digestSize;
    private readonly int blockLength;
    private HashEngine innerState, outerState;
    private readonly byte[] inputPad;
    private readonly byte[] outputBuffer;

    public HmacComputer()
    {
        digestSize = digest.GetDigestSize();
        blockLength = digest.GetByteLength();
        inputPad = new byte[blockLength];//pads key to block length
        // Holds the outer-pad key block followed by room for the inner digest, so the outer hash
        // reads both from one array.
        outputBuffer = new byte[blockLength + digestSize];
    }

    public void SetKey(byte[] key)
    {
        digest.Reset();

        int keyLength = key.Length;
        // Keys longer than a block are replaced by their digest, so only digestSize bytes are then
        // zero-padded.
        if (keyLength > blockLength)
        {
            digest.BlockUpdate(key, 0, keyLength);
            digest.DoFinal(inputPad, 0);
            keyLength = digestSize;
        }
        else
        {
            Array.Copy(key, 0, inputPad, 0, keyLength);
        }
        Array.Clear(inputPad, keyLength, blockLength - keyLength);

        Array.Copy(inputPad, 0, outputBuffer, 0, blockLength);
        XorPad(inputPad, blockLength, 0x36);
        XorPad(outputBuffer, blockLength, 0x5c);

        outerState = digest.Copy();
        outerState.BlockUpdate(outputBuffer, 0, blockLength);

        // The inner pad is absorbed after the outer state is copied, leaving digest primed for
        // message bytes.
        digest.BlockUpdate(inputPad, 0, inputPad.Length);
        innerState = digest.Copy();
    }

    public int GetDigestSize()
    {
        return digestSize;
    }

    public void Update(byte[] input, int offset, int length)
    {
        digest.BlockUpdate(input, offset, length);
    }

    public int ComputeHash(byte[] output, int offset)
    {
        // The inner digest lands right after the pad block; it is cleared below so no digest
        // lingers between messages.
        digest.DoFinal(outputBuffer, blockLength);
        digest.Reset(outerState);

        digest.BlockUpdate(outputBuffer, blockLength, digest.GetDigestSize());
        int result = digest.DoFinal(output, offset);
        
        digest.Reset(innerState);
        Array.Clear(outputBuffer, blockLength, digestSize);

        return result;
    }

    private static void XorPad(byte[] buffer, int length, byte value)
    {
        for (int i = 0; i < length; i++)
        {
            buffer[i] ^= value;
        }
    }
}
