/// <summary>
/// Shape that keeps a rectangle and a page size, each read and replaced through a getter and setter
/// pair, with no checks on the values stored.
/// </summary>
internal sealed class BoundsHolder9 : ShapeBase2
{
    private ZenviNor.Rectangle bounds;
    private ZenviNor.Size pageSize;
    public ZenviNor.Rectangle GetBounds()
    {
        BoundsHolder9 block = this;
        return block.bounds;
    }
    public void SetBounds(ZenviNor.Rectangle a)
    {
        bounds = a;
    }
    public ZenviNor.Size GetPageSize()
    {
        BoundsHolder9 block = this;
        return block.pageSize;
    }
    public void SetPageSize(ZenviNor.Size a)
    {
        pageSize = a;
    }
}
