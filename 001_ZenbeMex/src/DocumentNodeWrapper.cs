internal sealed partial class DocumentNodeWrapper : DocumentHandleBase
{
    private readonly IntegerValue header;
    private readonly ChoiceValue body;
    private readonly TabStopSet footer;
    private readonly Binding margins;
    private readonly IntegerValue extras;
    private readonly RowFormat2 frame;
    private readonly ValueList2 source;
    private readonly CategoryFilter start;
    private readonly Annotation2 end;
    /// <summary>
    /// Null maps to null, and an existing wrapper is returned as is; any other object is converted
    /// through ValueList2.brye and wrapped, so a wrapper is never wrapped again.
    /// </summary>
    public static DocumentNodeWrapper FromObject(object value)
    {
        if (value == null)
        {
            return null;
        }

        DocumentNodeWrapper wrapper = value as DocumentNodeWrapper;
        if (wrapper != null)
        {
            return wrapper;
        }

        return new DocumentNodeWrapper(ValueList2.brye(value));
    }
    public static DocumentNodeWrapper FromSource(ValueSource2 valueSource, bool shared)
    {
        return new DocumentNodeWrapper(ValueList2.brye(valueSource, shared));
    }

    /// <summary>
    /// Same as FromSource except that the list is built by ValueList2.bryf instead of brye.
    /// </summary>
    public static DocumentNodeWrapper FromSourceShared(ValueSource2 valueSource, bool shared)
    {
        return new DocumentNodeWrapper(ValueList2.bryf(valueSource, shared));
    }

    public IntegerValue GetHeader()
    {
        return this.header;
    }

    public ChoiceValue GetBody()
    {
        return this.body;
    }

    public TabStopSet GetFooter()
    {
        return this.footer;
    }

    public Binding GetMargins()
    {
        return this.margins;
    }

    public IntegerValue GetExtras()
    {
        return this.extras;
    }

    public RowFormat2 GetFrame()
    {
        return this.frame;
    }

    public ValueList2 GetSource()
    {
        return this.source;
    }

    public CategoryFilter GetStart()
    {
        return this.start;
    }

    public Annotation2 GetEnd()
    {
        return this.end;
    }

    /// <summary>
    /// Builds an ItemList sized for the nine parts in a fixed order: header only when
    /// header.dbxi(0) is false, then body, footer, margins, extras, frame and source, then start
    /// and end through acet. Reordering these calls changes the handle returned.
    /// </summary>
    public override Asn1Object GetDataHandle()
    {
        ItemList items = new ItemList(9);
        if (!this.header.dbxi(0))
        {
            items.acer(this.header);
        }

        items.acer(new DocumentHandleBase[] { this.body, this.footer, this.margins, this.extras, this.frame, this.source });
        items.acet(this.start, this.end);
        return new ItemList2(items);
    }
}
