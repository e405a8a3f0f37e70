/*
 * Holds three ASN.1 elements in a fixed order: a CertificationRequestInfo, a CssValueTerm and a
 * DerBitString. It can be built from the three parts or decoded from a three-element sequence, and
 * GetContent encodes them back as a DerSequence in that same order. GetInstance5 returns an
 * existing instance unchanged and otherwise decodes a sequence.
 */
using System;

internal class TripleSequence2 : AsnEncodable
{
    protected CertificationRequestInfo LeadingElement;
    protected CssValueTerm MiddleElement;
    protected DerBitString TrailingElement;
    
    public TripleSequence2(CertificationRequestInfo oid, CssValueTerm id, DerBitString s)
    {
        LeadingElement = oid;
        MiddleElement = id;
        TrailingElement = s;
    }
    
    public TripleSequence2(EncodableSequence seq)
    {
        // Exactly three elements are required. Index 0 becomes the leading element, 1 the middle
        // and 2 the trailing, matching the output order of GetContent.
        if (seq.GetCount() != 3)
        {
            throw new ArgumentException("Wrong number of elements in sequence", "seq");
        }
        LeadingElement = CertificationRequestInfo.FromObject(seq[0]);
        MiddleElement = CssValueTerm.CreateFromObject(seq[1]);
        TrailingElement = DerBitString.GetInstance((object)seq[2]);
    }
    
    public static TripleSequence2 GetInstance5(object a)
    {
        if (a is TripleSequence2)
        {
            return (TripleSequence2)a;
        }
        if (a == null)
        {
            // Null is rejected here. Any other object that is not already a TripleSequence2 must
            // be an EncodableSequence, or the cast below throws InvalidCastException.
            throw new ArgumentException("Null object in GetInstance()", "obj");
        }
        return new TripleSequence2((EncodableSequence)a);
    }
    
    public CertificationRequestInfo GetLeadingElement()
    {
        return this.LeadingElement;
    }
    
    public CssValueTerm GetMiddleElement()
    {
        return this.MiddleElement;
    }
    
    public DerBitString GetTrailingElement()
    {
        return this.TrailingElement;
    }
    
    public override PdfObject GetContent()
    {
        // Keeps the order in which the sequence constructor reads the elements, so decoding and
        // then encoding preserves each element's position.
        return new DerSequence(new AsnEncodable[]
        {
            this.LeadingElement,
            this.MiddleElement,
            this.TrailingElement
        });
    }
}
