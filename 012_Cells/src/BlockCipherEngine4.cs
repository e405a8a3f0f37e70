/// <summary>
/// Encrypts or decrypts single 16-byte blocks with a 128-bit Feistel cipher whose key may be 16, 24
/// or 32 bytes. Initialize hands the key bytes to SetKey, which expands them into round keys, layer
/// keys and whitening keys and records the key size. TransformBlock then checks its buffers and
/// runs ProcessBlock128 (18 rounds) or ProcessBlockLarge (24 rounds). For decryption SetKey stores
/// the same key material in mirrored order with 64-bit halves swapped, so both directions share one
/// block routine. Initialize must run before TransformBlock, and the key arrays and the state array
/// are reused for every block.
/// </summary>
internal sealed class BlockCipherEngine4 : IStreamTransform
{
    /// <summary>
    /// Round keys, two words per Feistel round, read four at a time by FeistelRound; the 16-byte
    /// key path uses indices 0..35 and the larger path 0..47.
    /// </summary>
    private uint[] subKeys = new uint[96];

    /// <summary>
    /// Words 0..3 are XORed into the block on input and words 4..7 on output, the latter in the
    /// swapped half order the rounds leave behind.
    /// </summary>
    private uint[] whiteningKeys = new uint[8];

    /// <summary>
    /// Keys for FunctionLayer, four words per layer: two layers (0..7) for 16-byte keys, three
    /// (0..11) otherwise.
    /// </summary>
    private uint[] layerKeys = new uint[12];

    /// <summary>
    /// Working block of four big-endian words, overwritten by every TransformBlock call.
    /// </summary>
    private uint[] state = new uint[4];

    /// <summary>
    /// Set only after SetKey returns, so if the first Initialize is given a rejected key,
    /// TransformBlock keeps refusing to run.
    /// </summary>
    private bool initialised;

    /// <summary>
    /// Chooses between the 18-round and 24-round schedules, both in SetKey and in TransformBlock.
    /// </summary>
    private bool is128BitKey;

    /// <summary>
    /// Constant words passed to FeistelRound as keys during key expansion, four per call at offsets
    /// 0, 4 and 8.
    /// </summary>
    private static readonly uint[] Sigma;

    /// <summary>
    /// Base byte substitution table; SBox2, SBox3 and SBox4 are derived from it by bit rotations.
    /// </summary>
    private static readonly byte[] SBox1;

    public BlockCipherEngine4()
    {
        this.initialised = false;
    }

    /// <summary>
    /// 32-bit rotation; the two shifted parts never overlap, so adding them equals OR-ing them.
    /// Called with a shift of 8.
    /// </summary>
    private static uint RotateRight(uint value, int shift)
    {
        return (value >> shift) + (value << 32 - shift);
    }

    /// <summary>
    /// Called with shifts of 1, 8 and 16 by the round and layer functions.
    /// </summary>
    private static uint RotateLeft(uint value, int shift)
    {
        return (value << shift) + (value >> 32 - shift);
    }

    /// <summary>
    /// Rotates the 128-bit value in source[sourceOffset..+3] (word 0 most significant) left by
    /// shift, for shifts 1..31, and writes it both to target and back into source. Because source
    /// is updated, consecutive calls accumulate: the 16-byte path rotates k by 15, then 30, then
    /// 15, giving k rotated by 15, 45 and 60.
    /// </summary>
    private static void RotateLeft128(int shift, uint[] source, int sourceOffset, uint[] target, int targetOffset)
    {
        target[targetOffset] = (source[sourceOffset] << shift | source[1 + sourceOffset] >> 32 - shift);
        target[1 + targetOffset] = (source[1 + sourceOffset] << shift | source[2 + sourceOffset] >> 32 - shift);
        target[2 + targetOffset] = (source[2 + sourceOffset] << shift | source[3 + sourceOffset] >> 32 - shift);
        target[3 + targetOffset] = (source[3 + sourceOffset] << shift | source[sourceOffset] >> 32 - shift);
        source[sourceOffset] = target[targetOffset];
        source[1 + sourceOffset] = target[1 + targetOffset];
        source[2 + sourceOffset] = target[2 + targetOffset];
        source[3 + sourceOffset] = target[3 + targetOffset];
    }

