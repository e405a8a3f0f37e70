internal sealed partial class SubstitutionCipher : System.Security.Cryptography.SymmetricAlgorithm
{
    /// <summary>
    /// Runs ProcessBlock on each 4-byte block with the stored key and direction. It keeps no state
    /// between calls, which is why it can be reused.
    /// </summary>
    private sealed class CipherTransform : System.Security.Cryptography.ICryptoTransform, System.IDisposable
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private byte[] cipherKey;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool isEncrypting;

        public int InputBlockSize => 4;

        public int OutputBlockSize => 4;

        public bool CanTransformMultipleBlocks => true;

        public bool CanReuseTransform => true;

        public CipherTransform(byte[] key, bool encrypting)
        {
            cipherKey = key;
            isEncrypting = encrypting;
        }

        public void Dispose()
        {
        }

        public int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
        {
            // Input must be whole 4-byte blocks. For example, 10 bytes throw, while 8 bytes run
            // two blocks at offsets 0 and 4.
            if (inputCount % 4 != 0)
            {
                throw new System.ArgumentOutOfRangeException();
            }
            for (int i = 0; i < inputCount; i += 4)
            {
                ProcessBlock(cipherKey, inputBuffer, inputOffset + i, outputBuffer, outputOffset + i, isEncrypting);
            }
            return inputCount;
        }

        /// <summary>
        /// No padding is added or removed, so the final block follows the same multiple-of-4 rule.
        /// Zero bytes give an empty array.
        /// </summary>
        public byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
        {
            byte[] array = new byte[inputCount];
            TransformBlock(inputBuffer, inputOffset, inputCount, array, 0);
            return array;
        }
    }
}
