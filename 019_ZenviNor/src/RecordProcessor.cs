/*
 * Close prepares the data list before the base close and syncs context state afterward; strings go
 * to AddStringValue; OnUpdate runs before base initialization.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class RecordProcessor : RasterImageDefReactor
{
    public override void Close()
    {
        InitializeDataList();
        base.Close();
        SyncContextState();
    }

    public override void WriteString(string a)
    {
        AddStringValue(a);
    }

    protected override void OnInitialize()
    {
        OnUpdate();
        base.OnInitialize();
    }
}
