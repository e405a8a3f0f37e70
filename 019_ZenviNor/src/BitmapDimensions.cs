/// <summary>
/// Stores a bitmap's width, height, depth, stride and tiled and planar flags, all fixed by the
/// constructor and returned unchanged by the getters. No value is checked, so zero or negative
/// sizes are kept as given. Only the dirty flag can change after construction: it starts false, and
/// SetDirty overwrites it with whatever value is passed.
/// </summary>
internal sealed class BitmapDimensions
{
    private readonly int depth;
    private readonly int stride;
    private readonly int width;
    private readonly int height;
    private readonly bool tiled;
    private readonly bool planar;
    private bool dirty;

    internal BitmapDimensions(int width, int height, int depth, int stride, bool isTiled, bool isPlanar)
    {
        this.width = width;
        this.height = height;
        this.depth = depth;
        this.stride = stride;
        this.tiled = isTiled;
        this.planar = isPlanar;
    }

    public int GetWidth()
    {
        return this.width;
    }

    public int GetHeight()
    {
        return this.height;
    }

    public int GetDepth()
    {
        return this.depth;
    }

    public int GetStride()
    {
        return this.stride;
    }

    public bool IsTiled()
    {
        return this.tiled;
    }

    public bool IsPlanar()
    {
        return this.planar;
    }

    public bool IsDirty()
    {
        return this.dirty;
    }

    public void SetDirty(bool value)
    {
        this.dirty = value;
    }
}
