/// <summary>
/// Writes a persistent subentity manager record.
/// </summary>
internal sealed class ReadOnlyHeaderWriter : PersSubentManagerRecord
{
    /// <summary>
    /// The order matches HeaderSectionWriter: __n32f4e4bec99dac74bc21ca30, then the base close,
    /// then ccvg.
    /// </summary>
    public override void Close()
    {
        __n32f4e4bec99dac74bc21ca30();
        base.Close();
        ccvg();
    }

    public override void WriteString(string value)
    {
        edms(value);
    }

    /// <summary>
    /// __nca9dff98ae994b4c6034753b runs before the base initialization.
    /// </summary>
    protected override void OnInitialize()
    {
        __nca9dff98ae994b4c6034753b();
        base.OnInitialize();
    }
}
