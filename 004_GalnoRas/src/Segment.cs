/// <summary>
/// Holds an identifier, a changeable priority, and a fixed offset and stride. ComputeRatio returns
/// priority times value divided by divisor in float arithmetic: priority 3, value 2.0 and divisor 4
/// give 1.5, and divisor 0 gives infinity or NaN instead of an exception. Clone copies all four
/// values, including the current priority.
/// </summary>
internal class Segment
{
    public Segment(int identifier, short priority, short offset, short stride)
        : base()
    {
        this.identifier = identifier;
        this.SetPriority(priority);
        this.offset = offset;
        this.stride = stride;
    }

    public int GetIdentifier()
    {
        return this.identifier;
    }

    public short GetPriority()
    {
        return this.priority;
    }

    public void SetPriority(short value)
    {
        this.priority = value;
    }

    public short GetOffset()
    {
        return this.offset;
    }

    public short GetStride()
    {
        return this.stride;
    }

    public virtual float ComputeRatio(int divisor, float value)
    {
        return (this.GetPriority() * value) / divisor;
    }

    public Segment Clone()
    {
        return new Segment(this.GetIdentifier(), this.GetPriority(), this.GetOffset(), this.GetStride());
    }

    private readonly int identifier;
    private short priority;
    private readonly short offset;
    private readonly short stride;
}
