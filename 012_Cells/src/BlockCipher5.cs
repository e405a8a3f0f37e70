/*
 * Encrypts or decrypts single 16-byte blocks with a keyed Feistel network over four 32-bit words.
 * Initialize passes the key bytes to SetKey, which derives intermediate 128-bit values from the
 * key and the Sigma words. SetKey then fills whiteningKeys, subkeys and layerKeys in encryption or
 * decryption order. TransformBlock afterwards runs ProcessBlock128 for 16-byte keys or
 * ProcessBlock192Or256 for 24- and 32-byte keys. Both share the table-driven round helper and the
 * per-instance state buffer. Decryption runs the same round sequence as encryption; only the key
 * schedule is laid out in reverse with halves swapped.
 */
using System;

internal sealed class BlockCipher5 : IStreamTransform {
    /// <summary>
    /// Set only after SetKey returns; TransformBlock throws until then.
    /// </summary>
    private bool initialized;

    /// <summary>
    /// Chooses between the 18-round path with two FlLayer calls and the 24-round path with three.
    /// </summary>
    private bool is128BitKey;

    /// <summary>
    /// Holds four words per FeistelRounds call, which is two rounds. 128-bit keys fill indexes 0 to
    /// 35 and longer keys fill 0 to 47.
    /// </summary>
    private uint[] subkeys;

    /// <summary>
    /// Words 0 to 3 are XORed into the input block and words 4 to 7 into the output block.
    /// </summary>
    private uint[] whiteningKeys;

    /// <summary>
    /// Holds four words per FlLayer call: 128-bit keys use 8 words and longer keys use all 12.
    /// </summary>
    private uint[] layerKeys;

    /// <summary>
    /// Scratch space for the block being processed; each block overwrites it first, so nothing
    /// carries over between calls.
    /// </summary>
    private uint[] state;

    /// <summary>
    /// SetKey reads this in four-word groups at offsets 0, 4 and 8, so it needs at least 12 words.
    /// </summary>
    private static readonly uint[] Sigma;

    /// <summary>
    /// The four tables are indexed by a byte and yield a whole word; FeistelRounds XORs four
    /// lookups to mix one input word.
    /// </summary>
    private static readonly uint[] SBox1;

    private static readonly uint[] SBox2;

    private static readonly uint[] SBox3;

    private static readonly uint[] SBox4;

    public BlockCipher5() {
        subkeys = new uint[96];

        whiteningKeys = new uint[8];

        layerKeys = new uint[12];

        state = new uint[4];
    }

    private static uint RotateRight(uint value, int count) {
        // The two shifted parts share no bits, so + gives the same result as |. Example:
        // RotateRight(0x00000001, 8) = 0x01000000.
        return (value >> count) + (value << 32 - count);
    }

    /// <summary>
    /// Only called with count 1 from FlLayer, where 0x80000001 becomes 0x00000003.
    /// </summary>
    private static uint RotateLeft(uint value, int count) {
        return (value << count) + (value >> 32 - count);
    }

    /// <summary>
    /// Treats the four source words as one 128-bit big-endian value (word 0 most significant) and
    /// rotates it left by count, which must be 1 to 31. The result goes to target and is also
    /// written back to source, so calls accumulate: 15 and then 30 leaves the second target rotated
    /// by 45.
    /// </summary>
    private static void RotateKeyLeft(int count, uint[] source, int sourceOffset, uint[] target, int targetOffset) {
        target[targetOffset] = source[sourceOffset] << count | source[sourceOffset + 1] >> 32 - count;
        target[1 + targetOffset] = source[1 + sourceOffset] << count | source[2 + sourceOffset] >> 32 - count;
        target[2 + targetOffset] = source[2 + sourceOffset] << count | source[3 + sourceOffset] >> 32 - count;
        target[3 + targetOffset] = source[3 + sourceOffset] << count | source[sourceOffset] >> 32 - count;
        source[sourceOffset] = target[targetOffset];
        source[1 + sourceOffset] = target[1 + targetOffset];
        source[2 + sourceOffset] = target[2 + targetOffset];
        source[3 + sourceOffset] = target[3 + targetOffset];
    }

