/*
 * Lets a transform that handles one byte per TransformBlock call work on single bytes and byte
 * ranges. Initialize, GetText and Reset pass straight through to it. Transform sends one byte
 * through a reusable one-element array, and TransformBlock calls the wrapped transform once for
 * each index.
 */
using System;

internal sealed class ByteTransformer : IStreamCipher
{
    private readonly IStreamTransform cipher;

    private readonly byte[] singleByte = new byte[1];

    public ByteTransformer(IStreamTransform transform)
    {
        if (transform == null)
        {
            throw new ArgumentNullException(StringPool.Lookup(-188379393));
        }
        // The wrapped transform's GetPosition() must return exactly 1, because TransformBlock
        // below advances both offsets by one per call.
        if (transform.GetPosition() != 1)
        {
            throw new ArgumentException(StringPool.Lookup(-188379456), StringPool.Lookup(-188379476));
        }
        cipher = transform;
    }

    public void Initialize(bool forEncryption, CipherParameters parameters)
    {
        cipher.Initialize(forEncryption, parameters);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetText()
    {
        return cipher.GetText();
    }

    public byte Transform(byte input)
    {
        singleByte[0] = input;
        cipher.TransformBlock(singleByte, 0, singleByte, 0);
        return singleByte[0];
    }

    public void TransformBlock(byte[] input, int inOffset, int length, byte[] output, int outOffset)
    {
        // Throws before anything is written when the output range runs past the array's end; for
        // example, outOffset 6 with length 5 on a 10-byte array.
        if (outOffset + length > output.Length)
        {
            throw new CipherException2(StringPool.Lookup(-188379471));
        }
        for (int i = 0; i != length; i++)
        {
            cipher.TransformBlock(input, inOffset + i, output, outOffset + i);
        }
    }

    public void Reset()
    {
        cipher.Reset();
    }
}
