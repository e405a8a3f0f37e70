/// <summary>
/// Keeps two CipherTransform objects built from the constructor's byte arrays and runs payloads
/// through them. Transform returns an empty array for null or empty input. Otherwise it wraps the
/// data, calls aqyx with the decrypt transform first and the encrypt transform second, reads the
/// result bytes via aqyw, and only then calls aqyt on both temporary objects.
/// </summary>
internal sealed class PayloadCipher
{
    internal CipherTransform encryptTransform;
    internal CipherTransform decryptTransform;

    public PayloadCipher(byte[] encryptValue, byte[] decryptValue)
    {
        this.encryptTransform = new CipherTransform(encryptValue);
        this.decryptTransform = new CipherTransform(decryptValue);
    }

    public byte[] Transform(byte[] data)
    {
        if (data == null || data.Length < 1)
        {
            return new byte[0];
        }
        CipherTransform input = new CipherTransform(data);
        CipherTransform output = input.aqyx(this.decryptTransform, this.encryptTransform);
        byte[] result = output.aqyw();
        input.aqyt();
        output.aqyt();
        return result;
    }

    public CipherTransform GetEncryptTransform()
    {
        return this.encryptTransform;
    }

    public CipherTransform GetDecryptTransform()
    {
        return this.decryptTransform;
    }
}