    /// <summary>
    /// Does the same rotation and write-back as RotateKeyLeft, but the 64-bit halves land swapped
    /// in target. The high words go to offsets 2 and 3 and the low words to 0 and 1, which is the
    /// layout the decryption schedule needs.
    /// </summary>
    private static void DecRotateKeyLeft(int count, uint[] source, int sourceOffset, uint[] target, int targetOffset) {
        target[2 + targetOffset] = source[sourceOffset] << count | source[1 + sourceOffset] >> 32 - count;
        target[3 + targetOffset] = source[1 + sourceOffset] << count | source[2 + sourceOffset] >> 32 - count;
        target[targetOffset] = source[2 + sourceOffset] << count | source[3 + sourceOffset] >> 32 - count;
        target[1 + targetOffset] = source[3 + sourceOffset] << count | source[sourceOffset] >> 32 - count;
        source[sourceOffset] = target[2 + targetOffset];
        source[1 + sourceOffset] = target[3 + targetOffset];
        source[2 + sourceOffset] = target[targetOffset];
        source[3 + sourceOffset] = target[1 + targetOffset];
    }

    /// <summary>
    /// Rotates by 33 to 63 bits by moving whole words one place and then shifting by count - 32.
    /// Example: with count 34, target word 0 is source word 1 shifted left 2, ORed with source word
    /// 2 shifted right 30. Source is updated too, so rotations keep accumulating.
    /// </summary>
    private static void RotateKeyLeftOver32(int count, uint[] source, int sourceOffset, uint[] target, int targetOffset) {
        target[targetOffset] = source[1 + sourceOffset] << count - 32 | source[2 + sourceOffset] >> 64 - count;
        target[1 + targetOffset] = source[2 + sourceOffset] << count - 32 | source[3 + sourceOffset] >> 64 - count;
        target[2 + targetOffset] = source[3 + sourceOffset] << count - 32 | source[sourceOffset] >> 64 - count;
        target[3 + targetOffset] = source[sourceOffset] << count - 32 | source[1 + sourceOffset] >> 64 - count;
        source[sourceOffset] = target[targetOffset];
        source[1 + sourceOffset] = target[1 + targetOffset];
        source[2 + sourceOffset] = target[2 + targetOffset];
        source[3 + sourceOffset] = target[3 + targetOffset];
    }

    /// <summary>
    /// Over-32 rotation with the halves swapped in target, as in DecRotateKeyLeft; source still
    /// receives the plain rotated value.
    /// </summary>
    private static void DecRotateKeyLeftOver32(int count, uint[] source, int sourceOffset, uint[] target, int targetOffset) {
        target[2 + targetOffset] = source[1 + sourceOffset] << count - 32 | source[2 + sourceOffset] >> 64 - count;
        target[3 + targetOffset] = source[2 + sourceOffset] << count - 32 | source[3 + sourceOffset] >> 64 - count;
        target[targetOffset] = source[3 + sourceOffset] << count - 32 | source[sourceOffset] >> 64 - count;
        target[1 + targetOffset] = source[sourceOffset] << count - 32 | source[1 + sourceOffset] >> 64 - count;
        source[sourceOffset] = target[2 + targetOffset];
        source[1 + sourceOffset] = target[3 + targetOffset];
        source[2 + sourceOffset] = target[targetOffset];
        source[3 + sourceOffset] = target[1 + targetOffset];
    }

    /// <summary>
    /// Reads four bytes big-endian, so bytes 01 02 03 04 give 0x01020304. The caller must keep
    /// offset + 3 in range.
    /// </summary>
    private static uint BytesToWord(byte[] source, int offset) {
        uint word = 0;

        for (int i = 0; i < 4; i++) {
            word = (word << 8) + source[i + offset];
        }

        return word;
    }

    /// <summary>
    /// Inverse of BytesToWord: the lowest byte is written last, so 0x01020304 becomes 01 02 03 04.
    /// </summary>
    private static void WordToBytes(uint word, byte[] target, int offset) {
        int i;

        for (i = 0; i < 4; i++) {
            target[3 - i + offset] = (byte)word;
            word >>= 8;
        }
    }

