/// <summary>
/// Wraps a short byte string under a CBC block cipher and unwraps it again. Initialize must run
/// first to fix the direction, the key-and-IV parameters and, for wrapping, a random source.
/// Wrapping frames the data with a length byte and three check bytes, pads it with random bytes and
/// encrypts it twice in one chain. Unwrapping reverses both passes and verifies the frame.
/// </summary>
internal sealed class PacketCipher : IChunkReader {
    private CbcModeCipher cipher;

    private CascadeStream parameters;

    private bool forWrapping;

    private RandomSource3 random;

    public PacketCipher(IStreamTransform engine) {
        cipher = new CbcModeCipher(engine);
    }

    public void Initialize(bool forWrapping, CipherParameters param) {
        this.forWrapping = forWrapping;
        // A wrapper supplies its own random source. Otherwise only wrapping creates one, because
        // unwrapping never draws random bytes.
        if (param is AuthOptionsWrapper) {
            AuthOptionsWrapper wrapper = (AuthOptionsWrapper)param;
            random = wrapper.GetRandom();
            parameters = wrapper.GetParameters() as CascadeStream;
        } else {
            if (forWrapping) {
                random = new RandomSource3();
            }
            parameters = param as CascadeStream;
        }
        if (parameters == null) {
            throw new System.ArgumentException(StringPool.Lookup(-188395867), StringPool.Lookup(-188395900));
        }
    }

    public string GetText() {
        return cipher.InnerCipher().GetText() + StringPool.Lookup(-188395895);
    }

    public byte[] ReadChunk(byte[] input, int inOff, int inLen) {
        if (!forWrapping) {
            throw new System.InvalidOperationException(StringPool.Lookup(-188395878));
        }
        // The length is stored in the single byte block[0], so it must fit 0–255.
        if (inLen > 255 || inLen < 0) {
            throw new System.ArgumentException(StringPool.Lookup(-188399233), StringPool.Lookup(-188399321));
        }
        cipher.Initialize(true, parameters);
        int blockSize = cipher.GetPosition();
        byte[] block;
        // The frame is 4 header bytes plus the data, rounded up to whole blocks and never below
        // two blocks. With 8-byte blocks, inLen 5 gives 16 and inLen 16 gives 24.
        if (inLen + 4 < blockSize * 2) {
            block = new byte[blockSize * 2];
        } else {
            block = new byte[(inLen + 4) % blockSize == 0 ? inLen + 4 : ((inLen + 4) / blockSize + 1) * blockSize];
        }
        block[0] = (byte)inLen;
        System.Array.Copy(input, inOff, block, 4, inLen);
        random.NextBytes(block, inLen + 4, block.Length - inLen - 4);
        // Bytes 1–3 hold the complements of the first three bytes after the header, and PeekChunk
        // compares them after unwrapping.
        block[1] = (byte)~block[4];
        block[2] = (byte)~block[5];
        block[3] = (byte)~block[6];
        int first = 0;
        while (first < block.Length) {
            cipher.TransformBlock(block, first, block, first);
            first += blockSize;
        }
        // The cipher is not re-initialised here, so the second pass continues the chain from the
        // first. PeekChunk depends on this.
        int second = 0;
        while (second < block.Length) {
            cipher.TransformBlock(block, second, block, second);
            second += blockSize;
        }
        return block;
    }

    public byte[] PeekChunk(byte[] input, int inOff, int inLen) {
        if (forWrapping) {
            throw new System.InvalidOperationException(StringPool.Lookup(-188385577));
        }
        int blockSize = cipher.GetPosition();
        // A wrapped frame is always at least two blocks long.
        if (inLen < 2 * blockSize) {
            throw new CryptoException2(StringPool.Lookup(-188399320));
        }
        byte[] block = new byte[inLen];
        byte[] iv = new byte[blockSize];
        System.Array.Copy(input, inOff, block, 0, inLen);
        System.Array.Copy(input, inOff, iv, 0, iv.Length);
        // Undoes the second pass for blocks 1 onward, using the input's first block as the IV so
        // that each block is chained to its predecessor.
        cipher.Initialize(false, new CascadeStream(parameters.GetKey(), iv));
        int position = blockSize;
        while (position < block.Length) {
            cipher.TransformBlock(block, position, block, position);
            position += blockSize;
        }
        // The last block now holds the first pass's final ciphertext block, which was the chain
        // value for block 0 of the second pass.
        System.Array.Copy(block, block.Length - iv.Length, iv, 0, iv.Length);
        cipher.Initialize(false, new CascadeStream(parameters.GetKey(), iv));
        cipher.TransformBlock(block, 0, block, 0);
        // Reverses the first pass with the configured IV, leaving the plain frame.
        cipher.Initialize(false, parameters);
        int index = 0;
        while (index < block.Length) {
            cipher.TransformBlock(block, index, block, index);
            index += blockSize;
        }
        // An out-of-range length still copies and checks a result, so the same steps run before
        // the single throw.
        bool invalidLength = block[0] > block.Length - 4;
        byte[] result;
        if (invalidLength) {
            result = new byte[block.Length - 4];
        } else {
            result = new byte[block[0]];
        }
        System.Array.Copy(block, 4, result, 0, result.Length);
        // Mismatches are OR-ed across all three check bytes instead of stopping early. The
        // non-short-circuit | reports either failure only after the frame is zeroed.
        int check = 0;
        for (int i = 0; i != 3; i++) {
            byte expected = (byte)~block[1 + i];
            check |= expected ^ block[4 + i];
        }
        System.Array.Clear(block, 0, block.Length);
        if (check != 0 | invalidLength) {
            throw new CryptoException2(StringPool.Lookup(-188399354));
        }
        return result;
    }
}
