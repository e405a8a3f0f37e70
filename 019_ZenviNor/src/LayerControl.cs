/*
 * Writes a layer control object for a layer table. Close sets the order: the table's extended
 * data, a zero integer, the number of entries with code 2, and then each entry in list order. The
 * virtual hooks between these steps do nothing here, so subclasses can insert writes at fixed
 * points. The entry list starts empty and is filled through its protected accessors.
 */
using System.Collections.Generic;

internal class LayerControl : CadObjectRecord3 {
    private ZenviNor.FileFormats.Cad.CadTables.CadLayerTable layerTable;
    private List<HandleEntry> entries;

    public LayerControl(BitWriter5 zRef, ZenviNor.FileFormats.Cad.CadTables.CadLayerTable cadTable, DimensionData host)
        : base(ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.LAYER_CONTROL, host) {
        SetBuffer(zRef);
        SetEntries(new List<HandleEntry>());
        this.layerTable = cadTable;
    }

    internal ZenviNor.FileFormats.Cad.CadTables.CadLayerTable GetLayerTable() {
        return layerTable;
    }

    /// <summary>
    /// The count written here is only the code-2 entries, but OnInitialize then writes every entry
    /// in the list, whatever its code.
    /// </summary>
    public override void Close() {
        WriteXData(layerTable.XdataContainer);
        OnBeforeLoad();
        WriteInteger(0);
        OnLoadHeader();
        OnLoadBody();
        int num = CountMatching();
        WriteInteger(num);
        OnInitialize();
    }

    protected List<HandleEntry> GetEntries() {
        return entries;
    }

    protected void SetEntries(List<HandleEntry> value)
    {
        entries = value;
    }

    protected virtual void OnBeforeLoad() {
    }

    protected virtual void OnLoadHeader() {
    }

    protected virtual void OnLoadBody() {
    }

    protected virtual int CountMatching() {
        return GetEntries().FindAll(entry => entry.GetCode() == 2).Count;
    }

    protected override void OnInitialize() {
        foreach (HandleEntry entry in GetEntries()) {
            __n93c0563273cdad678246dfe8(entry);
        }
    }

    /// <summary>
    /// Returns false for anything that is not a LayerObject. For a layer, it gives the negated
    /// result of passing ahtq a predicate that matches code-2 entries whose handle equals the
    /// layer's start position.
    /// </summary>
    private bool IsUnlistedLayer(CadObjectRecord3 source) {
        var layer = source as LayerObject;
        if (layer == null) {
            return false;
        }
        return !EnumerableIterators.ahtq(GetEntries(), entry => entry.GetHandle() == source.GetStartPosition() && entry.GetCode() == 2);
    }

    /// <summary>
    /// Both the handle and the index come from the source's start position, and the index is its
    /// CountSignificantBytes value.
    /// </summary>
    private HandleEntry CreateLayerEntry(CadObjectRecord3 source) {
        var entry = new HandleEntry();
        entry.SetCode(2);
        entry.SetIndex(CountSignificantBytes(source.GetStartPosition()));
        entry.SetHandle(source.GetStartPosition());
        return entry;
    }
}
