/*
 * Scans a source's text with a compiled pattern and folds the matches into per-name tallies, then
 * adds the resulting issue count to the scanner's running total. An opening match raises the tally
 * for its lower-cased name in openCounts. A closing match moves any tally still held for that name
 * into the issues and records the name in closedNames; after that, any further opening of that
 * name counts as an issue itself. Both collections live on the instance and are never cleared, so
 * earlier sources affect how later ones are counted.
 */
using System.Text.RegularExpressions;

internal sealed class BracketTracker : MarkupScannerBase
{
    private readonly Regex bracketPattern = new Regex(StringTable2.Lookup(-2076248632),
        RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);
    private readonly BookmarkIds openCounts = new BookmarkIds();
    private readonly UniqueSet<string> closedNames = new UniqueSet<string>();
    public BracketTracker()
    {
    }
    protected override bool ProcessSource(Source source)
    {
        int issues = 0;
        MatchCollection matches = bracketPattern.Matches(source.GetText());
        foreach (Match match in matches)
        {
            // Matches ending with this suffix count as one issue each and never reach the name
            // tallies.
            if (match.Value.EndsWith(StringTable2.Lookup(-2076844136)
                , System.StringComparison.Ordinal))
            {
                issues++;
                continue;
            }
            string name = ExtractName(match.Value);
            int count = openCounts[name];
            if (match.Value.EndsWith(StringTable2.Lookup(-2076874239)
                , System.StringComparison.Ordinal))
            {
                // The name is recorded as closed before the tally check, so it is recorded even
                // when no opens were tallied.
                closedNames.Add(name);
                if (!BookmarkIds.IsEmpty(count))
                {
                    // Every open still tallied for the name becomes an issue. For example, three
                    // opens then a close add 3. The tally is reset, so a second close adds nothing
                    // more.
                    issues += count;
                    openCounts[name] = 0;
                }
            }
            else if (closedNames.Contains(name))
            {
                issues++;
            }
            else
            {
                // An empty tally starts at 1 and is otherwise incremented.
                openCounts[name] = BookmarkIds.IsEmpty(count) ? 1 : count + 1;
            }
        }
        // Adds to the running total rather than replacing it, while the return value reflects only
        // this source.
        SetIssueCount(GetIssueCount() + issues);
        return issues > 0;
    }
    /// <summary>
    /// Takes the text between the last '[' and the last ']', then trims it and lower-cases it. For
    /// example, " [Foo ]" gives substring(2, 4) = "Foo ", which becomes "foo".
    /// </summary>
    private static string ExtractName(string value)
    {
        int start = value.LastIndexOf('[');
        int end = value.LastIndexOf(']');
        return value.Substring(start + 1, end - start - 1).Trim().ToLowerInvariant();
    }
    protected override RuleCategory GetCategory()
    {
        return RuleCategory.Structure;
    }
    protected override EndKind GetSubcategory()
    {
        return EndKind.Unbalanced;
    }
}
