/// <summary>
/// A PropertyEntity with a fixed string-table name and the given config.
/// </summary>
internal sealed class NamedStreamLoader : PropertyEntity
{
    public NamedStreamLoader(ConfigBundle config) : base(StringTable.GetString(1522698234), config)
    {
    }
}
