/// <summary>
/// Holds a public integer cell grid and a ColorHeader options object, which starts as a new
/// instance.
/// </summary>
internal sealed class GridModel
{
    public int[,] Cells;

    private ColorHeader options = new ColorHeader();

    public ColorHeader GetOptions()
    {
        return options;
    }

    public void SetOptions(ColorHeader value)
    {
        this.options = value;
    }
}
