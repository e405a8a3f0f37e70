/// <summary>
/// NamedFormat built from a string-table name, false, a zero number and an empty array.
/// </summary>
internal sealed class DefaultItem2 : NamedFormat
{
    internal DefaultItem2() : base(StringTable.GetString(1247620270),
                          false, Value2.ZeroNumber, ArrayBuilder.Empty)
    {
    }
}
