/// <summary>
/// Record type that adds nothing to its base; the constructor only forwards the read context.
/// </summary>
internal sealed class DataSourceWrapper : RecordBase2
{
    internal DataSourceWrapper(ReadContext context)
        : base(context)
    {
    }
}
