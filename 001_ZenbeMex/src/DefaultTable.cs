/// <summary>
/// Only passes four StringTable entries to the ComponentBase3 constructor.
/// </summary>
internal sealed class DefaultTable : ComponentBase3
{
    internal DefaultTable()
        : base(StringTable.cgza(1247611876), StringTable.cgza(1247617813), StringTable.cgza(1247617844), StringTable.cgza(1247617782))
    {
    }
}
