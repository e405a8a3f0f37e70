/// <summary>
/// Carries a GridBox key, a uint id and a byte payload on top of ValueBase3. Equals needs the exact
/// same runtime type and the base IsSameAs check, then object.Equals on the keys, equal ids and
/// TextLayout2.ArraysEqual on the payloads. GetHashCode folds the base hash, the key hash (0 for
/// null), the id cast to int and the payload hash together by repeated multiply by 397 and xor.
/// SetPayload stores the caller's array reference, so later changes to that array change this
/// record's equality and hash.
/// </summary>
internal sealed class KeyedBlobRecord : ValueBase3
{
    private GridBox key;
    private uint id;
    private byte[] payload;

    internal GridBox GetKey()
    {
        return key;
    }

    internal void SetKey(GridBox value)
    {
        key = value;
    }

    internal uint GetId()
    {
        return id;
    }

    internal void SetId(uint value)
    {
        id = value;
    }

    internal byte[] GetPayload()
    {
        return payload;
    }

    internal void SetPayload(byte[] value)
    {
        payload = value;
    }

    protected bool IsEqualTo(KeyedBlobRecord other)
    {
        if (!IsSameAs(other))
        {
            return false;
        }

        if (!object.Equals(key, other.key))
        {
            return false;
        }

        return id == other.id && TextLayout2.ArraysEqual(payload, other.payload);
    }

    public override bool Equals(object obj)
    {
        if (obj is null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return IsEqualTo((KeyedBlobRecord)obj);
    }

    public override int GetHashCode()
    {
        // The payload hash is computed from the array's contents, matching Equals.
        return ((base.GetHashCode() * 397 ^ (key != null ? key.GetHashCode() : 0)) * 397 ^ (int)id) * 397 ^ ArrayHelper.GetArrayHashCode(payload);
    }
}
