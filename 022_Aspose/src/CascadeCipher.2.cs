internal sealed partial class CascadeCipher : System.Security.Cryptography.SymmetricAlgorithm {
    
    /// <summary>
    /// Component ciphers in the order the constructor's sort leaves them; every CascadeTransform
    /// receives this same array.
    /// </summary>
    private readonly System.Security.Cryptography.SymmetricAlgorithm[] algorithms;

    /// <summary>
    /// Block size in bits of the first cipher after sorting. It sets the required IV length, while
    /// BlockSizeValue comes from the last cipher.
    /// </summary>
    private readonly int firstBlockSize;
    
    public CascadeCipher(params System.Security.Cryptography.SymmetricAlgorithm[] ciphers) {
        // The argument array is cloned before sorting, so the caller's array keeps its order.
        ciphers = (System.Security.Cryptography.SymmetricAlgorithm[])ciphers.Clone();
        System.Array.Sort<System.Security.Cryptography.SymmetricAlgorithm>(ciphers, CascadeCipher.SortComparerHolder.SortComparison ?? (CascadeCipher.SortComparerHolder.SortComparison = new System.Comparison<System.Security.Cryptography.SymmetricAlgorithm>(CascadeCipher.SortComparerHolder.Instance.Compare)));
        this.algorithms = ciphers;
        // The combined key size is the sum of the component key sizes: two ciphers with 128-bit
        // keys give a 256-bit key, the only legal size.
        int totalKeySize = 0;
        foreach (System.Security.Cryptography.SymmetricAlgorithm cipher in ciphers)
        {
            totalKeySize += cipher.KeySize;
            // Each component is switched to ECB with no padding. Only the array was cloned, so
            // this changes the caller's cipher objects as well.
            cipher.Mode = System.Security.Cryptography.CipherMode.ECB;
            cipher.Padding = System.Security.Cryptography.PaddingMode.None;
        }

        // Block size and key size each allow exactly one value, so the base KeySize and BlockSize
        // setters accept only these.
        this.BlockSizeValue = ciphers[ciphers.Length - 1].BlockSize;
        this.LegalBlockSizesValue = new System.Security.Cryptography.KeySizes[]
        {
            new System.Security.Cryptography.KeySizes(this.BlockSizeValue, this.BlockSizeValue, 0)
        };
        this.KeySizeValue = totalKeySize;
        this.LegalKeySizesValue = new System.Security.Cryptography.KeySizes[]
        {
            new System.Security.Cryptography.KeySizes(totalKeySize, totalKeySize, 0)
        };
        this.firstBlockSize = ciphers[0].BlockSize;
        this.Mode = System.Security.Cryptography.CipherMode.ECB;
        this.Padding = System.Security.Cryptography.PaddingMode.None;
    }
    
    public int GetBlockSize() {
        return this.firstBlockSize;
    }
    
    /// <summary>
    /// The setter stores a copy, so later changes to the caller's array do not reach the cipher;
    /// the getter is left to the base class.
    /// </summary>
    public override byte[] IV {
        get {
            return base.IV;
        }
        set {
            this.IVValue = (byte[])value.Clone();
        }
    }
    
    public override System.Security.Cryptography.ICryptoTransform CreateDecryptor(byte[] rgbKey, byte[] rgbIV) {
        return this.CreateTransform(rgbKey, rgbIV, false);
    }
    
    public override System.Security.Cryptography.ICryptoTransform CreateEncryptor(byte[] rgbKey, byte[] rgbIV) {
        return this.CreateTransform(rgbKey, rgbIV, true);
    }
    
    /// <summary>
    /// Key bytes times 8 must equal KeySize, and IV bytes times 8 must equal the first cipher's
    /// block size. For a 256-bit cascade whose first cipher has 128-bit blocks, that means a
    /// 32-byte key and a 16-byte IV; anything else throws ArgumentException.
    /// </summary>
    private System.Security.Cryptography.ICryptoTransform CreateTransform(byte[] key, byte[] iv, bool encrypt) {
        if (key.Length * 8 != this.KeySize) {
            throw new System.ArgumentException(StringTable.DecodeString(2109500524), StringTable.DecodeString(2109498244));
        }
        if (iv.Length * 8 != this.GetBlockSize()) {
            throw new System.ArgumentException(StringTable.DecodeString(2109498291), StringTable.DecodeString(2109498282));
        }
        return new CascadeCipher.CascadeTransform(this.algorithms, key, iv, encrypt);
    }
    
    /// <summary>
    /// The caller must supply key and IV, because automatic generation throws
    /// NotSupportedException.
    /// </summary>
    public override void GenerateIV() {
        throw new System.NotSupportedException();
    }
    
    public override void GenerateKey() {
        throw new System.NotSupportedException();
    }
    
    [System.Serializable]
    private sealed partial class SortComparerHolder {
        
        public static System.Comparison<System.Security.Cryptography.SymmetricAlgorithm> SortComparison;
        
        public static readonly CascadeCipher.SortComparerHolder Instance = new CascadeCipher.SortComparerHolder();
        
        public SortComparerHolder() {
        }
    }
    
    private sealed partial class CascadeTransform : System.Security.Cryptography.ICryptoTransform, System.IDisposable {
        
        private readonly byte[] key;
        
        private readonly byte[] iv;
        
        private readonly System.Security.Cryptography.SymmetricAlgorithm[] algorithms;
        
        /// <summary>
        /// Null until EnsureTransforms runs inside TransformBlock; Dispose sets it back to null.
        /// </summary>
        private System.Security.Cryptography.ICryptoTransform[] transforms;
        
        private readonly bool encrypting;
        
        private readonly int blockSize;
        
        public CascadeTransform(System.Security.Cryptography.SymmetricAlgorithm[] algorithms, byte[] key, byte[] iv, bool encrypting) {
            // The key and IV references are kept without copying.
            this.key = key;
            this.iv = iv;
            this.algorithms = algorithms;
            this.encrypting = encrypting;
            // Input and output block sizes are both the last cipher's block size in bytes, so 128
            // bits gives 16.
            this.blockSize = algorithms[algorithms.Length - 1].BlockSize / 8;
        }
        
        public int InputBlockSize {
            get {
                return this.blockSize;
            }
        }
        
        public int OutputBlockSize {
            get {
                return this.blockSize;
            }
        }
        
        public bool CanTransformMultipleBlocks {
            get {
                return true;
            }
        }
        
        public bool CanReuseTransform {
            get {
                return true;
            }
        }
        
        public void Dispose() {
            // Non-null transforms are disposed and the array is cleared, so a second Dispose does
            // nothing.
            if (this.transforms != null) {
                foreach (System.Security.Cryptography.ICryptoTransform transform in this.transforms) {
                    if (transform != null) {
                        transform.Dispose();
                    }
                }
                this.transforms = null;
            }
        }
        
        /// <summary>
        /// The final block is transformed like any other block and the output has exactly
        /// inputCount bytes; no padding is added or removed.
        /// </summary>
        public byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount) {
            byte[] output = new byte[inputCount];
            this.TransformBlock(inputBuffer, inputOffset, inputCount, output, 0);
            return output;
        }
        
        public int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset) {
            // Input is first copied to the output buffer and then transformed there, so the input
            // region is left as it was unless it overlaps the output.
            System.Buffer.BlockCopy(inputBuffer, inputOffset, outputBuffer, outputOffset, inputCount);
            this.EnsureTransforms();
            if (this.encrypting) {
                this.EncryptInPlace(outputBuffer, outputOffset, inputCount);
            } else {
                this.DecryptInPlace(outputBuffer, outputOffset, inputCount);
            }
            return inputCount;
        }
    }
}
