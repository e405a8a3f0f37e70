/// <summary>
/// Stores a numeric key id and a key byte array and gives them value equality. Equals rejects null
/// and any object whose runtime type differs from this one, then hands off to IsEqualTo. IsEqualTo
/// requires the base TargetEquals check to pass, the ids to match and the arrays to compare equal
/// through TextLayout2.ArraysEqual. GetHashCode combines the base hash and the id using the
/// multiplier 397, then XORs in a hash of the array.
/// </summary>
internal sealed class KeyedBlob : LinkedKeyBase
{
    private uint keyId;
    private byte[] keyData;

    internal uint GetKeyId()
    {
        return keyId;
    }

    internal void SetKeyId(uint keyId)
    {
        this.keyId = keyId;
    }

    internal byte[] GetKeyData()
    {
        return keyData;
    }

    internal void SetKeyData(byte[] keyData)
    {
        this.keyData = keyData;
    }

    protected bool IsEqualTo(KeyedBlob other)
    {
        if (!TargetEquals(other))
        {
            return false;
        }

        if (keyId != other.keyId)
        {
            return false;
        }

        return TextLayout2.ArraysEqual<byte>(keyData, other.keyData);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if ((object)this == obj)
        {
            return true;
        }

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return IsEqualTo((KeyedBlob)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            int hash = (base.GetHashCode() * 397 ^ (int)keyId) * 397;
            // This hashes the array's bytes, as IsEqualTo compares them.
            int dataHash = ArrayHelper.GetArrayHashCode(keyData);
            return hash ^ dataHash;
        }
    }
}
