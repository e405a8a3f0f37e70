/*
 * Chains several symmetric algorithms into one SymmetricAlgorithm whose key size is the sum of the
 * stage key sizes. The constructor copies and sorts the stages with a comparison delegate cached
 * in a static field. It forces every stage into ECB with no padding and derives the cascade's key
 * and block sizes from the sorted stages. CreateEncryptor and CreateDecryptor check the key and IV
 * lengths, then pass the sorted stages, key and IV to a CascadeTransform that does the block work.
 * Callers must supply keys and IVs, because generating them throws.
 */
using System;
using System.Security.Cryptography;

internal sealed partial class CascadeCipher : SymmetricAlgorithm
{
    private readonly SymmetricAlgorithm[] stages;
    private readonly int firstBlockSize;

    public CascadeCipher(params SymmetricAlgorithm[] algorithms)
    {
        // The caller's array is cloned so that sorting it in place does not reorder the array the
        // caller passed in; a null argument fails here with a NullReferenceException.
        algorithms = (SymmetricAlgorithm[])algorithms.Clone();
        // The delegate is built on first use and stored in the static field, so later instances
        // reuse the same Comparison instead of allocating a new one.
        Comparison<SymmetricAlgorithm> comparison = ComparisonCache.SortComparison;
        if (comparison == null)
        {
            comparison = new Comparison<SymmetricAlgorithm>(ComparisonCache.Instance.CompareAlgorithms);
            ComparisonCache.SortComparison = comparison;
        }
        // The sort order decides which stage is first and which is last, and both block sizes
        // below depend on it.
        Array.Sort(algorithms, comparison);
        this.stages = algorithms;
        int keySize = 0;
        foreach (SymmetricAlgorithm algorithm in algorithms)
        {
            // The cascade key size is the total over all stages, so stages with 256-bit and
            // 128-bit keys give a 384-bit cascade key, which is a 48-byte key array.
            keySize += algorithm.KeySize;
            algorithm.Mode = CipherMode.ECB;
            algorithm.Padding = PaddingMode.None;
        }
        // The last stage after sorting sets the advertised block size; an empty stage array throws
        // IndexOutOfRangeException here.
        this.BlockSizeValue = algorithms[algorithms.Length - 1].BlockSize;
        this.LegalBlockSizesValue = new KeySizes[] { new KeySizes(this.BlockSizeValue, this.BlockSizeValue, 0) };
        this.KeySizeValue = keySize;
        this.LegalKeySizesValue = new KeySizes[] { new KeySizes(keySize, keySize, 0) };
        // The first stage's block size is kept separately because CreateTransform checks the IV
        // length against it, not against BlockSize.
        this.firstBlockSize = algorithms[0].BlockSize;
        this.Mode = CipherMode.ECB;
        this.Padding = PaddingMode.None;
    }

    public int CascadeBlockSize()
    {
        return this.firstBlockSize;
    }

    public override byte[] IV
    {
        get { return base.IV; }
        // The IV is stored as a copy, so later changes to the caller's array do not affect it; a
        // null value throws NullReferenceException.
        set { this.IVValue = (byte[])value.Clone(); }
    }

    public override ICryptoTransform CreateDecryptor(byte[] rgbKey, byte[] rgbIV)
    {
        return this.CreateTransform(rgbKey, rgbIV, false);
    }

    public override ICryptoTransform CreateEncryptor(byte[] rgbKey, byte[] rgbIV)
    {
        return this.CreateTransform(rgbKey, rgbIV, true);
    }

    private ICryptoTransform CreateTransform(byte[] key, byte[] iv, bool encrypting)
    {
        // The key length in bits must equal the summed KeySize exactly, so no shorter or longer
        // key is accepted.
        if (key.Length * 8 != this.KeySize)
        {
            throw new ArgumentException(StringPool.Lookup(-187752237), StringPool.Lookup(-187752277));
        }
        // For a first stage with a 128-bit block, the IV must be exactly 16 bytes.
        if (iv.Length * 8 != this.CascadeBlockSize())
        {
            throw new ArgumentException(StringPool.Lookup(-187752260), StringPool.Lookup(-187752299));
        }
        return new CascadeTransform(this.stages, key, iv, encrypting);
    }

    public override void GenerateIV()
    {
        throw new NotSupportedException();
    }

    public override void GenerateKey()
    {
        throw new NotSupportedException();
    }

    [Serializable]
    private sealed partial class ComparisonCache
    {
        /// <summary>
        /// Holds the sort delegate shared by every CascadeCipher once the first constructor has set
        /// it.
        /// </summary>
        public static Comparison<SymmetricAlgorithm> SortComparison;
        public static readonly ComparisonCache Instance = new ComparisonCache();
    }
}
