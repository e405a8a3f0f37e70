internal sealed partial class RunCollection : System.Collections.Generic.IEnumerable<Run>, System.Collections.IEnumerable
{
    public RunCollection()
    {
        // The collection starts empty, and runs keeps the order of Add calls, which the indexer
        // and the enumerators follow.
        runs = new System.Collections.Generic.List<Run>();
    }
    internal void Add(Run run)
    {
        runs.Add(run);
    }
    internal Run this[int index]
    {
        get
        {
            // An index outside 0 to Count() - 1 throws ArgumentOutOfRangeException from List.
            return runs[index];
        }
    }
    internal int Count()
    {
        return runs.Count;
    }
    internal void Clear()
    {
        runs.Clear();
    }
    internal RunCollection Clone()
    {
        // Builds a new collection and adds a clone of each run, in the same order, rather than the
        // run objects themselves.
        RunCollection clone = new RunCollection();
        foreach (Run run in runs)
        {
            clone.Add(run.Clone());
        }
        return clone;
    }
    System.Collections.Generic.IEnumerator<Run> System.Collections.Generic.IEnumerable<Run>.GetEnumerator()
    {
        // Returns the List enumerator, so calling Add or Clear during a foreach makes the next
        // MoveNext throw.
        return runs.GetEnumerator();
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return runs.GetEnumerator();
    }
}
