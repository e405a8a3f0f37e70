/// <summary>
/// Cycles through the style's symbols: value n maps to symbol n-1 modulo the count, so with three
/// symbols the values 1, 2, 3 and 4 give indices 0, 1, 2 and 0; with no symbols the result is an
/// empty string.
/// </summary>
internal sealed class ReverseCycleSelector : CounterFormatter
{
    private int symbolCount;

    public ReverseCycleSelector(CounterStyleDefinition renderingContext)
        : base(renderingContext)
    {
        symbolCount = base.GetStyle().GetSymbols().Count;
    }

    public override string Format(int a)
    {
        if (symbolCount == 0)
        {
            return string.Empty;
        }
        a %= symbolCount;
        if (a == 0)
        {
            a = symbolCount - 1;
        }
        else
        {
            a--;
        }
        return base.GetStyle().GetSymbols()[a];
    }
}
