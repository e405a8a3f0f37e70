/// <summary>
/// Gives the key value equality over three parts taken from the base class: key bytes, an optional
/// number and an optional alternate key. The hash XORs the byte hash with the hash of each non-null
/// part. Equals requires another CompositeKey4 whose bytes, number and alternate key all match.
/// </summary>
internal sealed class CompositeKey4 : ChainBuilder2
{
    public override int GetHashCode()
    {
        int hash = ByteUtil.ComputeHash(GetKeyBytes());
        BigNumber2 number = GetNumber();
        if (number != null)
        {
            hash ^= number.GetHashCode();
        }
        AlternateKey alternateKey = GetAlternateKey();
        if (alternateKey != null)
        {
            hash ^= alternateKey.GetHashCode();
        }
        return hash;
    }

    public override bool Equals(object obj)
    {
        if (obj == (object)this)
        {
            return true;
        }
        CompositeKey4 other = obj as CompositeKey4;
        if (other == null)
        {
            return false;
        }
        return ByteUtil.ArraysEqual(GetKeyBytes(), other.GetKeyBytes()) && object.Equals(GetNumber(), other.GetNumber()) && ChainBuilder2.KeysEqual(GetAlternateKey(), other.GetAlternateKey());
    }
}
