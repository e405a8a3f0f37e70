/// <summary>
/// Settings object whose five base-constructor values all come from fixed string-table entries.
/// </summary>
internal sealed class DefaultTemplate : BaseSettings
{
    internal DefaultTemplate() : base(StringTable.GetString(1247620316), StringTable.GetString(1247620428), StringTable.GetString(1247620393), StringTable.GetString(1247620940), StringTable.GetString(1247620517))
    {
    }
}
