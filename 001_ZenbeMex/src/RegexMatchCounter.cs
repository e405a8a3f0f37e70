/*
 * Counts text sources that match one compiled multiline pattern, skipping any source whose context
 * has the SpecialArea kind. Each match adds one to the base class count and returns true. Results
 * are reported under the Saving category for the ContainsScript kind.
 */
using System.Text.RegularExpressions;

internal sealed class RegexMatchCounter : MarkupScannerBase
{
    private readonly Regex pattern = new Regex(StringTable2.Lookup(-2076248642), RegexOptions.Multiline | RegexOptions.Compiled);
    public RegexMatchCounter()
    {
    }
    protected override bool CountMatch(Source source) 
    {
        if (source.GetContext().HasKind(EndKind.SpecialArea)) 
        {
            return false;
        }
        if (this.pattern.IsMatch(source.GetText())) 
        {
            int count = GetMatchCount();
            SetMatchCount(count + 1);
            return true;
        }
        return false;
    }
    protected override RuleCategory ResultKind() 
    {
        return RuleCategory.Saving;
    }
    protected override EndKind TargetKind() 
    {
        return EndKind.ContainsScript;
    }
}
