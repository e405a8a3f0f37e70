/// <summary>
/// Holds an integer x and y pair that cannot change after construction, because the setters are
/// private and only the constructor calls them.
/// </summary>
internal sealed class Coordinate
{
    private int x;

    private int y;

    public Coordinate(int x, int y)
    {
        this.SetX(x);
        this.SetY(y);
    }

    public int GetX()
    {
        return x;
    }

    private void SetX(int x)
    {
        this.x = x;
    }

    public int GetY()
    {
        return y;
    }

    private void SetY(int y)
    {
        this.y = y;
    }
}
