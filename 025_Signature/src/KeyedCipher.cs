/// <summary>
/// Transforms data with a key pair.
/// </summary>
internal sealed class KeyedCipher
{
    internal BigNumber encryptor;
    internal BigNumber decryptor;

    public KeyedCipher(byte[] encryptorKey, byte[] decryptorKey)
    {
        encryptor = new BigNumber(encryptorKey);
        decryptor = new BigNumber(decryptorKey);
    }

    public byte[] Transform(byte[] data)
    {
        BigNumber input = new BigNumber(data);
        BigNumber output = input.ModPow(decryptor, encryptor);
        byte[] result = output.ToByteArray();
        input.Clear();
        output.Clear();
        return result;
    }

    public BigNumber Encryptor
    {
        get { return encryptor; }
    }

    public BigNumber Decryptor
    {
        get { return decryptor; }
    }
}
