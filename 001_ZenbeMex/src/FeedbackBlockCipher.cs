/*
 * Runs a block cipher in output feedback mode. The wrapped cipher always encrypts the feedback
 * register; the first blockSize bytes of its output are XORed with the input and then shifted into
 * the register. Encrypting and decrypting are the same operation, so Initialize ignores its
 * direction flag. Initialize loads the IV, resets the register through Advance and keys the
 * wrapped cipher, while Advance alone restarts the keystream from the IV.
 */
using System;

internal sealed class FeedbackBlockCipher : IStreamChain, IStreamDecoder
{
    private byte[] iv;
    private byte[] feedback;
    private byte[] keystream;
    private readonly int blockSize;
    private readonly IStreamDecoder cipher;

    public FeedbackBlockCipher(IStreamDecoder cipher, int bitSize)
    {
        this.cipher = cipher;
        // Converts bits to bytes, so 64 gives 8. The iv, feedback and keystream buffers all take
        // the wrapped cipher's Size instead.
        this.blockSize = (bitSize / 8);
        this.iv = new byte[cipher.Size()];
        this.feedback = new byte[cipher.Size()];
        this.keystream = new byte[cipher.Size()];
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public IStreamDecoder Next()
    {
        return this.cipher;
    }

    public void Initialize(bool forEncryption, ICipherParameters2 parameters)
    {
        AesKey withIv;
        withIv = parameters as AesKey;
        if ((withIv != null))
        {
            byte[] array = withIv.GetIV();
            // A short IV is right-aligned after leading zeros: 8 bytes in a 16-byte register fill
            // positions 8 to 15, and positions 0 to 7 are zeroed. A longer IV is cut to its first
            // iv.Length bytes.
            if ((array.Length < this.iv.Length))
            {
                Array.Copy(array, 0, this.iv, (this.iv.Length - array.Length), array.Length);
                for (int i = 0; (i < (this.iv.Length - array.Length)); i = (i + 1))
                {
                    this.iv[i] = 0;
                }
            }
            else
            {
                Array.Copy(array, 0, this.iv, 0, this.iv.Length);
            }

            parameters = withIv.GetParameters();
        }

        this.Advance();
        // With no inner parameters the wrapped cipher keeps its current key, and only the register
        // is reset.
        if ((parameters != null))
        {
            this.cipher.Initialize(true, parameters);
        }
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public string AlgorithmName()
    {
        return (this.cipher.AlgorithmName() + StringTable.Get(1246153616) + (this.blockSize * 8).ToString());
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public bool HasNext()
    {
        return true;
    }

    public int Size()
    {
        return this.blockSize;
    }

    public int ProcessBlock(byte[] input, int inputOffset, byte[] output, int outputOffset)
    {
        ArgumentChecker.CheckInput(input, inputOffset, this.blockSize, StringTable.Get(1247082355));
        ArgumentChecker.CheckOutput(output, outputOffset, this.blockSize, StringTable.Get(1247080644));
        this.cipher.ProcessBlock(this.feedback, 0, this.keystream, 0);
        int i;
        for (i = 0; (i < this.blockSize); i = (i + 1))
        {
            output[outputOffset + i] = (byte)(this.keystream[i] ^ input[inputOffset + i]);
        }

        // Shifts the register left by blockSize and appends the keystream bytes just used. For
        // example, with a 16-byte register and blockSize 8, old bytes 8 to 15 move to positions 0
        // to 7 and keystream bytes 0 to 7 fill positions 8 to 15.
        Array.Copy(this.feedback, this.blockSize, this.feedback, 0, (this.feedback.Length - this.blockSize));
        Array.Copy(this.keystream, 0, this.feedback, (this.feedback.Length - this.blockSize), this.blockSize);
        return this.blockSize;
    }

    public void Advance()
    {
        Array.Copy(this.iv, 0, this.feedback, 0, this.iv.Length);
    }
}
