/// <summary>
/// Array of CellRange6 plus a separate int Count field.
/// </summary>
internal sealed class KeyGroup
{
    internal KeyGroup()
    {
    }

    internal int Count;
    internal CellRange6[] Items;
}
