/*
 * Models an ASN.1 sequence made of a header, an optional first algorithm, a second algorithm and a
 * blob. It can be built from its parts or parsed from an element set, and it is written back as a
 * DER sequence in the same order. Instances built from parts always get a header constructed with
 * 0.
 */
using System;

internal sealed class EncryptedStream2 : SerializableBase
{
    private readonly Header header;
    private readonly Algorithm firstOperand;
    private readonly Algorithm secondOperand;
    private readonly BlobValue option;

    public EncryptedStream2(Algorithm secondOperand, BlobValue option)
    {
        header = new Header(0);
        this.secondOperand = secondOperand;
        this.option = option;
    }

    public EncryptedStream2(Algorithm firstOperand, Algorithm secondOperand, BlobValue option)
    {
        header = new Header(0);
        this.firstOperand = firstOperand;
        this.secondOperand = secondOperand;
        this.option = option;
    }

    public EncryptedStream2(ElementSet set)
    {
        header = (Header)set[0];
        // The optional first algorithm is present only when item 1 is a Source. In that case every
        // later item moves one place, so the second algorithm and the blob come from items 2 and
        // 3.
        if (set[1] is Source)
        {
            firstOperand = Algorithm.cbac((Source)set[1], false);
            secondOperand = Algorithm.cbac((object)set[2]);
            option = (BlobValue)set[3];
            return;
        }
        secondOperand = Algorithm.cbac((object)set[1]);
        option = (BlobValue)set[2];
    }

    public static EncryptedStream2 FromSource(Source source, bool explicitly)
    {
        return FromObject(ElementSet.FromAsn1Object(source, explicitly));
    }

    public static EncryptedStream2 FromObject(object value)
    {
        // Null and existing instances pass through unchanged, and an element set is parsed. Any
        // other type throws, with the type name appended to the message.
        if (value == null || value is EncryptedStream2)
        {
            return (EncryptedStream2)value;
        }
        if (value is ElementSet)
        {
            return new EncryptedStream2((ElementSet)value);
        }
        throw new ArgumentException(StringPool.Lookup(-188232128) + StreamUtil.GetTypeName(value));
    }

    public Header GetHeader()
    {
        return header;
    }

    public Algorithm GetFirstOperand()
    {
        return firstOperand;
    }

    public Algorithm GetSecondOperand()
    {
        return secondOperand;
    }

    public BlobValue GetOption()
    {
        return option;
    }

    public override Asn1Object GetIdentity()
    {
        ElementCollection elements = new ElementCollection(new SerializableBase[] { header });
        // The first operand goes in through the xgz overload that takes false and 0. It matches
        // the position-1 item that the parser reads as a Source with explicitly false.
        elements.xgz(false, 0, (SerializableBase)firstOperand);
        elements.xgz(new SerializableBase[] { secondOperand, option });
        return new DerSequence(elements);
    }
}
