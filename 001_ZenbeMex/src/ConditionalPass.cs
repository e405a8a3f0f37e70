/// <summary>
/// Pipeline step that sets a field handler as its padding and runs only when its first line has no
/// visible characters.
/// </summary>
internal sealed class ConditionalPass : PipelineStep
{
    public ConditionalPass()
    {
    }

    protected override void BuildFigures()
    {
        SetPadding(new HandlerRegistry(this).GetFieldHandler(), null);
    }

    protected override bool CanExecute()
    {
        return base.CanExecute() && !GetLines()[0].FContainsVisibleChars();
    }
}
