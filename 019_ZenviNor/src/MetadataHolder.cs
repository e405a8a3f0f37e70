/// <summary>
/// Pairs a base identity from a FileCacheKey with an IntegerPoint that starts new but can be set to
/// null. Two holders are equal only when their runtime types match exactly, IsSameAs accepts the
/// other, and the metadata match under object.Equals, where two nulls count as equal. The hash
/// multiplies the base hash by 397 and XORs in the metadata hash, using 0 for null metadata.
/// </summary>
internal sealed class MetadataHolder : Identifiable
{
    private IntegerPoint metadata;

    internal MetadataHolder(FileCacheKey key) : base(key)
    {
        metadata = new IntegerPoint();
    }

    internal IntegerPoint GetMetadata()
    {
        return metadata;
    }

    internal void SetMetadata(IntegerPoint value)
    {
        metadata = value;
    }

    protected bool MetadataEquals(MetadataHolder other)
    {
        if (!IsSameAs(other))
        {
            return false;
        }

        return object.Equals(metadata, other.metadata);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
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

        return MetadataEquals((MetadataHolder)obj);
    }

    public override int GetHashCode()
    {
        int hashCode = base.GetHashCode() * 397;
        int metadataHash = metadata != null ? metadata.GetHashCode() : 0;
        return hashCode ^ metadataHash;
    }
}
