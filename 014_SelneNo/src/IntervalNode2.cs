/// <summary>
/// Binary tree node holding an unsigned start/end pair, left and right children and an integer
/// priority, each read and written through a same-named getter/setter pair.
/// </summary>
internal sealed class IntervalNode2
{
    private uint start;
    private uint end;
    private IntervalNode2 left;
    private IntervalNode2 right;
    /// <summary>
    /// Neither constructor sets this, so every node starts at -1 until Priority(int) is called.
    /// </summary>
    private int priority = -1;

    public IntervalNode2(uint start, uint end, IntervalNode2 left, IntervalNode2 right)
    {
        this.start = start;
        this.end = end;
        this.left = left;
        this.right = right;
    }

    /// <summary>
    /// Leaves start and end at 0 and both children null.
    /// </summary>
    public IntervalNode2()
    {
    }

    public uint Start()
    {
        return start;
    }

    public void Start(uint value)
    {
        start = value;
    }

    public uint End()
    {
        return end;
    }

    public void End(uint value)
    {
        end = value;
    }

    public IntervalNode2 Left()
    {
        return left;
    }

    public void Left(IntervalNode2 value)
    {
        left = value;
    }

    public IntervalNode2 Right()
    {
        return right;
    }

    public void Right(IntervalNode2 value)
    {
        right = value;
    }

    public int Priority()
    {
        return priority;
    }

    public void Priority(int value)
    {
        priority = value;
    }
}
