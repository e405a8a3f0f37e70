/// <summary>
/// Holds two flags and a text, and reports its record kind as RecordKind.ColorRule.
/// </summary>
internal sealed class ColorRuleBase : ContextBase2
{
    internal bool FirstFlag;

    internal bool SecondFlag;

    internal string Text;

    [System.Runtime.CompilerServices.SpecialName]
    internal override RecordKind GetContext()
    {
        return RecordKind.ColorRule;
    }
}
