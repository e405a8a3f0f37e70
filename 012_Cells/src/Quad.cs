/// <summary>
/// Mutable holder of four ints, with a getter and setter for each. The copy constructor takes all
/// four values from another Quad, so later changes to one don't show in the other; passing null
/// there throws NullReferenceException.
/// </summary>
internal sealed class Quad
{
    private int first;

    private int second;

    private int third;

    private int fourth;

    internal Quad(Quad other)
    {
        first = other.first;
        second = other.second;
        third = other.third;
        fourth = other.fourth;
    }

    public Quad(int first, int second, int third, int fourth)
    {
        this.first = first;
        this.second = second;
        this.third = third;
        this.fourth = fourth;
    }

    public int GetFirst()
    {
        return first;
    }

    public void SetFirst(int value)
    {
        first = value;
    }

    public int GetSecond()
    {
        return second;
    }

    public void SetSecond(int value)
    {
        second = value;
    }

    public int GetThird()
    {
        return third;
    }

    public void SetThird(int value)
    {
        third = value;
    }

    public int GetFourth()
    {
        return fourth;
    }

    public void SetFourth(int value)
    {
        fourth = value;
    }
}
