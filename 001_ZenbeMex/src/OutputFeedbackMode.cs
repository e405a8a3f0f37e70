/*
 * Wraps a block transform to run a feedback cipher mode. Initialize stores the IV, copies it into
 * the feedback register and initializes the inner cipher, always in the forward direction. Each
 * Transform call encrypts the register to get keystream, XORs blockSize bytes of input with it,
 * then shifts the register and appends the bytes just written.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class OutputFeedbackMode : IReadableCursor, IHashSource
{
    private byte[] initialVector;
    private byte[] feedbackRegister;
    private byte[] keystreamBlock;
    private readonly int blockSize;
    private readonly IHashSource cipher;

    public OutputFeedbackMode(IHashSource cipher, int bitBlockSize)
    {
        this.cipher = cipher;
        // The block size in bits becomes blockSize in bytes, for example 64 becomes 8. It must not
        // exceed the cipher's size, or the shift in Transform gets a negative length and throws.
        blockSize = bitBlockSize / 8;
        initialVector = new byte[cipher.GetHashSize()];
        feedbackRegister = new byte[cipher.GetHashSize()];
        keystreamBlock = new byte[cipher.GetHashSize()];
    }

    public void Initialize(bool forEncryption, ICipherParameters parameters)
    {
        ByteWrapper2 wrapper = parameters as ByteWrapper2;
        if (wrapper != null)
        {
            byte[] iv = wrapper.ToArray();
            // An IV longer than the register is cut to the register's length, since only
            // initialVector.Length bytes are copied.
            if (iv.Length < initialVector.Length)
            {
                // An IV shorter than the register is right-aligned; the leading bytes are set to
                // zero.
                Array.Clear(initialVector, 0, initialVector.Length - iv.Length);
                Array.Copy(iv, 0, initialVector, initialVector.Length - iv.Length, iv.Length);
            }
            else
            {
                Array.Copy(iv, 0, initialVector, 0, initialVector.Length);
            }

            parameters = wrapper.GetInner();
        }

        // Without a wrapped IV, the IV already stored is reused, which is all zeros on first use.
        // ResetBuffers then resets the register to it.
        ResetBuffers();
        cipher.Initialize(true, parameters);
    }

    [SpecialName]
    public string GetAlgorithmName()
    {
        return cipher.GetAlgorithmName() + StringTable2.Lookup(-2077769126) + (blockSize * 8).ToString();
    }

    [SpecialName]
    public IHashSource InnerTransform()
    {
        return cipher;
    }

    [SpecialName]
    public bool IsReusable()
    {
        return true;
    }

    public int GetHashSize()
    {
        return blockSize;
    }

    public int Transform(byte[] input, int inputOffset, byte[] output, int outputOffset)
    {
        ArgumentChecks.CheckInputBuffer(input, inputOffset, blockSize, StringTable2.Lookup(-2076846701));
        ArgumentChecks.CheckOutputBuffer(output, outputOffset, blockSize, StringTable2.Lookup(-2076847580));
        // Example with a 16-byte register and blockSize 8: the register is encrypted into
        // keystreamBlock, and output[i] is keystream[i] XOR input[i] for i from 0 to 7.
        cipher.Transform(feedbackRegister, 0, keystreamBlock, 0);
        for (int i = 0; i < blockSize; i++)
        {
            output[outputOffset + i] = ((byte)(keystreamBlock[i] ^ input[inputOffset + i]));
        }

        // Shifts the register left by blockSize bytes, then places the bytes just written into its
        // last blockSize bytes. The next call therefore depends on this call's output.
        Array.Copy(feedbackRegister, blockSize, feedbackRegister, 0, feedbackRegister.Length - blockSize);
        Array.Copy(output, outputOffset, feedbackRegister, feedbackRegister.Length - blockSize, blockSize);
        return blockSize;
    }

    public void ResetBuffers()
    {
        initialVector.CopyTo(feedbackRegister, 0);
    }

    /// <summary>
    /// Encrypts the register into output without XOR and without moving the register. Output must
    /// hold the cipher's full size.
    /// </summary>
    public void ProduceKeystream(byte[] output)
    {
        cipher.Transform(feedbackRegister, 0, output, 0);
    }
}
