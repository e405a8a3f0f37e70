/*
 * Exposes a byte-at-a-time cipher as a transform with no blocks and no padding, so each call's
 * output is exactly as long as its input. Init passes the parameters through to the wrapped
 * cipher, and Flush and DecodeBlock reset it so the next message starts from a fresh state.
 */
using System;

internal sealed class CipherAdapter2 : CryptoTransformBase
{
    private readonly IDataBlock cipher;

    public CipherAdapter2(IDataBlock cipher)
    {
        if (cipher == null)
            throw new ArgumentNullException(nameof(cipher));
        this.cipher = cipher;
    }

    public override string AlgorithmName() => this.cipher.Text();

    public override void Init(bool forEncryption, ICipherParameters parameters)
    {
        // A RandomPair is unwrapped to its primary parameters because the wrapped cipher is given
        // only those.
        if (parameters is RandomPair)
            parameters = ((RandomPair) parameters).GetPrimaryRandom();
        this.cipher.Set(forEncryption, parameters);
    }

    /// <summary>
    /// A block size of zero marks a streaming transform, and the two size methods below return the
    /// input length unchanged for the same reason.
    /// </summary>
    public override int BlockSize() => 0;

    public override int GetUpdateOutputSize(int length) => length;

    public override int ComputePaddedSize(int length) => length;

    public override byte[] ProcessByte(byte input) {
        byte[] destinationArray = new byte[1];
        destinationArray[0] = this.cipher.Transform(input);
        return destinationArray;
    }

    public override int ProcessByte(byte input, byte[] output, int outputOffset) {
        // Only the start offset is checked, which is enough because exactly one byte is written.
        if (outputOffset >= output.Length)
            throw new DataLengthException("output buffer too short");
        output[outputOffset] = this.cipher.Transform(input);
        return 1;
    }

    public override byte[] ProcessBytes(byte[] input, int inputOffset, int length)
    {
        // An empty request yields null here, while DecodeBlock yields EmptyBytes for the same
        // case.
        if (length < 1)
            return (byte[]) null;
        byte[] destinationArray = new byte[length];
        this.cipher.Transform(input, inputOffset, length, destinationArray, 0);
        return destinationArray;
    }

    public override int ProcessBytes(
      byte[] input,
      int inputOffset,
      int length,
      byte[] output,
      int outputOffset)
    {
        if (length < 1)
            return 0;
        this.cipher.Transform(input, inputOffset, length, output, outputOffset);
        return length;
    }

    public override byte[] Flush()
    {
        this.Reset();
        return CryptoTransformBase.EmptyBytes;
    }

    public override byte[] DecodeBlock(byte[] input, int inputOffset, int length)
    {
        if (length < 1)
            return CryptoTransformBase.EmptyBytes;
        // The whole input is transformed in one pass and the cipher is then reset, so decoding a
        // second block does not continue from the keystream position of the first.
        byte[] numArray = this.ProcessBytes(input, inputOffset, length);
        this.Reset();
        return numArray;
    }

    public override void Reset() => this.cipher.Reset();
}
