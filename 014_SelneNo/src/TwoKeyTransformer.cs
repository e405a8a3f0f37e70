/// <summary>
/// Transforms data with two keys.
/// </summary>
internal sealed class TwoKeyTransformer
{
    internal lla primaryKey;
    internal lla secondaryKey;

    public TwoKeyTransformer(byte[] primaryKeyBytes, byte[] secondaryKeyBytes)
    {
        this.primaryKey = new lla(primaryKeyBytes);
        this.secondaryKey = new lla(secondaryKeyBytes);
    }

    /// <summary>
    /// The input is wrapped in lla and combined through cylk with the secondary key first and the
    /// primary key second. The output bytes are taken with cyld before cylh is called on both the
    /// wrapper and the combined object. The stored keys are not passed to cylh, so they stay usable
    /// for later calls.
    /// </summary>
    public byte[] Transform(byte[] bytesToSign)
    {
        lla hasher = new lla(bytesToSign);

        lla finalizedHasher = hasher.cylk(secondaryKey, primaryKey);

        byte[] result = finalizedHasher.cyld();

        hasher.cylh();
        finalizedHasher.cylh();

        return result;
    }

    public lla GetPrimaryKey() { return primaryKey; }
    public lla GetSecondaryKey() { return secondaryKey; }
}
