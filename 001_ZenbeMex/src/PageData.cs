/// <summary>
/// Holds per-layout data: a fixed count, plus lists of names, records, marks, widths and heights
/// that start empty in the constructor. Items, info and entries stay null until their setters run.
/// The getters return the live lists, so callers fill them in place. Page count and page setup are
/// read through info, so SetInfo must be called before either one.
/// </summary>
internal sealed class PageData
{
    internal PageData(int d)
    {
        // The count is set only here, because its setter is private.
        this.SetCount(d);
        this.SetNames(new global::System.Collections.Generic.List<string>());
        this.SetRecords(new global::System.Collections.Generic.List<PageRecord>());
        // The marks list is stored as a List but exposed only as an IList.
        this.SetMarks(new global::System.Collections.Generic.List<ShapeLayout2>());
        this.SetWidths(new global::System.Collections.Generic.List<double>());
        this.SetHeights(new global::System.Collections.Generic.List<double>());
    }

    internal global::System.Collections.Generic.List<LineBox> GetItems()
    {
        // Returns null until SetItems is called.
        return this.items;
    }

    internal void SetItems(global::System.Collections.Generic.List<LineBox> d)
    {
        this.items = d;
    }

    internal LayoutContext9 GetInfo()
    {
        return this.info;
    }

    internal void SetInfo(LayoutContext9 d)
    {
        this.info = d;
    }

    internal ShapeKey[] GetEntries()
    {
        // Returns null until SetEntries is called.
        return this.entries;
    }

    internal void SetEntries(ShapeKey[] d)
    {
        this.entries = d;
    }

    internal int GetCount()
    {
        return this.count;
    }

    private void SetCount(int d)
    {
        this.count = d;
    }

    internal int GetPageCount()
    {
        // Throws NullReferenceException when info has not been set. The count is the length of the
        // pages array that info returns.
        return this.GetInfo().GetPages().Length;
    }

    internal global::System.Collections.Generic.List<string> GetNames()
    {
        return this.names;
    }

    private void SetNames(global::System.Collections.Generic.List<string> d)
    {
        this.names = d;
    }

    internal global::System.Collections.Generic.List<PageRecord> GetRecords()
    {
        return this.records;
    }

    private void SetRecords(global::System.Collections.Generic.List<PageRecord> d)
    {
        this.records = d;
    }

    internal global::System.Collections.Generic.IList<ShapeLayout2> GetMarks()
    {
        return this.marks;
    }

    private void SetMarks(global::System.Collections.Generic.IList<ShapeLayout2> d)
    {
        this.marks = d;
    }

    internal global::System.Collections.Generic.List<double> GetWidths()
    {
        return this.widths;
    }

    private void SetWidths(global::System.Collections.Generic.List<double> d)
    {
        this.widths = d;
    }

    internal global::System.Collections.Generic.List<double> GetHeights()
    {
        return this.heights;
    }

    private void SetHeights(global::System.Collections.Generic.List<double> d)
    {
        this.heights = d;
    }

    internal ZenbeMex.PageSetup GetPageSetup()
    {
        // Also reads through info, so it fails in the same way before SetInfo.
        return this.GetInfo().GetPageSetup();
    }

    private global::System.Collections.Generic.List<LineBox> items;

    private LayoutContext9 info;

    private ShapeKey[] entries;

    private int count;

    private global::System.Collections.Generic.List<string> names;

    private global::System.Collections.Generic.List<PageRecord> records;

    private global::System.Collections.Generic.IList<ShapeLayout2> marks;

    private global::System.Collections.Generic.List<double> widths;

    private global::System.Collections.Generic.List<double> heights;
}
