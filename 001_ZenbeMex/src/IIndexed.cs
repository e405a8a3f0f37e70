/// <summary>
/// Position and extent along row, column and depth, with stride, total, validity and range checks.
/// </summary>
internal interface IIndexed
{
    int GetTopInset();

    int LastIndex();

    int Offset();

    int Width();

    int Height();

    int Depth();

    int Row();

    int Column();

    int Stride();

    int Total();

    bool IsValid();

    bool IsInRange(int row, int column, int depth);
}
