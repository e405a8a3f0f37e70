/*
 * Immutable string value that refuses null and can be made from another instance, a blob value or
 * a wrapped source. It writes the bytes from Base64Codec.aeer under tag 26. Equality and hashing
 * follow the ordinal string.
 */
using System;

internal sealed class TextValue3 : NamedItem2
{
    private readonly string value;

    public TextValue3(
      string value)
    {
        if (value == null)
            throw new ArgumentNullException(StringPool.Lookup(-188341737));
        this.value = value;
    }

    public static TextValue3 FromObject(object obj)
    {
        // Null and existing instances come back as they are. A Source is unwrapped and converted
        // recursively, and any other type throws ArgumentException naming that type.
        if (obj == null || obj is TextValue3)
            return (TextValue3) obj;
        if (obj is BlobValue)
            return new TextValue3(((BlobValue) obj).bjvb());
        if (obj is Source)
            return TextValue3.FromObject((object) ((Source) obj).GetInner());
        throw new ArgumentException(StringPool.Lookup(-188223267) + StreamUtil.GetTypeName(obj));
    }

    /// <summary>
    /// explicitTag is ignored.
    /// </summary>
    public static TextValue3 FromNode(Source source, bool explicitTag) => TextValue3.FromObject((object) source.GetInner());

    public override string GetValue() => this.value;

    public byte[] GetBytes() => Base64Codec.aeer(this.value);

    internal override void WriteTo(TaggedWriter writer) => writer.WriteTaggedBytes(26, this.GetBytes());

    protected override bool IsEqual(Asn1Object other)
    {
        TextValue3 text = other as TextValue3;
        return text != null && this.value.Equals(text.value);
    }

    protected override int ComputeHashCode() => this.value.GetHashCode();
}