    /// <summary>
    /// Same rotation as RotateLeft128, but target receives the result with its 64-bit halves
    /// exchanged (rotated words 0,1 land in target 2,3), while source gets the unswapped value so
    /// later cumulative rotations stay correct. SetKey uses this for the decryption layout.
    /// </summary>
    private static void RotateLeft128Swapped(int shift, uint[] source, int sourceOffset, uint[] target, int targetOffset)
    {
        target[2 + targetOffset] = (source[sourceOffset] << shift | source[1 + sourceOffset] >> 32 - shift);
        target[3 + targetOffset] = (source[1 + sourceOffset] << shift | source[2 + sourceOffset] >> 32 - shift);
        target[targetOffset] = (source[2 + sourceOffset] << shift | source[3 + sourceOffset] >> 32 - shift);
        target[1 + targetOffset] = (source[3 + sourceOffset] << shift | source[sourceOffset] >> 32 - shift);
        source[sourceOffset] = target[2 + targetOffset];
        source[1 + sourceOffset] = target[3 + targetOffset];
        source[2 + sourceOffset] = target[targetOffset];
        source[3 + sourceOffset] = target[1 + targetOffset];
    }

    /// <summary>
    /// Rotation for shifts from 33 to 63: a whole-word move followed by shift - 32 bits. For shift
    /// 34, target word 0 is source word 1 shifted left 2 bits with the top 2 bits of word 2. Source
    /// is updated as in RotateLeft128.
    /// </summary>
    private static void RotateLeft128Large(int shift, uint[] source, int sourceOffset, uint[] target, int targetOffset)
    {
        target[targetOffset] = (source[1 + sourceOffset] << shift - 32 | source[2 + sourceOffset] >> 64 - shift);
        target[1 + targetOffset] = (source[2 + sourceOffset] << shift - 32 | source[3 + sourceOffset] >> 64 - shift);
        target[2 + targetOffset] = (source[3 + sourceOffset] << shift - 32 | source[sourceOffset] >> 64 - shift);
        target[3 + targetOffset] = (source[sourceOffset] << shift - 32 | source[1 + sourceOffset] >> 64 - shift);
        source[sourceOffset] = target[targetOffset];
        source[1 + sourceOffset] = target[1 + targetOffset];
        source[2 + sourceOffset] = target[2 + targetOffset];
        source[3 + sourceOffset] = target[3 + targetOffset];
    }

    /// <summary>
    /// Combines the large-shift rotation of RotateLeft128Large with the half exchange of
    /// RotateLeft128Swapped, for decryption keys.
    /// </summary>
    private static void RotateLeft128LargeSwapped(int shift, uint[] source, int sourceOffset, uint[] target, int targetOffset)
    {
        target[2 + targetOffset] = (source[1 + sourceOffset] << shift - 32 | source[2 + sourceOffset] >> 64 - shift);
        target[3 + targetOffset] = (source[2 + sourceOffset] << shift - 32 | source[3 + sourceOffset] >> 64 - shift);
        target[targetOffset] = (source[3 + sourceOffset] << shift - 32 | source[sourceOffset] >> 64 - shift);
        target[1 + targetOffset] = (source[sourceOffset] << shift - 32 | source[1 + sourceOffset] >> 64 - shift);
        source[sourceOffset] = target[2 + targetOffset];
        source[1 + sourceOffset] = target[3 + targetOffset];
        source[2 + sourceOffset] = target[targetOffset];
        source[3 + sourceOffset] = target[1 + targetOffset];
    }

    /// <summary>
    /// Reads four bytes big-endian: bytes 01 02 03 04 give 0x01020304. The caller must supply four
    /// bytes from offset.
    /// </summary>
    private static uint BytesToWord(byte[] data, int offset)
    {
        uint word = 0u;
        for (int i = 0; i < 4; i++)
        {
            word = (word << 8) + (uint)data[i + offset];
        }
        return word;
    }

    /// <summary>
    /// Inverse of BytesToWord: the lowest byte is written last, so 0x01020304 becomes 01 02 03 04.
    /// </summary>
    private static void WordToBytes(uint word, byte[] data, int offset)
    {
        for (int i = 0; i < 4; i++)
        {
            data[3 - i + offset] = (byte)word;
            word >>= 8;
        }
    }

