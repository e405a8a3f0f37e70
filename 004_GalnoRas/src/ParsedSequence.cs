/*
 * Wraps a sequence whose first element is a required inner sequence, followed by tagged elements
 * that may fill two optional slots. FromObject returns a ParsedSequence unchanged, parses an
 * EncodableSequence, and rejects any other type. The To...Array methods turn each stored sequence
 * into typed items. GetContent rebuilds a DER sequence from the stored parts.
 */
using System;

internal sealed class ParsedSequence : AsnEncodable
{
    private readonly EncodableSequence required;
    private readonly EncodableSequence contextZero;
    private readonly EncodableSequence contextOne;
    private ParsedSequence(EncodableSequence asn1Sequence)
    {
        // Element 0 must be present and must be a sequence, so an empty input fails here before
        // any optional part is read.
        this.required = EncodableSequence.FromObject((object)asn1Sequence[0]);
        for (int i = 1; i < asn1Sequence.GetCount(); ++i)
        {
            Asn1TaggedObject taggedObject = Asn1TaggedObject.GetInstance((object)asn1Sequence[i]);
            // A tagged element whose Size() is 0 fills contextZero, and every other value fills
            // contextOne. If an element repeats, the later one overwrites the earlier, and with
            // only element 0 present both slots stay null.
            if (taggedObject.Size() == 0)
                this.contextZero = EncodableSequence.FromParser(taggedObject, true);
            else
                this.contextOne = EncodableSequence.FromParser(taggedObject, true);
        }
    }

    public static ParsedSequence FromObject(object obj)
    {
        switch (obj)
        {
            case ParsedSequence _:
                return (ParsedSequence)obj;
            case EncodableSequence _:
                return new ParsedSequence((EncodableSequence)obj);
            default:
                throw new ArgumentException("Invalid object: " + obj.GetType().Name, nameof(obj));
        }
    }

    public ArgumentSet[] ToRequiredArray()
    {
        ArgumentSet[] result = new ArgumentSet[this.required.GetCount()];
        for (int index = 0; index != result.Length; ++index)
        {
            result[index] = ArgumentSet.Create((object)this.required[index]);
        }
        return result;
    }

    public ExpressionPair[] ToContextZeroArray()
    {
        // An absent part yields null rather than an empty array, so callers must check for null
        // before iterating.
        if (this.contextZero == null)
            return null;
        ExpressionPair[] result = new ExpressionPair[this.contextZero.GetCount()];
        for (int index = 0; index != result.Length; ++index)
        {
            result[index] = ExpressionPair.Parse((object)this.contextZero[index]);
        }
        return result;
    }

    public CertificateList2[] ToContextOneArray()
    {
        if (this.contextOne == null)
            return null;
        CertificateList2[] result = new CertificateList2[this.contextOne.GetCount()];
        for (int index = 0; index != result.Length; ++index)
        {
            result[index] = CertificateList2.GetInstance((object)this.contextOne[index]);
        }
        return result;
    }

    /// <summary>
    /// The output order is fixed: required first, then tag 0, then tag 1, whatever order the parsed
    /// input used. Null slots are skipped by AddOptional.
    /// </summary>
    public override PdfObject GetContent()
    {
        AsnEncodable[] elements = new AsnEncodable[1]
        {
            (AsnEncodable) this.required
        };
        ItemList items = new ItemList(elements);
        AddOptional(items, 0, (AsnEncodable)this.contextZero);
        AddOptional(items, 1, (AsnEncodable)this.contextOne);
        return new DerSequence(items);
    }

    private void AddOptional(ItemList items, int tagNo, AsnEncodable obj)
    {
        if (obj == null)
            return;
        items.AddRange(new AsnEncodable[] { new ByteValueEntry(true, tagNo, obj) });
    }
}
