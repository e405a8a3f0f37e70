/// <summary>
/// Chains two processors into one: its text is the first's text followed by the second's, its
/// length is the sum of both, and a match needs both to match the same text. The start is always 0,
/// and completeness comes from the second alone.
/// </summary>
internal sealed class CompositeFilter2 : ProcessorBase2
{
    private ProcessorBase2 first;
    private ProcessorBase2 second;

    public CompositeFilter2(ProcessorBase2 firstFilter, ProcessorBase2 secondFilter)
    {
        first = firstFilter;
        second = secondFilter;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetStart()
    {
        return 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetText()
    {
        return first.GetText() + second.GetText();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetLength()
    {
        return first.GetLength() + second.GetLength();
    }

    public override bool Matches(IScopedConfig config, string text)
    {
        // The && stops early, so the second processor is not asked when the first one fails.
        return first.Matches(config, text) && second.Matches(config, text);
    }

    public override bool IsComplete()
    {
        return second.IsComplete();
    }

    public override void SetContext(EntityBase context)
    {
        first.SetContext(context);
        second.SetContext(context);
    }
}
