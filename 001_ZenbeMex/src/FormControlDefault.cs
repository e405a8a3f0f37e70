/// <summary>
/// Default layout whose base receives a string fetched from the string table.
/// </summary>
internal sealed class FormControlDefault : DefaultLayoutBase
{
    internal FormControlDefault()
        : base(StringTable2.Lookup(-2076441851))
    {
    }
}
