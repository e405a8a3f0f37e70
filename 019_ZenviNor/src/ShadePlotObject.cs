/*
 * Shade plot record. Close initializes its data list before the base close and syncs context state
 * afterwards. String writes store the value. Handle writing appends a hex handle record made from
 * 4 and the layout's shade plot handle.
 */
using System.Collections.Generic;

/// <summary>
/// Represents the shade plot object record.
/// </summary>
internal sealed class ShadePlotObject : ViewportPlotRecord
{
    public override void Close()
    {
        InitializeDataList();
        base.Close();
        SyncContextState();
    }
    public override void WriteString(string requestedData)
    {
        AddStringValue(requestedData);
    }
    protected override void WriteHandles()
    {
        List<HandleEntry> info = GetEntries();
        info.Add(CreateHexHandleRecord(4, Layout.ShadePlotHandle));
    }
    protected override void OnInitialize()
    {
        OnUpdate();
        base.OnInitialize();
    }
}
