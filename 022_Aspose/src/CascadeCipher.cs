/*
 * Chains several symmetric ciphers into one SymmetricAlgorithm whose key length is the sum of
 * theirs. The constructor copies and sorts the given algorithms, switches each to ECB without
 * padding, and takes the block size from the last one after sorting. CreateEncryptor and
 * CreateDecryptor differ only in the flag passed to CreateTransform. The nested CascadeTransform
 * copies input into the output buffer and then encrypts or decrypts it there in place.
 */
using System;
using System.Security.Cryptography;

internal sealed partial class CascadeCipher : SymmetricAlgorithm
{
    private readonly SymmetricAlgorithm[] algorithms;
    private readonly int firstBlockSize;

    public CascadeCipher(params SymmetricAlgorithm[] algorithms)
    {
        // The array is cloned so that sorting leaves the caller's order alone, and the field is
        // assigned only after sorting. A null argument throws here, and an empty array throws when
        // the last element is indexed below.
        algorithms = (SymmetricAlgorithm[])algorithms.Clone();
        Array.Sort(algorithms, CompareAlgorithms);
        this.algorithms = algorithms;
        int keySize = 0;
        // The key size is the sum of the parts, so 256-bit and 128-bit keys give 384. Setting Mode
        // and Padding changes the caller's algorithm objects, because only the array was copied.
        foreach (SymmetricAlgorithm algorithm in algorithms)
        {
            keySize += algorithm.KeySize;
            algorithm.Mode = CipherMode.ECB;
            algorithm.Padding = PaddingMode.None;
        }

        BlockSizeValue = algorithms[algorithms.Length - 1].BlockSize;
        // Each legal-size list allows one value, so the base class rejects a Key whose bit length
        // differs from the summed size.
        LegalBlockSizesValue = new KeySizes[] { new KeySizes(BlockSizeValue, BlockSizeValue, 0) };
        KeySizeValue = keySize;
        LegalKeySizesValue = new KeySizes[] { new KeySizes(keySize, keySize, 0) };
        firstBlockSize = algorithms[0].BlockSize;
        Mode = CipherMode.ECB;
        Padding = PaddingMode.None;
    }

    public override byte[] IV
    {
        get { return base.IV; }
        // Keeps its own copy of the assigned array, and assigning null throws at Clone.
        set { IVValue = (byte[])value.Clone(); }
    }

    public override ICryptoTransform CreateDecryptor(byte[] rgbKey, byte[] rgbIV)
    {
        return CreateTransform(rgbKey, rgbIV, false);
    }

    public override ICryptoTransform CreateEncryptor(byte[] rgbKey, byte[] rgbIV)
    {
        return CreateTransform(rgbKey, rgbIV, true);
    }

    /// <summary>
    /// Both generators are unsupported, so reading Key or IV before assigning them throws through
    /// the base getters, which call these methods.
    /// </summary>
    public override void GenerateIV()
    {
        throw new NotSupportedException();
    }

    public override void GenerateKey()
    {
        throw new NotSupportedException();
    }

    private sealed partial class CascadeTransform : ICryptoTransform, IDisposable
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
            // Stored in bytes, so a 128-bit block gives 16.
            blockSize = algorithms[algorithms.Length - 1].BlockSize / 8;
        }

        public int InputBlockSize
        {
            get { return blockSize; }
        }

        public int OutputBlockSize
        {
            get { return blockSize; }
        }

        public bool CanTransformMultipleBlocks
        {
            get { return true; }
        }

        public bool CanReuseTransform
        {
            get { return true; }
        }

        public void Dispose()
        {
            // The transforms field is cleared afterwards, so a second Dispose does nothing.
            if (transforms != null)
            {
                foreach (ICryptoTransform transform in transforms)
                {
                    if (transform != null)
                    {
                        transform.Dispose();
                    }
                }

                transforms = null;
            }
        }

        public byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
        {
            // The result is exactly inputCount bytes because no padding is added or stripped.
            byte[] output = new byte[inputCount];
            TransformBlock(inputBuffer, inputOffset, inputCount, output, 0);
            return output;
        }

        public int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
        {
            // Input is copied first and then transformed inside the output buffer, and the
            // returned count always equals inputCount.
            Buffer.BlockCopy(inputBuffer, inputOffset, outputBuffer, outputOffset, inputCount);
            EnsureTransforms();
            if (encrypt)
            {
                Encrypt(outputBuffer, outputOffset, inputCount);
            }
            else
            {
                Decrypt(outputBuffer, outputOffset, inputCount);
            }

            return inputCount;
        }
    }
}
