/// <summary>
/// Function-info contract that adds an upper bound, a lower bound and a uniformity test.
/// </summary>
internal interface CellFormatTable : FunctionInfo2
{
    int UpperBound();
    int LowerBound();
    bool IsUniform();
}
