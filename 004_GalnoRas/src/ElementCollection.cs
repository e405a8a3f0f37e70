/*
 * Presents an encodable sequence as an `AsnEncodable` whose elements are read as
 * `CertificateList2` values. Instances are created only through `Wrap`, which accepts an existing
 * collection or a raw sequence.
 */
using System;

/// <summary> An implementation of <c>AsnEncodable</c> wrapping an <c>EncodableSequence</c>.</summary>
internal sealed class ElementCollection : AsnEncodable
{
    private readonly EncodableSequence sequence;

    /// <summary>Constructor</summary>
    private ElementCollection(EncodableSequence sequence)
    {
        this.sequence = sequence;
    }

    /// <summary>Wraps object as ElementCollection</summary>
    public static ElementCollection Wrap(object obj)
    {
        // An existing collection is returned unchanged rather than wrapped again. A null argument
        // reaches the `else` branch, and `obj.GetType()` then throws `NullReferenceException`.
        if (obj is ElementCollection)
        {
            return (ElementCollection) obj;
        }
        else if (obj is EncodableSequence)
        {
            return new ElementCollection((EncodableSequence)obj);
        }
        else
        {
            throw new System.ArgumentException("Invalid object: " + obj.GetType().Name, "obj");
        }
    }

    public CertificateList2[] ToElements()
    {
        // Each element is converted by `CertificateList2.GetInstance`. An empty sequence gives an
        // empty array.
        CertificateList2[] result = new CertificateList2[sequence.GetCount()];
        for (int i = 0; i != result.Length; i++)
		{
            result [i] = CertificateList2.GetInstance((object)sequence[i]);
        }
        return result;
    }

    /// <summary>Gets the wrapped sequence.</summary>
    public override PdfObject GetContent()
    {
        return sequence;
    }
}
