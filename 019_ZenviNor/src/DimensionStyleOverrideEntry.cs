/// <summary>
/// Table entry that defines named dimension style
/// </summary>
internal sealed class DimensionStyleOverrideEntry : AppIdTableRecord
{
    /// <summary>
    /// Closes the entry
    /// </summary>
    public override void Close()
    {
        // The data list is set up before the base close, and the context state is synced only
        // after it, the same as in the dimension style entry.
        InitializeDataList();
        base.Close();
        SyncContextState();
    }

    /// <summary>
    /// Writes a string value
    /// </summary>
    /// <param name="value">The value</param>
    public override void WriteString(string value)
    {
        // Strings are added to the entry's value list.
        AddStringValue(value);
    }

    /// <summary>
    /// Initializes the entry
    /// </summary>
    protected override void OnInitialize()
    {
        OnUpdate();
        base.OnInitialize();
    }

    /// <summary>
    /// Writes the reactor count
    /// </summary>
    /// <param name="count">The count</param>
    protected override void WriteReactorCount(int count)
    {
    }
}
