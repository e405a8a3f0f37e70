/*
 * An ASN.1 value made of three parts: a printable-string name and two integer bounds held as
 * octet-string wrappers. It is built either from a name and two ints, or from a decoded
 * three-element sequence, and it re-encodes as a DER sequence in the same name, start, end order.
 */
using System;

internal sealed class RangeValue : AsnEncodable
{

    private readonly PrintableString name;
    private readonly OctetStringWrapper start;
    private readonly OctetStringWrapper end;
    private RangeValue(EncodableSequence sequence)
    {
        // Requires exactly three elements; for example, a two-element sequence throws
        // ArgumentException with the message "Bad sequence size: 2".
        if (sequence.GetCount() != 3)
        {
            throw new System.ArgumentException("Bad sequence size: " + sequence.GetCount());
        }
        this.name = PrintableString.GetInstance(sequence[0]);
        this.start = OctetStringWrapper.FromObject(sequence[1]);
        this.end = OctetStringWrapper.FromObject(sequence[2]);
    }
    public RangeValue(string name, int start, int end)
    {
        this.name = new PrintableString(name, true);
        this.start = new OctetStringWrapper(start);
        this.end = new OctetStringWrapper(end);
    }
    public static RangeValue FromObject(object obj)
    {
        // Null returns null, and an existing instance is returned as-is. Any EncodableSequence is
        // parsed; any other type throws ArgumentException naming that type.
        if (obj == null || obj is RangeValue)
        {
            return (RangeValue)obj;
        }
        if (obj is EncodableSequence)
        {
            return new RangeValue(EncodableSequence.FromObject(obj));
        }
        throw new System.ArgumentException("unknown object in factory: " + obj.GetType().Name, "obj");
    }
    public string GetName()
    {
        return this.name.Text();
    }
    public BigNumber Start()
    {
        return this.start.ToBigInteger();
    }
    public BigNumber End()
    {
        return this.end.ToBigInteger();
    }

    public override PdfObject GetContent()
    {
        // The element order matches what the private constructor reads, so a value encoded here
        // decodes back to the same name, start and end.
        AsnEncodable[] items = new AsnEncodable[3];
        items[0] = this.name;
        items[1] = this.start;
        items[2] = this.end;
        DerSequence result = new DerSequence(items);
        return result;
    }
}
