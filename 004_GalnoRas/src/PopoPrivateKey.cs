/*
 * Holds one alternative of an ASN.1 CHOICE: an integer tag and the value parsed for it. Create
 * unwraps the given tagged object's base object, and the private constructor picks a parser by
 * tag. GetContent wraps the tag and value back into a ByteValueEntry.
 */
using System;

internal sealed class PopoPrivateKey : AsnEncodable, IAsn1Choice
{
    private readonly int tag;

    private readonly AsnEncodable value;

    private PopoPrivateKey(Asn1TaggedObject taggedObject)
    {
        // Tags 0 to 4 are accepted, and tags 0 and 2 both parse a bit string; any other tag falls
        // out of the switch to the exception.
        tag = taggedObject.Size();
        switch (tag)
        {
            default:
                break;
            case 0:
                value = DerBitString.GetInstance(taggedObject, false);
                return;
            case 1:
                // The number for tag 1 is read from the octet string as a big integer and mapped
                // through ToggleOption2.FromValue.
                value = ToggleOption2.FromValue(OctetStringWrapper.GetInstance(taggedObject, false).ToBigInteger().IntValue());
                return;
            case 2:
                value = DerBitString.GetInstance(taggedObject, false);
                return;
            case 3:
                value = ValuePair5.FromObject(taggedObject, false);
                return;
            case 4:
                value = EnvelopedData.ParseTagged(taggedObject, false);
                return;
        }

        throw new ArgumentException("unknown tag in PopoPrivKey", "obj");
    }

    public PopoPrivateKey(ToggleOption2 value)
    {
        tag = 1;
        this.value = value;
    }

    public static PopoPrivateKey Create(Asn1TaggedObject taggedObject, bool isExplicit)
    {
        // The argument's base object must itself be a tagged object, and that inner object
        // supplies the tag.
        Asn1TaggedObject tagged = taggedObject;
        return new PopoPrivateKey(Asn1TaggedObject.GetInstance(tagged.GetBaseObject()));
    }

    public int GetTag()
    {
        return tag;
    }

    public AsnEncodable GetValue()
    {
        return value;
    }

    public override PdfObject GetContent()
    {
        return new ByteValueEntry(false, tag, value);
    }
}
