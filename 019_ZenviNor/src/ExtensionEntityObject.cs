/// <summary>
/// Writer variant that registers its data list before the base Close and syncs context state after
/// it, routes strings into the value list, writes false for the false flag, and skips 8 buffer
/// positions before initializing.
/// </summary>
internal sealed class ExtensionEntityObject : SettingsInitializer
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

    protected override void ApplyFalseFlag()
    {
        WriteFlag(arg: false);
    }

    protected override void OnInitialize()
    {
        BitWriter5 buffer = GetBuffer();
        // Advances the buffer by 8 positions before OnUpdate and the base initialization write
        // anything.
        buffer.SetPosition(buffer.GetPosition() + 8);
        OnUpdate();
        base.OnInitialize();
    }
}
