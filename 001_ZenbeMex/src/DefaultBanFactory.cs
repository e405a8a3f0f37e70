/// <summary>
/// Each BreakLine call returns a new HitTestElement built from a default LineStyle2.
/// </summary>
internal sealed class DefaultBanFactory : ILineBreaker
{
    public DefaultBanFactory()
    {
    }

    public DrawingBuilder BreakLine()
    {
        return new HitTestElement(default(LineStyle2));
    }
}
