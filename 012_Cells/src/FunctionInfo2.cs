/// <summary>
/// Returns CellFlags for an inner root and for left and right sides by index.
/// </summary>
internal interface FunctionInfo2
{
    CellFlags InnerRoot();
    CellFlags GetLeft(int index);
    CellFlags GetRight(int index);
}
