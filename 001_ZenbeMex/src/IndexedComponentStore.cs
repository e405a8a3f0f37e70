/// <summary>
/// Keeps seven independent IndexedList tables, one per component type, each read and written by
/// integer index through its own Get/Set pair. The tables are separate, so the same index in two
/// tables refers to unrelated entries. Every accessor goes straight to its list with no checks of
/// its own, so index handling is left to IndexedList. The reader passed to the constructor is used
/// only by GetContext, which returns reader.essd().
/// </summary>
internal sealed class IndexedComponentStore
{
    [ZenbeMex.XAttr.LinkAttribute]
    private readonly FieldStateReader reader;
    private readonly IndexedList<FillSource2> fillSources = new IndexedList<FillSource2>();
    private readonly IndexedList<SelectableItem> selectableItems = new IndexedList<SelectableItem>();
    private readonly IndexedList<PathData> paths = new IndexedList<PathData>();
    private readonly IndexedList<Geometry2> geometries = new IndexedList<Geometry2>();
    private readonly IndexedList<mmb> secondaryItems = new IndexedList<mmb>();
    private readonly IndexedList<TextFrameData> textFrames = new IndexedList<TextFrameData>();
    private readonly IndexedList<olp> otherItems = new IndexedList<olp>();
    public IndexedComponentStore(FieldStateReader data) {
        // GetContext depends on this reader, so a null here makes that call fail.
        reader = data;
    }

    public FillSource2 GetTom(int index) { return fillSources[index]; }
    public SelectableItem GetLpw(int index) { return selectableItems[index]; }
    public PathData GetAnz(int index) { return paths[index]; }
    public Geometry2 GetFkf(int index) { return geometries[index]; }
    public mmb GetMmb(int index) { return secondaryItems[index]; }
    public TextFrameData GetIfg(int index) { return textFrames[index]; }
    public olp GetOlp(int index) { return otherItems[index]; }
    public void SetTom(int index, FillSource2 value) { fillSources[index] = value; }
    public void SetLpw(int index, SelectableItem value) { selectableItems[index] = value; }
    public void SetAnz(int index, PathData value) { paths[index] = value; }
    public void SetFkf(int index, Geometry2 value) { geometries[index] = value; }
    public void SetMmb(int index, mmb value) { secondaryItems[index] = value; }
    public void SetIfg(int index, TextFrameData value) { textFrames[index] = value; }
    public void SetOlp(int index, olp value) { otherItems[index] = value; }

    public renrilio GetContext() { return reader.essd(); }
}
