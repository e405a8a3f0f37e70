/*
 * Holds a pair of a GeneralName and a HeaderBlock, given either directly or as a two-element
 * sequence. ToCompound writes them back as a two-element collection in the same order.
 */
using System;

internal sealed class ObjectPair2 : NodeBase2
{
    private readonly GeneralName name;
    private readonly HeaderBlock header;

    private ObjectPair2(ArgumentList sequence)
    {
        // Any sequence that does not hold exactly two elements is rejected, and the message
        // includes the actual count.
        int count = sequence.Count;
        if (count != 2)
            throw new ArgumentException(StringTable2.Lookup(-2077907819) + count.ToString(), StringTable2.Lookup(-2077928076));

        name = GeneralName.FromName((object)sequence[0]);
        header = HeaderBlock.GetInstance((object)sequence[1]);
    }

    public ObjectPair2(GeneralName name, HeaderBlock header)
    {
        // Both parts are required; a null part throws before the object exists.
        this.name = name ?? throw new ArgumentNullException(StringTable2.Lookup(-2077928095));
        this.header = header ?? throw new ArgumentNullException(StringTable2.Lookup(-2077928034));
    }

    /// <summary>
    /// Null passes through as null, and an existing pair is returned unchanged; anything else is
    /// parsed as a sequence.
    /// </summary>
    public static ObjectPair2 FromObject(object value)
    {
        if (value == null)
            return null;

        ObjectPair2 pair = value as ObjectPair2;
        if (pair != null)
            return pair;

        return new ObjectPair2(ArgumentList.GetInstance(value));
    }

    public static ObjectPair2 FromObjectWithFlag(SourceStream source, bool isExplicit)
    {
        return new ObjectPair2(ArgumentList.GetInstance(source, isExplicit));
    }

    /// <summary>
    /// FromObjectWithFlag reads a sequence from the source while FromSpan uses the tagged reader.
    /// Both then pass through the same two-element check.
    /// </summary>
    public static ObjectPair2 FromSpan(SourceStream source, bool isExplicit)
    {
        return new ObjectPair2(ArgumentList.GetTagged(source, isExplicit));
    }

    public GeneralName LeftItem()
    {
        return name;
    }

    public HeaderBlock RightItem()
    {
        return header;
    }

    public override AsnObject ToCompound()
    {
        return new ValueCollection2((NodeBase2)name, (NodeBase2)header);
    }
}
