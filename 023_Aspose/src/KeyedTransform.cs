/// <summary>
/// Computes data raised to nonce modulo key with BigNumber.ModPow, returns the result's bytes, and
/// clears the temporaries.
/// </summary>
internal sealed class KeyedTransform
{
    internal BigNumber key;

    internal BigNumber nonce;


    public KeyedTransform(byte[] key, byte[] nonce)
    {
        this.key = new BigNumber(key);
        this.nonce = new BigNumber(nonce);
    }

    public byte[] Transform(byte[] data)
    {
        BigNumber input = new BigNumber(data);
        BigNumber output = input.ModPow(this.nonce, this.key);
        byte[] result = output.ToByteArray();
        input.Clear();
        output.Clear();
        return result;
    }

    public BigNumber GetKey()
    {
        return this.key;
    }

    public BigNumber GetNonce()
    {
        return this.nonce;
    }
}