    /// <summary>
    /// Runs two rounds with the four key words at offset. The first round XORs key words into the
    /// left pair and passes each byte through the tables, giving v and x. It XORs v^x into the
    /// right pair, and the second right word also gets v rotated right by 8. The second round does
    /// the same with the halves' roles reversed, so no words need swapping.
    /// </summary>
    private static void FeistelRounds(uint[] block, uint[] keys, int offset) {
        uint g, t, v, x;

        g = block[0] ^ keys[offset];
        v = SBox2[(byte)g];
        v ^= SBox4[(byte)(g >> 8)];
        v ^= SBox3[(byte)(g >> 16)];
        v ^= SBox1[(byte)(g >> 24)];
        t = block[1] ^ keys[1 + offset];
        x = SBox1[(byte)t];
        x ^= SBox2[(byte)(t >> 8)];
        x ^= SBox4[(byte)(t >> 16)];
        x ^= SBox3[(byte)(t >> 24)];
        block[2] ^= v ^ x;
        block[3] ^= v ^ x ^ RotateRight(v, 8);
        g = block[2] ^ keys[2 + offset];
        v = SBox2[(byte)g];
        v ^= SBox4[(byte)(g >> 8)];
        v ^= SBox3[(byte)(g >> 16)];
        v ^= SBox1[(byte)(g >> 24)];
        t = block[3] ^ keys[3 + offset];
        x = SBox1[(byte)t];
        x ^= SBox2[(byte)(t >> 8)];
        x ^= SBox4[(byte)(t >> 16)];
        x ^= SBox3[(byte)(t >> 24)];
        block[0] ^= v ^ x;
        block[1] ^= v ^ x ^ RotateRight(v, 8);
    }

    /// <summary>
    /// The left pair gets an AND-rotate step followed by an OR step. The right pair gets the same
    /// two steps in reverse order, which is the inverse of that left-pair step for its own key
    /// pair.
    /// </summary>
    private static void FlLayer(uint[] block, uint[] keys, int offset) {
        block[1] ^= RotateLeft(block[0] & keys[offset], 1);

        block[0] ^= keys[1 + offset] | block[1];
        block[2] ^= keys[3 + offset] | block[3];
        block[3] ^= RotateLeft(keys[2 + offset] & block[2], 1);
    }

