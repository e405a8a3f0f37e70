internal sealed partial class ContentInfoEncoder : NodeBase2
{
    private readonly ArgumentList element;
    private readonly ArgumentList firstTagged;
    private readonly ArgumentList secondTagged;

    /// <summary>
    /// Returns null for null and the same instance when value already is an encoder. Any other
    /// value is wrapped via ArgumentList.GetInstance.
    /// </summary>
    public static ContentInfoEncoder FromObject(object value)
    {
        if (value == null)
        {
            return null;
        }
        ContentInfoEncoder encoder = value as ContentInfoEncoder;
        if (encoder != null)
        {
            return encoder;
        }
        return new ContentInfoEncoder(ArgumentList.GetInstance(value));
    }

    public static ContentInfoEncoder FromSourceWithFlag(SourceStream source, bool flag)
    {
        return new ContentInfoEncoder(ArgumentList.GetInstance(source, flag));
    }

    /// <summary>
    /// Differs from FromSourceWithFlag only in using GetTaggedInstance to read the stream.
    /// </summary>
    public static ContentInfoEncoder FromSourceMode(SourceStream source, bool flag)
    {
        return new ContentInfoEncoder(ArgumentList.GetTaggedInstance(source, flag));
    }

    /// <summary>
    /// Builds a three-item collection in a fixed order: the plain element, then firstTagged with
    /// tag number 0 and secondTagged with tag number 1, both added with a true flag.
    /// </summary>
    public override AsnObject Encode()
    {
        ItemList5 items = new ItemList5(3);
        items.Add(this.element);
        items.Add(true, 0, this.firstTagged);
        items.Add(true, 1, this.secondTagged);
        return new ValueCollection2(items);
    }
}
