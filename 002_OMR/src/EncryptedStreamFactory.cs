/// <summary>
/// Builds a decrypting stream over source from key bytes given in two parts, a raw prefix and a
/// Base64 suffix, joined in that order. The joined bytes and the fixed exponent 65537 configure a
/// CipherStream. Its block size sizes a KeyBuffer, and source is wrapped through
/// SourceStreamAdapter into a DecryptingStream.
/// </summary>
internal static class EncryptedStreamFactory
{
    private static readonly KeyMaterial Exponent = KeyMaterial.FromValue(65537uL);

    /// <summary>
    /// A single DefaultKeySource instance is shared by every stream this class creates.
    /// </summary>
    private static readonly DefaultKeySource KeySource = new DefaultKeySource();

    public static System.IO.Stream CreateDecryptingStream(System.IO.Stream source, byte[] keyPrefix, string keySuffix)
    {
        byte[] array = System.Convert.FromBase64String(keySuffix);
        byte[] array2 = new byte[keyPrefix.Length + array.Length];
        System.Buffer.BlockCopy(keyPrefix, 0, array2, 0, keyPrefix.Length);
        System.Buffer.BlockCopy(array, 0, array2, keyPrefix.Length, array.Length);
        KeyMaterial key = new KeyMaterial(1, array2);
        BlockCipherSettings settings = new BlockCipherSettings(false, key, Exponent);
        CipherStream cipherStream = new CipherStream(new CipherCore(false, settings, false));
        KeyBuffer keyBuffer = new KeyBuffer();
        keyBuffer.Initialize(cipherStream.GetBlockSize());
        return new DecryptingStream(new SourceStreamAdapter(source, cipherStream), keyBuffer, KeySource, false);
    }
}
