/// <summary>
/// Wraps a stream in a DecryptionStream. Its blocks are read through a cipher transform built from
/// a public key: the modulus is the prefix bytes followed by a Base64-decoded suffix, and the
/// exponent is 65537.
/// </summary>
internal static class StreamFactory
{
    /// <summary>
    /// Exponent 65537, shared by every stream this factory builds.
    /// </summary>
    private static readonly RowBuffer publicExponent = RowBuffer.stv(65537ul);
    private static readonly KeyedValueCache cache = new KeyedValueCache();
    public static System.IO.Stream CreateDecodedStream(System.IO.Stream stream, byte[] prefix, string encodedSuffix)
    {
        byte[] suffix = System.Convert.FromBase64String(encodedSuffix);
        // Modulus bytes are the prefix followed by the decoded suffix; a 3-byte prefix and a
        // 5-byte suffix give 8 bytes.
        byte[] keyBytes = new byte[prefix.Length + suffix.Length];
        System.Buffer.BlockCopy((System.Array)prefix, 0, (System.Array)keyBytes, 0, prefix.Length);
        System.Buffer.BlockCopy((System.Array)suffix, 0, (System.Array)keyBytes, prefix.Length, suffix.Length);
        PaddedBlockReader reader;
        RowBuffer modulus = new RowBuffer(1, keyBytes);
        BufferPair keyPair = new BufferPair(false, modulus, publicExponent);
        reader = new PaddedBlockReader(new LazyCipherTransform(false, keyPair, false));
        EncoderSettings settings = new EncoderSettings();
        // The ceiling is set from the block reader's IV size.
        settings.SetCeiling(reader.GetIvSize());
        EncoderSettings blockSettings = settings;
        // The static cache is shared by every stream this factory returns.
        return new DecryptionStream(new SourceReader(stream, reader), blockSettings, cache, false);
    }
}
