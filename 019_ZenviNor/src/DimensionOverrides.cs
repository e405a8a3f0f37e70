/// <summary>
/// Adjusts the base initializer's steps for dimension overrides by adding a data list, a context
/// sync, a flag write and an update hook.
/// </summary>
internal sealed class DimensionOverrides : DefaultInitializer3
{
    public override void Initialize2()
    {
        // The data list is set up before base initialization, and the context state is synced only
        // after it.
        InitializeDataList();
        base.Initialize2();
        SyncContextState();
    }

    protected override void ResetView()
    {
        WriteFlag(false);
    }

    public override void SetCaption(string value)
    {
        AddStringValue(value);
    }

    /// <summary>
    /// OnUpdate runs before the base cleanup.
    /// </summary>
    protected override void Cleanup()
    {
        OnUpdate();
        base.Cleanup();
    }
}
