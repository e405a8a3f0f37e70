/*
 * Extends PlotStyleApplier with extra steps around closing, initialization and reference
 * collection.
 */
using System.Globalization;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.CahceDataExchange;

internal sealed class LayoutObjectWriter : PlotStyleApplier {
    /// <summary>
    /// The data list is initialized before the base close, and the context state is synced after
    /// it.
    /// </summary>
    public override void Close() {
        this.InitializeDataList();
        base.Close();
        this.SyncContextState();
    }
    public override void CollectReferences(ItemCollection12 asVersion) {
        base.CollectReferences(asVersion);
        // An entry with code 4 is always added. It gets the shade-plot handle and its byte count
        // only when the string parses as hexadecimal and asVersion finds that handle; otherwise it
        // keeps its defaults.
        HandleEntry item = new HandleEntry();
        item.SetCode(4);
        HandleEntry entry = item;
        this.GetHandleEntries().Add(entry);
        if (!string.IsNullOrWhiteSpace(this.Layout.ShadePlotHandle) && long.TryParse(this.Layout.ShadePlotHandle, NumberStyles.HexNumber, null, out var handle) && asVersion.Find(handle) != null) {
            entry.SetIndex(CountSignificantBytes(handle));
            entry.SetHandle(handle);
        }
    }
    public override void WriteString(string value) {
        this.AddStringValue(value);
    }
    protected override void OnInitialize() {
        this.OnUpdate();
        base.OnInitialize();
    }
}
