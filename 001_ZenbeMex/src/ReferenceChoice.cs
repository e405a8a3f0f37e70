/*
 * Holds exactly one of a direct or an indirect reference and encodes it as an ASN.1 choice:
 * explicit tag 0 for the direct form and tag 1 for the indirect form. TryFromObject converts a
 * generic handle into this form by reading that tag.
 */
using System;

internal sealed class ReferenceChoice : DocumentHandleBase, IEncodableValue
{
    public ReferenceChoice(DirectReference direct, ChoiceBeta indirect) : base()
    {
        // Rejects both null and both set, which keeps the exactly-one rule that GetDataHandle
        // relies on.
        if ((direct == null) == (indirect == null))
        {
            throw new ArgumentException(StringTable.cgza(1245999988));
        }
        directValue = direct;
        indirectValue = indirect;
    }
    public static ReferenceChoice TryFromObject(DocumentHandleBase value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1245999949));
        }
        // A handle that is already a ReferenceChoice is returned as is. Any other handle gives
        // null unless bqrl yields a source whose tag is 0 or 1.
        ReferenceChoice choice = value as ReferenceChoice;
        if (choice != null)
        {
            return choice;
        }
        ValueSource2 source = ValueSource2.bqrl(value);
        if (source != null)
        {
            if (source.bqro(0))
            {
                return new ReferenceChoice(DirectReference.bzxj(source, true), null);
            }
            else if (source.bqro(1))
            {
                return new ReferenceChoice(null, ChoiceBeta.dbdd(source, true));
            }
        }
        return null;
    }
    public DirectReference GetDirectValue()
    {
        return directValue;
    }
    public ChoiceBeta GetIndirectValue()
    {
        return indirectValue;
    }
    public override Asn1Object GetDataHandle()
    {
        if (directValue != null)
        {
            return new ExplicitTag(true, 0, directValue);
        }
        if (indirectValue != null)
        {
            return new ExplicitTag(true, 1, indirectValue);
        }
        throw new InvalidOperationException();
    }

    private readonly DirectReference directValue;
    private readonly ChoiceBeta indirectValue;
}
