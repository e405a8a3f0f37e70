/// <summary>
/// Holds an x and y offset.
/// </summary>
internal sealed class OffsetPair : ReaderException
{
    /// <summary>
    /// Both offsets stay mutable after construction; the record goes to the base class.
    /// </summary>
    private int offsetX;
    private int offsetY;

    /// <summary>
    /// Creates x and y offset
    /// </summary>
    /// <param name="x">The x.</param>
    /// <param name="y">The y.</param>
    /// <param name="record">The record.</param>
    public OffsetPair(int x, int y, ICounterState record) : base(record)
    {
        this.offsetX = x;
        this.offsetY = y;
    }

    /// <summary>
    /// Gets the x offset
    /// </summary>
    /// <returns></returns>
    public int GetOffsetX()
    {
        return this.offsetX;
    }

    /// <summary>
    /// Sets the x offset
    /// </summary>
    public void SetOffsetX(int value)
    {
        this.offsetX = value;
    }

    /// <summary>
    /// Gets the y offset
    /// </summary>
    /// <returns></returns>
    public int GetOffsetY()
    {
        return this.offsetY;
    }

    /// <summary>
    /// Sets the y offset
    /// </summary>
    public void SetOffsetY(int value)
    {
        this.offsetY = value;
    }

    /// <summary>
    /// Format is the resolved value in brackets, then the offsets. For example, x 3 and y 4 give
    /// "[v][3,4]", with v the text of ResolveValue.
    /// </summary>
    public override string ToString()
    {
        return
            "[" +
            this.ResolveValue().ToString() +
            "]" +
            "[" + this.offsetX +
            "," + this.offsetY + "]";        }
}
