/// <summary>
/// Holds a column count and a row count set once at construction; GetWidth returns the column count
/// and GetHeight the row count, with neither value checked or changed afterwards.
/// </summary>
internal sealed class Dimensions3
{
    private int columNumber ;
    private int rowNumber ;



    public Dimensions3(int clmNo, int rwNo)
    {
        SetColumnNumber(clmNo);
        SetRowNumber(rwNo);
    }
    public int GetWidth()
    {
        return columNumber;
    }

    private void SetColumnNumber(int value)
    {
        columNumber = value;
    }

    public int GetHeight()
    {
        return rowNumber;
    }

    private void SetRowNumber(int value)
    {
        rowNumber = value;
    }
}
