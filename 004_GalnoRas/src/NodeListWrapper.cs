/*
 * Wraps an encodable sequence whose entries are read back as TaggedChoice2 values. From accepts an
 * existing wrapper or a sequence, and GetElements builds a new array and converts each entry on
 * every call.
 */
using System;

internal sealed class NodeListWrapper : AsnEncodable
{
    private readonly EncodableSequence sequence;

    private NodeListWrapper(EncodableSequence sequence)
    {
        this.sequence = sequence;
    }

    public NodeListWrapper(TaggedChoice2[] items)
    {
        sequence = new DerSequence(items);
    }

    public static NodeListWrapper From(object obj)
    {
        if (obj is NodeListWrapper)
        {
            return (NodeListWrapper)obj;
        }

        // Anything else is rejected. A null obj fails both checks and throws
        // NullReferenceException at obj.GetType().
        if (!(obj is EncodableSequence))
        {
            throw new ArgumentException("unknown object in factory: " + obj.GetType().Name, "obj");
        }

        return new NodeListWrapper((EncodableSequence)obj);
    }

    public TaggedChoice2[] GetElements()
    {
        TaggedChoice2[] array = new TaggedChoice2[this.sequence.GetCount()];
        for (int i = 0; i < this.sequence.GetCount(); i++)
        {
            array[i] = TaggedChoice2.GetInstance(this.sequence[i]);
        }

        return array;
    }

    public override PdfObject GetContent()
    {
        return sequence;
    }
}
