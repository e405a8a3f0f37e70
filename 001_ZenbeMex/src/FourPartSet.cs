/// <summary>
/// Immutable group of four RectF values, set once by the constructor and returned unchanged by four
/// getters in the same first-to-fourth order as the constructor's arguments.
/// </summary>
internal sealed class FourPartSet
{
    private readonly RectF first;

    private readonly RectF second;

    private readonly RectF third;

    private readonly RectF fourth;

    public FourPartSet(RectF first, RectF second, RectF third, RectF fourth)
    {
        this.first = first;
        this.second = second;
        this.third = third;
        this.fourth = fourth;
    }

    public RectF GetFirst()
    {
        return this.first;
    }

    public RectF GetSecond()
    {
        return this.second;
    }

    public RectF GetThird()
    {
        return this.third;
    }

    public RectF GetFourth()
    {
        return this.fourth;
    }
}
