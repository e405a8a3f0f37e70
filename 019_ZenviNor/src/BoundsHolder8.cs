/// <summary>
/// Holds one ZenviNor.Rectangle bounds value on top of ShapeBase2. GetBounds reads it and SetBounds
/// replaces it.
/// </summary>
internal sealed class BoundsHolder8 : ShapeBase2
{
    //----------------------fields--------------------------
    private ZenviNor.Rectangle bounds;

    //----------------------properties----------------------

    public ZenviNor.Rectangle GetBounds()
    {
        return this.bounds;
    }

    public void SetBounds(ZenviNor.Rectangle value)
    {
        this.bounds = value;
    }
}
