/*
 * Holds a non-null text value and converts other ASN.1 objects into it through GetInstance. It
 * writes the value as tag 26 carrying the text's ASCII bytes, and equality and hashing both use
 * the text alone.
 */
using System;

/// <summary>
/// ASN.1 visible string.
/// </summary>
internal sealed class Asn1String : NamedValue
{
    private readonly string text;

    public Asn1String(string str)
    {
        if (str == null)
            throw new ArgumentNullException(nameof(str));

        text = str;
    }

    public static Asn1String GetInstance(object obj)
    {
        // Null passes through as null, and an existing instance is returned as is.
        if (obj == null || obj is Asn1String)
            return (Asn1String)obj;

        if (obj is DerOctets2 octets)
            return new Asn1String(octets.GetEncoded());

        // The recursion unwraps nested tagged objects one level per call until it reaches an
        // object that is not tagged.
        if (obj is Asn1TaggedObject tagged)
            return GetInstance((object)tagged.GetBaseObject());

        throw new ArgumentException("illegal object in GetInstance: " + obj.GetType().Name);
    }

    public static Asn1String GetInstance(Asn1TaggedObject obj, bool isExplicit)
    {
        return GetInstance((object)obj.GetBaseObject());
    }

    public override string Text() => text;

    public byte[] GetOctets() => TextEncodingHelper.AsciiStringToBytes(text);

    internal override void WriteTo(Asn1OutputStream derOut)
    {
        derOut.WriteEncoded(26, GetOctets());
    }

    protected override bool IsEqualTo(PdfObject asn1Object)
    {
        Asn1String other = asn1Object as Asn1String;
        if (other == null)
            return false;

        return text.Equals(other.text);
    }

    protected override int ComputeHashCode() => text.GetHashCode();
}
