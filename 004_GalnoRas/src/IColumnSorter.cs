/// <summary>
/// Single Sort operation over a BidiLine and a CharEntry array, which returns nothing.
/// </summary>
internal interface IColumnSorter
{
    void Sort(BidiLine line, CharEntry[] entries);
}
