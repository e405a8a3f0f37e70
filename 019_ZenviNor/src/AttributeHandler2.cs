/// <summary>
/// Runs its own steps around the base lifecycle: one call before and one after base Close, and
/// OnUpdate before base OnInitialize. WriteString passes straight to AddStringValue.
/// </summary>
internal sealed class AttributeHandler2 : GradientBackgroundObject
{
    public override void Close()
    {
        InitializeDataList();
        base.Close();
        SyncContextState();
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
