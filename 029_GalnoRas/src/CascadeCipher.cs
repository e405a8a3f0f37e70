/*
 * Chains several symmetric ciphers into one SymmetricAlgorithm whose key size is the sum of the
 * components' key sizes. The constructor copies the components, sorts them by smallest legal key
 * size, puts each into ECB with no padding, and derives the combined sizes. CreateEncryptor and
 * CreateDecryptor check the key and IV lengths and pass the sorted ciphers to CascadeTransform.
 * CascadeTransform copies input to output and then works on the output buffer in place. Key and IV
 * generation throw, so callers must supply both.
 */
using System;
using System.Linq;
using System.Runtime;
using System.Resources;
using System.Security.Cryptography;

internal sealed partial class CascadeCipher : SymmetricAlgorithm
{
    private readonly SymmetricAlgorithm[] algorithms;
    private readonly int ivBlockSize;

    public CascadeCipher(params SymmetricAlgorithm[] ciphers)
    {
        // Cloning keeps the sort from reordering the caller's array. Array.Sort is not stable, so
        // ciphers with equal minimum key sizes may end up in either order.
        ciphers = (SymmetricAlgorithm[])ciphers.Clone();
        Array.Sort(ciphers, delegate (SymmetricAlgorithm first, SymmetricAlgorithm second)
        {
            return (first.LegalKeySizes[0].MinSize - second.LegalKeySizes[0].MinSize);
        });

        algorithms = ciphers;

        int totalKeySize = 0;
        foreach (SymmetricAlgorithm cipher in ciphers)
        {
            totalKeySize += cipher.KeySize;
            cipher.Mode = CipherMode.ECB;
            cipher.Padding = PaddingMode.None;
        }

        // Blocks use the last cipher's size, while the IV length must match the first cipher's
        // block size.
        BlockSizeValue = ciphers[ciphers.Length - 1].BlockSize;
        LegalBlockSizesValue = new KeySizes[] { new KeySizes(BlockSizeValue, BlockSizeValue, 0) };

        KeySizeValue = totalKeySize;
        LegalKeySizesValue = new KeySizes[] { new KeySizes(totalKeySize, totalKeySize, 0) };

        ivBlockSize = ciphers[0].BlockSize;

        Mode = CipherMode.ECB;
        Padding = PaddingMode.None;
    }

    /// <summary>
    /// Returns the IV block size, not BlockSize, and CreateTransform checks the IV against it.
    /// </summary>
    public int GetBlockSize() { return ivBlockSize; }

    public override byte[] IV
    {
        get { return base.IV; }
        // The setter stores a copy, so later edits to the caller's array have no effect. Reading
        // IV before it is set makes the base getter call GenerateIV, which throws.
        set { IVValue = (byte[])value.Clone(); }
    }

    public sealed override ICryptoTransform CreateDecryptor(byte[] rgbKey, byte[] rgbIV)
    {
        return CreateTransform(rgbKey, rgbIV, false);
    }

    public sealed override ICryptoTransform CreateEncryptor(byte[] rgbKey, byte[] rgbIV)
    {
        return CreateTransform(rgbKey, rgbIV, true);
    }

    private ICryptoTransform CreateTransform(byte[] key, byte[] initializationVector, bool encrypt)
    {
        // The key must match the summed size exactly: ciphers with 128 and 256 bit keys need a 48
        // byte key.
        if (key.Length * 8 != KeySize)
            throw new ArgumentException(StringTable.Lookup(678440054), StringTable.Lookup(678440030));

        if (initializationVector.Length * 8 != GetBlockSize())
            throw new ArgumentException(StringTable.Lookup(678437803), StringTable.Lookup(678437820));

        return new CascadeTransform(algorithms, key, initializationVector, encrypt);
    }

    public sealed override void GenerateIV()
    {
        throw new NotSupportedException();
    }

    public sealed override void GenerateKey()
    {
        throw new NotSupportedException();
    }

    private sealed partial class CascadeTransform : ICryptoTransform
    {
        private readonly byte[] key;
        private readonly byte[] initializationVector;
        private readonly SymmetricAlgorithm[] algorithms;
        private ICryptoTransform[] transforms;
        private readonly bool encrypt;
        private readonly int blockSizeBytes;

        public CascadeTransform(SymmetricAlgorithm[] algorithms, byte[] key, byte[] initializationVector, bool encrypt)
        {
            this.key = key;
            this.initializationVector = initializationVector;
            this.algorithms = algorithms;
            this.encrypt = encrypt;
            // Block size in bytes, from the last cipher; 128 bits gives 16.
            blockSizeBytes = algorithms[algorithms.Length - 1].BlockSize / 8;
        }

        #region ICryptoTransform Members

        public int InputBlockSize { get { return blockSizeBytes; } }
        public int OutputBlockSize { get { return blockSizeBytes; } }
        public bool CanTransformMultipleBlocks { get { return true; } }
        public bool CanReuseTransform { get { return true; } }

        /// <summary>
        /// Disposes whatever transforms exist and clears the array, so a second call does nothing.
        /// </summary>
        public void Dispose()
        {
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
            // The output is exactly as long as the input; no padding is added or removed.
            byte[] output = new byte[inputCount];
            TransformBlock(inputBuffer, inputOffset, inputCount, output, 0);
            return output;
        }

        public int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
        {
            // Input is copied to the output first and then processed there in place. The method
            // returns inputCount whatever inputCount is.
            Buffer.BlockCopy(inputBuffer, inputOffset, outputBuffer, outputOffset, inputCount);

            hkb();

            if (encrypt)
            {
                hkb(outputBuffer, outputOffset, inputCount);
            }
            else
            {
                hkc(outputBuffer, outputOffset, inputCount);
            }
            return inputCount;
        }
        #endregion
    }
}
