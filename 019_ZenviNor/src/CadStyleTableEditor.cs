/// <summary>
/// Edits a CAD style table through the text-style handler base, turning hasFlag on at construction.
/// Close runs three steps in order: InitializeDataList, then the base close, then SyncContextState.
/// Strings are sent to AddStringValue, the reactor count is dropped, and OnInitialize runs OnUpdate
/// before the base initialization.
/// </summary>
internal sealed class CadStyleTableEditor : CadTextStyleHandler
{
    public CadStyleTableEditor(BitWriter5 firstEntity, ZenviNor.FileFormats.Cad.CadTables.CadStyleTableObject blockPropertiesTable, DimensionData dimensionData) : base(firstEntity, blockPropertiesTable, dimensionData)
    {
        hasFlag = true;
    }

    public override void Close()
    {
        InitializeDataList();
        base.Close();
        SyncContextState();
    }

    public override void WriteString(string str)
    {
        AddStringValue(str);
    }

    protected override void WriteReactorCount(int count)
    {
        // Do nothing
    }

    protected override void OnInitialize()
    {
        OnUpdate();
        base.OnInitialize();
    }
}
