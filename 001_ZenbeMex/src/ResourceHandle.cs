internal sealed partial class ResourceHandle : DocumentHandleBase {
    private readonly ValueList2 values;
    private readonly IntegerValue lineInfo;
    private readonly DateValue pageInfo;
    private readonly Annotation2 paragraphInfo;

    /// <summary>
    /// A null source gives null, an existing handle is returned as is, and any other object is
    /// wrapped in a new value list.
    /// </summary>
    public static ResourceHandle FromObject(object source)
    {
        if (source == null)
        {
            return null;
        }

        if (source is ResourceHandle handle)
        {
            return handle;
        }

        return new ResourceHandle(ValueList2.Create(source));
    }

    public static ResourceHandle FromSource(ValueSource2 source, bool ownsSource)
    {
        return new ResourceHandle(ValueList2.Create(source, ownsSource));
    }

    /// <summary>
    /// Unlike FromSource, this builds the list with CreateBuffered; both pass ownsSource through to
    /// the list.
    /// </summary>
    public static ResourceHandle FromStream(ValueSource2 source, bool ownsSource)
    {
        return new ResourceHandle(ValueList2.CreateBuffered(source, ownsSource));
    }

    public IntegerValue GetLineInfo()
    {
        return lineInfo;
    }

    public DateValue GetPageInfo()
    {
        return pageInfo;
    }

    public Annotation2 GetParagraphInfo()
    {
        return paragraphInfo;
    }

    /// <summary>
    /// The value list built by the factory methods serves as the data handle.
    /// </summary>
    public override Asn1Object GetDataHandle()
    {
        return values;
    }
}
