/// <summary>
/// Derives output bytes by an HMAC extract-and-expand scheme. Initialize sets the HMAC key, taking
/// it either straight from the blob's payload or from an extract step over salt and key material,
/// and then Write hands out bytes. Each expanded block is the HMAC of the previous block, the info
/// bytes and a one-byte counter. generatedBytes records which block is current and where the next
/// byte comes from. Initialize must run before Write, and total output is capped at 255 blocks.
/// </summary>
internal sealed class ChainedBlockStream : BlockStreamBase {
    private HmacAlgorithm hmac;
    private int hashLength;
    private byte[] info;
    private byte[] currentBlock;
    private int generatedBytes;

    public ChainedBlockStream(BlockCipher cipher) {
        hmac = new HmacAlgorithm(cipher);
        hashLength = cipher.Length();
    }

    public void Initialize(BinaryBase parameters) {
        if (!(parameters is KeyBlob blob)) {
            throw new System.ArgumentException(null, (string)null);
        }
        // A flagged blob's payload becomes the HMAC key directly, and the extract step is skipped.
        if (blob.IsFlagged()) {
            hmac.InitializeKey(new KeyBytes(blob.GetPayload()));
        } else {
            hmac.InitializeKey(ExtractKey(blob.GetExtra(), blob.GetPayload()));
        }
        info = blob.GetSecondary();
        generatedBytes = 0;
        currentBlock = new byte[hashLength];
    }

    private KeyBytes ExtractKey(byte[] salt, byte[] keyMaterial) {
        if (salt == null) {
            // Without a salt, a zero-filled key of the output length is used.
            hmac.InitializeKey(new KeyBytes(new byte[hashLength]));
        } else {
            hmac.InitializeKey(new KeyBytes(salt));
        }
        hmac.Write(keyMaterial, 0, keyMaterial.Length);
        byte[] key = new byte[hashLength];
        hmac.ComputeHash(key, 0);
        return new KeyBytes(key);
    }

    private void ExpandNext() {
        // The counter is the 1-based index of the block being made: with 32-byte blocks and 64
        // bytes already given out, it is 3.
        int counter = generatedBytes / hashLength + 1;
        if (counter >= 256) {
            throw new CipherException2(null);
        }
        // The first block has no previous block to chain in.
        if (generatedBytes != 0) {
            hmac.Write(currentBlock, 0, hashLength);
        }
        hmac.Write(info, 0, info.Length);
        hmac.WriteByte((byte)counter);
        hmac.ComputeHash(currentBlock, 0);
    }

    public BlockCipher Underlying() {
        return hmac.GetInner();
    }

    public int Write(byte[] output, int offset, int length) {
        // The cap counts all calls together: with 32-byte blocks it is 8160 bytes.
        if (generatedBytes + length > 255 * hashLength) {
            throw new CipherException2(null);
        }
        // At a block boundary the current block is used up, so the next one is made before
        // copying.
        if (generatedBytes % hashLength == 0) {
            ExpandNext();
        }
        int remaining = length;
        int position = generatedBytes % hashLength;
        // With 32-byte blocks, 40 bytes given out and 50 asked for, this copies 24 bytes from
        // offset 8, and the loop then makes block 3 for the last 26.
        int chunk = System.Math.Min(hashLength - generatedBytes % hashLength, remaining);
        System.Array.Copy(currentBlock, position, output, offset, chunk);
        generatedBytes += chunk;
        remaining -= chunk;
        offset += chunk;
        while (remaining > 0) {
            ExpandNext();
            chunk = System.Math.Min(hashLength, remaining);
            System.Array.Copy(currentBlock, 0, output, offset, chunk);
            generatedBytes += chunk;
            remaining -= chunk;
            offset += chunk;
        }
        return length;
    }
}
