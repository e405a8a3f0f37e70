internal sealed class SettingsEntryWriter : ArcLengthDimensionWriter2
{
    /// <summary>
    /// Writes the string value.
    /// </summary>
    /// <param name="value">The value.</param>
    public override void WriteString(string value)
    {
        AddStringValue(value);
    }

    /// <summary>
    /// Writes the fields.
    /// </summary>
    public override void Close()
    {
        // The data list must be initialized before base.Close writes the fields, and the context
        // is synced only afterwards.
        InitializeDataList();
        base.Close();
        SyncContextState();
    }

    protected override void OnInitialize()
    {
        // OnUpdate runs before the base initialization.
        OnUpdate();
        base.OnInitialize();
    }
}
