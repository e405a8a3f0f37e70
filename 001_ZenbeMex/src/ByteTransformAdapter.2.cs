/*
 * Adapts a cursor whose hash size is 1 to the IDecoder interface. It casts the cursor to
 * IHashSource to initialize it, report its name and transform data one byte at a time.
 */
using System;

internal sealed class ByteTransformAdapter : IDecoder
{
    private readonly IReadableCursor cipher;
    /// <summary>
    /// One-byte buffer shared by every DecodeByte call on this instance; the input byte is
    /// transformed in place inside it.
    /// </summary>
    private readonly byte[] singleByte = new byte[1];

    public ByteTransformAdapter(IReadableCursor cipher)
    {
        if (cipher == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077784235));
        }

        // Only a size of 1 is accepted, because DecodeByte and DecodeBlock both hand Transform a
        // single byte per call.
        if (cipher.GetHashSize() != 1)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077784254), StringTable2.Lookup(-2077784218));
        }

        this.cipher = cipher;
    }

    public void SetOptions(bool forEncryption, ICipherParameters parameters)
    {
        ((IHashSource)cipher).Initialize(forEncryption, parameters);
    }

    public string GetName()
    {
        return ((IHashSource)cipher).GetAlgorithmName();
    }

    public byte DecodeByte(byte input)
    {
        singleByte[0] = input;
        ((IHashSource)cipher).Transform(singleByte, 0, singleByte, 0);
        return singleByte[0];
    }

    public void DecodeBlock(byte[] input, int inputOffset, int length, byte[] output, int outputOffset)
    {
        ArgumentChecks.CheckInputRange(input, inputOffset, length, StringTable2.Lookup(-2076846701));
        ArgumentChecks.CheckOutputRange(output, outputOffset, length, StringTable2.Lookup(-2076847580));

        // Each byte is transformed separately at matching input and output offsets; a length of 0
        // transforms nothing.
        for (int i = 0; i != length; i++)
        {
            ((IHashSource)cipher).Transform(input, inputOffset + i, output, outputOffset + i);
        }
    }

    public void Reset()
    {
        cipher.ResetBuffers();
    }
}
