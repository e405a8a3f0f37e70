/// <summary>
/// A mutable set of three integers, each read by calling X, Y or Z with no argument and written
/// with one; all start at zero.
/// </summary>
internal sealed class Vector3Int
{
    private int x;

    private int y;

    private int z;

    public Vector3Int()
    {
    }

    public int X()
    {
        return this.x;
    }

    public void X(int value)
    {
        this.x = value;
    }

    public int Y()
    {
        return this.y;
    }

    public void Y(int value)
    {
        this.y = value;
    }

    public int Z()
    {
        return this.z;
    }

    public void Z(int value)
    {
        this.z = value;
    }
}
