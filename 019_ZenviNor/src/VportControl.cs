/*
 * Writes a viewport control object. CollectReferences fills the entry list from a set of items:
 * one default code-4 entry, plus one code-2 entry per viewport table entry. Close then writes the
 * table's extended data, a zero integer, the number of code-2 entries, and every entry in list
 * order. CollectReferences has to run before Close, or the count written is zero and no entries
 * follow.
 */
using System.Collections.Generic;

internal class VportControl : CadObjectRecord3 {
    private readonly ZenviNor.FileFormats.Cad.CadTables.CadVportTableObject cadVPortTableObject;
    private List<HandleEntry> entries;

    public VportControl(BitWriter5 zRef, ZenviNor.FileFormats.Cad.CadTables.CadVportTableObject cadTable, DimensionData host)
        : base(ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.VPORT_CONTROL, host) {
        SetBuffer(zRef);
        SetEntries(new List<HandleEntry>());
        this.cadVPortTableObject = cadTable;
    }

    public ZenviNor.FileFormats.Cad.CadTables.CadVportTableObject GetViewportObject() {
        return cadVPortTableObject;
    }

    public override void Close() {
        WriteXData(cadVPortTableObject.XdataContainer);
        OnBeforeLoad();
        WriteInteger(0);
        OnLoadHeader();
        OnLoadBody();
        int num = CountMatching();
        WriteInteger(num);
        OnInitialize();
    }

    public override void CollectReferences(ItemCollection12 items) {
        List<HandleEntry> list = GetEntries();
        HandleEntry defaultEntry;
        // The default entry (code 4, index 0, handle 0) is added only if it is missing, so
        // repeated calls don't duplicate it.
        if ((defaultEntry = list.Find(entry => entry.GetCode() == 4 && entry.GetIndex() == 0 && entry.GetHandle() == 0L)) == null) {
            defaultEntry = new HandleEntry();
            defaultEntry.SetCode(4);
            defaultEntry.SetIndex(0);
            defaultEntry.SetHandle(0L);
            GetEntries().Add(defaultEntry);
        }
        // Items that are not ViewportTableEntry are skipped. A viewport whose start position
        // already appears as a code-2 handle is not added again.
        foreach (CadObjectRecord3 item in items) {
            ViewportTableEntry viewport = item as ViewportTableEntry;
            if (viewport != null) {
                HandleEntry data = GetEntries().Find(entry =>
                    entry.GetCode() == 2 && entry.GetHandle() == viewport.GetStartPosition());
                if (data == null) {
                    data = new HandleEntry();
                    data.SetCode(2);
                    // As in the layer control, the index is the CountSignificantBytes value of the
                    // handle.
                    data.SetIndex(CountSignificantBytes(viewport.GetStartPosition()));
                    data.SetHandle(viewport.GetStartPosition());
                    GetEntries().Add(data);
                }
            }
        }
    }

    protected List<HandleEntry> GetEntries() {
        return entries;
    }

    protected void SetEntries(List<HandleEntry> value) {
        entries = value;
    }

    protected virtual void OnBeforeLoad() {
    }

    protected virtual void OnLoadHeader() {
    }

    protected virtual void OnLoadBody() {
    }

    /// <summary>
    /// Only code-2 entries are counted, so the default code-4 entry is left out. With the default
    /// and three viewports, 3 is written, yet OnInitialize writes all four entries.
    /// </summary>
    protected virtual int CountMatching() {
        return GetEntries().FindAll(IsLayerEntry).Count;
    }

    protected override void OnInitialize() {
        foreach (HandleEntry entry in GetEntries()) {
            __n93c0563273cdad678246dfe8(entry);
        }
    }

    private static bool IsLayerEntry(HandleEntry entry) {
        return entry.GetCode() == 2;
    }
}