    /// <summary>
    /// Any length other than 16, 24 or 32 throws before a field is written, so a previously loaded
    /// key stays in place. The order of the rotation calls below matters: each call advances its
    /// source array, so moving or removing one shifts every later key.
    /// </summary>
    private void SetKey(bool forEncryption, byte[] key) {
        uint[] k = new uint[8];
        uint[] ka = new uint[4];
        uint[] kb = new uint[4];
        uint[] temp = new uint[4];

        switch (key.Length) {
            case 16:
                is128BitKey = true;
                k[0] = BytesToWord(key, 0);
                k[1] = BytesToWord(key, 4);
                k[2] = BytesToWord(key, 8);
                k[3] = BytesToWord(key, 12);
                // With a zero right half, ka below comes from the left key half alone.
                k[4] = 0;
                k[5] = 0;
                k[6] = 0;
                k[7] = 0;
                break;
            case 24:
                k[0] = BytesToWord(key, 0);
                k[1] = BytesToWord(key, 4);
                k[2] = BytesToWord(key, 8);
                k[3] = BytesToWord(key, 12);
                k[4] = BytesToWord(key, 16);
                k[5] = BytesToWord(key, 20);
                // For 24-byte keys, the missing last two words are the complements of words 4 and
                // 5.
                k[6] = ~k[4];
                k[7] = ~k[5];
                is128BitKey = false;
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
                is128BitKey = false;
                break;
            default:
                throw new System.ArgumentException(StringPool.Lookup(-188386542));
        }

        // ka is the two key halves XORed, then two rounds with Sigma 0 to 3, then the left half
        // XORed back in, then two rounds with Sigma 4 to 7.
        for (int i = 0; i < 4; i++) {
            ka[i] = k[i] ^ k[i + 4];
        }
        FeistelRounds(ka, Sigma, 0);
        for (int i = 0; i < 4; i++) {
            ka[i] ^= k[i];
        }
        FeistelRounds(ka, Sigma, 4);

        if (is128BitKey) {
            if (forEncryption) {
                whiteningKeys[0] = k[0];
                whiteningKeys[1] = k[1];
                whiteningKeys[2] = k[2];
                whiteningKeys[3] = k[3];
                // The rotations of k accumulate: 15 goes to subkeys 4, 45 to subkeys 12, and 60 to
                // temp with only its low half kept at 18 and 19. After that, 77 goes to layerKeys
                // 4, 94 to subkeys 24 and 111 to subkeys 32.
                RotateKeyLeft(15, k, 0, subkeys, 4);
                RotateKeyLeft(30, k, 0, subkeys, 12);
                RotateKeyLeft(15, k, 0, temp, 0);
                subkeys[18] = temp[2];
                subkeys[19] = temp[3];
                RotateKeyLeft(17, k, 0, layerKeys, 4);
                RotateKeyLeft(17, k, 0, subkeys, 24);
                RotateKeyLeft(17, k, 0, subkeys, 32);
                // ka follows the same pattern: unrotated at 0, 15 at 8, 30 at layerKeys 0, and 45
                // with only its high half at 16 and 17. Then 60 goes to 20, 94 to 28 via the
                // over-32 rotation, and 111 to whiteningKeys 4.
                subkeys[0] = ka[0];
                subkeys[1] = ka[1];
                subkeys[2] = ka[2];
                subkeys[3] = ka[3];
                RotateKeyLeft(15, ka, 0, subkeys, 8);
                RotateKeyLeft(15, ka, 0, layerKeys, 0);
                RotateKeyLeft(15, ka, 0, temp, 0);
                subkeys[16] = temp[0];
                subkeys[17] = temp[1];
                RotateKeyLeft(15, ka, 0, subkeys, 20);
                RotateKeyLeftOver32(34, ka, 0, subkeys, 28);
                RotateKeyLeft(17, ka, 0, whiteningKeys, 4);
                return;
            }

            // Decryption puts each encryption value at offset 32 - o with halves swapped, and
            // layerKeys groups 0 and 4 trade places. For example, k rotated by 15 lands at 28
            // instead of 4, so the unchanged round order applies the subkeys in reverse.
            whiteningKeys[4] = k[0];
            whiteningKeys[5] = k[1];
            whiteningKeys[6] = k[2];
            whiteningKeys[7] = k[3];
            DecRotateKeyLeft(15, k, 0, subkeys, 28);
            DecRotateKeyLeft(30, k, 0, subkeys, 20);
            DecRotateKeyLeft(15, k, 0, temp, 0);
            subkeys[16] = temp[0];
            subkeys[17] = temp[1];
            DecRotateKeyLeft(17, k, 0, layerKeys, 0);
            DecRotateKeyLeft(17, k, 0, subkeys, 8);
            DecRotateKeyLeft(17, k, 0, subkeys, 0);
            // Unrotated ka with its halves swapped goes to the last pair of rounds.
            subkeys[34] = ka[0];
            subkeys[35] = ka[1];
            subkeys[32] = ka[2];
            subkeys[33] = ka[3];
            DecRotateKeyLeft(15, ka, 0, subkeys, 24);
            DecRotateKeyLeft(15, ka, 0, layerKeys, 4);
            DecRotateKeyLeft(15, ka, 0, temp, 0);
            subkeys[18] = temp[2];
            subkeys[19] = temp[3];
            DecRotateKeyLeft(15, ka, 0, subkeys, 12);
            DecRotateKeyLeftOver32(34, ka, 0, subkeys, 4);
            // Normal word order is kept here because encryption wrote its output with halves
            // swapped. Ciphertext word 0 therefore already carries whiteningKeys[4], which this
            // call places at whiteningKeys[0].
            RotateKeyLeft(17, ka, 0, whiteningKeys, 0);
            return;
        }

        // Longer keys also use kb: ka XORed with the right key half, then two rounds with Sigma 8
        // to 11.
        for (int i = 0; i < 4; i++) {
            kb[i] = ka[i] ^ k[i + 4];
        }
        FeistelRounds(kb, Sigma, 8);

        if (forEncryption) {
            whiteningKeys[0] = k[0];
            whiteningKeys[1] = k[1];
            whiteningKeys[2] = k[2];
            whiteningKeys[3] = k[3];
            // The left half of k reaches 45 at subkeys 16, then 60 at layerKeys 4, 77 at subkeys
            // 32 and 111 at subkeys 44. The right half gets 15, 30, 60 and 94; ka gets 15, 45, 77
            // and 94; kb gets 0, 30, 60 and 111.
            RotateKeyLeftOver32(45, k, 0, subkeys, 16);
            RotateKeyLeft(15, k, 0, layerKeys, 4);
            RotateKeyLeft(17, k, 0, subkeys, 32);
            RotateKeyLeftOver32(34, k, 0, subkeys, 44);
            RotateKeyLeft(15, k, 4, subkeys, 4);
            RotateKeyLeft(15, k, 4, layerKeys, 0);
            RotateKeyLeft(30, k, 4, subkeys, 24);
            RotateKeyLeftOver32(34, k, 4, subkeys, 36);
            RotateKeyLeft(15, ka, 0, subkeys, 8);
            RotateKeyLeft(30, ka, 0, subkeys, 20);
            // Copying the words shifted by one gives ka rotated a further 32 bits (77 in total)
            // without updating ka, so the next call continues from 45.
            layerKeys[8] = ka[1];
            layerKeys[9] = ka[2];
            layerKeys[10] = ka[3];
            layerKeys[11] = ka[0];
            RotateKeyLeftOver32(49, ka, 0, subkeys, 40);
            subkeys[0] = kb[0];
            subkeys[1] = kb[1];
            subkeys[2] = kb[2];
            subkeys[3] = kb[3];
            RotateKeyLeft(30, kb, 0, subkeys, 12);
            RotateKeyLeft(30, kb, 0, subkeys, 28);
            RotateKeyLeftOver32(51, kb, 0, whiteningKeys, 4);
            return;
        }

        // Mirrors the 48-word encryption layout: offset o moves to 44 - o with halves swapped, and
        // layerKeys groups 0 and 8 trade places.
        whiteningKeys[4] = k[0];
        whiteningKeys[5] = k[1];
        whiteningKeys[6] = k[2];
        whiteningKeys[7] = k[3];
        DecRotateKeyLeftOver32(45, k, 0, subkeys, 28);
        DecRotateKeyLeft(15, k, 0, layerKeys, 4);
        DecRotateKeyLeft(17, k, 0, subkeys, 12);
        DecRotateKeyLeftOver32(34, k, 0, subkeys, 0);
        DecRotateKeyLeft(15, k, 4, subkeys, 40);
        DecRotateKeyLeft(15, k, 4, layerKeys, 8);
        DecRotateKeyLeft(30, k, 4, subkeys, 20);
        DecRotateKeyLeftOver32(34, k, 4, subkeys, 8);
        DecRotateKeyLeft(15, ka, 0, subkeys, 36);
        DecRotateKeyLeft(30, ka, 0, subkeys, 24);
        // The same 32-bit word shift as for encryption, with the halves swapped.
        layerKeys[2] = ka[1];
        layerKeys[3] = ka[2];
        layerKeys[0] = ka[3];
        layerKeys[1] = ka[0];
        DecRotateKeyLeftOver32(49, ka, 0, subkeys, 4);
        subkeys[46] = kb[0];
        subkeys[47] = kb[1];
        subkeys[44] = kb[2];
        subkeys[45] = kb[3];
        DecRotateKeyLeft(30, kb, 0, subkeys, 32);
        DecRotateKeyLeft(30, kb, 0, subkeys, 16);
        // Normal word order is kept for the same reason as for 128-bit keys: the ciphertext
        // already has its halves swapped.
        RotateKeyLeftOver32(51, kb, 0, whiteningKeys, 0);
    }

