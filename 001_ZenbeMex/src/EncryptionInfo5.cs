/// <summary>
/// An immutable record of seven integer parameters, a ColorDepthKind and three byte arrays. All
/// eleven values are given once to the constructor and stored through private setters, so nothing
/// outside the class can replace them. The arrays are kept and returned as the same references,
/// with no copy, so a caller holding one can still change its contents. Nothing checks the stated
/// lengths against the arrays, so GetSaltLength need not equal GetSalt().Length.
/// </summary>
internal sealed class EncryptionInfo5
{
    private int iterationCount;

    private int saltLength;

    private int blockLength;

    private int keyLength;

    private int hashLength;

    private int tagLength;

    private int algorithmId;

    private ColorDepthKind kdf;

    private byte[] salt;

    private byte[] iv;

    private byte[] mac;

    /// <summary>
    /// Watch the parameter order when calling: kdfKind comes fourth, between blockSize and keySize,
    /// and the three arrays come last in the order salt, iv, mac.
    /// </summary>
    public EncryptionInfo5(int iterations, int saltSize, int blockSize, ColorDepthKind kdfKind, int keySize, int hashSize, int tagSize, int algorithm, byte[] saltBytes, byte[] ivBytes, byte[] macBytes)
    {
        SetIterationCount(iterations);
        SetSaltLength(saltSize);
        SetBlockLength(blockSize);
        SetKdf(kdfKind);
        SetKeyLength(keySize);
        SetHashLength(hashSize);
        SetTagLength(tagSize);
        SetAlgorithmId(algorithm);
        SetSalt(saltBytes);
        SetIv(ivBytes);
        SetMac(macBytes);
    }

    /// <summary>
    /// A null salt counts as empty. So null gives true, new byte[0] gives true, and a 16-byte array
    /// gives false.
    /// </summary>
    public bool IsSaltEmpty()
    {
        if (GetSalt() != null)
        {
            return GetSalt().Length == 0;
        }
        return true;
    }

    public int GetIterationCount()
    {
        return iterationCount;
    }

    private void SetIterationCount(int value)
    {
        iterationCount = value;
    }

    public int GetSaltLength()
    {
        return saltLength;
    }

    private void SetSaltLength(int value)
    {
        saltLength = value;
    }

    public int GetBlockLength()
    {
        return blockLength;
    }

    private void SetBlockLength(int value)
    {
        blockLength = value;
    }

    public int GetKeyLength()
    {
        return keyLength;
    }

    private void SetKeyLength(int value)
    {
        keyLength = value;
    }

    public int GetHashLength()
    {
        return hashLength;
    }

    private void SetHashLength(int value)
    {
        hashLength = value;
    }

    public int GetTagLength()
    {
        return tagLength;
    }

    private void SetTagLength(int value)
    {
        tagLength = value;
    }

    public int GetAlgorithmId()
    {
        return algorithmId;
    }

    private void SetAlgorithmId(int value)
    {
        algorithmId = value;
    }

    public ColorDepthKind GetKdf()
    {
        return kdf;
    }

    private void SetKdf(ColorDepthKind value)
    {
        kdf = value;
    }

    /// <summary>
    /// Returns the stored array itself, so changes made through it are seen by every later caller.
    /// </summary>
    public byte[] GetSalt()
    {
        return salt;
    }

    private void SetSalt(byte[] value)
    {
        salt = value;
    }

    public byte[] GetIv()
    {
        return iv;
    }

    private void SetIv(byte[] value)
    {
        iv = value;
    }

    public byte[] GetMac()
    {
        return mac;
    }

    private void SetMac(byte[] value)
    {
        mac = value;
    }
}
