/// <summary>
/// Close runs data-list setup before the base close and context sync after it. Strings go to
/// AddStringValue, and OnUpdate runs before base initialization.
/// </summary>
sealed class ExtendedTableObject : SolidEntityWriter
{
    public override void Close()
    {
        InitializeDataList();
        base.Close();
        SyncContextState();
    }
    public override void WriteString(string value) { AddStringValue(value); }
    protected override void OnInitialize() { OnUpdate(); base.OnInitialize(); }
}