    /// <summary>
    /// Rotates an 8-bit value left by shift (1..7); the cast to byte drops bits pushed above bit 7,
    /// so 0x81 rotated by 1 gives 0x03.
    /// </summary>
    private byte RotateByte(byte value, int shift)
    {
        return (byte)((int)value << shift | (int)(value >> 8 - shift));
    }

    /// <summary>
    /// Table output rotated left one bit.
    /// </summary>
    private uint SBox2(int index)
    {
        return (uint)this.RotateByte(SBox1[index], 1);
    }

    /// <summary>
    /// Table output rotated left seven bits, the same as right by one.
    /// </summary>
    private uint SBox3(int index)
    {
        return (uint)this.RotateByte(SBox1[index], 7);
    }

    /// <summary>
    /// Rotates the index rather than the output before the lookup.
    /// </summary>
    private uint SBox4(int index)
    {
        byte[] table = SBox1;
        return (uint)table[(int)this.RotateByte((byte)index, 1)];
    }

    /// <summary>
    /// Applies two Feistel rounds to the four-word block. Words 0,1 XORed with keys[offset] and
    /// keys[offset+1] pass through the four byte substitutions and a rotate-and-XOR mix, and the
    /// result is XORed into words 2,3; then words 2,3 with keys[offset+2] and keys[offset+3] update
    /// words 0,1 the same way. Halves are never exchanged, so each call leaves them in place and
    /// the final swap happens when the block is written out.
    /// </summary>
    private void FeistelRound(uint[] block, uint[] keys, int offset)
    {
        // Each byte lane of the left word uses a different substitution variant; the right word
        // uses the same four variants in a rotated lane order.
        uint input = block[0] ^ keys[offset];
        uint left = this.SBox4((byte)input);
        left |= this.SBox3((byte)(input >> 8)) << 8;
        left |= this.SBox2((byte)(input >> 16)) << 16;
        left |= (uint)SBox1[(byte)(input >> 24)] << 24;
        uint input2 = block[1] ^ keys[1 + offset];
        uint right = (uint)SBox1[(byte)input2];
        right |= this.SBox4((byte)(input2 >> 8)) << 8;
        right |= this.SBox3((byte)(input2 >> 16)) << 16;
        right |= this.SBox2((byte)(input2 >> 24)) << 24;
        // These rotations and XORs spread each substituted byte across all four output bytes
        // before the result is mixed into the other half.
        right = RotateLeft(right, 8);
        left ^= right;
        right = (RotateLeft(right, 8) ^ left);
        left = (RotateRight(left, 8) ^ right);
        block[2] ^= (RotateLeft(right, 16) ^ left);
        block[3] ^= RotateLeft(left, 8);
        input = (block[2] ^ keys[2 + offset]);
        left = this.SBox4((byte)input);
        left |= this.SBox3((byte)(input >> 8)) << 8;
        left |= this.SBox2((byte)(input >> 16)) << 16;
        left |= (uint)SBox1[(byte)(input >> 24)] << 24;
        input2 = (block[3] ^ keys[3 + offset]);
        right = (uint)SBox1[(byte)input2];
        right |= this.SBox4((byte)(input2 >> 8)) << 8;
        right |= this.SBox3((byte)(input2 >> 16)) << 16;
        right |= this.SBox2((byte)(input2 >> 24)) << 24;
        right = RotateLeft(right, 8);
        left ^= right;
        right = (RotateLeft(right, 8) ^ left);
        left = (RotateRight(left, 8) ^ right);
        block[0] ^= (RotateLeft(right, 16) ^ left);
        block[1] ^= RotateLeft(left, 8);
    }

    /// <summary>
    /// Key-dependent layer between round groups. Words 0,1 get a transform (AND with a key and
    /// rotate by 1 into word 1, then OR with a key into word 0), and words 2,3 get the inverse of
    /// that transform with their own key pair, its steps applied in the opposite order.
    /// </summary>
    private void FunctionLayer(uint[] block, uint[] keys, int offset)
    {
        block[1] ^= RotateLeft(block[0] & keys[offset], 1);
        block[0] ^= (keys[1 + offset] | block[1]);
        block[2] ^= (keys[3 + offset] | block[3]);
        block[3] ^= RotateLeft(keys[2 + offset] & block[2], 1);
    }

