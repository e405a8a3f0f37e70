/// <summary>
/// Wraps an inner block cipher in cipher-block chaining. When encrypting, each plaintext block is
/// XORed into the chain block and run through the inner cipher, and the ciphertext becomes the next
/// chain block. When decrypting, the ciphertext is saved, decrypted, XORed with the current chain
/// block, and the saved copy becomes the new chain block. Initialize must run before ProcessBlock
/// because it sets the direction, loads the IV and initializes the inner cipher. Reset restores the
/// chain block to the IV so that a new message can start.
/// </summary>
internal sealed class CfbModeTransform : IBlockCipher {
    private byte[] iv;
    private byte[] chainBlock;
    private byte[] nextChainBlock;
    private int blockSize;
    private IBlockCipher cipher;
    private bool encrypting;
    public CfbModeTransform(IBlockCipher inner) {
        cipher = inner;
        blockSize = inner.GetInnerBlockSize();
        iv = new byte[blockSize];
        chainBlock = new byte[blockSize];
        nextChainBlock = new byte[blockSize];
    }
    public IBlockCipher GetWrappedTransform() {
        return cipher;
    }
    public void Initialize(bool forEncryption, ByteSource2 parameters) {
        encrypting = forEncryption;
        // When the parameters carry an IV, its length must equal the block size. The IV is copied,
        // and only the wrapped source is passed on to the inner cipher. Other parameter types keep
        // the IV from an earlier call, or the fresh array from the constructor.
        if (parameters is ByteSegmentSource segment) {
            byte[] ivBytes = segment.CopyData();
            if (ivBytes.Length != blockSize) {
                throw new System.ArgumentException(ResourceStrings.GetString(-1405738526));
            }
            System.Array.Copy((System.Array)ivBytes, 0, (System.Array)this.iv, 0, ivBytes.Length);
            parameters = segment.GetSource();
        }
        // Reset copies the IV into the chain block, so it has to come after the IV copy above.
        Reset();
        cipher.Initialize(encrypting, parameters);
    }
    public string AlgorithmName {
        get {
            return cipher.AlgorithmName + ResourceStrings.GetString(-1405738720);
        }
    }
    public bool IsPartialBlockOkay {
        get {
            return false;
        }
    }
    public int GetInnerBlockSize() {
        return cipher.GetInnerBlockSize();
    }
    public int ProcessBlock(byte[] input, int inOff, byte[] output, int outOff) {
        // The direction is the one set by the most recent Initialize call.
        if (!encrypting) {
            return this.DecryptBlock(input, inOff, output, outOff);
        }
        return this.EncryptBlock(input, inOff, output, outOff);
    }
    public void Reset() {
        System.Array.Copy((System.Array)this.iv, 0, (System.Array)this.chainBlock, 0, this.iv.Length);
        System.Array.Clear((System.Array)nextChainBlock, 0, nextChainBlock.Length);
        cipher.Reset();
    }
    private int EncryptBlock(byte[] input, int inOff, byte[] output, int outOff) {
        // Only the input length is checked here. The output buffer is left to the inner cipher.
        if (inOff + this.blockSize > input.Length) {
            throw new DecodeException4(ResourceStrings.GetString(-1405737129));
        }
        for (int i = 0; i < this.blockSize; i++) {
            this.chainBlock[i] ^= input[inOff + i];
        }
        int length = cipher.ProcessBlock(chainBlock, 0, output, outOff);
        // The ciphertext just written becomes the chain value for the next block.
        System.Array.Copy((System.Array)output, outOff, (System.Array)this.chainBlock, 0, this.chainBlock.Length);
        return length;
    }
    private int DecryptBlock(byte[] input, int inOff, byte[] output, int outOff) {
        if (inOff + this.blockSize > input.Length) {
            throw new DecodeException4(ResourceStrings.GetString(-1405737129));
        }
        // The ciphertext is saved before decrypting so it survives even when output overlaps
        // input, because it is the chain value for the next block.
        System.Array.Copy((System.Array)input, inOff, (System.Array)this.nextChainBlock, 0, this.blockSize);
        int length = cipher.ProcessBlock(input, inOff, output, outOff);
        for (int i = 0; i < this.blockSize; i++) {
            output[outOff + i] ^= this.chainBlock[i];
        }
        // Swapping the two arrays avoids a second copy. The old chain array is overwritten by the
        // next call's ciphertext.
        byte[] previous = chainBlock;
        chainBlock = this.nextChainBlock;
        this.nextChainBlock = previous;
        return length;
    }
}
