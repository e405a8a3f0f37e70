/// <summary>
/// Derives a key of the requested length in scrypt form. A SHA-256 PBKDF2 pass expands the password
/// and salt into parallelism lanes of 128*blockSize bytes, and SMix mixes each lane in place, with
/// cost as the number of stored blocks. A second PBKDF2 pass then uses the mixed bytes as salt.
/// DeriveKey checks every parameter before any work starts, and intermediate buffers are zeroed in
/// finally blocks.
/// </summary>
internal sealed class ScryptKernel {
    public static byte[] DeriveKey(byte[] password, byte[] salt, int cost, int blockSize, int parallelism, int length) {
        if (password == null) throw new System.ArgumentNullException(StringPool.Lookup(-188395310));
        if (salt == null) throw new System.ArgumentNullException(StringPool.Lookup(-188395335));
        if ((cost <= 1) || !IsPowerOfTwo(cost))
            throw new System.ArgumentException(StringPool.Lookup(-188395362));
        if ((blockSize == 1) && (cost >= 65536))
            throw new System.ArgumentException(StringPool.Lookup(-188394667));
        if (blockSize < 1) throw new System.ArgumentException(StringPool.Lookup(-188394747));
        // This bounds parallelism so that parallelism*128*blockSize*8 fits in an int; with
        // blockSize 8 the limit is 2147483647/8192 = 262143.
        int num = System.Int32.MaxValue / (128 * blockSize * 8);
        if (parallelism < 1 || parallelism > num)
            throw new System.ArgumentException(StringPool.Lookup(-188394524) + num.ToString() + StringPool.Lookup(-188394531) + blockSize.ToString() + StringPool.Lookup(-187749573));
        if (length < 1) throw new System.ArgumentException(StringPool.Lookup(-188394561));
        return DeriveCore(password, salt, cost, blockSize, parallelism, length);
    }
    private static byte[] DeriveCore(byte[] password, byte[] salt, int cost, int blockSize, int parallelism, int length) {
        int blockBytes = blockSize * 128
            ;
        byte[] bytes = SinglePassPbkdf2(password, salt, parallelism * blockBytes);
        uint[] words = null;
        try {
            int num = bytes.Length >> 2;
            words = new uint[num];
            ArrayUtil.bgrb(bytes, 0, words);
            // Each lane spans blockBytes/4 = 32*blockSize words, so the loop moves one lane
            // forward per SMix call.
            int num2 = blockBytes >> 2;
            for (int i = 0; i < num; i += num2) {
                SMix(words, i, cost, blockSize);
            }
            ArrayUtil.bgrb(words, bytes, 0);
            // The returned array comes from this second pass, so clearing bytes and words in the
            // finally block leaves it intact.
            return SinglePassPbkdf2(password, bytes, length);
        } finally {
            ClearAll(new System.Array[] {bytes, words});
        }
    }
    private static byte[] SinglePassPbkdf2(byte[] password, byte[] salt, int length) {
        KeyDeriver deriver = new KeyDeriver(new Sha256Digest()
        );
        deriver.whl(password, salt, 1
            );
        return ((KeyBytes) (object) deriver.CreateStream(length * 8)
            ).GetKey();
    }
    private static void SMix(uint[] x, int xOff, int N, int r) {
        // xBytes holds a count of uint words, 32 per unit of r (128 bytes).
        int xBytes = r * 32;
        uint[] B = new uint[16];
        uint[] bi = new uint[16];
        uint[] v = new uint[xBytes];
        uint[] t = new uint[xBytes];
        uint[] scrambled = new uint[N * xBytes];
        int vOff;
        try {
            System.Array.Copy(x, xOff, t, 0, xBytes);
            vOff = 0;
            int i;
            // Each iteration makes two BlockMix calls that alternate between t and v, storing each
            // state before mixing it. This fills N blocks and leaves the final state in t. Because
            // cost must be a power of two above 1, N is always even.
            for (i = 0; i < N; i += 2) {
                System.Array.Copy(t, 0, scrambled, vOff, xBytes);
                vOff += xBytes;
                BlockMix(t, B, bi, v, r);
                System.Array.Copy(v, 0, scrambled, vOff, xBytes);
                vOff += xBytes;
                BlockMix(v, B, bi, t, r);
            }
            // Since N is a power of two, masking with N-1 gives an index from 0 to N-1, taken from
            // the first word of t's last 16-word chunk; with N of 1024 the mask is 1023.
            uint mask = (uint) (N - 1);
            for (i = 0; i < N; ++i) {
                int j = (int) (t[xBytes - 16] & mask);
                System.Array.Copy(scrambled, j * xBytes, v, 0, xBytes);
                Xor(v, t, 0, v);
                BlockMix(v, B, bi, t, r);
            }
            System.Array.Copy(t, 0, x, xOff, xBytes);
        } finally {
            Clear(scrambled);
            ClearAll(new System.Array[] {t, B, bi, v});
        }
    }
    private static void BlockMix(uint[] block, uint[] scratch, uint[] temp, uint[] output, int r) {
        System.Array.Copy(block, block.Length - 16, scratch, 0, 16);
        int num = 0;
        int destPos = 0;
        int half = block.Length >> 1;
        for (int i = 2 * r; i > 0; i--)
        {
            Xor(scratch, block, num, temp);
            KeyStreamCipher2.RunRounds(8, temp, scratch);
            System.Array.Copy(scratch, 0, output, destPos, 16);
            // The output slots alternate so that even chunks fill the first half and odd chunks
            // the second; with r=2 the writes land at 0, 32, 16 and 48.
            destPos = half + num - destPos;
            num += 16;
        }
    }
    private static void Xor(uint[] left, uint[] right, int offset, uint[] output) {
        for (int i = output.Length - 1; i >= 0; i--)
        {
            output[i] = left[i] ^ right[offset + i];
        }
    }
    private static void Clear(System.Array array) {
        if (array != null) {
            System.Array.Clear(array, 0, array.Length
                );
        }
    }
    private static void ClearAll(System.Array[] arrays) {
        foreach (var t in arrays) Clear(t);
    }
    private static bool IsPowerOfTwo(int value) {
        return ((value & (value - 1)) == 0);
    }
}
