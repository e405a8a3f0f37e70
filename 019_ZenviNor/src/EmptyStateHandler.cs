/// <summary>
/// A table-object variant whose suffix step writes nothing.
/// </summary>
internal sealed class EmptyStateHandler : DefaultTableObject
{
    protected override void WriteSuffix()
    {
    }
}
