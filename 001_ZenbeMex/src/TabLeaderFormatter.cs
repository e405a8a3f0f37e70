/// <summary>
/// Finds layout contexts that follow a marker entry and, when their paragraph runs yield exactly
/// one distinct character, wraps each run as a field result and splits multi-paragraph groups.
/// ApplyLeaders drives every step in order. Leader and TabStops expose the outcome, and tabStops
/// keeps growing across calls.
/// </summary>
internal sealed class TabLeaderFormatter : ITabStopSource {
    private readonly LayoutOptions8 options;

    private ZenbeMex.TabLeader leader;
    private readonly System.Collections.Generic.List<RunSequence> tabStops = new System.Collections.Generic.List<RunSequence>();

    public TabLeaderFormatter(LayoutOptions8 d) {
        options = d;
    }

    private static readonly System.Text.RegularExpressions.Regex TokenPattern = new System.Text.RegularExpressions.Regex(StringTable2.Lookup(-2077000544), System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.Singleline);

    public ZenbeMex.TabLeader Leader() {
        return leader;
    }

    private void SetLeader(ZenbeMex.TabLeader d) {
        leader = d;
    }

    public System.Collections.Generic.IReadOnlyList<RunSequence> TabStops() {
        return tabStops;
    }

    public void ApplyLeaders(System.Collections.Generic.IReadOnlyCollection<ContentSource2> d) {
        var contexts = CollectContexts(d);
        var runs = SelectRuns(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.SelectMany(contexts, context => System.Linq.Enumerable.OfType<Paragraph2>(context.zjw().GetChildren()))));
        var leaderChars = CollectLeaderChars(runs);
        // With zero characters there is nothing to apply, and two or more characters are mixed;
        // either way nothing is replaced and Leader keeps its earlier value.
        if (leaderChars.Count != 1) {
            return;
        }

        foreach (var run in runs) {
            var field = new FieldResult3(run);
            run.Container().ReplaceChild(run, field);
            tabStops.Add(field);
        }

        // Only '.' maps to Dots; any other single character still causes the replacements above
        // but records None.
        SetLeader(System.Linq.Enumerable.Single(leaderChars) == '.' ? ZenbeMex.TabLeader.Dots : ZenbeMex.TabLeader.None);
        SplitTabbedContexts(contexts);
    }

    /// <summary>
    /// Stays true until the trimmed text matches one entry compared case-insensitively or, for
    /// right-to-left groups only, one of three entries compared ordinally.
    /// </summary>
    private static bool ShouldSkip(LayoutContext8 d) {
        var text = d.zjw().ToString().Trim();
        return
            !text.Equals(StringTable2.Lookup(-2077000511), System.StringComparison.OrdinalIgnoreCase) &&
            (!d.zjw().IsRightToLeft() || (!text.Equals(StringTable2.Lookup(-2077000471), System.StringComparison.Ordinal) &&
                !text.Equals(StringTable2.Lookup(-2076999920), System.StringComparison.Ordinal) &&
                !text.Equals(StringTable2.Lookup(-2076999931), System.StringComparison.Ordinal)));
    }

    /// <summary>
    /// Skips contexts until ShouldSkip first returns false and drops that matching context too. It
    /// then keeps contexts only while some run matches TokenPattern, so the first failure ends the
    /// result even if later contexts would match.
    /// </summary>
    private static System.Collections.Generic.IReadOnlyCollection<LayoutContext8> CollectContexts(System.Collections.Generic.IReadOnlyCollection<ContentSource2> d) {
        return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.TakeWhile(
            System.Linq.Enumerable.Skip(System.Linq.Enumerable.SkipWhile(
                System.Linq.Enumerable.SelectMany(d, source => source.zjw().emks()),
                ShouldSkip), 1),
            context =>
                System.Linq.Enumerable.Any(context.zjw().emks(), run => TokenPattern.IsMatch(run.ToString()))));
    }

    private static System.Collections.Generic.IReadOnlyCollection<RunSequence> SelectRuns(System.Collections.Generic.IReadOnlyCollection<Paragraph2> d) => System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(d, paragraph => paragraph.avsw()));

    private static bool AllParagraphsPlain(ParagraphBoundsGroup d) => System.Linq.Enumerable.All(System.Linq.Enumerable.OfType<Paragraph2>(d.GetChildren()), paragraph => paragraph.zjw().emka() == null);

    private static System.Collections.Generic.IReadOnlyCollection<char> CollectLeaderChars(System.Collections.Generic.IReadOnlyCollection<RunSequence> d) => System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Distinct(System.Linq.Enumerable.SelectMany(d, run => run.avtx().emka())));

    /// <summary>
    /// Groups with fewer than two children, or whose paragraphs all pass eqks with a tab, are kept.
    /// Each other group becomes one new context per paragraph; each new context goes through eqko,
    /// the set is passed to ehvo in place of the group, and zjv is then cleared.
    /// </summary>
    private void SplitTabbedContexts(System.Collections.Generic.IReadOnlyCollection<LayoutContext8> d) {
        if (d.Count == 0 || System.Linq.Enumerable.First(d).zjw().GetChildren().Count == 0) {
            return;
        }

        foreach (var context in d) {
            var group = context.zjw();
            if (context.zjw().GetChildren().Count < 2) {
                continue;
            }
            if (System.Linq.Enumerable.All(System.Linq.Enumerable.OfType<Paragraph2>(group.GetChildren()), paragraph => offb.eqks(paragraph, (char)9))) {
                continue;
            }

            var array = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(System.Linq.Enumerable.OfType<Paragraph2>(context.zjw().GetChildren()), CreateContext));
            System.Array.ForEach(array, item => offb.eqko(item, '\t'));
            context.zjx().ehvo(context, array);
            context.zjv(null);
        }
    }

    private LayoutContext8 CreateContext(Paragraph2 d) {
        return options.agyg(new ParagraphBoundsGroup(new[] { d }));
    }
}
