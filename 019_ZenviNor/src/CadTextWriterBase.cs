/*
 * Close initializes the data list, closes the base and then syncs context state. Strings go
 * through WriteStringField, and OnUpdate runs before base initialization.
 */
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbEntities;
internal sealed class CadTextWriterBase : MeshVertexIndexWriter
{
    public override void Close()
    {
        InitializeDataList();

        base.Close();

        SyncContextState();
    }

    public override void WriteString(string value)
    {
        WriteStringField(value);
    }

    protected override void OnInitialize()
    {
        OnUpdate();
        base.OnInitialize();
    }
}
