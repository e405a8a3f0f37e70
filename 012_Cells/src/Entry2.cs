/// <summary>
/// Field-only record of a name string, a CellAreaBounds value and a kind string.
/// </summary>
internal sealed class Entry2
{
    internal string Name;

    internal CellAreaBounds Value;

    internal string Kind;
}
