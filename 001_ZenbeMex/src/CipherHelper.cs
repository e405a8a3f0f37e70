/// <summary>
/// Encrypts or decrypts a byte payload with a key derived from a password and from settings read
/// from an EncodedStream2. Both entry points run ProcessPayload. It hashes the password and
/// stretches the hash with the stream's salt, iteration count and key size. It then picks one of
/// two transforms by the key name the stream reports. Each transform returns a MemoryStream whose
/// length is the count of meaningful output bytes.
/// </summary>
internal sealed class CipherHelper {
    public CipherHelper() {
    }
    internal static System.IO.MemoryStream EncryptPayload(byte[] data, string password, EncodedStream2 stream) {
        return ProcessPayload(data, password, stream, false);
    }
    internal static System.IO.MemoryStream DecryptPayload(byte[] data, string password, EncodedStream2 stream) {
        return ProcessPayload(data, password, stream, true);
    }
    /// <summary>
    /// Key derivation runs before the key name is checked, so an unrecognized name still goes
    /// through the full derivation and only then throws.
    /// </summary>
    private static System.IO.MemoryStream ProcessPayload(byte[] data, string password, EncodedStream2 stream, bool decrypt) {
        ProtectionKeyInfo keyInfo = stream.GetGraphicsState();
        byte[] key = DeriveKey(password, stream);
        byte[] salt = stream.GetGraphicsState().GetSalt();
        // The string == comparison is by value; the first name selects block-by-block processing
        // without padding, and the second selects the padded transform.
        if (StringTable2.Lookup(-2076592814) == keyInfo.GetKeyName()) {
            CipherTransform3 streamCipher = CipherFactory2.CreateStreamCipher(decrypt, key, salt);
            return TransformBlocks(data, streamCipher);
        }
        if (StringTable2.Lookup(-2076288304) == keyInfo.GetKeyName()) {
            CipherTransform3 cbcCipher = CipherFactory2.CreateCbcCipher(decrypt, key, salt);
            return TransformPadded(data, cbcCipher);
        }
        throw new System.InvalidOperationException(string.Format(StringTable2.Lookup(-2076592825), (object)keyInfo.GetKeyName()));
    }
    private static System.IO.MemoryStream TransformPadded(byte[] data, CipherTransform3 cipher) {
        byte[] output = new byte[cipher.GetOutputSize(data.Length)];
        int length;
        try {
            length = cipher.ProcessBytes(data, output, 0);
            length += cipher.DoFinal(output, length);
        } catch (System.Exception) {
            // Any failure while processing or finalizing is reported as
            // IncorrectPasswordException, so callers never see the underlying error.
            throw new ZenbeMex.IncorrectPasswordException(StringTable2.Lookup(-2076343558));
        }
        System.IO.MemoryStream result = new System.IO.MemoryStream(output);
        // GetOutputSize can exceed the bytes actually written, so the stream is cut to the counted
        // length.
        result.SetLength((long)length);
        return result;
    }
    private static System.IO.MemoryStream TransformBlocks(byte[] data, CipherTransform3 cipher) {
        int lastBlockOffset;
        int blockSize = cipher.GetBlockSize();
        int offset;
        byte[] output;
        // Rounds up to whole blocks: 20 bytes with a 16-byte block gives 32, so the last block
        // starts at offset 16.
        int paddedLength = (int)System.Math.Ceiling((double)data.Length / (double)blockSize) * blockSize;
        output = new byte[paddedLength];
        // Empty input returns a zero-length stream without touching the cipher.
        if (data.Length == 0) {
            return new System.IO.MemoryStream(output);
        }
        lastBlockOffset = paddedLength - blockSize;
        offset = 0;
        while (offset < lastBlockOffset) {
            cipher.ProcessBlock(data, offset, output, offset);
            offset += blockSize;
        }
        if (data.Length == paddedLength) {
            cipher.ProcessBlock(data, lastBlockOffset, output, lastBlockOffset);
        } else {
            // A short final block is copied into a zero-filled buffer of block size so that
            // ProcessBlock gets a full block.
            byte[] lastBlock = new byte[blockSize];
            int remaining = data.Length - lastBlockOffset;
            System.Array.Copy((System.Array)data, lastBlockOffset, (System.Array)lastBlock, 0, remaining);
            cipher.ProcessBlock(lastBlock, 0, output, lastBlockOffset);
        }
        System.IO.MemoryStream result = new System.IO.MemoryStream(output);
        // The output holds whole blocks, but the stream is trimmed back to the input length; for
        // example, 32 bytes are written and the length is set to 20.
        result.SetLength((long)data.Length);
        return result;
    }
    private static byte[] DeriveKey(string password, EncodedStream2 stream) {
        byte[] passwordHash = HashPassword(password, stream.GetMarkedContent().GetHashAlgorithm());
        KeyDerivationParams parameters = stream.GetResources();
        return KeyDerivation.DeriveKey(passwordHash, parameters.GetSalt(), parameters.GetIterations(), parameters.GetKeySize());
    }
    private static byte[] HashPassword(string password, string algorithmName) {
        byte[] passwordBytes = System.Text.Encoding.UTF8.GetBytes(password);
        return BlobHasher.ComputeHash(CryptoFactory2.CreateHash(algorithmName), passwordBytes);
    }
}
