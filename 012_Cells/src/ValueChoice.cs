/*
 * Holds one of two ASN.1 alternatives, an ElementSet or a ReferenceObject, and converts it to and
 * from a context-tagged form. Tag 0 carries the element set and tag 1 the reference. FromObject
 * parses an element set whose first element is such a tag, and GetIdentity writes the held
 * alternative back under the matching tag inside a DER sequence.
 */
using System;

internal sealed class ValueChoice : SerializableBase
{
    private ElementSet elementSet;
    private ReferenceObject reference;

    private ValueChoice(object obj)
    {
        AsnContextTag tag = (AsnContextTag)((ElementSet)obj)[0];
        // The tag's GetCount() value picks the alternative: 0 gives an element set, 1 a reference,
        // and anything else an ArgumentException.
        if (tag.GetCount() == 0)
        {
            elementSet = ElementSet.FromAsn1Object(tag, true);
            return;
        }
        if (tag.GetCount() == 1)
        {
            reference = ReferenceObject.bkbv((object)tag);
            return;
        }
        throw new ArgumentException(StringPool.Lookup(-188334155), StringPool.Lookup(-188334202));
    }

    public ValueChoice(ElementSet elementSet)
    {
        this.elementSet = elementSet;
    }

    public ValueChoice(ReferenceObject reference)
    {
        this.reference = reference;
    }

    public static ValueChoice FromObject(object obj)
    {
        // null and existing ValueChoice instances pass through unchanged; any type other than
        // ElementSet is rejected with its type name in the message.
        if (obj == null || obj is ValueChoice)
        {
            return (ValueChoice)obj;
        }
        if (obj is ElementSet)
        {
            return new ValueChoice(obj);
        }
        throw new ArgumentException(StringPool.Lookup(-188334197) + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188334521));
    }

    public ElementSet GetDocument()
    {
        return elementSet;
    }

    public ReferenceObject GetReference()
    {
        return reference;
    }

    public override Asn1Object GetIdentity()
    {
        ElementCollection items = new ElementCollection();
        // The element set takes precedence; when it is null, the reference is encoded under tag 1
        // even if it is null too.
        if (elementSet != null)
        {
            items.xgz(new AsnContextTag(0, elementSet));
        }
        else
        {
            items.xgz(new AsnContextTag(1, reference));
        }
        return new DerSequence(items);
    }
}
