/// <summary>
/// Wraps a key with a symmetric cipher and packs the result with its parameters.
/// </summary>
internal sealed class PasswordEncryptor : IConverter2
{
    /// <summary>Header.</summary>
    private CertificateChain header;

    /// <summary>Key used to wrap.</summary>
    private KeyParameter keyParameter;

    /// <summary>Algorithm identifier.</summary>
    private string password;

    internal PasswordEncryptor()
    {
    }

    internal void SetHeader(CertificateChain value)
    {
        header = value;
    }

    internal void SetHashAlgorithm(KeyParameter value)
    {
        keyParameter = value;
    }

    internal void SetPassword(string value)
    {
        password = value;
    }

    /// <summary>
    /// Wraps the bytes of key under keyParameter and returns them packed with header and the
    /// algorithm parameters. Convert reads the header, keyParameter and password fields, so
    /// SetHeader, SetHashAlgorithm and SetPassword are expected to have been called first.
    /// </summary>
    public EncryptionResult Convert(KeyParameter key, RandomSource3 random)
    {
        byte[] data = key.GetKey();
        string keyName = CipherSettings.GetKeyName(this.password);
        IStreamCodec2 cipher = CryptoFactory.CreateCodec(keyName);
        // The IV is 8 bytes when the resolved key name equals one particular table string and 16
        // bytes otherwise. The random source fills the IV and also seeds the cipher.
        byte[] iv = new byte[TypeNameFormatter2.AreEqual(keyName, StringTable2.Lookup(-2076455742)) ? 8 : 16];
        random.NextBytes(iv);
        ByteWrapper2 wrappedKey = new ByteWrapper2(this.keyParameter, iv);
        cipher.Init(true, new CipherParameters2(wrappedKey, random));
        ByteSource2 encrypted = new ByteSequence(cipher.Wrap(data, 0, data.Length));
        // Pairs the identifier built from the password field with the IV, so the reader of the
        // result gets back the exact IV used for wrapping.
        ValueCollection2 parameters = new ValueCollection2(new ResourceKey2(this.password), new ByteSequence(iv));
        CertificateChain chain = new CertificateChain(Algorithms.KeyWrap, parameters);
        return new EncryptionResult(new CompositeValue2(this.header, chain, encrypted));
    }
}
