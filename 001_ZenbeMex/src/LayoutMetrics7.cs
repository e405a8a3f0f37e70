/// <summary>
/// Token of the given kind that also carries a weight and rounded and closed flags, all fixed in
/// the constructor and only read back afterwards.
/// </summary>
internal class LayoutMetrics7 : Token2
{
    private readonly double weight;
    private readonly bool isRounded;
    private readonly bool isClosed;

    internal LayoutMetrics7(TokenKind kind, double weightValue, bool rounded, bool closed)
        : base(kind)
    {
        weight = weightValue;
        isRounded = rounded;
        isClosed = closed;
    }

    internal double Weight()
    {
        return weight;
    }

    internal bool IsRounded()
    {
        return isRounded;
    }

    internal bool IsClosed()
    {
        return isClosed;
    }
}
