/*
 * Holds a three-field ASN.1 structure: a version, a compression algorithm identifier and an
 * encapsulated content item. It is built either from parts, with the version fixed to 0, or from a
 * decoded sequence. GetContent writes the same three fields back as a BER sequence, in the order
 * the sequence constructor reads them.
 */
using System;

internal sealed class CompressedData : AsnEncodable
{
    private readonly OctetStringWrapper version;

    private readonly CssValueTerm compressionAlgorithm;

    private readonly SequenceItem encapContentInfo;

    public CompressedData(CssValueTerm compressionAlgorithm, SequenceItem encapContentInfo)
    {
        version = new OctetStringWrapper(0);
        this.compressionAlgorithm = compressionAlgorithm;
        this.encapContentInfo = encapContentInfo;
    }

    public CompressedData(EncodableSequence sequence)
    {
        // Fields are read by position 0, 1 and 2; a first element that is not an
        // OctetStringWrapper raises InvalidCastException.
        version = (OctetStringWrapper)sequence[0];
        compressionAlgorithm = CssValueTerm.CreateFromObject(sequence[1]);
        encapContentInfo = SequenceItem.Wrap(sequence[2]);
    }

    public static CompressedData FromSource(Asn1TaggedObject taggedObject, bool explicitly)
    {
        return FromObject(EncodableSequence.FromParser(taggedObject, explicitly));
    }

    public static CompressedData FromObject(object obj)
    {
        // Null and existing instances pass through unchanged; any other non-sequence type throws
        // ArgumentException naming that type.
        if (obj == null || obj is CompressedData)
        {
            return (CompressedData)obj;
        }
        if (obj is EncodableSequence)
        {
            return new CompressedData((EncodableSequence)obj);
        }
        throw new ArgumentException("Invalid CompressedData: " + obj.GetType().Name);
    }

    public OctetStringWrapper GetHeader()
    {
        return version;
    }

    public CssValueTerm GetTable()
    {
        return compressionAlgorithm;
    }

    public SequenceItem GetWindow()
    {
        return encapContentInfo;
    }

    public override PdfObject GetContent()
    {
        return new BerSequence(new AsnEncodable[3] { version, compressionAlgorithm, encapContentInfo });
    }
}
