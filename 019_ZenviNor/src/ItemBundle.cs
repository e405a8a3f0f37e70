/// <summary>
/// Holds two ArgbColor3 values and a QuadEdgeSet. The shorter constructors leave the fields they
/// skip at their type defaults, and every field can be replaced later through its setter.
/// </summary>
internal sealed class ItemBundle {
    private ArgbColor3 first, second;

    private QuadEdgeSet third;

    public ItemBundle(ArgbColor3 a, ArgbColor3 b, QuadEdgeSet c)
    {
        SetFirst(a);
        SetSecond(b);
        SetThird(c);
    }

    public ItemBundle(ArgbColor3 a, ArgbColor3 b)
    {
        SetFirst(a);
        SetSecond(b);
    }

    public ItemBundle(ArgbColor3 a)
    {
        SetFirst(a);
    }

    public ArgbColor3 GetFirst() => this.first;

    public void SetFirst(ArgbColor3 a) => this.first = a;

    public ArgbColor3 GetSecond() => this.second;

    public void SetSecond(ArgbColor3 a) => this.second = a;

    public QuadEdgeSet GetThird() => this.third;

    public void SetThird(QuadEdgeSet a) => this.third = a;
}