    /// <summary>
    /// Expands a 16-, 24- or 32-byte key into subKeys, layerKeys and whiteningKeys. Any other
    /// length throws before a field is written, so a failed re-key leaves the previous schedule in
    /// place.
    /// </summary>
    private void SetKey(bool forEncryption, byte[] key)
    {
        uint[] k = new uint[8];
        uint[] ka = new uint[4];
        uint[] kb = new uint[4];
        uint[] temp = new uint[4];
        // k holds the key as eight big-endian words; k[0..3] is the first 16 bytes and k[4..7] the
        // rest.
        switch (key.Length)
        {
            case 16:
                this.is128BitKey = true;
                k[0] = BytesToWord(key, 0);
                k[1] = BytesToWord(key, 4);
                k[2] = BytesToWord(key, 8);
                k[3] = BytesToWord(key, 12);
                // The right half is zero, so the first XOR below leaves ka equal to the key.
                k[4] = 0u;
                k[5] = 0u;
                k[6] = 0u;
                k[7] = 0u;
                break;
            case 24:
                k[0] = BytesToWord(key, 0);
                k[1] = BytesToWord(key, 4);
                k[2] = BytesToWord(key, 8);
                k[3] = BytesToWord(key, 12);
                k[4] = BytesToWord(key, 16);
                k[5] = BytesToWord(key, 20);
                // For 24-byte keys the last 8 bytes are the bitwise complement of bytes 16..23.
                k[6] = ~k[4];
                k[7] = ~k[5];
                this.is128BitKey = false;
                break;
            case 32:
                k[0] = BytesToWord(key, 0);
                k[1] = BytesToWord(key, 4);
                k[2] = BytesToWord(key, 8);
                k[3] = BytesToWord(key, 12);
                k[4] = BytesToWord(key, 16);
                k[5] = BytesToWord(key, 20);
                k[6] = BytesToWord(key, 24);
                k[7] = BytesToWord(key, 28);
                this.is128BitKey = false;
                break;
            default:
                throw new System.ArgumentException(StringPool.Lookup(-188386542));
        }
        // ka comes from two Feistel rounds with Sigma[0..3] on left XOR right, an XOR with the
        // left half, and two more rounds with Sigma[4..7].
        for (int i = 0; i < 4; i++)
        {
            ka[i] = k[i] ^ k[i + 4];
        }
        this.FeistelRound(ka, Sigma, 0);
        for (int i = 0; i < 4; i++)
        {
            ka[i] ^= k[i];
        }
        this.FeistelRound(ka, Sigma, 4);
        // 16-byte keys draw every key from rotations of k and ka. The order of calls matters
        // because each call advances the stored value in place.
        if (this.is128BitKey)
        {
            if (forEncryption)
            {
                this.whiteningKeys[0] = k[0];
                this.whiteningKeys[1] = k[1];
                this.whiteningKeys[2] = k[2];
                this.whiteningKeys[3] = k[3];
                // These three calls leave k rotated by 15, 45 and 60; only the lower half of the
                // 60-bit rotation is kept, at subKeys[18..19], while ka's 60-bit rotation fills
                // subKeys[16..17].
                RotateLeft128(15, k, 0, this.subKeys, 4);
                RotateLeft128(30, k, 0, this.subKeys, 12);
                RotateLeft128(15, k, 0, temp, 0);
                this.subKeys[18] = temp[2];
                this.subKeys[19] = temp[3];
                // Rotations of k by 77, 94 and 111 give the second layer keys and the last two
                // round-key groups.
                RotateLeft128(17, k, 0, this.layerKeys, 4);
                RotateLeft128(17, k, 0, this.subKeys, 24);
                RotateLeft128(17, k, 0, this.subKeys, 32);
                this.subKeys[0] = ka[0];
                this.subKeys[1] = ka[1];
                this.subKeys[2] = ka[2];
                this.subKeys[3] = ka[3];
                // ka rotated by 15, 30, 45, 60, 94 and 111 fills the remaining slots; the 111-bit
                // rotation becomes the output whitening.
                RotateLeft128(15, ka, 0, this.subKeys, 8);
                RotateLeft128(15, ka, 0, this.layerKeys, 0);
                RotateLeft128(15, ka, 0, temp, 0);
                this.subKeys[16] = temp[0];
                this.subKeys[17] = temp[1];
                RotateLeft128(15, ka, 0, this.subKeys, 20);
                RotateLeft128Large(34, ka, 0, this.subKeys, 28);
                RotateLeft128(17, ka, 0, this.whiteningKeys, 4);
                return;
            }
            // Decryption stores the same values in mirrored slots. The key becomes the output
            // whitening, each round-key group moves to the opposite end of subKeys with halves
            // swapped, and the two layer-key groups exchange places.
            this.whiteningKeys[4] = k[0];
            this.whiteningKeys[5] = k[1];
            this.whiteningKeys[6] = k[2];
            this.whiteningKeys[7] = k[3];
            RotateLeft128Swapped(15, k, 0, this.subKeys, 28);
            RotateLeft128Swapped(30, k, 0, this.subKeys, 20);
            RotateLeft128Swapped(15, k, 0, temp, 0);
            this.subKeys[16] = temp[0];
            this.subKeys[17] = temp[1];
            RotateLeft128Swapped(17, k, 0, this.layerKeys, 0);
            RotateLeft128Swapped(17, k, 0, this.subKeys, 8);
            RotateLeft128Swapped(17, k, 0, this.subKeys, 0);
            // ka goes to the last group with its halves swapped by hand, matching the layout
            // RotateLeft128Swapped produces.
            this.subKeys[34] = ka[0];
            this.subKeys[35] = ka[1];
            this.subKeys[32] = ka[2];
            this.subKeys[33] = ka[3];
            RotateLeft128Swapped(15, ka, 0, this.subKeys, 24);
            RotateLeft128Swapped(15, ka, 0, this.layerKeys, 4);
            RotateLeft128Swapped(15, ka, 0, temp, 0);
            this.subKeys[18] = temp[2];
            this.subKeys[19] = temp[3];
            RotateLeft128Swapped(15, ka, 0, this.subKeys, 12);
            RotateLeft128LargeSwapped(34, ka, 0, this.subKeys, 4);
            // The unswapped 111-bit rotation becomes the input whitening, the value encryption
            // applies on output.
            RotateLeft128(17, ka, 0, this.whiteningKeys, 0);
            return;
        }
        // Larger keys add kb, made from ka XOR the right half and two rounds with Sigma[8..11].
        for (int i = 0; i < 4; i++)
        {
            kb[i] = ka[i] ^ k[i + 4];
        }
        this.FeistelRound(kb, Sigma, 8);
        if (forEncryption)
        {
            this.whiteningKeys[0] = k[0];
            this.whiteningKeys[1] = k[1];
            this.whiteningKeys[2] = k[2];
            this.whiteningKeys[3] = k[3];
            // Round keys come from rotations of the left half, the right half (k at offset 4), ka
            // and kb. The calls on each source run in increasing cumulative rotation; the left
            // half goes 45, 60, 77 and 111.
            RotateLeft128Large(45, k, 0, this.subKeys, 16);
            RotateLeft128(15, k, 0, this.layerKeys, 4);
            RotateLeft128(17, k, 0, this.subKeys, 32);
            RotateLeft128Large(34, k, 0, this.subKeys, 44);
            RotateLeft128(15, k, 4, this.subKeys, 4);
            RotateLeft128(15, k, 4, this.layerKeys, 0);
            RotateLeft128(30, k, 4, this.subKeys, 24);
            RotateLeft128Large(34, k, 4, this.subKeys, 36);
            RotateLeft128(15, ka, 0, this.subKeys, 8);
            RotateLeft128(30, ka, 0, this.subKeys, 20);
            // ka, already rotated by 45, shifted by a further whole word (77 in total) is copied
            // directly into layerKeys[8..11]. ka itself is not updated, so the next call continues
            // from 45 and reaches 94.
            this.layerKeys[8] = ka[1];
            this.layerKeys[9] = ka[2];
            this.layerKeys[10] = ka[3];
            this.layerKeys[11] = ka[0];
            RotateLeft128Large(49, ka, 0, this.subKeys, 40);
            // kb itself, then kb rotated by 30, 60 and 111, complete the schedule; the 111-bit
            // rotation is the output whitening.
            this.subKeys[0] = kb[0];
            this.subKeys[1] = kb[1];
            this.subKeys[2] = kb[2];
            this.subKeys[3] = kb[3];
            RotateLeft128(30, kb, 0, this.subKeys, 12);
            RotateLeft128(30, kb, 0, this.subKeys, 28);
            RotateLeft128Large(51, kb, 0, this.whiteningKeys, 4);
            return;
        }
        // Mirrored layout for decryption: the 48-word round-key table is reversed in groups of
        // four with halves swapped, layer-key groups 0 and 8 exchange places, and the whitening
        // halves trade roles.
        this.whiteningKeys[4] = k[0];
        this.whiteningKeys[5] = k[1];
        this.whiteningKeys[6] = k[2];
        this.whiteningKeys[7] = k[3];
        RotateLeft128LargeSwapped(45, k, 0, this.subKeys, 28);
        RotateLeft128Swapped(15, k, 0, this.layerKeys, 4);
        RotateLeft128Swapped(17, k, 0, this.subKeys, 12);
        RotateLeft128LargeSwapped(34, k, 0, this.subKeys, 0);
        RotateLeft128Swapped(15, k, 4, this.subKeys, 40);
        RotateLeft128Swapped(15, k, 4, this.layerKeys, 8);
        RotateLeft128Swapped(30, k, 4, this.subKeys, 20);
        RotateLeft128LargeSwapped(34, k, 4, this.subKeys, 8);
        RotateLeft128Swapped(15, ka, 0, this.subKeys, 36);
        RotateLeft128Swapped(30, ka, 0, this.subKeys, 24);
        // The whole-word shift of ka, with halves swapped by hand, goes into layerKeys[0..3],
        // mirroring layerKeys[8..11] for encryption.
        this.layerKeys[2] = ka[1];
        this.layerKeys[3] = ka[2];
        this.layerKeys[0] = ka[3];
        this.layerKeys[1] = ka[0];
        RotateLeft128LargeSwapped(49, ka, 0, this.subKeys, 4);
        this.subKeys[46] = kb[0];
        this.subKeys[47] = kb[1];
        this.subKeys[44] = kb[2];
        this.subKeys[45] = kb[3];
        RotateLeft128Swapped(30, kb, 0, this.subKeys, 32);
        RotateLeft128Swapped(30, kb, 0, this.subKeys, 16);
        RotateLeft128Large(51, kb, 0, this.whiteningKeys, 0);
    }

