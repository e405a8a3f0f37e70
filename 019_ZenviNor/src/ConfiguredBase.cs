/// <summary>
/// Format handler base that converts its coded value once, in the constructor, through
/// CssLength.FromAny, and keeps that result for subclasses to read.
/// </summary>
internal abstract class ConfiguredBase : FormatHandler
{
    private WeightedOwner resolved;

    protected ConfiguredBase(string a, CodedValue b)
        : base(a, b)
    {
        this.resolved = CssLength.FromAny(b);
    }

    protected WeightedOwner GetResolved() => this.resolved;
}
