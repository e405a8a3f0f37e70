/*
 * Wraps one of a fixed set of string-typed values as a choice element whose Text and GetContent
 * forward to that value, while Wrap returns an existing element unchanged and WrapTagged unwraps a
 * tagged object first.
 */
using System;

internal sealed class Asn1Element
    : AsnEncodable, IAsn1Choice, INamedText
{
    private readonly NamedValue value;

    private Asn1Element(NamedValue value)
    {
        this.value = value;
    }

    public Asn1Element(string s) : this(new DerUtf8String(s))
    { }

    public static Asn1Element Wrap(object obj)
    {
        if (obj is Asn1Element)
        {
            return (Asn1Element)obj;
        }

        // Only these five string types are accepted; any other type reaches the exception below.
        if (obj is NamedValue && (obj is DerOctetString || obj is PrintableString || obj is OctetString || obj is DerUtf8String || obj is BmpString))
            return new Asn1Element((NamedValue)obj);

        throw new ArgumentException("unknown object in factory: " + obj.GetType().Name, "obj");
    }

    public static Asn1Element WrapTagged(Asn1TaggedObject obj, bool explicitly)
    {
        // Implicit tagging always throws, so only explicitly tagged items reach the Wrap checks.
        if (!explicitly)
        {
            throw new ArgumentException("choice item must be explicitly tagged");
        }

        return Wrap(obj.GetBaseObject());
    }

    public string Text()
    {
        return value.Text();
    }

    public override PdfObject GetContent()
    {
        return value.GetContent();
    }
}
