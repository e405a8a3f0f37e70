/// <summary>
/// Keeps named counter entries that track start and end values across nested scopes. An entry is
/// created on first use with the current depth. EnterScope and LeaveScope change the depth and
/// forward the change to every existing entry, so calls should be paired.
/// </summary>
internal sealed class ScopeCounterSet
{
    private int depth;
    private readonly StringKeyedDictionary<CounterEntry> counters = new StringKeyedDictionary<CounterEntry>();

    public ScopeCounterSet()
    {
    }

    internal void RecordStart(string name, int value)
    {
        this.GetOrCreate(name).RecordStart(value);
    }

    internal void RecordEnd(string name, int value)
    {
        this.GetOrCreate(name).RecordEnd(value);
    }

    /// <summary>
    /// Querying an unknown name also creates an entry for it.
    /// </summary>
    internal int GetStartCount(string name)
    {
        return this.GetOrCreate(name).GetStartCount();
    }

    internal int[] GetEndCounts(string name)
    {
        return this.GetOrCreate(name).GetEndCounts();
    }

    internal void EnterScope()
    {
        this.depth++;
        foreach (CounterEntry entry in this.counters.Values())
        {
            entry.EnterScope();
        }
    }

    internal void LeaveScope()
    {
        foreach (CounterEntry entry in this.counters.Values())
        {
            entry.LeaveScope();
        }
        this.depth--;
    }

    private CounterEntry GetOrCreate(string name)
    {
        CounterEntry entry = this.counters[name];
        // A missing name comes back as null from the indexer, which triggers creation.
        if (entry is null)
        {
            entry = new CounterEntry(this.depth);
            this.counters.Add(name, entry);
        }
        return entry;
    }
}
