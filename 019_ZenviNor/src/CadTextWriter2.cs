/*
 * Close initializes the data list, closes the base and then syncs context state. Flag bits are
 * dropped, strings are added as values, and OnUpdate runs before base initialization.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.DiagramData;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class CadTextWriter2 : UcsDataWriter
{
    public override void Close()
    {
        InitializeDataList();

        base.Close();

        SyncContextState();
    }

    protected override void SetFlagBits(short value)
    {
    }

    public override void WriteString(string value)
    {
        AddStringValue(value);
    }

    protected override void OnInitialize()
    {
        OnUpdate();
        base.OnInitialize();
    }
}
