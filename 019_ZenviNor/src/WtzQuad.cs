/// <summary>
/// Holds four IntRectangle values that stay fixed once constructed, because no member other than
/// the constructors assigns them.
/// </summary>
internal sealed class WtzQuad
{
    private IntRectangle first;

    private IntRectangle second;

    private IntRectangle third;

    private IntRectangle fourth;

    /// <summary>
    /// The two-rectangle form stores outer as first and second and inner as third and fourth, so
    /// the getters return outer, outer, inner, inner.
    /// </summary>
    internal WtzQuad(IntRectangle outer, IntRectangle inner)
    {
        this.first = outer;
        this.second = outer;
        this.third = inner;
        this.fourth = inner;
    }

    internal WtzQuad(IntRectangle first, IntRectangle second, IntRectangle third,
        IntRectangle fourth)
    {
        this.first = first;
        this.second = second;
        this.third = third;
        this.fourth = fourth;
    }

    public IntRectangle GetFirst()
    {
        IntRectangle result = first;
        return result;
    }

    public IntRectangle GetSecond()
    {
        IntRectangle result = second;
        return result;
    }

    public IntRectangle GetThird()
    {
        IntRectangle result = third;
        return result;
    }

    public IntRectangle GetFourth()
    {
        IntRectangle result = fourth;
        return result;
    }
}