    /// <summary>
    /// Nine FeistelRounds calls make 18 rounds, with FlLayer after rounds 6 and 12. The output
    /// whitening is applied and the right half is written before the left. Returns the 16 bytes
    /// written.
    /// </summary>
    private int ProcessBlock128(byte[] input, int inOff, byte[] output, int outOff) {
        for (int r = 0; r < 4; r++) {
            state[r] = BytesToWord(input, inOff + r * 4);
            state[r] ^= whiteningKeys[r];
        }

        FeistelRounds(state, subkeys, 0);
        FeistelRounds(state, subkeys, 4);
        FeistelRounds(state, subkeys, 8);
        FlLayer(state, layerKeys, 0);
        FeistelRounds(state, subkeys, 12);
        FeistelRounds(state, subkeys, 16);
        FeistelRounds(state, subkeys, 20);
        FlLayer(state, layerKeys, 4);
        FeistelRounds(state, subkeys, 24);
        FeistelRounds(state, subkeys, 28);
        FeistelRounds(state, subkeys, 32);
        state[2] ^= whiteningKeys[4];
        state[3] ^= whiteningKeys[5];
        state[0] ^= whiteningKeys[6];
        state[1] ^= whiteningKeys[7];
        WordToBytes(state[2], output, outOff);
        WordToBytes(state[3], output, outOff + 4);
        WordToBytes(state[0], output, outOff + 8);
        WordToBytes(state[1], output, outOff + 12);

        return 16;
    }