    /// <summary>
    /// Transforms one block under a 16-byte key: input whitening, three groups of three
    /// FeistelRound calls (18 rounds) separated by two FunctionLayer calls, output whitening, then
    /// output with the halves swapped.
    /// </summary>
    private int ProcessBlock128(byte[] input, int inputOffset, byte[] output, int outputOffset)
    {
        for (int i = 0; i < 4; i++)
        {
            this.state[i] = BytesToWord(input, inputOffset + i * 4);
            this.state[i] ^= this.whiteningKeys[i];
        }
        this.FeistelRound(this.state, this.subKeys, 0);
        this.FeistelRound(this.state, this.subKeys, 4);
        this.FeistelRound(this.state, this.subKeys, 8);
        this.FunctionLayer(this.state, this.layerKeys, 0);
        this.FeistelRound(this.state, this.subKeys, 12);
        this.FeistelRound(this.state, this.subKeys, 16);
        this.FeistelRound(this.state, this.subKeys, 20);
        this.FunctionLayer(this.state, this.layerKeys, 4);
        this.FeistelRound(this.state, this.subKeys, 24);
        this.FeistelRound(this.state, this.subKeys, 28);
        this.FeistelRound(this.state, this.subKeys, 32);
        // The final half swap is folded in here: words 2,3 come first, both in the whitening and
        // in the written bytes.
        this.state[2] ^= this.whiteningKeys[4];
        this.state[3] ^= this.whiteningKeys[5];
        this.state[0] ^= this.whiteningKeys[6];
        this.state[1] ^= this.whiteningKeys[7];
        WordToBytes(this.state[2], output, outputOffset);
        WordToBytes(this.state[3], output, outputOffset + 4);
        WordToBytes(this.state[0], output, outputOffset + 8);
        WordToBytes(this.state[1], output, outputOffset + 12);
        return 16;
    }

