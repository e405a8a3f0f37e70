/*
 * Wraps WipeoutWriter steps: Close initializes the data list before the base close and syncs
 * context state after it. Strings are collected through AddStringValue, OnInitialize runs OnUpdate
 * first, and the clip flag is written as a plain flag.
 */
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class DimensionRecordWriter : WipeoutWriter
{
    public override void Close()
    {
        this.InitializeDataList();
        base.Close();
        this.SyncContextState();
    }

    public override void WriteString(string value)
    {
        this.AddStringValue(value);
    }

    protected override void OnInitialize()
    {
        this.OnUpdate();
        base.OnInitialize();
    }

    protected override void WriteClipFlag(bool value)
    {
        this.WriteFlag(value);
    }
}
