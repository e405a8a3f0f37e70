/*
 * Holds three independent int values behind get and set pairs, with no checks or links between
 * them; a new instance starts with all three at zero.
 */
using ZenviNor;

internal sealed class TripleCounter
{
    private int first;
    private int second;
    private int third;

    public int GetFirstValue()
    {
        return this.first;
    }

    public void SetFirstValue(int value)
    {
        this.first = value;
    }

    public int GetSecondValue()
    {
        return this.second;
    }

    public void SetSecondValue(int value)
    {
        this.second = value;
    }

    public int GetThirdValue()
    {
        return this.third;
    }

    public void SetThirdValue(int value)
    {
        this.third = value;
    }
}
