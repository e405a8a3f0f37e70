/*
 * Wraps an encodable sequence as an ASN encodable whose content is that sequence, and exposes the
 * sequence items as octet-string wrappers.
 */
using System;

internal sealed class ObjectWrapper3 : AsnEncodable
{
    private readonly EncodableSequence sequence;

    private ObjectWrapper3(EncodableSequence sequence)
    {
        this.sequence = sequence;
    }

    /// <summary>
    /// Returns an existing wrapper as is and wraps a raw sequence; anything else throws
    /// ArgumentException, and a null argument fails at obj.GetType().
    /// </summary>
    public static ObjectWrapper3 FromObject(object obj)
    {
        if (obj is ObjectWrapper3)
        {
            return (ObjectWrapper3)obj;
        }
        if (obj is EncodableSequence)
        {
            return new ObjectWrapper3((EncodableSequence)obj);
        }
        throw new ArgumentException("Invalid object: " + obj.GetType().Name, "obj");
    }

    public OctetStringWrapper[] GetOctetStrings()
    {
        // The array has one slot per sequence item, and each item is converted in order by
        // OctetStringWrapper.FromObject.
        OctetStringWrapper[] array = new OctetStringWrapper[sequence.GetCount()];
        for (int i = 0; i != array.Length; i++)
        {
            array[i] = OctetStringWrapper.FromObject(sequence[i]);
        }
        return array;
    }

    public override PdfObject GetContent()
    {
        return sequence;
    }
}
