/// <summary>
/// Maps a short code to one of several segment types. Each one is built from the same binding
/// context and style.
/// </summary>
internal sealed class SegmentFactory2
{
    public static SegmentFactory2 Create()
    {
        SegmentFactory2 factory = new SegmentFactory2();
        return factory;
    }

    /// <summary>
    /// Codes 0 to 6 and 11 give an object; 7 to 10 and any other value give null. For example, 3
    /// yields LabeledEntryHost and 9 yields null, so callers must handle null.
    /// </summary>
    public IStyleInfo CreateSegment(short layerId, XmlBindingContext gkId, IStyleInfo trans)
    {
        switch (layerId)
        {
            case 1:
                return new LabelledElement2(gkId, trans);
            case 2:
                return new BasicSegment(gkId, trans);
            case 3:
                return new LabeledEntryHost(gkId, trans);
            case 4:
                return new ComponentContext(gkId, trans);
            case 5:
                return new FontDescriptor2(gkId, trans);
            case 6:
                return new LabeledNode2(gkId, trans);
            case 0:
                return new TextLabel4(gkId, trans);
            case 7:
            case 8:
            case 9:
            case 10:
                return null;
            case 11:
                return new CadSummaryRecord(gkId, trans);
        }

        return null;
    }


    /// <summary>
    /// Builds the same type that code 1 gives in CreateSegment.
    /// </summary>
    public IStyledItem CreateDefault(XmlBindingContext gkId, IStyleInfo trans)
    {
        return new LabelledElement2(gkId, trans);
    }
}
