/*
 * Sets up a ShardLayout whose Layout holds either a fixed list of integers, given as an array or a
 * List, or a FilteredIntRange built from first, last and a loa value. Each constructor first runs
 * the (format, name) constructor.
 */
using System.Collections.Generic;

internal partial class IntListSource : ShardLayout
{
    public IntListSource(DocumentFormat format, string name, int[] values)
        : this(format, name)
    {
        this.Layout = new IntListHolder(values);
    }

    public IntListSource(DocumentFormat format, string name, List<int> values)
        : this(format, name)
    {
        this.Layout = new IntListHolder(values);
    }

    public IntListSource(DocumentFormat format, string name, int first, int last, loa kind)
        : this(format, name)
    {
        this.Layout = new FilteredIntRange(first, last, kind);
    }
}
