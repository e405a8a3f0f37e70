/// <summary>
/// Holds a byte-array payload attached to an EMF comment record, created from an existing record
/// whose comment identifier is copied across. The data starts null until SetData runs. Equality
/// needs the base comparison, the same runtime type and element-wise equal bytes. The hash mixes
/// the base hash with an array-content hash, so payloads that are equal by content hash alike.
/// </summary>
internal sealed class BinaryPayload6 : EmfCommentRecord
{
    private byte[] data;

    internal BinaryPayload6(EmfCommentRecord record)
        : base((FileCacheKey)(object)record)
    {
        // Only the comment identifier is copied here, so a maintainer adding record state must
        // copy it explicitly.
        this.SetCommentIdentifier(record.GetCommentIdentifier());
    }

    internal byte[] GetData()
    {
        return this.data;
    }

    internal void SetData(byte[] value)
    {
        data = value;
    }

    public override string ToString()
    {
        return string.Format(ResourceStrings2.GetString(-923737884), base.ToString(), this.data);
    }

    protected bool IsDataEqual(BinaryPayload6 other)
    {
        if (!IsEqualTo(other))
            return false;
        // Compares array contents rather than references, so two distinct arrays with the same
        // bytes count as equal.
        return TextLayout2.ArraysEqual<byte>(this.data, other.data);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (object.ReferenceEquals(this, obj))
        {
            return true;
        }
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return IsDataEqual((BinaryPayload6)obj);
    }

    public override int GetHashCode()
    {
        // Hashes the array content, so equal-content arrays hash the same, matching Equals.
        return (base.GetHashCode() * 397) ^ ArrayHelper.GetArrayHashCode(this.data);
    }
}
