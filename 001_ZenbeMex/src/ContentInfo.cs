/*
 * Pairs a required WrappedCount with an optional CompoundPair and turns the pair into a two-item
 * collection. The static factories build instances from an arbitrary object, or from a
 * SourceStream with one of two ArgumentList readers.
 */
using System;

internal sealed partial class ContentInfo : NodeBase2
{
    private readonly WrappedCount firstPart;
    private readonly CompoundPair secondPart;

    public ContentInfo(WrappedCount firstPart, CompoundPair secondPart)
    {
        // firstPart is mandatory, while secondPart may be null.
        this.firstPart = (firstPart ?? throw new ArgumentNullException(StringTable2.Lookup(-2077945841)));
        this.secondPart = secondPart;
    }

    /// <summary>
    /// Null maps to null and an existing ContentInfo is returned unchanged. Anything else is
    /// converted through ArgumentList.FromObject.
    /// </summary>
    public static ContentInfo FromObject(object value)
    {
        if (value == null)
        {
            return null;
        }
        ContentInfo contentInfo = value as ContentInfo;
        if (contentInfo != null)
        {
            return contentInfo;
        }
        return new ContentInfo(ArgumentList.FromObject(value));
    }

    public static ContentInfo FromEncoding(SourceStream stream, bool explicitTag)
    {
        return new ContentInfo(ArgumentList.FromStream(stream, explicitTag));
    }

    public static ContentInfo FromOtherEncoding(SourceStream stream, bool explicitTag)
    {
        return new ContentInfo(ArgumentList.ReadFromStream(stream, explicitTag));
    }

    public WrappedCount GetFirstPart()
    {
        return this.firstPart;
    }

    public CompoundPair GetSecondPart()
    {
        return this.secondPart;
    }

    /// <summary>
    /// The order is fixed: firstPart comes first, then secondPart is added with the flag true and
    /// the number 0.
    /// </summary>
    public override AsnObject ToCompound()
    {
        ItemList5 items = new ItemList5(2);
        items.Add(this.firstPart);
        items.Add(true, 0, this.secondPart);
        return new ValueCollection2(items);
    }
}
