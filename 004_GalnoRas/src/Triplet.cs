/// <summary>
/// A mutable holder for three integers, each read and replaced through its own getter and setter,
/// with no validation and no meaning beyond the order given to the constructor.
/// </summary>
internal sealed class Triplet
{
    private int first;
    private int second;
    private int third;

    public Triplet(int first, int second, int third)
    {
        this.first = first;
        this.second = second;
        this.third = third;
    }

    public int GetFirst()
    {
        return this.first;
    }

    public void SetFirst(int first)
    {
        this.first = first;
    }

    public int GetSecond()
    {
        return this.second;
    }

    public void SetSecond(int second)
    {
        this.second = second;
    }

    public int GetThird()
    {
        return this.third;
    }

    public void SetThird(int third)
    {
        this.third = third;
    }
}
