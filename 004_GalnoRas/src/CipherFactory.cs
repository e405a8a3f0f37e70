/// <summary>
/// Platform abstraction for cryptography library. Manual porting by design. 
/// </summary> 
[Metadata("Platform abstraction for cryptography library. Manual porting by design.")]
internal static class CipherFactory
{
    #region Methods

    /// <summary>
    /// The mode string is compared exactly, so any other value, including null, selects CBC. The
    /// key size is blockSize * 8 (16 gives 128), and it is passed both to pyy and as the CFB width.
    /// </summary>
    public static CipherAdapter CreateBlockCipher(string mode, int blockSize, byte[] key, byte[] iv)
    {
        var keySize = blockSize * 8;
        ICipher blockAlgorithm = new pyy(keySize);
        var modeName = mode;
        ICipher chainingModes;
        if (modeName == "ChainingModeCFB")
        {
            chainingModes = new CfbCipher(blockAlgorithm, keySize);
        }
        else
        {
            chainingModes = new CbcBlockMode(blockAlgorithm);
        }
        // The chaining mode is wrapped in a SecondaryCipher, and then the key and IV are set
        // through its initialising call.
        var bufferedBlock = new SecondaryCipher(chainingModes);
        ((ICryptoTransform2)bufferedBlock).__nb4428c8dada7c777a6778030(false, new ParametersWithIv(new KeyParameter(key), iv));
        return new CipherAdapter((ICryptoTransform2)bufferedBlock);
    }

    /// <summary>
    /// pyy is sized from the key length: a 32-byte key gives 256.
    /// </summary>
    public static CipherAdapter CreateEncryptor(byte[] key)
    {
        var bufferedBlock = new SecondaryCipher((ICipher)new pyy(key.Length * 8));
        ((ICryptoTransform2)bufferedBlock).__nb4428c8dada7c777a6778030(false, new KeyParameter(key));
        return new CipherAdapter((ICryptoTransform2)bufferedBlock);
    }

    /// <summary>
    /// Built the same way as CreateEncryptor. Only the flag given to the initialising call differs.
    /// </summary>
    public static CipherAdapter CreateDecryptor(byte[] key)
    {
        var bufferedBlock = new SecondaryCipher((ICipher)new pyy(key.Length * 8));
        ((ICryptoTransform2)bufferedBlock).__nb4428c8dada7c777a6778030(true, new KeyParameter(key));
        return new CipherAdapter((ICryptoTransform2)bufferedBlock);
    }

    /// <summary>
    /// The CFB width comes from the IV length: a 16-byte IV gives 128 bits. The adapter wraps the
    /// CFB cipher directly, with no SecondaryCipher layer.
    /// </summary>
    public static CipherAdapter CreateAeadCipher(bool forEncryption, byte[] key, byte[] iv)
    {
        var cfbBlockCipher = new CfbCipher(new ass(), iv.Length * 8);
        var param = new ParametersWithIv(new KeyParameter(key), iv);
        ((ICipher) cfbBlockCipher).Initialize(forEncryption, param);
        return new CipherAdapter((ICipher) cfbBlockCipher);
    }

    /// <summary>
    /// CBC over AesEngine3, with X923Padding joined in by djx. The forEncryption flag is passed
    /// straight to initialisation.
    /// </summary>
    public static CipherAdapter CreateWrappedCipher(bool forEncryption, byte[] key, byte[] iv)
    {
        var cbcBlockCipher = new CbcBlockMode(new AesEngine3());
        var padding = new X923Padding();
        var padBlockCipher = new djx((ICipher)cbcBlockCipher, (IByteAccumulator)padding);
        var param = new ParametersWithIv(new KeyParameter(key), iv);
        ((ICryptoTransform2)padBlockCipher).__nb4428c8dada7c777a6778030(forEncryption, param);
        return new CipherAdapter((ICryptoTransform2)padBlockCipher);
    }
    
    #endregion
}
