/// <summary>
/// Task whose BuildLayout passes NodeConverter.cqfi applied to dnds() to bbfv.
/// </summary>
internal sealed class LayoutBuilder : TaskBase
{
    public LayoutBuilder()
    {
    }

    protected override void BuildLayout()
    {
        bbfv((IIndexedEntry)NodeConverter.cqfi(dnds()));
    }
}
