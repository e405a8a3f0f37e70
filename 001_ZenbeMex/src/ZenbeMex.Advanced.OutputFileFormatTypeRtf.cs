/// <summary>
/// Distance of the Label kind that carries a text label, which GetLabel returns unchanged.
/// </summary>
internal sealed class LabelledDistanceBase : DistanceBase
{
    private readonly string label;

    internal LabelledDistanceBase(double i, string u, bool b, bool c)
        : base(ContextHolder4.Label, i, b, c)
    {
        this.label = u;
    }

    internal string GetLabel()
    {
        return this.label;
    }
}