    /// <summary>
    /// Same as ProcessBlock128 with a fourth round group and a third layer, giving 24 rounds over
    /// subKeys[0..47] and layerKeys[0..11].
    /// </summary>
    private int ProcessBlockLarge(byte[] input, int inputOffset, byte[] output, int outputOffset)
    {
        for (int i = 0; i < 4; i++)
        {
            this.state[i] = BytesToWord(input, inputOffset + i * 4);
            this.state[i] ^= this.whiteningKeys[i];
        }
        this.FeistelRound(this.state, this.subKeys, 0);
        this.FeistelRound(this.state, this.subKeys, 4);
        this.FeistelRound(this.state, this.subKeys, 8);
        this.FunctionLayer(this.state, this.layerKeys, 0);
        this.FeistelRound(this.state, this.subKeys, 12);
        this.FeistelRound(this.state, this.subKeys, 16);
        this.FeistelRound(this.state, this.subKeys, 20);
        this.FunctionLayer(this.state, this.layerKeys, 4);
        this.FeistelRound(this.state, this.subKeys, 24);
        this.FeistelRound(this.state, this.subKeys, 28);
        this.FeistelRound(this.state, this.subKeys, 32);
        this.FunctionLayer(this.state, this.layerKeys, 8);
        this.FeistelRound(this.state, this.subKeys, 36);
        this.FeistelRound(this.state, this.subKeys, 40);
        this.FeistelRound(this.state, this.subKeys, 44);
        this.state[2] ^= this.whiteningKeys[4];
        this.state[3] ^= this.whiteningKeys[5];
        this.state[0] ^= this.whiteningKeys[6];
        this.state[1] ^= this.whiteningKeys[7];
        WordToBytes(this.state[2], output, outputOffset);
        WordToBytes(this.state[3], output, outputOffset + 4);
        WordToBytes(this.state[0], output, outputOffset + 8);
        WordToBytes(this.state[1], output, outputOffset + 12);
        return 16;
    }

