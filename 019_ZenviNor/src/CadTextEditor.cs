/// <summary>
/// Overrides closing, string writing and initialization of a field list, running extra steps before
/// and after the base behavior.
/// </summary>
internal sealed class CadTextEditor : FieldListObject
{
    public override void Close()
    {
        // The data list is prepared before the base Close runs, and the context state is synced
        // only after it.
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
