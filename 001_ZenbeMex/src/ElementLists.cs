/// <summary>
/// Holds the grid column widths and several typed record lists as one shared container. The getters
/// return the live list instances, so callers fill and read them directly. Each list field is
/// readonly and never replaced. Only the grid column array can be swapped, through SetGridColumns.
/// </summary>
internal sealed class ElementLists
{
    /// <summary>
    /// Starts as an empty array rather than null.
    /// </summary>
    private int[] gridColumns = new int[0];
    /// <summary>
    /// Created once with the object. Any changes callers make to the returned lists are seen by
    /// every other holder of this object.
    /// </summary>
    private readonly System.Collections.Generic.List<FlaggedRecord> flaggedRecords = new System.Collections.Generic.List<FlaggedRecord>();
    private readonly System.Collections.Generic.List<FontDescriptor3> fontDescriptors = new System.Collections.Generic.List<FontDescriptor3>();
    private readonly System.Collections.Generic.List<FrameRecord2> frameRecords = new System.Collections.Generic.List<FrameRecord2>();
    private readonly System.Collections.Generic.List<ListFormatState2> listFormatStates = new System.Collections.Generic.List<ListFormatState2>();
    private readonly System.Collections.Generic.List<FontRecord3> fontRecords = new System.Collections.Generic.List<FontRecord3>();
    private readonly System.Collections.Generic.List<TextRecord> textRecords = new System.Collections.Generic.List<TextRecord>();
    private readonly System.Collections.Generic.List<ItemList3> itemLists = new System.Collections.Generic.List<ItemList3>();
    private readonly System.Collections.Generic.List<DelimiterHolder> delimiterHolders = new System.Collections.Generic.List<DelimiterHolder>();
    public ElementLists()
    {
    }
    internal int[] GetGridColumns()
    {
        return this.gridColumns;
    }
    internal void SetGridColumns(int[] value)
    {
        // Stores the array reference as given, with no copy and no null check.
        this.gridColumns = value;
    }
    internal System.Collections.Generic.List<FlaggedRecord> GetBpfEntries()
    {
        return this.flaggedRecords;
    }
    internal System.Collections.Generic.List<FontDescriptor3> GetXrqEntries()
    {
        return this.fontDescriptors;
    }
    internal System.Collections.Generic.List<FrameRecord2> GetPzmEntries()
    {
        return this.frameRecords;
    }
    internal System.Collections.Generic.List<ListFormatState2> GetQqoEntries()
    {
        return this.listFormatStates;
    }
    internal System.Collections.Generic.List<FontRecord3> GetXmdEntries()
    {
        return this.fontRecords;
    }
    internal System.Collections.Generic.List<TextRecord> GetHndEntries()
    {
        return this.textRecords;
    }
    internal System.Collections.Generic.List<ItemList3> GetKwhEntries()
    {
        return this.itemLists;
    }
    internal System.Collections.Generic.List<DelimiterHolder> GetNbvEntries()
    {
        return this.delimiterHolders;
    }
}
