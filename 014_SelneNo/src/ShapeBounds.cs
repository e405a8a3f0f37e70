/// <summary>
/// Groups four corners and a render state, all created in the constructor, so no getter returns
/// null. Each getter returns the same stored instance, so callers change the shape by changing that
/// instance in place.
/// </summary>
internal sealed class ShapeBounds
{
    private Corner cornerA;

    private Corner cornerB;

    private Corner cornerC;

    private Corner cornerD;

    private RenderState5 bounds;

    public ShapeBounds()
    {
        this.bounds = new RenderState5();
        this.cornerA = new Corner();
        this.cornerB = new Corner();
        this.cornerC = new Corner();
        this.cornerD = new Corner();
    }

    public RenderState5 GetBounds()
    {
        return this.bounds;
    }

    public Corner GetCornerA()
    {
        return this.cornerA;
    }

    public Corner GetCornerB()
    {
        return this.cornerB;
    }

    public Corner GetCornerC()
    {
        return this.cornerC;
    }

    public Corner GetCornerD()
    {
        return this.cornerD;
    }
}
