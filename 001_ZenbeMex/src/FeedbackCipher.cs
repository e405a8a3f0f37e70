/*
 * Runs a block transform in output-feedback fashion as a stream transform of blockSize bytes. Each
 * Transform encrypts the register with the inner transform, XORs the first blockSize bytes of that
 * keystream with the input, and then shifts those keystream bytes into the register. The input is
 * never fed back, so encryption and decryption are the same operation. Initialize must run before
 * Transform, and ResetBuffers restarts the keystream from the stored IV.
 */
using System;
using ZenbeMex;

internal sealed class FeedbackCipher : IReadableCursor, IHashSource {
    private byte[] initialVector;
    private byte[] register;
    private byte[] keystream;
    private readonly int blockSize;
    private readonly IHashSource inner;
    public FeedbackCipher(IHashSource inner, int bitBlockSize) {
        this.inner = inner;
        // The bit size is converted to bytes, so 64 gives 8; Transform's register shifts assume
        // this is no larger than the inner hash size.
        blockSize = bitBlockSize / 8;
        initialVector = new byte[inner.GetHashSize()];
        register = new byte[inner.GetHashSize()];
        keystream = new byte[inner.GetHashSize()];
    }
    public IHashSource InnerTransform() {
        return inner;
    }
    /// <summary>
    /// A short IV is right-aligned and its front is zero-filled: an 8-byte IV in a 16-byte register
    /// fills indexes 8 to 15 and zeroes 0 to 7. A longer IV is cut to its leading bytes. The inner
    /// transform is always initialised for encryption, because it only ever produces keystream. If
    /// no key parameters remain after unwrapping, it keeps its earlier key.
    /// </summary>
    public void Initialize(bool forEncryption, ICipherParameters parameters) {
        ByteWrapper2 wrapper = parameters as ByteWrapper2;
        if (wrapper != null) {
            byte[] iv = wrapper.ToArray();
            if (iv.Length < initialVector.Length) {
                System.Array.Copy(iv, 0, initialVector, initialVector.Length - iv.Length, iv.Length);
                for (int i = 0; i < initialVector.Length - iv.Length; i++) {
                    initialVector[i] = 0;
                }
            } else {
                System.Array.Copy(iv, 0, initialVector, 0, initialVector.Length);
            }
            parameters = wrapper.GetInner();
        }
        ResetBuffers();
        if (parameters != null) {
            inner.Initialize(true, parameters);
        }
    }
    public string GetAlgorithmName() {
        return inner.GetAlgorithmName() + StringTable2.Lookup(-2077757157) + (blockSize * 8).ToString();
    }
    public bool IsReusable() {
        return true;
    }
    public int GetHashSize() {
        return blockSize;
    }
    public int Transform(byte[] input, int inputOffset, byte[] output, int outputOffset) {
        ArgumentChecks.CheckInput(input, inputOffset, blockSize, StringTable2.Lookup(-2076846701));
        ArgumentChecks.CheckOutput(output, outputOffset, blockSize, StringTable2.Lookup(-2076847580));
        // The register shifts left by blockSize and the keystream bytes just used fill its tail,
        // so the next call encrypts a new register value.
        inner.Transform(register, 0, keystream, 0);
        for (int i = 0; i < blockSize; i++) {
            output[outputOffset + i] = (byte)(keystream[i] ^ input[inputOffset + i]);
        }
        System.Array.Copy(register, blockSize, register, 0, register.Length - blockSize);
        System.Array.Copy(keystream, 0, register, register.Length - blockSize, blockSize);
        return blockSize;
    }
    /// <summary>
    /// Copies the IV back into the register; the inner key and the IV are left as they are.
    /// </summary>
    public void ResetBuffers() {
        System.Array.Copy(initialVector, 0, register, 0, initialVector.Length);
    }
}