    /// <summary>
    /// Twelve calls make 24 rounds, with a third FlLayer after round 18, using subkeys up to 47 and
    /// layerKeys up to 11.
    /// </summary>
    private int ProcessBlock192Or256(byte[] input, int inOff, byte[] output, int outOff) {
        for (int r = 0; r < 4; r++) {
            state[r] = BytesToWord(input, inOff + r * 4);
            state[r] ^= whiteningKeys[r];
        }

        FeistelRounds(state, subkeys, 0);
        FeistelRounds(state, subkeys, 4);
        FeistelRounds(state, subkeys, 8);
        FlLayer(state, layerKeys, 0);
        FeistelRounds(state, subkeys, 12);
        FeistelRounds(state, subkeys, 16);
        FeistelRounds(state, subkeys, 20);
        FlLayer(state, layerKeys, 4);
        FeistelRounds(state, subkeys, 24);

        FeistelRounds(state, subkeys, 28);
        FeistelRounds(state, subkeys, 32);
        FlLayer(state, layerKeys, 8);

        FeistelRounds(state, subkeys, 36);
        FeistelRounds(state, subkeys, 40);
        FeistelRounds(state, subkeys, 44);
        state[2] ^= whiteningKeys[4];
        state[3] ^= whiteningKeys[5];
        state[0] ^= whiteningKeys[6];
        state[1] ^= whiteningKeys[7];
        WordToBytes(state[2], output, outOff);
        WordToBytes(state[3], output, outOff + 4);
        WordToBytes(state[0], output, outOff + 8);
        WordToBytes(state[1], output, outOff + 12);

        return 16;
    }

    /// <summary>
    /// Only KeyBytes is accepted; any other type throws before the key is touched.
    /// </summary>
    public void Initialize(bool forEncryption, CipherParameters parameters) {
        if (!(parameters is KeyBytes)) {
            throw new System.ArgumentException(StringPool.Lookup(-188386363));
        }

        this.SetKey(forEncryption, ((KeyBytes)parameters).GetKey());

        initialized = true;
    }

    public string GetText() {
        return StringPool.Lookup(-188292008);
    }

    public bool IsDone() {
        return false;
    }

    /// <summary>
    /// Returns the constant 16, the same block size TransformBlock checks for.
    /// </summary>
    public int GetPosition() {
        return 0x10;
    }

    /// <summary>
    /// Both buffers are checked for 16 bytes at their offsets before anything is read or written.
    /// Encryption and decryption take the same path; the key schedule decides the direction.
    /// </summary>
    public int TransformBlock(byte[] input, int inOff, byte[] output, int outOff) {
        if (!initialized) {
            throw new System.InvalidOperationException(StringPool.Lookup(-188386388));
        }

        ArgumentGuard.CheckInputLength(input, inOff, 0x10, StringPool.Lookup(-188386451));
        ArgumentGuard.CheckOutputLength(output, outOff, 0x10, StringPool.Lookup(-188389629));

        if (is128BitKey) {
            return this.ProcessBlock128(input, inOff, output, outOff);
        }

        return this.ProcessBlock192Or256(input, inOff, output, outOff);
    }

    /// <summary>
    /// The key schedule stays loaded, and each block rewrites state, so there is nothing to clear.
    /// </summary>
    public void Reset() {
    }
}
