/// <summary>
/// Runs a block cipher in counter mode: each ProcessBlock call encrypts the current counter block
/// with the wrapped cipher, XORs that keystream into one block of input, then increments the
/// counter. Initialize validates and copies the IV, and Advance loads it into the counter's leading
/// bytes with zeros after it, so Initialize must come before any processing.
/// </summary>
internal sealed class CounterModeTransform : IStreamChain, IStreamDecoder {
    private readonly IStreamDecoder cipher;

    private readonly int blockSize;

    private readonly byte[] counter;

    private readonly byte[] counterOut;

    private byte[] iv;

    public CounterModeTransform(IStreamDecoder cipher) {
        this.cipher = cipher;
        blockSize = cipher.Size();
        counter = new byte[blockSize];
        counterOut = new byte[blockSize];
        iv = new byte[blockSize];
    }

    public IStreamDecoder Next() {
        return cipher;
    }

    public void Initialize(bool forEncryption, ICipherParameters2 parameters) {
        AesKey ivParameters = parameters as AesKey;
        if (ivParameters == null) {
            throw new System.ArgumentException(@"init - IV required", @"params");
        }

        iv = ByteUtil.Clone(ivParameters.GetIv());
        int size;
        if (blockSize < iv.Length) {
            size = blockSize;
            throw new System.ArgumentException(@"CTR/SIC mode requires IV of at most " + size.ToString() + @" bytes");
        }

        // With 16-byte blocks the counter gets at most 8 bytes, so the IV must be 8 to 16 bytes
        // long; a 6-byte IV fails here because 16 - 6 = 10 exceeds 8.
        int maxCounterSize = System.Math.Min(8, blockSize / 2);
        if (blockSize - iv.Length > maxCounterSize) {
            size = blockSize - maxCounterSize;
            throw new System.ArgumentException(@"CTR/SIC mode requires IV no greater than: " + size.ToString() + @" bytes");
        }

        Advance();
        if (ivParameters.GetParameters() != null) {
            // The wrapped cipher is always set to encrypt, since both directions use its forward
            // transform to make the keystream.
            cipher.Initialize(true, ivParameters.GetParameters());
        }
    }

    public string AlgorithmName() {
        return cipher.AlgorithmName() + "/SIC";
    }

    public bool HasNext() {
        return true;
    }

    public int Size() {
        return cipher.Size();
    }

    public int ProcessBlock(byte[] input, int inOff, byte[] output, int outOff) {
        cipher.ProcessBlock(counter, 0, counterOut, 0);
        int i;
        for (i = 0; i < counterOut.Length; i++) {
            output[outOff + i] = (byte)(counterOut[i] ^ input[inOff + i]);
        }

        // Big-endian increment with carry: a counter ending 00 FF becomes 01 00; if every byte is
        // FF, all wrap to zero and the loop stops once the index passes the first byte.
        int index = counter.Length;
        byte value;
        do {
            if ((index = index - 1) < 0) {
                break;
            }

            ref byte slot = ref counter[index];
            value = (byte)(slot + 1);
            slot = value;
        }
        while (value == 0);
        return counter.Length;
    }

    public void Advance() {
        ByteUtil.Fill(counter, (byte)0);
        System.Array.Copy(iv, 0, counter, 0, iv.Length);
    }
}
