/// <summary>
/// Holds a cell's layout figures: a start row and start column as signed ints, and width, height,
/// border and padding as unsigned unit counts. Each field has a plain get/set pair with no checks,
/// so any value, including zero or a negative position, is stored as given, and every field starts
/// at zero.
/// </summary>
internal sealed class CellMetrics
{
    private int startRow;

    private int startColumn;

    private uint widthUnits;

    private uint heightUnits;

    private uint borderUnits;

    private uint paddingUnits;

    public int GetStartRow()
    {
        return startRow;
    }

    public void SetStartRow(int value)
    {
        startRow = value;
    }

    public int GetStartColumn()
    {
        return startColumn;
    }

    public void SetStartColumn(int value)
    {
        startColumn = value;
    }

    public uint GetWidthUnits()
    {
        return widthUnits;
    }

    public void SetWidthUnits(uint value)
    {
        widthUnits = value;
    }

    public uint GetHeightUnits()
    {
        return heightUnits;
    }

    public void SetHeightUnits(uint value)
    {
        heightUnits = value;
    }

    public uint GetBorderUnits()
    {
        return borderUnits;
    }

    public void SetBorderUnits(uint value)
    {
        borderUnits = value;
    }

    public uint GetPaddingUnits()
    {
        return paddingUnits;
    }

    public void SetPaddingUnits(uint value)
    {
        paddingUnits = value;
    }
}
