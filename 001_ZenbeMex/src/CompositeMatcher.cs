/// <summary>
/// Matches an argument list against the column specs from GetColumnSpecs and merges every match
/// into one property bag. Each spec can claim a run of arguments at most once, and any spec left
/// unused must be optional.
/// </summary>
internal abstract class CompositeMatcher : MatcherBase
{
    protected CompositeMatcher(string name, bool flag)
        : base(name, flag)
    {
    }

    /// <summary>
    /// Matching is greedy and depends on order: at each argument position the first remaining spec
    /// that matches wins and is removed from the list. Example: for arguments a,b,c and specs
    /// X,Y,Z, X takes two arguments and Y takes one, which leaves Z to add its default unless it is
    /// required.
    /// </summary>
    protected override PropertyBag5 Combine(ArgumentList3 arguments, bool strict, bool partial)
    {
        if (arguments.GetCount() == 0)
        {
            return null;
        }
        RuleSink sink = new RuleSink();
        System.Collections.Generic.List<ColumnSpec> list = new System.Collections.Generic.List<ColumnSpec>(GetColumnSpecs());
        int num = 0;
        while (num < arguments.GetCount())
        {
            bool flag = false;
            for (int i = 0; i < list.Count && !flag; i++)
            {
                int on;
                PropertyBag5 match = list[i].TryMatch(arguments, num, strict, partial, out on);
                if (match != null)
                {
                    flag = true;
                    sink.AddRange(match);
                    list.RemoveAt(i);
                    num += on;
                }
            }
            // If no remaining spec matches at the current position, the whole combination fails.
            if (!flag)
            {
                return null;
            }
        }
        if (sink.GetCount() == 0)
        {
            return null;
        }
        foreach (ColumnSpec item in list)
        {
            if (item.IsRequired())
            {
                return null;
            }
            PropertyBag5 fallback = item.CreateDefault(strict);
            if (fallback != null)
            {
                sink.AddRange(fallback);
            }
        }
        return sink.Build();
    }
}
