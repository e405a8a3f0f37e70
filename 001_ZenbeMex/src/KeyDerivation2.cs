/*
 * Holds two big numbers and a digest context, and derives a value by raising the secondary number
 * to a password-derived exponent modulo the primary number.
 */
using ZenbeMex;

internal sealed class KeyDerivation2
{
    protected BigNumber2 primaryKey;

    protected BigNumber2 secondaryKey;

    protected ByteWriter3 context;

    public KeyDerivation2()
    {
    }

    public void Initialize(BigNumber2 primary, BigNumber2 secondary, ByteWriter3 digest)
    {
        primaryKey = primary;
        secondaryKey = secondary;
        context = digest;
    }

    public void InitializeFromPair(KeyPair pair, ByteWriter3 digest)
    {
        Initialize(pair.GetPrimary(), pair.GetSecondary(), digest);
    }

    /// <summary>
    /// Call Initialize or InitializeFromPair first, because Derive uses all three fields and they
    /// are null until then.
    /// </summary>
    public BigNumber2 Derive(byte[] salt, byte[] identity, byte[] password)
    {
        var exponent = KeyDeriver.Compute(context, primaryKey, salt, identity, password);
        return secondaryKey.ModPow(exponent, primaryKey);
    }

}
