/// <summary>
/// ColumnSetBase whose only addition is a parameterless constructor that passes a fixed
/// string-table name to the base.
/// </summary>
internal sealed class DefaultNamedNode : ColumnSetBase
{
    internal DefaultNamedNode() : base(StringTable2.Lookup(-2076440208)) { }
}
