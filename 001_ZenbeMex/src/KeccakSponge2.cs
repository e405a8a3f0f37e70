/// <summary>
/// Practical implementation of the Keccak SHA hashing algorithm.
/// </summary>
internal sealed class KeccakSponge2 {
    private static readonly ulong[] RoundConstants = new ulong[]{0x0000000000000001UL, 0x0000000000008082UL, 0x800000000000808AUL, 0x8000000080008000UL, 0x000000000000808BUL, 0x0000000080000001UL, 0x8000000080008081UL, 0x8000000000008009UL, 0x000000000000008AUL, 0x0000000000000088UL, 0x0000000080008009UL, 0x000000008000000AUL, 0x000000008000808BUL, 0x800000000000008BUL, 0x8000000000008089UL, 0x8000000000008003UL, 0x8000000000008002UL, 0x8000000000000080UL, 0x000000000000800AUL, 0x800000008000000AUL, 0x8000000080008081UL, 0x8000000000008080UL, 0x0000000080000001UL, 0x8000000080008008UL};
    /// <summary>
    /// Elements 0 to 24 are the 5x5 lanes; element 25 is a byte count within the current rate
    /// block. While absorbing it counts bytes already XORed in; while squeezing it counts bytes not
    /// yet read out.
    /// </summary>
    private readonly ulong[] state = new ulong[26];
    private readonly byte[] buffer = new byte[192];
    /// <summary>
    /// Rate in bits; rate &gt;&gt; 3 gives the block size in bytes used by every method.
    /// </summary>
    private int rate;
    private int capacity;
    public KeccakSponge2() {
        // The default capacity of 288 gives a rate of 1600 - 576 = 1024 bits, that is 128-byte
        // blocks.
        this.SetCapacity(288);
    }
    /// <param name="capacity">The capacity.</param>
    /// <exception cref="System.ArgumentException">The capacity is not supported.</exception>
    public KeccakSponge2(int capacity) {
        this.SetCapacity(capacity);
    }
    /// <summary>
    /// Sets the permutation and capacity.
    /// </summary>
    /// <param name="capacity">The capacity.</param>
    private void SetCapacity(int capacity) {
        // Only these six capacities are accepted; any other value throws ArgumentException.
        switch (capacity) {
        case 128:
        case 224:
        case 256:
        case 288:
        case 384:
        case 512:
            // Rate = 1600 - 2 * capacity; for example 256 gives 1088 bits (136 bytes). Every
            // accepted capacity yields a multiple of 64, from 576 to 1344.
            this.SetRate(1600 - (capacity << 1));
            break;
        default:
            throw new System.ArgumentException(StringTable2.Lookup(-2077812407));
        }
    }
    /// <param name="permutation">The permutation.</param>
    private void SetRate(int permutation) {
        // The rate must be positive, below 1600 and a whole number of 64-bit lanes.
        if (permutation <= 0 || permutation >= 1600 || (permutation % 64) != 0) {
            throw new System.InvalidOperationException(StringTable2.Lookup(-2077999122));
        }
        this.rate = permutation;
        // Clears the lanes and the position counter, so changing the rate always starts a fresh
        // sponge.
        ByteArrayHelper.Fill(this.state, 0UL);
        ByteArrayHelper.Fill(this.buffer, (byte)0);
        // Recomputed from the rate; for every accepted input this equals the capacity passed to
        // SetCapacity.
        this.capacity = (1600 - permutation) / 2;
    }
    /// <summary>
    /// Absorb.
    /// </summary>
    /// <param name="inputData">The input data.</param>
    /// <param name="inputBytesLen">Length of the input bytes.</param>
    private void Absorb(byte[] inputData, int inputBytesLen) {
        int s;
        int r;
        int i = 0;
        int b = this.rate >> 3;
        // Runs while the pending bytes plus the new input fill at least one block. Example with
        // 136-byte blocks, 100 pending and 50 new: 36 bytes complete the block, the state is
        // permuted and the position resets, then 14 bytes are left for the tail loop below.
        while ((inputBytesLen + (long)this.state[25]) >= b) {
            for (s = 0; s < (b - (long)this.state[25]); s++) {
                int index = ((int)((long)this.state[25] + s) >> 3);
                // The byte at block offset p goes into lane p >> 3 at bit 8 * (p & 7), which is
                // little-endian within each lane.
                this.state[index] ^= ((ulong)inputData[s + i] << (8 * (((int)this.state[25] + s) & 7)));
            }
            inputBytesLen -= (int)(b - (long)this.state[25]);
            i += (int)(b - (long)this.state[25]);
            this.state[25] = 0;
            KeccakPermutation.Permute(this.state);
        }
        // Leftover input is XORed in without permuting, and the position records how many bytes
        // are pending.
        for (r = 0; r < inputBytesLen; ++r) {
            int index = ((int)((long)this.state[25] + r) >> 3);
            this.state[index] ^= ((ulong)inputData[r + i] << (8 * (((int)this.state[25] + r) & 7)));
        }
        this.state[25] = this.state[25] + (ulong)inputBytesLen;
    }
    /// <summary>
    /// Finalise the digest by setting the padding.
    /// </summary>
    /// <param name="delimitedSuffix">The delimited suffix.</param>
    private void Pad(int delimitedSuffix) {
        int v = this.rate >> 3;
        // The suffix byte goes at the current position and 0x80 at the last byte of the block. If
        // the position is the last byte, both are XORed into the same byte.
        this.state[(int)this.state[25] >> 3] ^= ((ulong)delimitedSuffix << (int)(8UL * (this.state[25] & 7UL)));
        this.state[((v - 1) >> 3)] ^= (ulong)(128) << ((8 * ((v - 1) & 7)));
        // With the position at zero, SqueezeOutput finds no unread bytes and permutes before its
        // first read.
        this.state[25] = 0;
    }
    /// <param name="output">The output.</param>
    /// <param name="outputLength">Length of the output.</param>
    private void SqueezeOutput(byte[] output, int outputLength) {
        int n = this.rate >> 3;
        int j = 0;
        // First drains the bytes left unread in the current block, starting at offset n -
        // remaining.
        for (; j < outputLength && j < (long)this.state[25]; j++) {
            output[j] = (byte)(this.state[(int)((n - (long)this.state[25] + j) >> 3)] >> (int)(8L * ((n - (long)this.state[25] + j) & 7L)));
        }
        int totalBytes = j;
        outputLength -= j;
        this.state[25] = this.state[25] - (ulong)j;
        // Each further block is permuted and read from its start, and the unread count is left for
        // the next call. Example with n = 136 after Pad, asking for 200 bytes: permute and read
        // 136, then permute and read 64, leaving 72 unread.
        while (outputLength > 0) {
            KeccakPermutation.Permute(this.state);
            for (j = 0; j < outputLength && j < n; j++) {
                output[totalBytes + j] = (byte)(this.state[j >> 3] >> (8 * (j & 7)));
            }
            totalBytes += j;
            outputLength -= j;
            this.state[25] = (ulong)(n - j);
        }
    }
    /// <param name="output">The output.</param>
    /// <param name="outputLength">Length of the output.</param>
    public void Squeeze(byte[] output, int outputLength) {
        this.SqueezeOutput(output, outputLength);
    }
    /// <param name="key">The key.</param>
    /// <param name="dataBuffer">The data buffer.</param>
    /// <param name="keyStart">The key length.</param>
    /// <param name="dataLen">Length of the data.</param>
    public void AbsorbTagged(byte[] key, byte[] dataBuffer, int keyStart, int dataLen) {
        // keyStart is used as the number of key bytes to absorb. The key, the data and a single
        // 0x01 byte are absorbed in that order before padding with 0x1F.
        byte[] fg = { 0x01 };
        this.Absorb(key, keyStart);
        this.Absorb(dataBuffer, dataLen);
        this.Absorb(fg, fg.Length);
        this.Pad(0x1F);
    }
    public void AbsorbSuffixTwo(byte[] data, int length) {
        // Same sequence as AbsorbTagged without a key: data, then a single 0x02 byte, then 0x1F
        // padding.
        byte[] suffix = { 0x02 };
        this.Absorb(data, length);
        this.Absorb(suffix, 1);
        this.Pad(0x1F);
    }
    public void SqueezeBits(byte[] output, int outputLength) {
        // Squeezes the multiple-of-8 part directly and takes the remainder from a separate 8-byte
        // squeeze. For 20 bytes, 16 come directly and 4 come from the tail. Because the output is
        // one continuous stream, these match a single 20-byte squeeze, and 4 extra bytes are
        // consumed.
        int remainder = outputLength & 7;
        this.SqueezeOutput(output, outputLength - remainder);
        if (remainder != 0) {
            byte[] tail = new byte[8];
            this.SqueezeOutput(tail, 8);
            System.Array.Copy(tail, 0, output, outputLength - remainder, remainder);
        }
    }
    /// <param name="output">The output.</param>
    /// <param name="key">The key.</param>
    /// <param name="keyLength">The key length.</param>
    /// <param name="dataBuffer">The data buffer.</param>
    public void AbsorbKeyed(byte[] output, byte[] key, int keyLength, byte[] dataBuffer) {
        // Clears the state first, so earlier absorbs do not affect the result. Exactly 64 bytes
        // are always written, so output must hold at least 64.
        ByteArrayHelper.Fill(this.state, 0UL);
        this.Absorb(key, keyLength);
        this.Absorb(dataBuffer, dataBuffer.Length);
        this.Pad(0x1F);
        this.SqueezeOutput(output, 64);
    }
}
