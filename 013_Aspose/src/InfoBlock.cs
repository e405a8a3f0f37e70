/// <summary>
/// Holds a rectangle as four 16-bit edges. ToRectangle returns an Aspose.Drawing.Rectangle at Left,
/// Top with width Right minus Left and height Bottom minus Top; for example, edges 10, 20, 50, 80
/// give width 40 and height 60.
/// </summary>
internal sealed class InfoBlock : ShallowCopyable
{
    private short left;
    private short top;
    private short right;
    private short bottom;
    public InfoBlock()
    {
    }
    public short Left()
    {
        return this.left;
    }
    public void Left(short value)
    {
        this.left = value;
    }
    public short Top()
    {
        return this.top;
    }
    public void Top(short value)
    {
        this.top = value;
    }
    public short Right()
    {
        return this.right;
    }
    public void Right(short value)
    {
        this.right = value;
    }
    public short Bottom()
    {
        return this.bottom;
    }
    public void Bottom(short value)
    {
        this.bottom = value;
    }
    internal Aspose.Drawing.Rectangle ToRectangle()
    {
        return new Aspose.Drawing.Rectangle((int)this.Left(), (int)this.Top(), this.Right() - this.Left(), this.Bottom() - this.Top());
    }
}
