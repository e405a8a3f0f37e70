/// <summary>
/// Single shared converter, reached through Instance, that accepts only the exact type DataRowItem
/// and takes its DataRow and value from that item's cvnw and cvnx.
/// </summary>
internal sealed class EnumerableRowAdapter : ValueConverter
{
    internal static readonly EnumerableRowAdapter Instance = new EnumerableRowAdapter();

    private EnumerableRowAdapter() : base(typeof(System.Collections.IEnumerable))
    {
    }

    public override bool CanConvert(System.Type type)
    {
        return type == typeof(DataRowItem);
    }

    protected override System.Data.DataRow ToDataRow(object item)
    {
        return ((DataRowItem)item).cvnw();
    }

    protected override object ToValue(object item)
    {
        return ((DataRowItem)item).cvnx();
    }
}
