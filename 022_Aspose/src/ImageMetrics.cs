/// <summary>
/// A plain mutable holder for a signed origin, an unsigned size and an unsigned step in each of X
/// and Y. It enforces no validation and no relationship between the fields.
/// </summary>
internal sealed class ImageMetrics
{
    /// <summary>
    /// All fields start at zero, since the constructor sets nothing.
    /// </summary>
    private int originX;
    private int originY;
    private uint sizeW;
    private uint sizeH;
    private uint stepX;
    private uint stepY;

    public ImageMetrics()
    {
    }

    public int GetOriginX()
    {
        return this.originX;
    }

    public void SetOriginX(int a)
    {
        this.originX = a;
    }

    public int GetOriginY()
    {
        return this.originY;
    }

    public void SetOriginY(int a)
    {
        this.originY = a;
    }

    public uint GetSizeW()
    {
        return this.sizeW;
    }

    public void SetSizeW(uint a)
    {
        this.sizeW = a;
    }

    public uint GetSizeH()
    {
        return this.sizeH;
    }

    public void SetSizeH(uint a)
    {
        this.sizeH = a;
    }

    public uint GetStepX()
    {
        return this.stepX;
    }

    public void SetStepX(uint a)
    {
        this.stepX = a;
    }

    public uint GetStepY()
    {
        return this.stepY;
    }

    public void SetStepY(uint a)
    {
        this.stepY = a;
    }
}
