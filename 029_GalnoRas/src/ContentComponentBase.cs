/// <summary>
/// Base that holds a StringSlice target fixed at construction; GetSourceName returns that target's
/// Substring() result.
/// </summary>
internal abstract class ContentComponentBase : IHasTarget
{
    private StringSlice target;

    public ContentComponentBase(StringSlice target)
    {
        this.target = target;
    }

    public StringSlice GetTarget() { return this.target; }
    public string GetSourceName() { return this.GetTarget().Substring(); }
}
