/// <summary>
/// A fixed NamedFormat with a stored name, flag true, null and ArrayBuilder.Empty.
/// </summary>
internal sealed class DefaultLayout : NamedFormat
{
    internal DefaultLayout()
        : base(StringTable.GetString(1247614249), true, null, ArrayBuilder.Empty)
    {
    }
}
