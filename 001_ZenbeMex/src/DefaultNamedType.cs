/// <summary>
/// NamedTypeBase whose name is a fixed string-table entry passed to the base constructor.
/// </summary>
internal sealed class DefaultNamedType : NamedTypeBase
{
    internal DefaultNamedType()
        : base(StringTable.cgza(1247611001))
    {
    }
}
