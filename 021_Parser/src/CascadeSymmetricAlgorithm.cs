/*
 * Chains several symmetric ciphers into one SymmetricAlgorithm whose key covers all of their keys
 * together. The constructor sorts a copy of the ciphers by falling block size and forces each one
 * into ECB with no padding. It then derives the combined key size, a block size taken from the
 * smallest cipher and an IV length taken from the largest. CreateEncryptor and CreateDecryptor
 * check the key and IV lengths against those values and pass the ciphers, key and IV to
 * CascadeTransform, which copies the input into the output buffer and processes it there.
 */
using System;
using System.Security.Cryptography;

internal sealed partial class CascadeSymmetricAlgorithm : SymmetricAlgorithm
{
    private readonly SymmetricAlgorithm[] algorithms;

    private readonly int chainBlockSize;

    public CascadeSymmetricAlgorithm(params SymmetricAlgorithm[] algorithms)
    {
        // The copy keeps the caller's array order intact. The sort is descending, so index 0 holds
        // the largest block size and the last index holds the smallest.
        algorithms = (SymmetricAlgorithm[])algorithms.Clone();
        Array.Sort(
            algorithms,
            delegate(SymmetricAlgorithm left, SymmetricAlgorithm right) { return right.BlockSize.CompareTo(left.BlockSize); });
        this.algorithms = algorithms;

        // Key sizes add up. For example, a 256-bit cipher and a 192-bit cipher give a KeySize of
        // 448, so CreateTransform accepts only a 56-byte key.
        var keySize = 0;
        foreach (var algorithm in algorithms)
        {
            keySize += algorithm.KeySize;
            algorithm.Mode = CipherMode.ECB;
            algorithm.Padding = PaddingMode.None;
        }

        // Example: ciphers with 128-bit and 64-bit blocks sort to [128, 64]. BlockSize becomes 64
        // and the chain block size becomes 128, so the IV must be 16 bytes.
        this.BlockSizeValue = algorithms[algorithms.Length - 1].BlockSize;
        this.LegalBlockSizesValue = new[] { new KeySizes(this.BlockSizeValue, this.BlockSizeValue, 0) };
        this.KeySizeValue = keySize;
        this.LegalKeySizesValue = new[] { new KeySizes(keySize, keySize, 0) };
        this.chainBlockSize = algorithms[0].BlockSize;

        // The outer algorithm reports ECB with no padding, the same settings just forced onto each
        // inner cipher.
        this.Mode = CipherMode.ECB;
        this.Padding = PaddingMode.None;
    }

    public int GetChainBlockSize()
    {
        return this.chainBlockSize;
    }

    public override byte[] IV
    {
        get { return base.IV; }

        // The setter stores a copy, so later edits to the caller's array don't reach this object.
        // The inherited getter calls GenerateIV when no IV was set, and GenerateIV throws here.
        set { this.IVValue = (byte[])value.Clone(); }
    }

    public override ICryptoTransform CreateDecryptor(byte[] key, byte[] iv)
    {
        return this.CreateTransform(key, iv, false);
    }

    public override ICryptoTransform CreateEncryptor(byte[] key, byte[] iv)
    {
        return this.CreateTransform(key, iv, true);
    }

    private ICryptoTransform CreateTransform(byte[] key, byte[] iv, bool encrypt)
    {
        var keyBytes = key;
        // The key length in bits must equal the summed key size, for example 56 bytes * 8 = 448.
        if (keyBytes.Length * 8 != this.KeySize)
        {
            throw new ArgumentException(ResourceStrings.azv(844092552), ResourceStrings.azv(844092576));
        }

        var ivBytes = iv;
        // The IV is checked against the largest cipher's block size, not against BlockSize.
        if (ivBytes.Length * 8 != this.GetChainBlockSize())
        {
            throw new ArgumentException(ResourceStrings.azv(844094293), ResourceStrings.azv(844094274));
        }

        // The transform holds references to the shared cipher array and to the caller's key and IV
        // arrays.
        return new CascadeTransform(this.algorithms, key, iv, encrypt);
    }

    public override void GenerateIV()
    {
        throw new NotSupportedException();
    }

    public override void GenerateKey()
    {
        throw new NotSupportedException();
    }

    private sealed partial class CascadeTransform : ICryptoTransform
    {
        private readonly byte[] key;

        private readonly byte[] iv;

        private readonly SymmetricAlgorithm[] algorithms;

        private ICryptoTransform[] transforms;

        private readonly bool encrypt;

        private readonly int blockSize;

        public CascadeTransform(SymmetricAlgorithm[] algorithms, byte[] key, byte[] iv, bool encrypt)
        {
            this.key = key;
            this.iv = iv;
            this.algorithms = algorithms;
            this.encrypt = encrypt;
            // This size is in bytes and comes from the smallest cipher, so a 64-bit block gives 8.
            this.blockSize = algorithms[algorithms.Length - 1].BlockSize / 8;
        }

        public int InputBlockSize
        {
            get { return this.blockSize; }
        }

        public int OutputBlockSize
        {
            get { return this.blockSize; }
        }

        public bool CanTransformMultipleBlocks
        {
            get { return true; }
        }

        public bool CanReuseTransform
        {
            get { return true; }
        }

        /// <summary>
        /// Disposal can run more than once, because the array is set to null after its entries are
        /// disposed.
        /// </summary>
        public void Dispose()
        {
            if (this.transforms != null)
            {
                foreach (var transform in this.transforms)
                {
                    if (transform != null)
                    {
                        transform.Dispose();
                    }
                }

                this.transforms = null;
            }
        }

        public byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
        {
            // No padding is added or removed, so the result is exactly inputCount bytes long.
            var buffer = new byte[inputCount];
            this.TransformBlock(inputBuffer, inputOffset, inputCount, buffer, 0);
            return buffer;
        }

        public int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
        {
            // The input is copied first, so the cipher steps below work only on the output range,
            // and the caller's input stays as it was unless both buffers are the same array.
            Buffer.BlockCopy(inputBuffer, inputOffset, outputBuffer, outputOffset, inputCount);
            this.cua();

            if (this.encrypt)
            {
                this.cua(outputBuffer, outputOffset, inputCount);
            }
            else
            {
                this.cub(outputBuffer, outputOffset, inputCount);
            }

            return inputCount;
        }
    }
}
