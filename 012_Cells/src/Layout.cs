/// <summary>
/// Field-only record of two ints and a wrap flag, with no logic.
/// </summary>
internal sealed class Layout
{
    internal int Columns;

    internal int Rows;

    internal bool IsWrapped;
}
