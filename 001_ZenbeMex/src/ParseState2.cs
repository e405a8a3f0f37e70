/*
 * Mutable parse state: a position index, options that start from MetricTable defaults, and fresh
 * token and warning lists for each instance.
 */
using System.Collections.Generic;

internal sealed class ParseState2
{
    internal int index;

    internal MetricTable options = MetricTable.CreateDefault();

    internal readonly List<RunBuilder> tokens = new List<RunBuilder>();

    internal readonly List<MergeState2> warnings = new List<MergeState2>();

    public ParseState2()
    {
    }
}
