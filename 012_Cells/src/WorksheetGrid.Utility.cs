/*
 * Implements the block transform behind CascadeCipher for either direction. Each call copies the
 * input into the output buffer and then encrypts or decrypts that copy in place through the
 * cascade's stages. Block sizes come from the last stage, and the transform reports that it can
 * reuse itself and handle multiple blocks at once.
 */
using System;
using System.Security.Cryptography;

internal sealed partial class CascadeCipher : SymmetricAlgorithm
{
    private sealed partial class CascadeTransform : ICryptoTransform
    {
        private readonly byte[] key;
        private readonly byte[] iv;
        private readonly SymmetricAlgorithm[] algorithms;
        /// <summary>
        /// The stage transforms are created on demand by EnsureTransforms, and Dispose releases
        /// them and resets this field to null.
        /// </summary>
        private ICryptoTransform[] transforms;
        private readonly bool encrypting;
        private readonly int blockSize;

        public CascadeTransform(SymmetricAlgorithm[] algorithms, byte[] key, byte[] iv, bool encrypting)
        {
            this.key = key;
            this.iv = iv;
            this.algorithms = algorithms;
            this.encrypting = encrypting;
            // BlockSize is in bits, so a last stage with a 128-bit block gives 16-byte input and
            // output blocks.
            this.blockSize = algorithms[algorithms.Length - 1].BlockSize / 8;
        }

        public int InputBlockSize { get { return blockSize; } }

        public int OutputBlockSize { get { return blockSize; } }

        public bool CanTransformMultipleBlocks { get { return true; } }

        public bool CanReuseTransform { get { return true; } }

        #region IDisposable Implementation

        public void Dispose()
        {
            if (this.transforms != null)
            {
                foreach (ICryptoTransform transform in this.transforms)
                {
                    if (transform != null)
                    {
                        transform.Dispose();
                    }
                }
                this.transforms = null;
            }
        }

        #endregion IDisposable Implementation

        public byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
        {
            // The output is exactly inputCount bytes: no padding is added or removed, which
            // matches the PaddingMode.None set on every stage.
            byte[] output = new byte[inputCount];
            TransformBlock(inputBuffer, inputOffset, inputCount, output, 0);
            return output;
        }

        public int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
        {
            // The input is copied first, so the work happens in place on the output buffer and the
            // input buffer is left unchanged, even when it is a different array.
            Buffer.BlockCopy(inputBuffer, inputOffset, outputBuffer, outputOffset, inputCount);
            this.EnsureTransforms();

            if (encrypting)
            {
                this.EncryptBlocks(outputBuffer, outputOffset, inputCount);
            }
            else
            {
                this.DecryptBlocks(outputBuffer, outputOffset, inputCount);
            }
            // The number of bytes reported is always inputCount, because in-place processing
            // neither grows nor shrinks the data.
            return inputCount;
        }
    }
}
