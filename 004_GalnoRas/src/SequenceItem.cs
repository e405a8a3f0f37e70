/*
 * Holds a content-type object identifier and optional content, and converts between this pair and
 * an encodable sequence. Wrap builds an item from a parsed sequence, and GetContent turns it back
 * into a BER sequence.
 */
using System;

internal sealed class SequenceItem : AsnEncodable
{
    private readonly ObjectIdentifier contentType;
    private readonly AsnEncodable content;

    private SequenceItem(EncodableSequence seq)
    {
        // Only one or two elements are accepted: the identifier, then optional tagged content.
        if (seq.GetCount() < 1 || seq.GetCount() > 2)
            throw new ArgumentException("Bad sequence size: " + seq.GetCount(), "seq");

        contentType = (ObjectIdentifier)seq[0];

        if (seq.GetCount() > 1)
        {
            Asn1TaggedObject tagged = (Asn1TaggedObject)seq[1];
            // The second element must be explicitly tagged and its Size() must return 0, or the
            // sequence is rejected.
            if (!tagged.IsExplicit() || tagged.Size() != 0)
                throw new ArgumentException("Bad tag for 'content'", "seq");

            content = tagged.GetBaseObject();
        }
    }

    public SequenceItem(ObjectIdentifier contentType, AsnEncodable content)
    {
        this.contentType = contentType;
        this.content = content;
    }

    public static SequenceItem Wrap(object obj)
    {
        // Null and existing items are returned as given; only a sequence is parsed.
        if (obj == null || obj is SequenceItem)
            return (SequenceItem)obj;

        if (obj is EncodableSequence)
            return new SequenceItem((EncodableSequence)obj);

        throw new ArgumentException("unknown object in factory: " + obj.GetType().Name);
    }

    public ObjectIdentifier GetTag()
    {
        return contentType;
    }

    public AsnEncodable GetContent7()
    {
        return content;
    }

    public override PdfObject GetContent()
    {
        ItemList items = new ItemList(new AsnEncodable[] { contentType });

        // Content is written under tag 0 only when present, which matches the optional second
        // element the parser accepts.
        if (content != null)
            items.AddRange(new AsnEncodable[] { new ListSerializer(0, content) });

        return new BerSequence(items);
    }
}