    public string GetText()
    {
        return StringPool.Lookup(-188292008);
    }

    /// <summary>
    /// Always false; the transform has no end state.
    /// </summary>
    public bool IsDone()
    {
        return false;
    }

    /// <summary>
    /// Constant 16, the number of bytes each TransformBlock call reads and writes.
    /// </summary>
    public int GetPosition()
    {
        return 16;
    }

    /// <summary>
    /// Accepts only KeyBytes; the key length then sets the round count and the direction flag sets
    /// the key layout. Calling it again re-keys the instance.
    /// </summary>
    public void Initialize(bool forEncryption, CipherParameters parameters)
    {
        if (!(parameters is KeyBytes))
        {
            throw new System.ArgumentException(StringPool.Lookup(-188386363));
        }
        this.SetKey(forEncryption, ((KeyBytes)parameters).GetKey());
        this.initialised = true;
    }

    /// <summary>
    /// Transforms exactly 16 bytes from input at inputOffset into output at outputOffset and
    /// returns 16, in the direction fixed by Initialize. Both buffer lengths are checked before any
    /// byte is read.
    /// </summary>
    public int TransformBlock(byte[] input, int inputOffset, byte[] output, int outputOffset)
    {
        if (!this.initialised)
        {
            throw new System.InvalidOperationException(StringPool.Lookup(-188386388));
        }
        ArgumentGuard.CheckInputLength(input, inputOffset, 16, StringPool.Lookup(-188386451));
        ArgumentGuard.CheckOutputLength(output, outputOffset, 16, StringPool.Lookup(-188389629));
        if (this.is128BitKey)
        {
            return this.ProcessBlock128(input, inputOffset, output, outputOffset);
        }
        return this.ProcessBlockLarge(input, inputOffset, output, outputOffset);
    }

    /// <summary>
    /// Nothing to clear: blocks are independent, and the key schedule stays until the next
    /// Initialize.
    /// </summary>
    public void Reset()
    {
    }
}
