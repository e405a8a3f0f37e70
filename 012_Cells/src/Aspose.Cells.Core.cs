/// <summary>
/// Wraps a non-null string as an ASN.1 UTF8String value. GetInstance(object) passes null or an
/// existing instance through and rejects every other type. The tagged overload returns the inner
/// object when the tag is explicit or the inner object is already this type; otherwise it rebuilds
/// the value from the inner object's string form. Equality compares the wrapped strings ordinally,
/// and Encode writes the UTF-8 bytes under universal tag 12.
/// </summary>
internal sealed class DerUtf8String : NamedItem2
{
    private readonly string value;

    public DerUtf8String(string value)
    {
        if (value == null)
        {
            throw new System.ArgumentNullException(StringPool.Lookup(-188341708));
        }
        this.value = value;
    }

    public static DerUtf8String GetInstance(object obj)
    {
        if (obj == null || obj is DerUtf8String)
        {
            return (DerUtf8String)obj;
        }

        throw new System.ArgumentException(StringPool.Lookup(-188223267) + StreamUtil.GetTypeName(obj));
    }

    public static DerUtf8String GetInstance(Source source, bool isExplicit)
    {
        Asn1Object inner = source.GetInner();
        if (isExplicit || inner is DerUtf8String)
        {
            return GetInstance((object)inner);
        }

        return new DerUtf8String(BlobValue.FromObject(inner).GetString());
    }

    public override string GetValue()
    {
        return value;
    }

    protected override bool AsnEquals(Asn1Object other)
    {
        DerUtf8String that = other as DerUtf8String;
        if (that == null)
        {
            return false;
        }

        return value.Equals(that.value);
    }

    internal override void Encode(TaggedWriter writer)
    {
        writer.WriteTaggedBytes(12, System.Text.Encoding.UTF8.GetBytes(value));
    }
}
