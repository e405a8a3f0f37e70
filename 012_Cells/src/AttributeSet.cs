/*
 * Models an ASN.1 sequence made of an optional untagged first element followed by up to two
 * context-tagged fields, tag 0 and tag 1, both implicitly tagged. FromEncoded and FromObject turn
 * parsed ASN.1 into an instance through the private constructor, which sorts the elements into
 * Subject, Validity and Extension by their tags. GetIdentity does the reverse and rebuilds a DER
 * sequence in the same order. Any field that is not present stays null.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Security.Cryptography;

internal sealed class AttributeSet : SerializableBase
{
    internal ElementList3 Subject;
    internal CellReference2 Validity;
    internal SeriesRecord3 Extension;
    public AttributeSet(ElementList3 subject, CellReference2 validity, SeriesRecord3 extension)
    {
        this.Subject = subject;
        this.Validity = validity;
        this.Extension = extension;
    }
    private AttributeSet(ElementSet sequence)
    {
        // At most three elements fit: one untagged element plus tags 0 and 1.
        if (sequence.Count() > 3)
        {
            throw new System.ArgumentException("Bad sequence size: " + sequence.Count());
        }
        int start = 0;
        // An untagged first element is the Subject, and start then skips it. For [Subject, [1] x],
        // start is 1, only Extension is read and Validity stays null.
        if (sequence.Count() > 0 && !(sequence[0] is Source))
        {
            start++;
            this.Subject = ElementList3.FromObject(sequence[0]);
        }
        for (int i = start; (i != sequence.Count()); i++)
        {
            Source tagged = Source.Cast(sequence[i]);
            // Tags other than 0 and 1 are rejected. A repeated tag overwrites the value read
            // earlier.
            if ((tagged.GetCount() == 0))
            {
                Validity = CellReference2.FromTagged(tagged, false);
            }
            else if ((tagged.GetCount() == 1))
            {
                Extension = SeriesRecord3.Parse(tagged, false);
            }
            else
            {
                throw new System.ArgumentException("Bad tag in AuthorityKeyIdentifier: " + tagged.GetCount());
            }
        }
    }
    public static AttributeSet FromEncoded(Source source, bool isExplicit)
    {
        return FromObject(ElementSet.FromAsn1Object(source, isExplicit));
    }
    public static AttributeSet FromObject(object value)
    {
        // An existing instance is returned as is, and null yields null rather than an exception.
        if ((value is AttributeSet))
        {
            return (AttributeSet)value;
        }
        if ((value != null))
        {
            return new AttributeSet(ElementSet.FromObject(value));
        }
        return null;
    }
    public ElementList3 GetSubject()
    {
        return Subject;
    }
    public CellReference2 GetValidity()
    {
        return Validity;
    }
    public SeriesRecord3 GetExtension()
    {
        return Extension;
    }
    public override Asn1Object GetIdentity()
    {
        // The order matches the parser: untagged Subject first, then tag 0, then tag 1. All use
        // implicit tagging so they decode with the false flag used when reading.
        ElementCollection items = new ElementCollection();
        items.AddOptional(new SerializableBase[] { Subject });
        items.Add(false, 0, Validity);
        items.Add(false, 1, Extension);
        return new DerSequence(items);
    }
}
