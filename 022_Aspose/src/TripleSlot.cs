/// <summary>
/// Mutable holder for two RgbColor values and one BorderEdges value. Each constructor fills its
/// leading slots through the setters and leaves the rest at their defaults, while the parameterless
/// constructor sets none. Getters return the stored values, and setters replace them without
/// validation.
/// </summary>
internal sealed class TripleSlot
{
    private RgbColor first;

    private RgbColor second;

    private BorderEdges third;

    public TripleSlot()
    {
    }

    public TripleSlot(RgbColor first, RgbColor second, BorderEdges third)
    {
        this.SetFirst(first);
        this.SetSecond(second);
        this.SetThird(third);
    }

    public TripleSlot(RgbColor first, RgbColor second)
    {
        this.SetFirst(first);
        this.SetSecond(second);
    }

    public TripleSlot(RgbColor first)
    {
        this.SetFirst(first);
    }

    public RgbColor GetFirst()
    {
        return this.first;
    }

    public void SetFirst(RgbColor value)
    {
        this.first = value;
    }

    public RgbColor GetSecond()
    {
        return this.second;
    }

    public void SetSecond(RgbColor value)
    {
        this.second = value;
    }

    public BorderEdges GetThird()
    {
        return this.third;
    }

    public void SetThird(BorderEdges value)
    {
        this.third = value;
    }
}
