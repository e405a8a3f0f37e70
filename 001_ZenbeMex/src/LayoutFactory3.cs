/// <summary>
/// Tagged structure whose constructors all pass straight to the base. BuildSequence lists Tag,
/// Label and Header, followed by Body wrapped in a BufferView flagged by whether TagNumber is 0.
/// EncodeTaggedRange lets the base handle tag 3 and encodes every other tag as tag 2 over that
/// built sequence.
/// </summary>
internal sealed class LayoutFactory3 : TaggedStructure
{
    public LayoutFactory3(ItemList5 items) : base(items)
    {
    }

    public LayoutFactory3(ArgumentList arguments) : base(arguments)
    {
    }

    public LayoutFactory3(ResourceKey2 key, HeaderBlock header, ObjectSetWrapper objects, SourceStream source)
        : base(key, header, objects, source)
    {
    }

    public LayoutFactory3(ResourceKey2 key, HeaderBlock header, ObjectSetWrapper objects, int tagNumber, AsnObject content)
        : base(key, header, objects, tagNumber, content)
    {
    }

    internal override ArgumentList BuildSequence()
    {
        ItemList5 items = new ItemList5(4);
        items.AddRange(new NodeBase2[] { Tag, Label, Header });
        items.Add(new BufferView(TagNumber == 0, TagNumber, (NodeBase2)Body));
        return new ArgumentList4(items);
    }

    internal override IFrameSink EncodeTaggedRange(int tag, int offset, int length)
    {
        if (3 == tag)
        {
            return base.EncodeTaggedRange(tag, offset, length);
        }
        return BuildSequence().EncodeTaggedRange(2, offset, length);
    }
}
